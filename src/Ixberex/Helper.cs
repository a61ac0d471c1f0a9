/*
 * Small shared helpers: random integers from one System.Random, a compact money text, and parsers
 * for vectors and booleans read from text.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Ixberex
{
    public static class RandomHelper
    {
        private static System.Random s_Random = new System.Random();

        /// <summary>
        /// From min up to max, max excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return s_Random.Next(min, max);
        }
    }

    public static class StringHelper
    {
        private static readonly string[] s_Units = { "", "K", "M", "B", "T" };

        /// <summary>
        /// Short form with one decimal: 1500 gives 1.5K, 2300000 gives 2.3M; past T the units are
        /// aa, ab, ...
        /// </summary>
        public static string FormatBigMoney(BigInteger value)
        {
            string digits = value.ToString();
            string sign = "";
            if (digits.StartsWith("-"))
            {
                sign = "-";
                digits = digits.Substring(1);
            }
            // Counts the three-digit groups after the leading digits: 1500 has 4 digits, (4 - 1) /
            // 3 = 1, unit K; 999 gives 0 and is returned unchanged.
            int group = (digits.Length - 1) / 3;
            if (group == 0)
            {
                return sign + digits;
            }
            int head = digits.Length - group * 3;
            string text = digits.Substring(0, head);
            // The decimal is cut, not rounded: 1999 gives "1.9K", 12345 gives "12.3K", 2000 gives
            // "2K".
            if (digits[head] != '0')
            {
                text += "." + digits[head];
            }
            // From group 5 on, two letters count on: 10^15 has 16 digits, group 5, so "aa"; group
            // 31 gives "ba".
            string unit = group < s_Units.Length ? s_Units[group]
                : "" + (char)('a' + (group - s_Units.Length) / 26) + (char)('a' + (group - s_Units.Length) % 26);
            return sign + text + unit;
        }
    }

    public static class Helper
    {
        /// <summary>
        /// "0|120|0" with '|' gives (0, 120, 0); missing parts are 0.
        /// </summary>
        public static Vector3 String2Vector3(string value, char separator)
        {
            string[] parts = value.Split(separator);
            float[] v = new float[3];
            for (int i = 0; i < 3 && i < parts.Length; i++)
            {
                // Invariant culture makes "1.5" parse on any device locale; a non-numeric part
                // throws FormatException.
                v[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
            }
            return new Vector3(v[0], v[1], v[2]);
        }

        /// <summary>
        /// "true" (any case) or "1" is true.
        /// </summary>
        public static bool String2Bool(string value)
        {
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
