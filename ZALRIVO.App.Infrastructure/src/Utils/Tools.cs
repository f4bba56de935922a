using System;

namespace ZALRIVO.App.Infrastructure.Utils
{
    public static class Tools
    {
        /// <summary>
        /// Index of the first element equal to value, or -1.
        /// </summary>
        public static int GetFirstOccurance<T>(T[] array, T value)
        {
            return Array.IndexOf(array, value);
        }

        /// <summary>
        /// The elements from start to the end of the array.
        /// </summary>
        public static T[] SubArray<T>(T[] array, int start)
        {
            T[] result = new T[array.Length - start];
            Array.Copy(array, start, result, 0, result.Length);
            return result;
        }
    }
}
