using System;
using System.Diagnostics;

namespace MivaFen.Inspector
{
	internal static partial class LogExtensions
	{
		/// <summary>
		/// One shared empty argument array, so calls without format arguments do not allocate a new
		/// one each time.
		/// </summary>
		internal static readonly object[] akj = new object[0];

		/// <summary>
		/// The bool helpers ask whether a level is on by passing no message and no exception. The
		/// string helpers call them first, so nothing is passed on for a level that is off.
		/// </summary>
		public static bool IsDebugEnabled(this ILogger lineAvailable)
		{
			// Extension methods can be called on a null target, so a missing logger is rejected
			// here with ArgumentNullException before any call on it.
			GuardAgainstNullLogger(lineAvailable);
			return lineAvailable.Log(LogLevel.Debug, null, null, akj);
		}

		public static bool IsErrorEnabled(this ILogger lineAvailable)
		{
			GuardAgainstNullLogger(lineAvailable);
			return lineAvailable.Log(LogLevel.Error, null, null, akj);
		}

		public static bool IsFatalEnabled(this ILogger lineAvailable)
		{
			GuardAgainstNullLogger(lineAvailable);
			return lineAvailable.Log(LogLevel.Fatal, null, null, akj);
		}

		public static bool IsInfoEnabled(this ILogger lineAvailable)
		{
			GuardAgainstNullLogger(lineAvailable);
			return lineAvailable.Log(LogLevel.Info, null, null, akj);
		}

		public static bool IsTraceEnabled(this ILogger lineAvailable)
		{
			GuardAgainstNullLogger(lineAvailable);
			return lineAvailable.Log(LogLevel.Trace, null, null, akj);
		}

		public static bool IsWarnEnabled(this ILogger lineAvailable)
		{
			GuardAgainstNullLogger(lineAvailable);
			return lineAvailable.Log(LogLevel.Warn, null, null, akj);
		}

		/// <summary>
		/// Factory overloads skip the level check and pass the factory on unrun, so the message is
		/// built only if the logger invokes it. Exceptions from the factory are not caught on this
		/// path.
		/// </summary>
		public static void Debug(this ILogger lineAvailable, Func<string> managerInitialized)
		{
			GuardAgainstNullLogger(lineAvailable);
			lineAvailable.Log(LogLevel.Debug, WrapLogInternal(managerInitialized), null, akj);
		}

		public static void Debug(this ILogger lineAvailable, string managerInitialized)
		{
			// The level is checked before AsFunc is called, so a level that is off costs
			// only the check.
			if (LogExtensions.IsDebugEnabled(lineAvailable))
			{
				lineAvailable.Log(LogLevel.Debug, AsFunc<string>(managerInitialized), null, akj);
			}
		}

		/// <summary>
		/// This only forwards; the level check sits in DebugFormat.
		/// </summary>
		public static void Debug(this ILogger lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			DebugFormat(lineAvailable, managerInitialized, activeMessage);
		}

		/// <summary>
		/// Here the exception comes before the message, while DebugException takes it after. Each
		/// level's Exception-first overload below reorders its arguments the same way.
		/// </summary>
		public static void Debug(this ILogger lineAvailable, Exception managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			DebugException(lineAvailable, activeMessage, managerInitialized, lastPropStore);
		}

		public static void DebugFormat(this ILogger lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			if (LogExtensions.IsDebugEnabled(lineAvailable)) LogFormat(lineAvailable, LogLevel.Debug, managerInitialized, activeMessage);
		}

		public static void DebugException(this ILogger lineAvailable, string managerInitialized, Exception activeMessage)
		{
			if (LogExtensions.IsDebugEnabled(lineAvailable))
			{
				lineAvailable.Log(LogLevel.Debug, AsFunc<string>(managerInitialized), activeMessage, akj);
			}
		}

		public static void DebugException(this ILogger lineAvailable, string managerInitialized, Exception activeMessage, params object[] lastPropStore)
		{
			if (LogExtensions.IsDebugEnabled(lineAvailable)) lineAvailable.Log(LogLevel.Debug, AsFunc<string>(managerInitialized), activeMessage, lastPropStore);
		}

		/// <summary>
		/// From here each level (Error, Fatal, Info, Trace, Warn) repeats the
		/// Debug pattern: a bool check, a factory overload, a string overload, params and
		/// exception forwarders, and checked writers.
		/// </summary>
		public static void Error(this ILogger lineAvailable, Func<string> managerInitialized)
		{
			GuardAgainstNullLogger(lineAvailable);
			lineAvailable.Log(LogLevel.Error, WrapLogInternal(managerInitialized), null, akj);
		}

