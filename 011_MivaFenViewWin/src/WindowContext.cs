/*
 * Wraps a polyline annotation and gives it a fixed rating.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class WindowContext : EmulatorInvoker
    {
        internal WindowContext(PdfVisualPolylineAnnotation activeManager, PluginSerializer dataPosition)
            : base(activeManager, dataPosition)
        {
        }

        /// <summary>
        /// Locked is never read here, so an unlocked polyline still rates 0.
        /// </summary>
        protected override int ExtractXmlFile()
        {
            return 0; //always lowest priority.
        }
    }
}
