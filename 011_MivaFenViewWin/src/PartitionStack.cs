using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Text annotations always return 0, so the lock flag is never consulted.
    /// </summary>
    internal class PartitionStack : XmlFileSerializer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PartitionStack"/> class.
        /// </summary>
        internal PartitionStack(PdfVisualTextAnnotation visualAnnotation, DeviceDesigner doc)
            : base(visualAnnotation, doc)
        {
        }

        protected override int UnregisterProcess()
        {
            return 0;
        }
    }
}
