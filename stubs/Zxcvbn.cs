// Stand-in for the zxcvbn password strength estimator: NOT the real zxcvbn library.
// The only zxcvbn-core package served here (1.1.17) has no Guesses or Feedback and scores 0-4,
// while PasswordControl needs a score of 0-11 and feedback keys, so this small estimator gives
// that API. Its score is the whole part of log10 of the guesses an attacker would need.
namespace Zxcvbn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Estimates how many guesses an attacker needs for a password.
    /// </summary>
    public static class Core
    {
        /// <summary>
        /// A few very common passwords and words; a match costs only its rank in guesses.
        /// </summary>
        private static readonly string[] CommonWords =
        {
            "password", "123456", "qwerty", "letmein", "welcome", "admin", "iloveyou", "monkey",
            "dragon", "master", "login", "princess", "sunshine", "football", "baseball", "secret",
            "shadow", "superman", "trustno1", "passw0rd",
        };

        /// <summary>
        /// Estimates the strength of a password.
        /// </summary>
        /// <param name="password">The password to rate.</param>
        /// <returns>The guesses, the score and feedback with resource keys.</returns>
        public static Result EvaluatePassword(string password)
        {
            password = password ?? string.Empty;

            // A random character from letters and digits (62 symbols) costs about 8 guesses,
            // since people do not pick characters uniformly; other pools scale by the square root.
            double perChar = 8.0 * Math.Sqrt(PoolSize(password) / 62.0);
            double guesses = 1;
            bool common = false, repeats = false, sequences = false;

            for (int i = 0; i < password.Length;)
            {
                int word = CommonWordAt(password, i, out int rank);
                int repeat = RunLength(password, i, 0);
                int sequence = Math.Max(RunLength(password, i, 1), RunLength(password, i, -1));

                if (word > 0 && word >= repeat && word >= sequence)
                {
                    common = true;
                    guesses *= rank + 1;
                    i += word;
                }
                else if (repeat >= 3 && repeat >= sequence)
                {
                    // The same character again and again: one character and the count.
                    repeats = true;
                    guesses *= perChar * repeat;
                    i += repeat;
                }
                else if (sequence >= 3)
                {
                    // abcd, 1234, 4321: a start character, a direction and the length.
                    sequences = true;
                    guesses *= perChar * 2 * sequence;
                    i += sequence;
                }
                else
                {
                    guesses *= perChar;
                    i++;
                }
            }

            // Any password at all takes an attacker some guesses, so it never scores 0.
            if (password.Length > 0)
            {
                guesses = Math.Max(guesses, 10);
            }

            var result = new Result
            {
                Guesses = guesses,
                Score = guesses < 10 ? 0 : (int)Math.Floor(Math.Log10(guesses)),
            };

            if (common)
            {
                result.Feedback.Warning = "PwdWarningCommon";
            }
            else if (repeats)
            {
                result.Feedback.Warning = "PwdWarningRepeats";
            }
            else if (sequences)
            {
                result.Feedback.Warning = "PwdWarningSequences";
            }
            else if (password.Length > 0 && password.Length < 8)
            {
                result.Feedback.Warning = "PwdWarningShort";
            }

            if (result.Score < 9)
            {
                result.Feedback.Suggestions.Add("PwdSuggestionAddWord");
                if (ClassCount(password) < 3)
                {
                    result.Feedback.Suggestions.Add("PwdSuggestionMixCharacters");
                }

                if (common || repeats || sequences)
                {
                    result.Feedback.Suggestions.Add("PwdSuggestionAvoidPatterns");
                }
            }

            return result;
        }

        /// <summary>
        /// Size of each character class: lower case, upper case, digits, symbols.
        /// </summary>
        private static readonly int[] ClassSizes = { 26, 26, 10, 33 };

        /// <summary>
        /// Which of the classes of <see cref="ClassSizes"/> the password uses.
        /// </summary>
        private static bool[] ClassesUsed(string password)
        {
            return new[]
            {
                password.Any(char.IsLower), password.Any(char.IsUpper), password.Any(char.IsDigit),
                password.Any(c => !char.IsLetterOrDigit(c)),
            };
        }

        /// <summary>
        /// Number of characters an attacker must try at each position, from the classes used.
        /// </summary>
        private static int PoolSize(string password)
        {
            bool[] used = ClassesUsed(password);
            return Math.Max(ClassSizes.Where((size, i) => used[i]).Sum(), 10);
        }

        private static int ClassCount(string password)
        {
            return ClassesUsed(password).Count(used => used);
        }

        /// <summary>
        /// Length of the run starting at <paramref name="start"/> whose characters each differ
        /// from the one before by <paramref name="step"/> (0: repeats, 1 or -1: sequences).
        /// </summary>
        private static int RunLength(string password, int start, int step)
        {
            int end = start + 1;
            while (end < password.Length && password[end] - password[end - 1] == step)
            {
                end++;
            }

            return end - start;
        }

        /// <summary>
        /// Length of the longest common word at <paramref name="start"/>, ignoring case, or 0.
        /// </summary>
        private static int CommonWordAt(string password, int start, out int rank)
        {
            int length = 0;
            rank = 0;
            for (int r = 0; r < CommonWords.Length; r++)
            {
                string word = CommonWords[r];
                if (word.Length > length && start + word.Length <= password.Length
                    && string.Compare(password, start, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    length = word.Length;
                    rank = r;
                }
            }

            return length;
        }
    }

    /// <summary>
    /// The outcome of <see cref="Core.EvaluatePassword"/>.
    /// </summary>
    public class Result
    {
        /// <summary>
        /// Gets or sets the estimated number of guesses needed to find the password.
        /// </summary>
        public double Guesses { get; set; }

        /// <summary>
        /// Gets or sets the whole part of log10 of <see cref="Guesses"/>.
        /// </summary>
        public int Score { get; set; }

        /// <summary>
        /// Gets the warning and suggestions, as resource keys.
        /// </summary>
        public FeedbackItem Feedback { get; } = new FeedbackItem();
    }

    /// <summary>
    /// Feedback for the user, as keys of TorlaTor.Properties.Resources.
    /// </summary>
    public class FeedbackItem
    {
        /// <summary>
        /// Gets or sets the warning key, or an empty string.
        /// </summary>
        public string Warning { get; set; } = string.Empty;

        /// <summary>
        /// Gets the suggestion keys.
        /// </summary>
        public List<string> Suggestions { get; } = new List<string>();
    }
}
