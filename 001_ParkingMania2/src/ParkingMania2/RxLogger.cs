/*
 * Implements ITorralioLogger on a named UniRx Logger. Each overload forwards to the matching
 * Logger call, with Info mapping to plain Log. Entries reach the Unity console through a
 * UnityDebugSink that the constructor subscribes to UniRx's shared ObservableLogger listener on
 * the main thread. Context arguments are cast to UnityEngine.Object, so a non-null context of
 * another type throws InvalidCastException.
 */
using UnityEngine;
using UniRx;
using UniRx.Diagnostics;

namespace ParkingMania2
{
	/// <summary>
	/// Wrapper on UniRX logging system
	/// </summary>
	public class RxLogger : ITorralioLogger
	{
		readonly UniRx.Diagnostics.Logger _logger;

		internal RxLogger(string name, bool onlyErrorAndExceptions = false)
		{
			_logger = new UniRx.Diagnostics.Logger(name);
		    // The listener is shared, so this filter and sink see entries from every UniRx logger,
		    // and each RxLogger constructed adds one more sink subscription.
		    if (onlyErrorAndExceptions) {
		        ObservableLogger.Listener.Where(entry => entry.LogType == LogType.Error || entry.LogType == LogType.Exception).SubscribeOnMainThread().ObserveOnMainThread().Subscribe(
		            new UnityDebugSink()
		        );
            } else {
                ObservableLogger.Listener.SubscribeOnMainThread().ObserveOnMainThread().Subscribe(new UnityDebugSink());
            }
        }

		public void Log(object msg) {
			_logger.Log(msg);
		}

		public void Log(object msg, object ctx) {
			_logger.Log(msg, (Object)ctx);
		}

		public void LogFormat(string format, object[] args) {
			_logger.LogFormat(format, args);
		}

		public void LogFormat(object ctx, string fmt, params object[] args) {
			_logger.LogFormat((Object)ctx, fmt, args);
		}



		/// <summary>
		/// The Info overloads write at the same level as Log, so the two cannot be told apart in
		/// output.
		/// </summary>
		public void Info(object msg) {
			_logger.Log(msg);
		}

		public void Info(object msg, object ctx) {
			_logger.Log(msg, (Object)ctx);
		}

		public void InfoFormat(string format, object[] args) {
			_logger.LogFormat(format, args);
		}

		public void InfoFormat(object ctx, string fmt, params object[] args) {
			_logger.LogFormat((Object)ctx, fmt, args);
		}



		public void Warn(object msg)
		{
			_logger.Warning(msg);
		}

		public void Warn(object msg, object ctx)
		{
			_logger.Warning(msg, (Object)ctx);
		}

		public void WarnFormat(string format, object[] args)
		{
			_logger.WarningFormat(format, args);
		}

		public void WarnFormat(object ctx, string fmt, params object[] args)
		{
			_logger.WarningFormat((Object)ctx, fmt, args);
		}
			


		public void Error(object msg)
		{
			_logger.Error(msg);
		}

		public void Error(object msg, object ctx)
		{
			_logger.Error(msg, (Object)ctx);
		}

		public void ErrorFormat(string format, object[] args)
		{
			_logger.ErrorFormat(format, args);
		}

		public void ErrorFormat(object ctx, string fmt, params object[] args)
		{
			_logger.ErrorFormat((Object)ctx, fmt, args);
		}



		/// <summary>
		/// Each Exception overload passes the exception, and any message or context, straight
		/// through.
		/// </summary>
		public void Exception(System.Exception exception)
		{
			_logger.Exception(exception);
		}

		public void Exception(System.Exception exception, object context)
		{
			_logger.Exception(exception, (Object)context);
		}

		public void Exception(object msg, System.Exception exception)
		{
			_logger.Exception(msg, exception);
		}

		public void Exception(object msg, System.Exception exception, object context)
		{
			_logger.Exception(msg, exception, (Object)context);
		}
	}
}
