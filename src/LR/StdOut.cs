/*
 * Thin wrappers over Console for colour and formatted writes, so callers set a foreground colour,
 * write, then restore the defaults.
 */
using System;

namespace LR.IO
{
    // Console itself drops the colours when the output is redirected.
    public static class StdOut
    {
        public static void SetForeground(ConsoleColor color)
        {
            Console.ForegroundColor = color;
        }

        public static void SetColor()
        {
            // Restores the console's default foreground and background colours.
            Console.ResetColor();
        }

        public static void Write(string format, params object[] args)
        {
            Console.Write(format, args);
        }

        public static void WriteLine()
        {
            Console.WriteLine();
        }
    }
}
