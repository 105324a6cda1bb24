using MivaFen.Wpf;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents known PdfFileAttachmentAnnotation name values.
    /// </summary>
    public class PdfFileAttachmentAnnotationName
    {
        /// <summary>
        /// Represents the Graph file attachment annotation name.
        /// </summary>
        public const string Graph = "Graph";
        /// <summary>
        /// Represents the Paperclip file attachment annotation name.
        /// </summary>
        public const string Paperclip = "Paperclip";
        /// <summary>
        /// Represents the PushPin file attachment annotation name.
        /// </summary>
        public const string PushPin = "PushPin";
        /// <summary>
        /// Represents the Tag file attachment annotation name.
        /// </summary>
        public const string Tag = "Tag";
        /// <summary>
        /// Initializes new instance of the PdfFileAttachmentAnnotationName class.
        /// </summary>
        private PdfFileAttachmentAnnotationName()
        {
        }


        /// <summary>
        /// Determines whether a specified name is one of the standard names.
        /// </summary>
        /// <param name="name">The name to determine whether it is a standard name.</param>
        /// <returns>True if name is one of standard names, otherwise False.</returns>
        public static bool IsStandardName(string name)
        {
            // This compares against the same four values that ShowNode can draw, so keep both
            // lists in step. The comparison is exact and case-sensitive.
            if (name == MemoryInfo.BatchBuildMethod(615159) ||
                name == MemoryInfo.BatchBuildMethod(615170) ||
                name == MemoryInfo.BatchBuildMethod(615189) ||
                name == MemoryInfo.BatchBuildMethod(88733))
            {
                return true;
            }
            // A null or empty name is not standard.
            return false;
        }
    }
}
