/*
 * Keeps a list of DriveResolver.EmulatorLayout entries plus one flag, and answers whether
 * LineHelper.ReduceDialog accepts any entry. SaveLine sets both fields and must run first, since
 * RebuildAddin enumerates the stored list.
 */
namespace MivaFen.Inspector
{
    internal class LineManager
    {
        private bool lineAvailable;

        private System.Collections.Generic.List<DriveResolver.EmulatorLayout> managerInitialized;

        public LineManager()
        {
        }

        internal void SaveLine(DriveResolver lineAvailable, TeltanexSite managerInitialized, bool activeMessage)
        {
            this.lineAvailable = activeMessage;
            // The list is what ReplaceTextFile returns when given the output of CopyLine on the
            // same resolver.
            this.managerInitialized = lineAvailable.ReplaceTextFile((uint)PaneManagerContextEditor.SaveLine(1485266), lineAvailable.CopyLine((uint)PaneManagerContextEditor.SaveLine(1485270), managerInitialized));
        }

        internal bool RebuildAddin(int[] lineAvailable, int managerInitialized, int activeMessage, NetworkDictionary lastPropStore)
        {
            using (System.Collections.Generic.List<DriveResolver.EmulatorLayout>.Enumerator enumerator = this.managerInitialized.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    DriveResolver.EmulatorLayout item = enumerator.Current;
                    // The saved flag goes unchanged to every test; the first passing entry ends
                    // the walk with one fixed result, and an empty or fully rejected list gives
                    // the other.
                    if (LineHelper.ReduceDialog(lastPropStore, item.lineAvailable, lineAvailable, managerInitialized, activeMessage, this.lineAvailable))
                    {
                        return PaneManagerContextEditor.SaveLine(1485274) != 0;
                    }
                }
            }

            return PaneManagerContextEditor.SaveLine(1485278) != 0;
        }
    }
}
