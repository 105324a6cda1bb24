using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    /// <summary>
    /// File attachment annotations always return 0, whether or not they are locked.
    /// </summary>
    internal class FormDictionary : XmlFileSerializer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormDictionary"/> class.
        /// </summary>
        internal FormDictionary(PdfVisualFileAttachmentAnnotation visualAnnotation, DeviceDesigner doc)
            : base(visualAnnotation, doc)
        {
        }

        protected override int UnregisterProcess()
        {
            return 0;
        }
    }
}
