/*
 * Builds a path in two growable arrays that come from FormOptions. Coordinates go in the double
 * array sessionEnabled, whose live slice starts at dataHeader and holds categorySet entries.
 * Command bytes go in categoryEnabled, whose live slice starts at childAddress and holds logHeader
 * entries. Each append method first calls CopyMethod to reserve room, then writes its values after
 * the live coordinate slice and one command byte after the live command slice. SaveAspect instead
 * prepends, by moving both start offsets back. Relative variants add their arguments to the last
 * stored pair, read through ProcessMenu and SelectMenuItem, and ResolveNetwork hands the current
 * arrays and offsets to a new FormOptions.
 */
namespace MivaFen.Inspector
{
using System;
using System.ComponentModel;

            [EditorBrowsable(EditorBrowsableState.Never)]

    public class BuilderSerializer : FormOptions
    {
        public const byte lineAvailable = 0;
        public const byte managerInitialized = 1;
        public const byte activeMessage = 2;
        public const byte lastPropStore = 3;
        public const byte childVariable = 4;
        public const byte messageCollection = 5;

        /// <summary>
        /// First pending offset. OrderComponent sets it, FreeView adds it to its first value and
        /// then resets it, and the protected constructor and both DisableAssistant overloads reset
        /// it as well.
        /// </summary>
        private double activeManager;
        /// <summary>
        /// Second pending offset, paired with activeManager. FreeView adds it to its second value
        /// and then resets it.
        /// </summary>
        private double addressAvailable;

        /// <summary>
        /// Sizes both arrays from fixed values, then calls AddAssembly, which resets every offset
        /// and count and writes one command byte.
        /// </summary>
        public BuilderSerializer()
        {
            this.sessionEnabled = new double[PaneManagerContextEditor.SaveLine(44261)];
            this.categoryEnabled  = new byte[PaneManagerContextEditor.SaveLine(44265)];
            this.AddAssembly();
        }

        /// <summary>
        /// Gives both arrays the capacity passed in and sets the offsets and counts directly.
        /// Unlike the default constructor, it writes no command byte.
        /// </summary>
        protected BuilderSerializer(int lineAvailable)
        {
            this.sessionEnabled = new double[lineAvailable];
            this.categorySet = PaneManagerContextEditor.SaveLine(44269);
            this.dataHeader = PaneManagerContextEditor.SaveLine(44273);
            this.categoryEnabled = new byte[lineAvailable];
            this.logHeader = PaneManagerContextEditor.SaveLine(44277);
            this.childAddress = PaneManagerContextEditor.SaveLine(44281);
            this.activeManager = this.addressAvailable = PaneManagerContextEditor.AttachDrive(44285);
        }

        /// <summary>
        /// The chained default constructor runs first. The two counts are then overridden before
        /// DetachStore, because DetachStore appends at dataHeader + categorySet and childAddress +
        /// logHeader.
        /// </summary>
        internal BuilderSerializer(FormOptions lineAvailable)
            : this()
        {
            this.categorySet = PaneManagerContextEditor.SaveLine(44293);
            this.logHeader = PaneManagerContextEditor.SaveLine(44297);
            this.DetachStore(lineAvailable);
        }

        /// <summary>
        /// Reads the coordinate a fixed distance back from the end of the live slice. Every
        /// relative method uses it as the first value of the last stored pair.
        /// </summary>
        private double ProcessMenu
        {
            get
            {
                return this.sessionEnabled[this.dataHeader + this.categorySet - PaneManagerContextEditor.SaveLine(43825)];
            }
        }

        /// <summary>
        /// Companion to ProcessMenu at a different fixed distance from the end. It supplies the
        /// second value of the last stored pair.
        /// </summary>
        private double SelectMenuItem
        {
            get
            {
                return this.sessionEnabled[this.dataHeader + this.categorySet - PaneManagerContextEditor.SaveLine(43829)];
            }
        }

