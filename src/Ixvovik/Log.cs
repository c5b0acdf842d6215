/*
 * Wraps UnityEngine.Debug in short leveled methods that apply string.Format only when arguments
 * are given.
 */
using UnityEngine;

namespace Ixvovik
{
    // The game's log helper: formatted debug, warning and error lines through UnityEngine.Debug.
    public static class Log
    {
        public enum Color { red, lightblue }

        static string Format(string format, object[] args)
        {
            // Without arguments the text passes through as is, so braces in a plain message cannot
            // make string.Format throw.
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        public static void D(string format, params object[] args)
        {
            Debug.Log(Format(format, args));
        }

        public static void D(Color color, string format, params object[] args)
        {
            // Wraps the text in a rich-text color tag named by the enum value, such as
            // <color=red>...</color>, which Unity's console shows in that color.
            Debug.Log(string.Format("<color={0}>{1}</color>", color, Format(format, args)));
        }

        public static void W(string format, params object[] args)
        {
            Debug.LogWarning(Format(format, args));
        }

        public static void E(string format, params object[] args)
        {
            Debug.LogError(Format(format, args));
        }
    }
}
