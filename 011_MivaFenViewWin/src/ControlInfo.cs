/*
 * A SymbolTree node built from TreeNodeOptions that also carries a PdfVisualPage and an integer
 * index. Both are set once in the constructor and read back through SplitSolution and
 * CopyTextFile.
 */
namespace MivaFen.View.Win
{
    internal class ControlInfo : SymbolTree
    {
        #region Fields

        protected int idInitialized;
        protected PdfVisualPage sessionSet;

        #endregion Fields

        #region Constructors

        internal ControlInfo(TreeNodeOptions options, PdfVisualPage page, int index) : base(options)
        {
            sessionSet = page;
            idInitialized = index;
        }

        #endregion Constructors

        #region Properties

        internal int CopyTextFile => idInitialized;

        internal PdfVisualPage SplitSolution => sessionSet;

        #endregion Properties
    }
}