        /// <summary>
        /// Resets only the offsets and counts. Both arrays are kept, so their old contents stay in
        /// place but fall outside the new live slices.
        /// </summary>
        internal void DisableAssistant()
        {
            this.activeManager = PaneManagerContextEditor.AttachDrive(43833);
            this.addressAvailable  = PaneManagerContextEditor.AttachDrive(43841);
            this.categorySet        = PaneManagerContextEditor.SaveLine(43849);
            this.dataHeader          = PaneManagerContextEditor.SaveLine(43853);

            this.logHeader     = PaneManagerContextEditor.SaveLine(43857);
            this.childAddress      = PaneManagerContextEditor.SaveLine(43861);
        }

        /// <summary>
        /// Resets like the overload above. When the byte passes its check, it also looks up
        /// FormOptions.currentName for that byte, makes that the coordinate count and zeroes that
        /// many coordinates from a fixed start. In every case the byte is stored at a fixed
        /// position in the command array.
        /// </summary>
        internal void DisableAssistant(byte lineAvailable)
        {
            this.activeManager = PaneManagerContextEditor.AttachDrive(43865);
            this.addressAvailable  = PaneManagerContextEditor.AttachDrive(43873);
            this.categorySet        = PaneManagerContextEditor.SaveLine(43881);
            this.dataHeader          = PaneManagerContextEditor.SaveLine(43885);

            // The comparison turns the byte test into 0 or 1 and compares that with a fixed value,
            // so which result enables the clearing depends on that value.
            if ((lineAvailable > PaneManagerContextEditor.SaveLine(43889) ? 1 : 0) == PaneManagerContextEditor.SaveLine(43893))
            {
                this.categorySet = FormOptions.currentName[lineAvailable];
                System.Array.Clear(this.sessionEnabled, PaneManagerContextEditor.SaveLine(43897), this.categorySet);
            }

            categoryEnabled[PaneManagerContextEditor.SaveLine(43901)] = lineAvailable;

            this.logHeader  = PaneManagerContextEditor.SaveLine(43905);
            this.childAddress = PaneManagerContextEditor.SaveLine(43909);
        }

        /// <summary>
        /// Resets with one fixed command byte. The default constructor calls it.
        /// </summary>
        internal void AddAssembly()
        {
            this.DisableAssistant((byte) PaneManagerContextEditor.SaveLine(43913));
        }

        /// <summary>
        /// Ensures room for the given number of extra coordinates and commands. When space runs
        /// out, it grows by a fixed step, or more if the request needs it, and moves the live data
        /// to a fixed offset. This discards any free space before the start that SaveAspect relies
        /// on.
        /// </summary>
        private void CopyMethod(int lineAvailable, int managerInitialized)
        {
            // Grows only when the end of the live slice plus the request would pass the array
            // length. The new length is the larger of the old length plus a step and a fixed
            // offset plus the live count plus the request, so one grow always covers the request.
            if (this.dataHeader + this.categorySet + lineAvailable > this.sessionEnabled.Length)
            {
                double[] pd = new double[Math.Max(this.sessionEnabled.Length + PaneManagerContextEditor.SaveLine(43917),
                    PaneManagerContextEditor.SaveLine(43933) + this.categorySet + lineAvailable)];
                // Buffer.BlockCopy takes byte offsets and counts, so the element start and the
                // element count are both scaled. Only the live slice is copied, to the fixed
                // offset that dataHeader then takes.
                Buffer.BlockCopy(this.sessionEnabled, this.dataHeader * PaneManagerContextEditor.SaveLine(43921), pd, PaneManagerContextEditor.SaveLine(43925),
                    this.categorySet * PaneManagerContextEditor.SaveLine(43929));

                this.sessionEnabled = pd;
                this.dataHeader  = PaneManagerContextEditor.SaveLine(43933);
            }

            if (this.childAddress + this.logHeader + managerInitialized > this.categoryEnabled.Length)
            {
                byte[] pt = new byte[Math.Max(this.categoryEnabled.Length + PaneManagerContextEditor.SaveLine(43937),
                    PaneManagerContextEditor.SaveLine(43945) + this.logHeader + managerInitialized)];
                // Commands are single bytes, so nothing is scaled. The live command slice moves to
                // the same fixed offset that childAddress then takes.
                Buffer.BlockCopy(this.categoryEnabled, this.childAddress, pt, PaneManagerContextEditor.SaveLine(43941), this.logHeader);

                this.categoryEnabled = pt;
                this.childAddress = PaneManagerContextEditor.SaveLine(43945);
            }
        }

