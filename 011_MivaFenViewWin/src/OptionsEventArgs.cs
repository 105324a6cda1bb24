/*
 * Wraps a square annotation and rates it by its lock state.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class OptionsEventArgs : EmulatorInvoker
    {
        internal OptionsEventArgs(PdfVisualSquareAnnotation activeManager, PluginSerializer dataPosition)
            : base(activeManager, dataPosition)
        {
        }

        /// <summary>
        /// Reads Locked on every call instead of storing it, so the result follows the current lock
        /// state.
        /// </summary>
        protected override int ExtractXmlFile()
        {
            if (!this.lastCancel.Annotation.Locked)
            {
                return 255; //highest priority.
            }

            return 0; //locked, lowest priority.
        }
    }
}
