/*
 * Wraps a form field widget and rates it by lock state. BitmapDictionary builds on it to group
 * check widgets.
 */
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
    internal class PartitionInfo : EmulatorInvoker
    {
        internal PartitionInfo(PdfVisualFieldWidget activeManager, PluginSerializer dataPosition)
            : base(activeManager, dataPosition)
        {
        }

        /// <summary>
        /// Returns only two values: 255 when the field is unlocked and 0 when it is locked.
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
