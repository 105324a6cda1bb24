using System.Linq;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Names of the four standard icons; only these get a drawn appearance from the annotation.
    /// </summary>
    public class PdfFileAttachmentAnnotationName
    {
        /// <summary>
        /// Graph name for file attachment annotation icon.
        /// </summary>
        public const string Graph = "Graph";

        /// <summary>
        /// Paperclip name for file attachment annotation icon.
        /// </summary>
        public const string Paperclip = "Paperclip";

        /// <summary>
        /// PushPin name for file attachment annotation icon.
        /// </summary>
        public const string PushPin = "PushPin";

        /// <summary>
        /// Tag name for file attachment annotation icon.
        /// </summary>
        public const string Tag = "Tag";

        /// <summary>
        /// Private so the class serves only as a holder for the name constants.
        /// </summary>
        private PdfFileAttachmentAnnotationName()
        {
            // Prevents from instantiation.
        }

        /// <summary>
        /// Returns true if name is standard name.
        /// </summary>
        public static bool IsStandardName(string name)
        {
            // The comparison is ordinal and case-sensitive, so "pushpin" is not treated as
            // standard.
            if (name == PdfFileAttachmentAnnotationName.Graph ||
                name == PdfFileAttachmentAnnotationName.PushPin ||
                name == PdfFileAttachmentAnnotationName.Paperclip ||
                name == PdfFileAttachmentAnnotationName.Tag)
            {
                return true;
            }

            return false;
        }
    }
}
