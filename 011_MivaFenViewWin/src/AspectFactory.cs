/*
 * Extends NetworkContext with a PdfVisualPage and an integer that the constructor sets once and
 * that are read back through the JoinBuilder and ReduceMemory properties.
 */
namespace MivaFen.View.Win
{
    class AspectFactory : NetworkContext
    {
        internal AspectFactory(FunctionSet pdfAppType, PdfVisualPage pdfPage, int actionID)
            : base(pdfAppType)
        {
            this.pdfPage = pdfPage;
            this.actionID = actionID;
        }


        internal int ReduceMemory
        {
            get { return actionID; }
        }


        internal PdfVisualPage JoinBuilder
        {
            get { return pdfPage; }
        }

        protected int actionID;
        protected PdfVisualPage pdfPage;
    }
}
