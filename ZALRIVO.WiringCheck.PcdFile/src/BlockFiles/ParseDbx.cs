using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace ZALRIVO.WiringCheck.PcdFile.BlockFiles
{
    /// <summary>
    /// Parse a PCD DBX file into a list of blocks
    /// </summary>
    public static class ParseDbx
    {
        private readonly static ILog log = LogManager.GetLogger(typeof(ParseDbx));
        private static readonly Regex start = new Regex(@"^\s*DBX\s+13", RegexOptions.IgnoreCase);
        private static readonly Regex end = new Regex(@"^\s*EDBX", RegexOptions.IgnoreCase);
        private static readonly Regex element = new Regex(@"@(\d+):\s+(""[^""]*""|[^;\s]+)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Parse the file into a set of VarSizeBlocks
        /// </summary>
        /// <param name="fileName">The file.</param>
        /// <param name="result">Returns the list.</param>
        public static void Parse(string fileName, out List<VarSizeBlock> result)
        {
            using (var sr = new StreamReader(File.OpenRead(fileName), Encoding.ASCII))
            {
                Parse(sr, out result);
            }
        }

        /// <summary>
        /// Parse the input into a set of VarSizeBlocks
        /// </summary>
        /// <param name="fpReader">The input.</param>
        /// <param name="result">Returns the list</param>
        public static void Parse(StreamReader fpReader, out List<VarSizeBlock> result)
        {
            bool  insideDbx = false;
            result = new List<VarSizeBlock>();
            var context = new Context();

            while (true)
            {
                var line = fpReader.ReadLine();
                if (line == null)
                {
                    log.Warn("Oops... reached EOL before finding EDBX");
                    return;
                }
                if (!insideDbx)
                {
                    if (start.IsMatch(line))
                        insideDbx = true;
                }
                else
                {
                    if(end.IsMatch(line))
                        break;
                    Process(line, result, context);
                }
            }
        }

        /// <summary>
        /// process a Data line
        /// This comes in 3 flavors - RecordLen RecordType Value
        /// </summary>
        /// <param name="line">The line</param>
        /// <param name="result">The result</param>
        /// <param name="context">The context</param>
        private static void Process(string line, List<VarSizeBlock> result, Context context)
        {
            log.Debug(line);
            var match = element.Match(line);
            if (!match.Success)
            {
                return;
            }
            int elementSize;
            try
            {
                elementSize = (int) ParseNumber(match.Groups[1].ToString());

            }
            catch (Exception e)
            {
                log.Error("Cannot convert elementSize (first param) :" + line, e);
                throw;
            }
            if (context.RecLength == -1)
            {
                // Capture record length = 1st element of block.
                context.RecLength = (int) ParseNumber(match.Groups[2].ToString());
                // however, this value doesn't include the size of this element...
                context.RecLength -= elementSize;
                return; 
            }
            context.RecLength -= elementSize;
            //  Capture record type - start a new block in context.CurrentBlock
            if (context.RecType == -1)
            {
                context.RecType = (int) ParseNumber(match.Groups[2].ToString());
                log.InfoFormat("New record type = {0}, size = {1}", context.RecType, context.RecLength);
                context.CurrentBlock = new VarSizeBlock((ushort)(context.RecType + (int)BlockType.Base), 0);
                return;
            }
            if (context.CurrentBlock != null)
            {
                try
                {
                    var data = ParseValue(match.Groups[2].ToString(), elementSize);
                    if (data != null)
                        context.CurrentBlock.Add(data);
                    else
                        log.Error("Cannot handle " + line);
                }
                catch (Exception e)
                {
                    log.Error("Processing " + line, e);
                }
            }
            if (context.RecLength == 0)
            {
                // We've got a complete block 
                context.RecLength = -1;
                context.RecType = -1;
                if (context.CurrentBlock != null)
                {
                    context.CurrentBlock.Finalise();
                    result.Add(context.CurrentBlock);
                    context.CurrentBlock = null;
                }
            }
        }

        /// <summary>
        /// Parse a number as decimal, or as hexadecimal when it ends with 'h'
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>return the number</returns>
        private static uint ParseNumber(string value)
        {
            var style = NumberStyles.Integer;
            var fixedUp = value.ToLower();
            if (fixedUp.EndsWith("h"))
            {
                style = NumberStyles.HexNumber;
                fixedUp = fixedUp.TrimEnd('h');
            }
            return uint.Parse(fixedUp, style);
        }

        /// <summary>
        /// Parse A value into its value
        /// </summary>
        /// <param name="value">The input value for parsing (or string)</param>
        /// <param name="size">The number size we expect 1, 2 or 4</param>
        /// <returns>The object parsed, or null on failure</returns>
        private static object ParseValue(string value, int size)
        {
            if (value.StartsWith("\""))
            {
                // Looks like a string...
                value = value.Trim('"');
                return value;
            }
            uint i;
            try
            {
                i = ParseNumber(value);
            }
            catch (Exception)
            {
                log.Warn("Suspect value, assume string " + value);
                return value;
            }
            switch (size)
            {
                case 1:
                    return (byte)i;
                case 2:
                    return (ushort)i;
                case 4:
                    return i;
            }
            return null;
        }
    }
}
