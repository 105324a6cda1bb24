using MivaFen.Xamarin.iOS;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a PDF file attachment annotation's icon names.
    /// </summary>
    public class PdfFileAttachmentAnnotationName
    {
        /// <summary>
        /// Represents a graph icon name.
        /// </summary>
        public const string Graph = "Graph";

        /// <summary>
        /// Represents a paperclip icon name.
        /// </summary>
        public const string Paperclip = "Paperclip";

        /// <summary>
        /// Represents a pushpin icon name.
        /// </summary>
        public const string PushPin = "PushPin";

        /// <summary>
        /// Represents a tag icon name.
        /// </summary>
        public const string Tag = "Tag";

        #region Constructor

        /// <summary>
        /// Private so the type only serves as a holder for the name constants and IsStandardName.
        /// </summary>
        private PdfFileAttachmentAnnotationName()
        {
            // constructor disable
        }

        #endregion

        #region "Static"

        /// <summary>
        /// Determines whether name belongs to one of the standard PDF file attachment annotation icon names.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>true if name corresponds to one of the standard PDF file attachment annotation icon names, false - otherwise.</returns>
        public static bool IsStandardName(string name)
        {
            // Compares case-sensitively against the four icon names; null or any other text gives
            // false.
            if (name == SelectionResolver.NavigateProcess(627028) ||
                name == SelectionResolver.NavigateProcess(627039) ||
                name == SelectionResolver.NavigateProcess(627058))
            {
                return true;
            }

            return name == SelectionResolver.NavigateProcess(81581);
        }

        #endregion
    }
}
