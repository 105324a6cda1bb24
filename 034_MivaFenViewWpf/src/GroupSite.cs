/*
 * A ToolbarDictionary that also carries a map from visual annotations to integers, kept by
 * reference and exposed through OrderAssistant.
 */
namespace MivaFen.View.Wpf
{
    using System.Collections.Generic;
    using MivaFen.View;
    using MivaFen.View.Annotations;

    //Internal
    class GroupSite : ToolbarDictionary
    {
        /// <summary>
        /// The dictionary is not copied, so later changes the caller makes to it show through here.
        /// </summary>
        protected Dictionary<PdfVisualAnnotation, int> _annotations;

        internal GroupSite(ImageHelper imageHelper, Dictionary<PdfVisualAnnotation, int> annotations, PdfVisualPage visualPage, int pageIndex)
            : base(imageHelper, visualPage, pageIndex)
        {
            _annotations = annotations;
        }

        internal Dictionary<PdfVisualAnnotation, int> OrderAssistant
        {
            get
            {
                return _annotations;
            }
        }
    }
}
