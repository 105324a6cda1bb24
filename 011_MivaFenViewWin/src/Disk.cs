/*
 * Wraps a form field widget: SearchCommand mirrors the view's ShowFormFields setting, and
 * TestPartition gives 0 for a locked annotation and 255 otherwise.
 */
namespace MivaFen.View.Win
{
    using MivaFen.View.Forms;

    internal class Disk : FileStream
    {
        internal Disk(PdfVisualFieldWidget visualAnnotation, ToolboxAttribute viewWin)
            : base(visualAnnotation, viewWin)
        {
        }

        protected override bool SearchCommand
        {
            get { return windowCollection.ShowFormFields; }
        }

        protected override int TestPartition()
        {
            return previousContainer.Annotation.Locked ? 0 : 255;
        }
    }
}
