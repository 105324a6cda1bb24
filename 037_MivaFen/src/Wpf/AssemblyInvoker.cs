/*
 * Declares an internal enum with three named values, numbered by declaration order.
 */
namespace MivaFen.Wpf {
    internal enum AssemblyInvoker {
        /// <summary>
        /// Value 0, so also the default of an unassigned field.
        /// </summary>
        activeName,
        keywordsDisposed,
        filterID,
    }
}
