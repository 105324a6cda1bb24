/*
 * Holds public state for one entry and reallocates the int buffer rootUri whenever categoryEnabled
 * exceeds childAddress, which records the size last requested.
 */
using System.Drawing.Drawing2D;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal class ConditionOptionsContextEditor
    {
        public int pf;

        public int managerInitialized;

        public int activeMessage;

        public int lastPropStore;

        public uint childVariable;

        public uint messageCollection;

        public uint activeManager;

        public GroupDictionaryContextEditor[] addressAvailable;

        public uint lockMap;

        public int[] rootUri;

        public bool currentName;

        public uint categoryEnabled;

        public uint childAddress;

        public int[] logHeader;

        public uint sessionEnabled;

        public uint dataHeader;

        public uint categorySet;

        public uint nextWrapper;

        public int managerEnabled;

        public ConditionOptionsContextEditor()
        {
        }

        public void lineAvailable()
        {
            // Both branches reallocate when categoryEnabled exceeds childAddress. currentName only
            // picks which SaveLine divisor and new currentName value apply. A null rootUri always
            // takes this branch, even when the size has not grown.
            if (this.rootUri == null || (this.categoryEnabled > this.childAddress && !this.currentName))
            {
                // The old contents are dropped, not copied. The element count is categoryEnabled
                // divided by the SaveLine result, and a zero divisor would throw.
                this.rootUri = new int[(ulong)(this.categoryEnabled / (uint)PaneManagerContextEditor.SaveLine(2728547))];
                // Storing the requested size blocks further reallocation until categoryEnabled
                // grows past it.
                this.childAddress = this.categoryEnabled;
                this.currentName = (PaneManagerContextEditor.SaveLine(2728551) != 0);
                return;
            }
            if (this.categoryEnabled > this.childAddress)
            {
                // With categoryEnabled 100, childAddress 40 and currentName true, the first branch
                // is skipped and this one runs.
                this.rootUri = new int[(ulong)(this.categoryEnabled / (uint)PaneManagerContextEditor.SaveLine(2728555))];
                this.childAddress = this.categoryEnabled;
                this.currentName = (PaneManagerContextEditor.SaveLine(2728559) != 0);
            }
        }
    }
}
