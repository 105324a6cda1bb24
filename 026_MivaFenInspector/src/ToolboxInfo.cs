/*
 * Configures an ActionHelper variant entirely through field settings. CopyAssembly sets both guard
 * characters, the fontMap and previousReason flags, currentManager, colorToken, firstCaption and
 * propStorePosition, then makes four ComponentAttribute assignments into previousVariable. It
 * never calls base.CopyAssembly, so the only setup this override performs is the assignments shown
 * here. The class adds no encoding logic of its own; the other methods come from ActionHelper and
 * read these fields.
 */
namespace MivaFen.Inspector
{
    public class ToolboxInfo : ActionHelper
    {
        public ToolboxInfo()
        {
        }

        public ToolboxInfo(string firstContainer)
            : base(firstContainer)
        {
        }

        /// <summary>
        /// Unlike the other variants, this override does not call the base first, so any field the
        /// base version would set but this one leaves alone keeps whatever value it already had.
        /// </summary>
        protected override void CopyAssembly()
        {
            activeReason = (char)PaneScopeAspectDesigner.HideSolution(1295784);
            syncObject = (char)PaneScopeAspectDesigner.HideSolution(1295788);
            fontMap = PaneScopeAspectDesigner.HideSolution(1295792) != 0;
            previousReason = PaneScopeAspectDesigner.HideSolution(1295796) != 0;
            currentManager = ImageOptionsAspectDesigner.BuildDomain(54923);
            // colorToken comes from ReduceAspect rather than HideSolution, so its type and meaning
            // follow that lookup.
            colorToken = PaneScopeAspectDesigner.ReduceAspect(1295800);
            int[] captions = new int[PaneScopeAspectDesigner.HideSolution(1295808)];
            captions[PaneScopeAspectDesigner.HideSolution(1295812)] = PaneScopeAspectDesigner.HideSolution(1295816);
            this.firstCaption = captions;
            propStorePosition = (RegistryInfo)PaneScopeAspectDesigner.HideSolution(1295820);

            // Each block fills a fresh byte array through SplitBookmark from its key and stores a
            // ComponentAttribute built from a char, an int and that array under a char key in
            // previousVariable.
            byte[] data = new byte[PaneScopeAspectDesigner.HideSolution(1295836)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1295840);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1295824)] = new ComponentAttribute((char)PaneScopeAspectDesigner.HideSolution(1295828), PaneScopeAspectDesigner.HideSolution(1295832), data);

            data = new byte[PaneScopeAspectDesigner.HideSolution(1295862)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1295866);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1295850)] = new ComponentAttribute((char)PaneScopeAspectDesigner.HideSolution(1295854), PaneScopeAspectDesigner.HideSolution(1295858), data);

            data = new byte[PaneScopeAspectDesigner.HideSolution(1295890)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1295894);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1295878)] = new ComponentAttribute((char)PaneScopeAspectDesigner.HideSolution(1295882), PaneScopeAspectDesigner.HideSolution(1295886), data);

            data = new byte[PaneScopeAspectDesigner.HideSolution(1295918)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1295922);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1295906)] = new ComponentAttribute((char)PaneScopeAspectDesigner.HideSolution(1295910), PaneScopeAspectDesigner.HideSolution(1295914), data);
        }
    }
}
