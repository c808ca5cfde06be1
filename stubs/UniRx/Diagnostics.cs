// Small replacement for UniRx, written from the game's calls: the named Logger, its ObservableLogger stream and the sink that writes to UnityEngine.Debug.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UniRx.Diagnostics
{
    public struct LogEntry
    {
        public string LoggerName { get; }
        public LogType LogType { get; }
        public string Message { get; }
        public DateTime Timestamp { get; }
        public Object Context { get; }
        public Exception Exception { get; }

        public LogEntry(string loggerName, LogType logType, DateTime timestamp, string message, Object context = null, Exception exception = null)
        {
            LoggerName = loggerName;
            LogType = logType;
            Timestamp = timestamp;
            Message = message;
            Context = context;
            Exception = exception;
        }

        /// <summary>
        /// Gives only the message, plus the exception on a new line when there is one; the UniRx
        /// entry's ToString also puts the timestamp, logger name and log type in brackets before
        /// the message.
        /// </summary>
        public override string ToString() => Exception == null ? Message : Message + Environment.NewLine + Exception;
    }

    /// <summary>Every entry of every Logger, as it is written.</summary>
    public class ObservableLogger : IObservable<LogEntry>
    {
        public static readonly ObservableLogger Listener = new ObservableLogger();

        readonly Subject<LogEntry> _entries = new Subject<LogEntry>();

        internal void Publish(LogEntry entry) => _entries.OnNext(entry);

        public IDisposable Subscribe(IObserver<LogEntry> observer) => _entries.Subscribe(observer);
    }

    /// <summary>A named logger; its entries go to ObservableLogger.Listener.</summary>
    public class Logger
    {
        public string Name { get; }

        public Logger(string loggerName)
        {
            Name = loggerName;
        }

        void Write(LogType logType, string message, Object context = null, Exception exception = null) =>
            ObservableLogger.Listener.Publish(new LogEntry(Name, logType, DateTime.Now, message, context, exception));

        public void Log(object message, Object context = null) => Write(LogType.Log, message?.ToString(), context);
        public void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public void LogFormat(Object context, string format, params object[] args) => Write(LogType.Log, string.Format(format, args), context);

        public void Warning(object message, Object context = null) => Write(LogType.Warning, message?.ToString(), context);
        public void WarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public void WarningFormat(Object context, string format, params object[] args) => Write(LogType.Warning, string.Format(format, args), context);

        public void Error(object message, Object context = null) => Write(LogType.Error, message?.ToString(), context);
        public void ErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public void ErrorFormat(Object context, string format, params object[] args) => Write(LogType.Error, string.Format(format, args), context);

        public void Exception(Exception exception, Object context = null) => Write(LogType.Exception, exception?.Message, context, exception);
        public void Exception(object message, Exception exception) => Write(LogType.Exception, message?.ToString(), null, exception);
        public void Exception(object message, Exception exception, Object context) => Write(LogType.Exception, message?.ToString(), context, exception);
    }

    /// <summary>Writes each entry through UnityEngine.Debug at its level.</summary>
    public class UnityDebugSink : IObserver<LogEntry>
    {
        public void OnNext(LogEntry entry)
        {
            switch (entry.LogType)
            {
                case LogType.Warning:
                    Debug.LogWarning(entry.Message, entry.Context);
                    break;
                case LogType.Error:
                case LogType.Assert:
                    Debug.LogError(entry.Message, entry.Context);
                    break;
                case LogType.Exception:
                    if (entry.Exception == null)
                        Debug.LogError(entry.Message, entry.Context);
                    else
                    {
                        if (entry.Message != entry.Exception.Message) Debug.LogError(entry.Message, entry.Context);
                        Debug.LogException(entry.Exception, entry.Context);
                    }
                    break;
                default:
                    Debug.Log(entry.Message, entry.Context);
                    break;
            }
        }

        public void OnError(Exception error) { }

        public void OnCompleted() { }
    }
}
