/*
 * Ties a visual page and its page index to a ToolbarDictionary, and always passes
 * ImageHelper.dataCount as the image helper.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using MivaFen;
    using MivaFen.Graphics;
    using MivaFen.View;

    //Internal
    class ConditionProvider : ToolbarDictionary
    {
        internal ConditionProvider(PdfVisualPage visualPage, int pageIndex)
            : base(ImageHelper.dataCount, visualPage, pageIndex)
        {
        }
    }
}
