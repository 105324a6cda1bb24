/*
 * Declares two static string-array fields shared by the whole partial class.
 */
namespace MivaFen.Inspector {
    partial class AssemblyInvoker {
        /// <summary>
        /// Static, so null until assigned and shared process-wide.
        /// </summary>
        static string[] lineAvailable;
        static string[] managerInitialized;
    }
}