        /// <summary>
        /// Appends another FormOptions' live coordinates and commands after this builder's own.
        /// CopyMethod runs first, so both copies fit.
        /// </summary>
        internal override void DetachStore(FormOptions lineAvailable)
        {
            this.CopyMethod(lineAvailable.ClearResource, lineAvailable.QuoteComponent);

            Buffer.BlockCopy(lineAvailable.ChangeDomain, lineAvailable.CleanComponent * PaneManagerContextEditor.SaveLine(43949), this.sessionEnabled,
                (this.dataHeader + this.categorySet) * PaneManagerContextEditor.SaveLine(43953), lineAvailable.ClearResource * PaneManagerContextEditor.SaveLine(43957));

            // The coordinate count grows only after the copy, because the copy's destination was
            // computed from the old end.
            this.categorySet += lineAvailable.ClearResource;

            Buffer.BlockCopy(lineAvailable.ViewVector, lineAvailable.LoadReference, this.categoryEnabled, this.childAddress + this.logHeader,
                lineAvailable.QuoteComponent);

            this.logHeader += lineAvailable.QuoteComponent;
        }

        /// <summary>
        /// Drops the first command and the coordinates it owns. FormOptions.currentName gives how
        /// many coordinates the command byte at childAddress takes, and both the coordinate start
        /// and the coordinate count move by that amount. Nothing is dropped unless the coordinate
        /// count exceeds a fixed threshold.
        /// </summary>
        internal void DisposeGroup()
        {
            if (this.categorySet > PaneManagerContextEditor.SaveLine(43961))
            {
                this.dataHeader += FormOptions.currentName[categoryEnabled[this.childAddress]];
                this.categorySet -= FormOptions.currentName[categoryEnabled[this.childAddress]];
                // childAddress must advance only after the two lines above, since both read the
                // command at the old start.
                this.childAddress += PaneManagerContextEditor.SaveLine(43965);
                this.logHeader  -= PaneManagerContextEditor.SaveLine(43969);
            }
        }

        /// <summary>
        /// Prepends one pair and one command byte by stepping both start offsets back. It does not
        /// call CopyMethod, so it depends on free space before the starts, and any grow in
        /// CopyMethod sets that space back to its fixed offset.
        /// </summary>
        internal void SaveAspect(double lineAvailable, double managerInitialized)
        {
            this.dataHeader  -= PaneManagerContextEditor.SaveLine(43973);
            this.sessionEnabled[this.dataHeader]    = lineAvailable;
            this.sessionEnabled[this.dataHeader + PaneManagerContextEditor.SaveLine(43977)]  = managerInitialized;
            this.categorySet += PaneManagerContextEditor.SaveLine(43981);

            this.childAddress -= PaneManagerContextEditor.SaveLine(43985);
            categoryEnabled[this.childAddress] = (byte) PaneManagerContextEditor.SaveLine(43989);
            this.logHeader  += PaneManagerContextEditor.SaveLine(43993);
        }

        /// <summary>
        /// Reserves space and appends one command byte with no coordinates, so categorySet stays
        /// the same.
        /// </summary>
        internal override void PublishReference()
        {
            this.CopyMethod(PaneManagerContextEditor.SaveLine(43997), PaneManagerContextEditor.SaveLine(44001));

            int commandIndex = this.childAddress + this.logHeader;
            this.logHeader = this.logHeader + PaneManagerContextEditor.SaveLine(44005);
            this.categoryEnabled[commandIndex] = (byte) PaneManagerContextEditor.SaveLine(44009);
        }

        /// <summary>
        /// Stores the pending offsets that the next FreeView applies once.
        /// </summary>
        internal void OrderComponent(double lineAvailable, double managerInitialized)
        {
            this.activeManager  = lineAvailable;
            this.addressAvailable = managerInitialized;
        }