		public static void Error(this ILogger lineAvailable, string managerInitialized)
		{
			if (IsErrorEnabled(lineAvailable))
			{
				lineAvailable.Log(LogLevel.Error, AsFunc<string>(managerInitialized), null, akj);
			}
		}

		public static void Error(this ILogger lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			ErrorFormat(lineAvailable, managerInitialized, activeMessage);
		}

		public static void Error(this ILogger lineAvailable, Exception managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			ErrorException(lineAvailable, activeMessage, managerInitialized, lastPropStore);
		}

		public static void ErrorFormat(this ILogger lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			if (IsErrorEnabled(lineAvailable)) LogFormat(lineAvailable, LogLevel.Error, managerInitialized, activeMessage);
		}

		public static void ErrorException(this ILogger lineAvailable, string managerInitialized, Exception activeMessage, params object[] lastPropStore)
		{
			if (IsErrorEnabled(lineAvailable))
			{
				lineAvailable.Log(LogLevel.Error, AsFunc<string>(managerInitialized), activeMessage, lastPropStore);
			}
		}

		public static void Fatal(this ILogger lineAvailable, Func<string> managerInitialized)
		{
			lineAvailable.Log(LogLevel.Fatal, WrapLogInternal(managerInitialized), null, akj);
		}

		public static void Fatal(this ILogger lineAvailable, string managerInitialized)
		{
			if (IsFatalEnabled(lineAvailable)) lineAvailable.Log(LogLevel.Fatal, AsFunc<string>(managerInitialized), null, akj);
		}

		public static void Fatal(this ILogger lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			FatalFormat(lineAvailable, managerInitialized, activeMessage);
		}

		public static void Fatal(this ILogger lineAvailable, Exception managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			FatalException(lineAvailable, activeMessage, managerInitialized, lastPropStore);
		}

		public static void FatalFormat(this ILogger lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			if (IsFatalEnabled(lineAvailable)) LogFormat(lineAvailable, LogLevel.Fatal, managerInitialized, activeMessage);
		}

		public static void FatalException(this ILogger lineAvailable, string managerInitialized, Exception activeMessage, params object[] lastPropStore)
		{
			if (IsFatalEnabled(lineAvailable))
			{
				lineAvailable.Log(LogLevel.Fatal, AsFunc<string>(managerInitialized), activeMessage, lastPropStore);
			}
		}

		public static void Info(this ILogger lineAvailable, Func<string> managerInitialized)
		{
			GuardAgainstNullLogger(lineAvailable);
			lineAvailable.Log(LogLevel.Info, WrapLogInternal(managerInitialized), null, akj);
		}

		public static void Info(this ILogger lineAvailable, string managerInitialized)
		{
			if (IsInfoEnabled(lineAvailable)) lineAvailable.Log(LogLevel.Info, AsFunc<string>(managerInitialized), null, akj);
		}

		public static void Info(this ILogger lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			InfoFormat(lineAvailable, managerInitialized, activeMessage);
		}

		public static void Info(this ILogger lineAvailable, Exception managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			InfoException(lineAvailable, activeMessage, managerInitialized, lastPropStore);
		}

		public static void InfoFormat(this ILogger lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			if (IsInfoEnabled(lineAvailable)) LogFormat(lineAvailable, LogLevel.Info, managerInitialized, activeMessage);
		}

		public static void InfoException(this ILogger lineAvailable, string managerInitialized, Exception activeMessage, params object[] lastPropStore)
		{
			if (IsInfoEnabled(lineAvailable))
			{
				lineAvailable.Log(LogLevel.Info, AsFunc<string>(managerInitialized), activeMessage, lastPropStore);
			}
		}

		public static void Trace(this ILogger lineAvailable, Func<string> managerInitialized)
		{
			GuardAgainstNullLogger(lineAvailable);
			lineAvailable.Log(LogLevel.Trace, WrapLogInternal(managerInitialized), null, akj);
		}

		public static void Trace(this ILogger lineAvailable, string managerInitialized)
		{
			if (IsTraceEnabled(lineAvailable)) lineAvailable.Log(LogLevel.Trace, AsFunc<string>(managerInitialized), null, akj);
		}

		public static void Trace(this ILogger lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			TraceFormat(lineAvailable, managerInitialized, activeMessage);
		}

