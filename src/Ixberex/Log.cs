using System;

namespace Ixberex
{
    /// <summary>
    /// Console output with a level letter.
    /// </summary>
    public static class Log
    {
        public static void i(object msg)
        {
            Console.WriteLine("[I] " + msg);
        }

        public static void w(object msg)
        {
            Console.WriteLine("[W] " + msg);
        }

        public static void e(object msg)
        {
            Console.Error.WriteLine("[E] " + msg);
        }
    }

    /// <summary>
    /// A floating message; the log is this build's screen.
    /// </summary>
    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            Log.i("FloatMessage: " + msg);
        }
    }
}
