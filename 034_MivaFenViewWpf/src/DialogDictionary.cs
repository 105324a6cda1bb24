using System.Windows;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Base for modes that draw with a path appearance and carry a resource table.
    /// </summary>
    internal class DialogDictionary : InteractionAssistant
    {
        protected PathVisualAppearance m_Appearance;
        protected ResourceTable m_ToolbarItemContainerStyle;

        internal DialogDictionary(PdfDocumentView formHandler)
            : base(formHandler)
        {
        }

        internal ResourceTable SearchMenuItem
        {
            get
            {
                return m_ToolbarItemContainerStyle;
            }
            set
            {
                m_ToolbarItemContainerStyle = value;
            }
        }
    }
}