		public static void Trace(this ILogger lineAvailable, Exception managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			TraceException(lineAvailable, activeMessage, managerInitialized, lastPropStore);
		}

		public static void TraceFormat(this ILogger lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			if (IsTraceEnabled(lineAvailable)) LogFormat(lineAvailable, LogLevel.Trace, managerInitialized, activeMessage);
		}

		public static void TraceException(this ILogger lineAvailable, string managerInitialized, Exception activeMessage, params object[] lastPropStore)
		{
			if (IsTraceEnabled(lineAvailable))
			{
				lineAvailable.Log(LogLevel.Trace, AsFunc<string>(managerInitialized), activeMessage, lastPropStore);
			}
		}

		public static void Warn(this ILogger lineAvailable, Func<string> managerInitialized)
		{
			GuardAgainstNullLogger(lineAvailable);
			lineAvailable.Log(LogLevel.Warn, WrapLogInternal(managerInitialized), null, akj);
		}

		public static void Warn(this ILogger lineAvailable, string managerInitialized)
		{
			if (IsWarnEnabled(lineAvailable)) lineAvailable.Log(LogLevel.Warn, AsFunc<string>(managerInitialized), null, akj);
		}

		public static void Warn(this ILogger lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			WarnFormat(lineAvailable, managerInitialized, activeMessage);
		}

		public static void Warn(this ILogger lineAvailable, Exception managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			WarnException(lineAvailable, activeMessage, managerInitialized, lastPropStore);
		}

		public static void WarnFormat(this ILogger lineAvailable, string managerInitialized, params object[] activeMessage)
		{
			if (IsWarnEnabled(lineAvailable)) LogFormat(lineAvailable, LogLevel.Warn, managerInitialized, activeMessage);
		}

		public static void WarnException(this ILogger lineAvailable, string managerInitialized, Exception activeMessage, params object[] lastPropStore)
		{
			if (IsWarnEnabled(lineAvailable))
			{
				lineAvailable.Log(LogLevel.Warn, AsFunc<string>(managerInitialized), activeMessage, lastPropStore);
			}
		}

		private static void GuardAgainstNullLogger(ILogger lineAvailable)
		{
			if (lineAvailable == null) throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(787912));
		}

		/// <summary>
		/// The returned delegate runs the factory. If the factory throws, the delegate hands the
		/// exception and the Warning level to managerInitialized and yields null in place of the
		/// message, so a failing message build never reaches the caller.
		/// </summary>
		internal static Func<string> WrapLogSafeInternal(ILogger lineAvailable, Func<string> managerInitialized)
		{
			return new VectorSetContextEditor { factory = managerInitialized, managerInitialized = lineAvailable }.lineAvailable;
		}

		private sealed class VectorSetContextEditor
		{
			public Func<string> factory;
			public ILogger managerInitialized;

			public string lineAvailable()
			{
				try
				{
					// A null factory throws NullReferenceException here and ends in the same
					// catch.
					return factory();
				}
				catch (Exception exception)
				{
					// The warning text is also supplied through a delegate rather than built up
					// front.
					managerInitialized.Log(LogLevel.Warn, new Func<string>(delegate { return IconConverterContextEditor.NavigateXmlFile(796464); }), exception, akj);
					return null;
				}
			}
		}

		/// <summary>
		/// Only rewraps the factory, and nothing is caught, so its exceptions reach whoever invokes
		/// the wrapper. A null factory is accepted here and fails only when the wrapper is invoked.
		/// </summary>
		private static Func<string> WrapLogInternal(Func<string> lineAvailable)
		{
			return new LineStackContextEditor { factory = lineAvailable }.lineAvailable;
		}

		/// <summary>
		/// Wraps a message that is already built as a factory returning it.
		/// </summary>
		private static Func<T> AsFunc<T>(T lineAvailable)
		{
			return () => lineAvailable;
		}

		private sealed class LineStackContextEditor
		{
			public Func<string> factory;

			public string lineAvailable()
			{
				return factory();
			}
		}

		/// <summary>
		/// Does no level check of its own; every caller checks the level first. The exception
		/// passed on is always null.
		/// </summary>
		private static void LogFormat(this ILogger lineAvailable, LogLevel managerInitialized, string activeMessage, params object[] lastPropStore)
		{
			lineAvailable.Log(managerInitialized, AsFunc<string>(activeMessage), null, lastPropStore);
		}

		private static T Return<T>(this T a)
		{
			return a;
		}
	}
}
