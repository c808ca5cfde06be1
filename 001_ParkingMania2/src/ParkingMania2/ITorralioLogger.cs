/*
 * A logging contract with four levels: Log, Info, Warn and Error. Each level can take a plain
 * message, a format string, or a context followed by a format string, and there are two calls for
 * exceptions. The context is an optional object in the plain-message and exception calls.
 */
using System;

namespace ParkingMania2 {

    public interface ITorralioLogger {
        void Log(object msg, object ctx = null);
        void LogFormat(string fmt, params object[] args);
        void LogFormat(object ctx, string fmt, params object[] args);
        
        void Info(object msg, object ctx = null);
        void InfoFormat(string fmt, params object[] args);
        void InfoFormat(object ctx, string fmt, params object[] args);
        
        void Warn(object msg, object ctx = null);
        void WarnFormat(string fmt, params object[] args);
        void WarnFormat(object ctx, string fmt, params object[] args);
        
        void Error(object msg, object ctx = null);
        void ErrorFormat(string fmt, params object[] args);
        void ErrorFormat(object ctx, string fmt, params object[] args);

        void Exception(Exception ex, object ctx = null);
        void Exception(object msg, Exception ex, object ctx = null);
        
    }

}
