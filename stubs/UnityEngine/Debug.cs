// Stand-in for UnityEngine.Debug (Unity 4 API): one console line per call; warnings and errors are prefixed so they stand out.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("WARNING: ", message); }
        public static void LogError(object message) { Write("ERROR: ", message); }

        public static void LogException(Exception exception)
        {
            LogExceptionIn(exception, null);
        }

        internal static void LogExceptionIn(Exception exception, string where)
        {
            string head = "EXCEPTION: " + exception.GetType().Name + ": " + OneLine(exception.Message) + (where != null ? "  [in " + where + "]" : "");
            Console.Out.WriteLine(head);
            if (exception.StackTrace != null)
            {
                // the engine's own frames (player loop, reflection) say nothing about the script
                foreach (string line in exception.StackTrace.Split('\n'))
                {
                    string l = line.TrimEnd('\r');
                    string t = l.TrimStart();
                    if (t.StartsWith("at System.Reflection.") || t.StartsWith("at System.RuntimeMethodHandle.") ||
                        t.StartsWith("at UnityEngine.Engine.") || t.StartsWith("at UnityEngine.Messages.")) continue;
                    Console.Out.WriteLine(l);
                }
            }
            Console.Out.Flush();
        }

        static void Write(string prefix, object message)
        {
            Console.Out.WriteLine(prefix + OneLine(message == null ? "Null" : message.ToString()));
            Console.Out.Flush();
        }

        /// <summary>
        /// Unity keeps the line breaks in a logged message, but here "\r\n" becomes " | " and a
        /// lone \n or \r becomes a space, so "a\r\nb" logs as "a | b" and "a\nb" logs as "a b".
        /// </summary>
        static string OneLine(string s)
        {
            if (s == null) return "";
            return s.Replace("\r\n", " | ").Replace('\n', ' ').Replace('\r', ' ');
        }
    }
}
