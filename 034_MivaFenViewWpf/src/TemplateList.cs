/*
 * Holds a visual page and a row number, passing the line collection to the base QueueOptions and
 * exposing the page and row through read-only properties; StoreInvoker supplies
 * LineCollection.lockAvailable as that collection.
 */
using MivaFen.View.Layouts;

namespace MivaFen.View.Wpf
{
    class TemplateList : QueueOptions
    {
        protected int lockAvailable;

        protected PdfVisualPage lockInstance;

        internal TemplateList(LineCollection text, PdfVisualPage visual, int row):base(text)
        {
            this.lockInstance = visual;
            lockAvailable = row;
        }

        internal int LoadEditor
        {
            get { return lockAvailable; }
        }

        internal PdfVisualPage DeployTextFile
        {
            get { return lockInstance; }
        }
    }


    class StoreInvoker : TemplateList
    {
        internal StoreInvoker(PdfVisualPage visual, int row)
            : base(LineCollection.lockAvailable, visual, row)
        {
        }
    }
}
