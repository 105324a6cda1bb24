using System;
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    //
    //The type of message that the logger logs
    //
    enum LogLevel
    {
        /// <summary>
        /// The implicit values run upward from 0, so comparing levels as numbers orders them by
        /// severity.
        /// </summary>
        Trace = 0,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    [ComVisible(false)]
    interface ILogger
    {
        /// <summary>
        /// The message is a Func, so the text is only built if the logger actually emits it.
        /// </summary>
        bool Log(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
    }

    //
    // Provides a mechanism to create instances of Logger
    //
    [ComVisible(false)]
    interface ILogManager
    {
        //
        // Gets the specified named Logger.
        //
        // <param name="name">Name of the logger.</param>
        // <returns>The logger reference with the specified name</returns>
        Logger GetLogger(string name);

        //
        // Opens the nested logger.
        //
        // <param name="ndc">The NDC message to be pushed onto the stack.</param>
        // <returns>A disposable object that pops the pushed message off the NDC stack.</returns>
        IDisposable OpenNestedLogger(string ndc);

        //
        // Opens the mapped logger.
        //
        // <param name="key">The parameter key to add to the event.</param>
        // <param name="value">The parameter value to add to the event.</param>
        // <param name="overwrite">If set to <c>true</c> key. Whether to overwrite mapped diagnostic context with the existing one.</param>
        // <returns>A disposable object that pops the pushed message off the mapped diagnostic context.</returns>
        IDisposable OpenMappedLogger(string key, object value, bool overwrite = false);
    }

    /// <summary>
    /// Delegate form of ILogger.Log with the same signature, so a method group can be wrapped
    /// without an adapter.
    /// </summary>
    delegate bool Logger(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
}
