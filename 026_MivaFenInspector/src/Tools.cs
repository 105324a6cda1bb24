/*
 * Declares two int enums, a delegate and a logging interface. ILogManager gives out named Logger
 * instances, and it opens disposable handles for nested or value-mapped loggers.
 */
using System;

namespace MivaFen.Inspector
{
    internal enum ToolboxContextContextEditor : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
    }

    public enum ToolboxEventArgs : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
    }

    internal delegate void ToolboxStream(BuilderSerializer path, OptionsInvoker gs, MenuLoader fillMode, bool isTextPath);

    internal interface ILogManager
    {
        Logger GetLogger(string name);

        IDisposable OpenNestedLogger(string name);

        /// <summary>
        /// Because option defaults to false, callers can pass just a name and a value.
        /// </summary>
        IDisposable OpenMappedLogger(string name, object value, bool option = false);
    }
}
