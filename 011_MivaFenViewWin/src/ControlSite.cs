/*
 * Wraps a polyline annotation for the Windows view; TestPartition always returns 0, so the
 * annotation's lock state is never consulted here.
 */
namespace MivaFen.View.Win
{
    using MivaFen.View.Annotations;

    internal class ControlSite : FileStream
    {
        internal ControlSite(PdfVisualPolylineAnnotation visualAnnotation, ToolboxAttribute viewWin)
            : base(visualAnnotation, viewWin)
        {
        }

        #region Overrides

        protected override int TestPartition()
        {
            return 0;
        }

        #endregion
    }
}
