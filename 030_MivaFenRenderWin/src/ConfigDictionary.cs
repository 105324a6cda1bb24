/*
 * Pool of OptionsEditor cells kept as a chain through managerPosition behind a sentinel head.
 * SaveDialog returns the next cell in the chain and allocates only when the chain ends.
 * DetachPackage rewinds, so later calls overwrite earlier cells, and ViewTemplate drops the whole
 * chain.
 */
namespace MivaFen.Render.Win
{
    internal class ConfigDictionary
    {
        private OptionsEditor head;
        private OptionsEditor current;

        internal ConfigDictionary() {
            this.ViewTemplate();
        }

        /// <summary>
        /// Reused cells get all four values and both link fields reset, so callers can rely on
        /// filterPosition and nextSession being null.
        /// </summary>
        internal OptionsEditor SaveDialog(int x, int y, int cover, int area) {
            var cell = this.current.managerPosition;

            if (cell == null) {
                cell = new OptionsEditor(x, y, cover, area);
                this.current.managerPosition = cell;
            }
            else {
                cell.firstName = x;
                cell.querySet = y;
                cell.addressDisposed = cover;
                cell.captionToken = area;
                cell.filterPosition = null;
                cell.nextSession = null;
            }
            this.current = this.current.managerPosition;
            return cell;
        }

        internal void DetachPackage() {
            this.current = this.head;
        }

        internal void ViewTemplate() {
            this.head = this.current = new OptionsEditor(32767, 32767, 0, 0);
        }
    }
}
