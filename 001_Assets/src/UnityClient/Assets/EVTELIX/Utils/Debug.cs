using System;
using System.Diagnostics;
using Object = System.Object;

namespace EVTELIX
{
    public static class Debug
    {
        #region Static

        public static bool Enabled
        {
#if EVTELIX_DEBUG
            get { return true; }
#else
            get { return false; }
#endif
        }

        [Conditional("EVTELIX_DEBUG")]
        public static void Assert(bool condition)
        {
            Assert(condition, null);
        }

        [Conditional("EVTELIX_DEBUG")]
        public static void Assert(bool condition, String message)
        {
            if (!condition)
                throw (message != null) ? new ApplicationException("Assertion failed: " + message) : new ApplicationException("Assertion failed");
        }

        [Conditional("EVTELIX_DEBUG")]
        public static void Assert(bool condition, String message, params object[] args)
        {
            if (!condition)
            {
                throw (message != null) ? new ApplicationException("Assertion failed: " + String.Format(message, args)) : new ApplicationException("Assertion failed");
            }
        }

        [Conditional("EVTELIX_DEBUG")]
        public static void Log(String message, params Object[] args)
        {
            Console.Write("{0}: ", DateTime.Now.ToShortTimeString());
            Console.WriteLine(String.Format(message, args));
            DebugFunctions.HandleLog(
                String.Format(message, args), String.Empty, UnityEngine.LogType.Log);
        }

        [Conditional("EVTELIX_DEBUG")]
        public static void Log(Object obj)
        {
            const UnityEngine.LogType logType = UnityEngine.LogType.Log;
            var ex = obj as Exception;
            if (ex != null)
            {
                Console.WriteLine("{0}: {1}\n{2}", DateTime.Now.ToShortTimeString(), ex.Message, ex.StackTrace);
                DebugFunctions.HandleLog(ex.Message, ex.StackTrace, logType);
                while ((ex = ex.InnerException) != null)
                {
                    Console.WriteLine("InnerException: {0}\n{1}", ex.Message, ex.StackTrace);
                    DebugFunctions.HandleLog(ex.Message, ex.StackTrace, logType);
                }
            }
            else
            {
                Console.WriteLine("{0}: {1}", DateTime.Now.ToShortTimeString(), obj);
                DebugFunctions.HandleLog(obj.ToString(), String.Empty, logType);
            }
        }

        #endregion
    }
}
