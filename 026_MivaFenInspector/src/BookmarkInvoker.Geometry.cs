namespace MivaFen.Inspector
{
    using DevExpress.LookAndFeel;
    using DevExpress.Skins;
    using DevExpress.Utils.Drawing;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;

    public partial class BookmarkInvoker : XtraUserControl
    {
        private NetworkScope GetPathBounds(
            DialogLayout lineAvailable)
        {
            NetworkScope result = new NetworkScope();

            double left = PaneManagerContextEditor.AttachDrive(2662128);
            double bottom = PaneManagerContextEditor.AttachDrive(2662136);
            double right = PaneManagerContextEditor.AttachDrive(2662144);
            double top = PaneManagerContextEditor.AttachDrive(2662152);

            if (lineAvailable.LoadReference.Count == PaneManagerContextEditor.SaveLine(2662160))
            {
                double zero = PaneManagerContextEditor.AttachDrive(2662164);
                top = zero;
                right = zero;
                bottom = zero;
                left = zero;
            }
            else
            {
                for (int r = PaneManagerContextEditor.SaveLine(2662172); r < lineAvailable.LoadReference.Count; r += PaneManagerContextEditor.SaveLine(2662184))
                {
                    ActionList[] rowPoints = lineAvailable.LoadReference[r].RebuildAddin;

                    if (rowPoints != null)
                    {
                        for (int p = PaneManagerContextEditor.SaveLine(2662176); p < rowPoints.Length; p += PaneManagerContextEditor.SaveLine(2662180))
                        {
                            if (left > rowPoints[p].SaveLine)
                            {
                                left = rowPoints[p].SaveLine;
                            }

                            if (bottom > rowPoints[p].RebuildAddin)
                            {
                                bottom = rowPoints[p].RebuildAddin;
                            }

                            if (right < rowPoints[p].SaveLine)
                            {
                                right = rowPoints[p].SaveLine;
                            }

                            if (top < rowPoints[p].RebuildAddin)
                            {
                                top = rowPoints[p].RebuildAddin;
                            }
                        }
                    }
                }
            }

            if (lineAvailable.ChangeDomain != null)
            {
                left -= lineAvailable.ChangeDomain.DisposeMethod / PaneManagerContextEditor.AttachDrive(2662188);
                bottom -= lineAvailable.ChangeDomain.DisposeMethod / PaneManagerContextEditor.AttachDrive(2662196);
                right += lineAvailable.ChangeDomain.DisposeMethod / PaneManagerContextEditor.AttachDrive(2662204);
                top += lineAvailable.ChangeDomain.DisposeMethod / PaneManagerContextEditor.AttachDrive(2662212);
            }

            return new NetworkScope(left, bottom, right - left, top - bottom);
        }

        private int CountPathPoints(DialogLayout lineAvailable)
        {
            int count = PaneManagerContextEditor.SaveLine(2662220);

            for (int i = PaneManagerContextEditor.SaveLine(2662224); i < lineAvailable.LoadReference.Count; i += PaneManagerContextEditor.SaveLine(2662228))
            {
                ActionList[] p = lineAvailable.LoadReference[i].RebuildAddin;

                if (p != null)
                {
                    count += p.Length;
                }
            }

            return count;
        }

        private ResourceTree MapToPage(NetworkScope lineAvailable)
        {
            ActionList p0 = this.page.ReduceOptions(new ActionList(lineAvailable.ReplaceComponent, lineAvailable.AttachDrive));
            ActionList p1 = this.page.ReduceOptions(new ActionList(lineAvailable.ReplaceComponent + lineAvailable.ToggleDatabase, lineAvailable.AttachDrive + lineAvailable.EditConfig));
            return new ResourceTree(p0.SaveLine, p0.RebuildAddin, p1.SaveLine, p1.RebuildAddin);
        }
    }
}
