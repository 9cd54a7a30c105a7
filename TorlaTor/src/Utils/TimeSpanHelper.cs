using System.Collections.Generic;

namespace Utils
{
    public static class TimeSpanHelper
    {
        private static readonly uint[] unitMinutes = { 365 * 24 * 60, 24 * 60, 60, 1 };
        private static readonly string[] unitNames = { "year", "day", "hour", "minute" };

        /// <summary>
        /// Returns a text such as "3 days 4 hours" for a number of minutes, with at most
        /// <paramref name="parts"/> units (years, days, hours, minutes), largest first.
        /// </summary>
        public static string ToRelativeDateString(uint minutes, int parts)
        {
            var words = new List<string>();
            for (int i = 0; i < unitMinutes.Length && words.Count < parts; i++)
            {
                uint count = minutes / unitMinutes[i];
                minutes %= unitMinutes[i];
                if (count > 0)
                    words.Add(count + " " + unitNames[i] + (count == 1 ? "" : "s"));
            }
            return words.Count > 0 ? string.Join(" ", words) : "0 minutes";
        }
    }
}