        /// <summary>
        /// Appends one pair, then one command byte.
        /// </summary>
        internal void ExitToolbar(double lineAvailable, double managerInitialized)
        {
            this.CopyMethod(PaneManagerContextEditor.SaveLine(44013), PaneManagerContextEditor.SaveLine(44017));

            // Each index is taken from dataHeader + categorySet before the count is raised, so the
            // writes land consecutively at the end of the live slice.
            int index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44021);
            this.sessionEnabled[index] = lineAvailable;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44025);
            this.sessionEnabled[index] = managerInitialized;

            index = this.childAddress + this.logHeader;
            this.logHeader = this.logHeader + PaneManagerContextEditor.SaveLine(44029);
            this.categoryEnabled[index] = (byte) PaneManagerContextEditor.SaveLine(44033);
        }

        /// <summary>
        /// If the command slice is long enough and its last byte equals a fixed value, the last
        /// stored pair is overwritten in place and no command is added. Otherwise ExitToolbar
        /// appends. When logHeader is at or below the threshold, a fixed comparison decides the
        /// branch instead.
        /// </summary>
        internal void EditBuilder(double lineAvailable, double managerInitialized)
        {
            if (this.logHeader <= PaneManagerContextEditor.SaveLine(44037) ? PaneManagerContextEditor.SaveLine(44049) != 0 : categoryEnabled[this.childAddress + this.logHeader - PaneManagerContextEditor.SaveLine(44041)] == PaneManagerContextEditor.SaveLine(44045)) {
                this.sessionEnabled[this.dataHeader + this.categorySet - PaneManagerContextEditor.SaveLine(44053)] = lineAvailable;
                this.sessionEnabled[this.dataHeader + this.categorySet - PaneManagerContextEditor.SaveLine(44057)] = managerInitialized;
            }
            else
            {
                this.ExitToolbar(lineAvailable, managerInitialized);
            }
        }

        /// <summary>
        /// Appends the last pair plus the pending offsets plus the arguments, then resets the
        /// pending offsets so they apply once. For example, last pair (10, 20), pending (1, 1) and
        /// arguments (2, 3) append (13, 24).
        /// </summary>
        internal void FreeView(double lineAvailable, double managerInitialized)
        {
            this.ExitToolbar(this.activeManager + this.ProcessMenu + lineAvailable, this.addressAvailable + this.SelectMenuItem + managerInitialized);
            this.activeManager = this.addressAvailable = PaneManagerContextEditor.AttachDrive(44061);
        }

        /// <summary>
        /// Same layout as ExitToolbar, one pair and one command byte, but with its own reservation
        /// and its own command value.
        /// </summary>
        internal void RemoveGroup(double lineAvailable, double managerInitialized)
        {
            this.CopyMethod(PaneManagerContextEditor.SaveLine(44069), PaneManagerContextEditor.SaveLine(44073));

            int index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44077);
            this.sessionEnabled[index] = lineAvailable;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44081);
            this.sessionEnabled[index] = managerInitialized;

            index = this.childAddress + this.logHeader;
            this.logHeader = this.logHeader + PaneManagerContextEditor.SaveLine(44085);
            this.categoryEnabled[index] = (byte) PaneManagerContextEditor.SaveLine(44089);
        }

        /// <summary>
        /// RemoveGroup with its pair taken relative to the last stored pair. For example, last pair
        /// (10, 20) and arguments (1, -2) append (11, 18).
        /// </summary>
        internal void ShowConnection(double lineAvailable, double managerInitialized)
        {
            this.RemoveGroup(this.ProcessMenu + lineAvailable, this.SelectMenuItem + managerInitialized);
        }

        /// <summary>
        /// Appends three pairs, six values in argument order, followed by one command byte.
        /// </summary>
        internal void SelectProcess(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            this.CopyMethod(PaneManagerContextEditor.SaveLine(44093), PaneManagerContextEditor.SaveLine(44097));

            int index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44101);
            this.sessionEnabled[index] = lineAvailable;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44105);
            this.sessionEnabled[index] = managerInitialized;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44109);
            this.sessionEnabled[index] = activeMessage;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44113);
            this.sessionEnabled[index] = lastPropStore;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44117);
            this.sessionEnabled[index] = childVariable;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44121);
            this.sessionEnabled[index] = messageCollection;

            index = this.childAddress + this.logHeader;
            this.logHeader = this.logHeader + PaneManagerContextEditor.SaveLine(44125);
            this.categoryEnabled[index] = (byte) PaneManagerContextEditor.SaveLine(44129);
        }

        /// <summary>
        /// Appends two pairs, four values, followed by one command byte.
        /// </summary>
        internal void DetachVector(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            this.CopyMethod(PaneManagerContextEditor.SaveLine(44133), PaneManagerContextEditor.SaveLine(44137));

            int index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44141);
            this.sessionEnabled[index] = lineAvailable;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44145);
            this.sessionEnabled[index] = managerInitialized;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44149);
            this.sessionEnabled[index] = activeMessage;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44153);
            this.sessionEnabled[index] = lastPropStore;

            index = this.childAddress + this.logHeader;
            this.logHeader = this.logHeader + PaneManagerContextEditor.SaveLine(44157);
            this.categoryEnabled[index] = (byte) PaneManagerContextEditor.SaveLine(44161);
        }

        /// <summary>
        /// Same shape as DetachVector: two pairs and one command byte, with its own reservation and
        /// command value.
        /// </summary>
        internal void BuildBitmap(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            this.CopyMethod(PaneManagerContextEditor.SaveLine(44165), PaneManagerContextEditor.SaveLine(44169));

            int index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44173);
            this.sessionEnabled[index] = lineAvailable;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44177);
            this.sessionEnabled[index] = managerInitialized;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44181);
            this.sessionEnabled[index] = activeMessage;
            index = this.dataHeader + this.categorySet;
            this.categorySet = this.categorySet + PaneManagerContextEditor.SaveLine(44185);
            this.sessionEnabled[index] = lastPropStore;

            index = this.childAddress + this.logHeader;
            this.logHeader = this.logHeader + PaneManagerContextEditor.SaveLine(44189);
            this.categoryEnabled[index] = (byte) PaneManagerContextEditor.SaveLine(44193);
        }

        /// <summary>
        /// Chains three relative pairs. Each pair is offset from the one before it, and the first
        /// is offset from the last stored pair. For example, last pair (10, 20) and arguments (1,
        /// 2, 3, 4, 5, 6) give (11, 22), (14, 26) and (19, 32).
        /// </summary>
        internal void CloneMenuItem(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            this.SelectProcess(this.ProcessMenu + lineAvailable, this.SelectMenuItem + managerInitialized, this.ProcessMenu + lineAvailable + activeMessage, this.SelectMenuItem + managerInitialized + lastPropStore,
                this.ProcessMenu + lineAvailable + activeMessage + childVariable, this.SelectMenuItem + managerInitialized + lastPropStore + messageCollection);
        }

        /// <summary>
        /// The first argument pair and the end pair (activeMessage, lastPropStore) yield two
        /// intermediate pairs as fixed-weight mixes. The first mixes the last stored pair with the
        /// first argument pair, and the second mixes the end pair with it. SelectProcess then
        /// appends both, followed by the end pair.
        /// </summary>
        internal void DetachRegistry(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            double mapDataX    = (this.ProcessMenu + lineAvailable*PaneManagerContextEditor.AttachDrive(44197))/PaneManagerContextEditor.AttachDrive(44205);
            double mapDataY    = (this.SelectMenuItem + managerInitialized*PaneManagerContextEditor.AttachDrive(44213))/PaneManagerContextEditor.AttachDrive(44221);
            double mapDataCenX = (activeMessage + lineAvailable*PaneManagerContextEditor.AttachDrive(44229))/PaneManagerContextEditor.AttachDrive(44237);
            double mapDataCenY = (lastPropStore + managerInitialized*PaneManagerContextEditor.AttachDrive(44245))/PaneManagerContextEditor.AttachDrive(44253);

            this.SelectProcess(mapDataX, mapDataY, mapDataCenX, mapDataCenY, activeMessage, lastPropStore);
        }

        /// <summary>
        /// Passes this builder's own array references and its current offsets and counts to the
        /// FormOptions constructor.
        /// </summary>
        internal FormOptions ResolveNetwork()
        {
            FormOptions map = new FormOptions(this.sessionEnabled, this.dataHeader, this.categorySet, this.categoryEnabled, this.childAddress, this.logHeader);
            return map;
        }
    }
}
