/*
 * Gives the whole program one static logging entry point that forwards each call to a single
 * logger built in the static constructor. The Context variants move the context object to the
 * first argument for the underlying format overloads, and the Exception overloads without a
 * context pass null. NullLogger implements the same logger interface with empty bodies, so it
 * produces no output at all.
 */
using System;

namespace ParkingMania2
{
    public static class TorralioLogger
    {
        static TorralioLogger()
        {
            // Runs once, before the first use of any member, so every call goes to the same
            // RxLogger instance named by LoggerName.
            Instance = new RxLogger(LoggerName, true);
        }

        private const string LoggerName = "PM3D";

        /// <summary>
        /// Private, so callers can't replace or read the logger and must go through the static
        /// methods.
        /// </summary>
        private static ITorralioLogger Instance { get; set; }


        public static void Log(object msg, object ctx = null)
        {
            Instance.Log(msg, ctx);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Instance.LogFormat(format, args);
        }

        /// <summary>
        /// Forwards to the interface's context-first format overload; the separate name keeps it
        /// apart from LogFormat, whose params array would also accept a leading context argument.
        /// </summary>
        public static void LogFormatContext(object ctx, string format, params object[] args)
        {
            Instance.LogFormat(ctx,format, args);
        }

        public static void Info(object msg, object ctx = null)
        {
            Instance.Info(msg, ctx);
        }

        public static void InfoFormat(string format, params object[] args)
        {
            Instance.InfoFormat(format, args);
        }

        public static void InfoFormatContext(object ctx, string format, params object[] args)
        {
            Instance.InfoFormat(ctx,format, args);
        }


        public static void Warn(object msg, object ctx = null)
        {
             Instance.Warn(msg, ctx);
        }

        public static void WarnFormat(string format, params object[] args)
        {
             Instance.WarnFormat(format, args);
        }

        public static void WarnFormatContext(object ctx, string format, params object[] args)
        {
             Instance.WarnFormat(ctx,format, args);
        }


        public static void Error(object msg, object ctx = null)
        {
             Instance.Error(msg, ctx);
        }

        public static void ErrorFormat(string format, params object[] args)
        {
             Instance.ErrorFormat(format, args);
        }

        public static void ErrorFormatContext(object ctx, string format, params object[] args)
        {
             Instance.ErrorFormat(ctx,format, args);
        }


        /// <summary>
        /// Passes a null context, so the exception is logged without an attached object.
        /// </summary>
        public static void Exception(Exception exception)
        {
            Instance.Exception(exception, null);            
        }


        public static void Exception(Exception exception, object context)
        {
            Instance.Exception(exception,context);            
        }

        /// <summary>
        /// Sends the message ahead of the exception, with a null context, matching the interface's
        /// message-first overload.
        /// </summary>
        public static void Exception(object msg, Exception exception)
        {
            Instance.Exception(msg, exception, null);
        }

        public static void Exception(object msg, Exception exception, object context)
        {
            Instance.Exception(msg, exception,context);
        }     
    }

    /// <summary>
    /// Every member discards its input, so this can stand wherever an ITorralioLogger is needed
    /// without producing any output.
    /// </summary>
    class NullLogger : ITorralioLogger
    {
        public NullLogger()
        {
        }



        public void Log(object msg)
        { }


        public void Log(object msg, object ctx)
        { }


        public void LogFormat(string fmt, params object[] args)
        { }


        public void LogFormat(object ctx, string fmt, params object[] args)
        { }


        public void Info(object msg)
        { }


        public void Info(object msg, object ctx)
        { }


        public void InfoFormat(string fmt, params object[] args)
        { }


        public void InfoFormat(object ctx, string fmt, params object[] args)
        { }


        public void Warn(object msg)
        { }


        public void Warn(object msg, object ctx)
        { }


        public void WarnFormat(string fmt, params object[] args)
        { }


        public void WarnFormat(object ctx, string fmt, params object[] args)
        { }


        public void Error(object msg)
        { }


        public void Error(object msg, object ctx)
        { }


        public void ErrorFormat(string fmt, params object[] args)
        { }


        public void ErrorFormat(object ctx, string fmt, params object[] args)
        { }


        /// <summary>
        /// The default null context lets callers leave it out, as the facade's one-argument
        /// Exception overload does.
        /// </summary>
        public void Exception(Exception ex, object ctx = null)
        { }


        public void Exception(object msg, Exception ex, object ctx = null)
        { }
    }
}
