/*
 * Writes log messages whose level passes a threshold to the console, each prefixed with its level,
 * UTC time and a [rhinocode] tag, and raises MessageLogged with the same data. Main sets the
 * threshold once from the parsed flags before logging anything, and the level-named methods all
 * forward to Write.
 */
using System;

using Rhino.Runtime.Code.Logging;

namespace RhinoCodePluginCLI
{
    internal class ConsoleLogger : ILogger
    {
        /// <inheritdoc/>
        public event LoggerEventHandler<LoggerWriteEventArgs> MessageLogged;

        /// <summary>
        /// Threshold used by Write; a message is printed only when its level compares at or above
        /// this value.
        /// </summary>
        public LogLevel Level { get; set; } = LogLevel.Critical;

        public string Text { get; } = string.Empty;

        public static LogLevel ParseLogLevel(RCRPipeCLI.Args args)
        {
            // Verbose flag lowers the threshold to Debug; without it the Critical default stays.
            var level = LogLevel.Critical;
            if (args.IsVerbose)
                level = LogLevel.Debug;

            return level;
        }

        /// <inheritdoc/>
        public void Critical(string message) => Write(LogLevel.Critical, message);

        /// <inheritdoc/>
        public void Error(string message) => Write(LogLevel.Error, message);

        /// <inheritdoc/>
        public void Warn(string message) => Write(LogLevel.Warn, message);

        /// <inheritdoc/>
        public void Info(string message) => Write(LogLevel.Info, message);

        /// <inheritdoc/>
        public void Debug(string message) => Write(LogLevel.Debug, message);

        /// <inheritdoc/>
        public void Trace(string message) => Write(LogLevel.Trace, message);

        /// <inheritdoc/>
        public void Write(LogLevel level, string message)
        {
            // Comparison goes by the LogLevel enum order, so a message below the threshold writes
            // nothing and raises no event.
            if (level >= Level)
            {
                var date = DateTime.UtcNow;
                var formatedMessage = $"{level} {date} [rhinocode] {message}";
                Console.WriteLine(formatedMessage);
                // Subscribers get both the raw message and the formatted line, with the same
                // timestamp that was printed.
                MessageLogged?.Invoke(this, new LoggerWriteEventArgs(date, level, message, formatedMessage));
            }
        }

        /// <inheritdoc/>
        public void Clear()
        {
            // Only clears the console window; MessageLogged is not raised.
            Console.Clear();
        }
    }
}
