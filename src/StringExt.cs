/*
 * Shortens a long string by keeping its head and tail around "...": with maxLength 70, a
 * 100-character value keeps 35 + 3 + 35 = 73 characters. Null, empty or short values come back
 * unchanged.
 */
using System;

namespace MY
{
    public static class StringExt
    {
        public static string HeadAndTail(this String value, int maxLength)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var halfMaxLength = maxLength / 2;

            if (value.Length <= maxLength)
            {
                return value;
            }

            return string.Concat(value.Substring(0, halfMaxLength), "...", value.Substring(value.Length - halfMaxLength));
        }
    }
}
