/*
 * Stand-in for the maker's library ElveRo.PG5.PasswordEval (not to be had): rates a password.
 * Score: 4 per character, 2 per distinct character, 12 per character class beyond the first
 * (letters, digits, others), less 3 per repeated or sequential neighbour (aa, ab, 12).
 * The callers read bands <40, <60, <80, <100, >=100.
 */
using System;
using System.Linq;

namespace ElveRo.PG5.PasswordEval
{
    public static class PasswordEval
    {
        /// <summary>Strength score of a (lower-case) password; 0 for an empty one.</summary>
        public static int Eval(string password)
        {
            if (string.IsNullOrEmpty(password)) return 0;

            int classes = (password.Any(char.IsLetter) ? 1 : 0)
                        + (password.Any(char.IsDigit) ? 1 : 0)
                        + (password.Any(c => !char.IsLetterOrDigit(c)) ? 1 : 0);
            int score = 4 * password.Length + 2 * password.Distinct().Count() + 12 * Math.Max(0, classes - 1);
            for (int i = 1; i < password.Length; i++)
            {
                int step = password[i] - password[i - 1];
                if (step == 0 || step == 1 || step == -1) score -= 3;
            }
            return Math.Max(0, score);
        }
    }
}
