/*
 * Formats an int in base 2, 8, 10 or 16 with upper-case hex digits.
 */
using System;

namespace LR
{
    public static class StdLib
    {
        public static string Format(int value, int radix)
        {
            return Convert.ToString(value, radix).ToUpperInvariant();
        }
    }
}
