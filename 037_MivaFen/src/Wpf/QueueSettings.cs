/*
 * Holds the state of one pass over a form context's entries: the font, its ComponentSite, the
 * deployment setting, two ActivityContext objects, a mask, an option value and a nesting budget.
 * EditCommand rebuilds both contexts whenever the option value changes, and when the mask or a
 * flag setter asks for it, so callers set these before reading EnableContext. ConnectClient hands
 * an index to an attached BitmapSet, which swaps the option value and index around a ServerToken
 * call and then restores them. TestDisk composes the flag word of a new AspectTable obtained from
 * the form context.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class QueueSettings
    {
        private FormContext handlerHeader;
        private OtfFont timerID;
        private ComponentSite uriMap;
        private DeploymentSettings reasonHeader;
        private bool messageToken;
        private ActivityContext firstVersion;
        private ActivityContext outputInstance;
        private int variableInstance;
        private int currentLine;
        /// <summary>
        /// Budget for ConnectClient: each call in progress holds one unit, so at most 64 can be
        /// nested before it returns false.
        /// </summary>
        private int urlList = 64;
        private bool firstPath = true;
        /// <summary>
        /// -1 means CopyDevice of new tables is left as created.
        /// </summary>
        private int lastOutput;
        private bool namesMap = true;
        private BitmapSet rootUserData;
        private int urlHeader;
        private int uriHeader;
        private int rootGenerator;
        private bool rootLog;
        private bool sessionDisposed;
        private int logCollection;

        public QueueSettings(int handlerHeader, OtfFont timerID, FormContext uriMap, ActivatorAttribute reasonHeader)
        {
            this.logCollection = handlerHeader;
            this.timerID = timerID;
            this.handlerHeader = uriMap;
            this.uriMap = timerID.ChangeEditor;
            this.reasonHeader = uriMap.DisconnectNetwork.timerID;
            this.messageToken = this.uriMap.InsertPlugin;
            this.firstVersion = new ActivityContext();
            this.outputInstance = new ActivityContext();
            this.rootGenerator = 0;
            this.firstPath = true;
            this.namesMap = true;
            this.sessionDisposed = false;
            this.urlHeader = 1;
            this.uriHeader = -1;
            this.lastOutput = -1;
            this.variableInstance = -1;
            this.currentLine = 0;
            // Runs last so both activity contexts are built from fully initialised fields.
            EditCommand();
        }

        internal FormContext ToggleQueue { get { return handlerHeader; } }
        internal OtfFont CloneDevice { get { return timerID; } }
        internal DeploymentSettings BuildPartition { get { return reasonHeader; } }
        internal ActivityContext EnableContext { get { return firstVersion; } }
        internal ActivityContext BatchBuildXmlFile { get { return outputInstance; } }
        internal int ChangeEditor { get { return variableInstance; } set { variableInstance = value; } }
        internal int ToggleSelection { get { return currentLine; } set { currentLine = value; } }
        internal int ReduceDisk { get { return urlHeader; } }
        internal int ResolveSolution { get { return rootGenerator; } }
        internal bool UnregisterTreeNode { get { return firstPath; } set { firstPath = value; } }
        internal bool SelectFunction { get { return namesMap; } set { namesMap = value; } }
        internal bool SelectStore { get { return sessionDisposed; } }
        internal int UncheckDirectory { get { return logCollection; } }
        internal bool DisconnectNetwork { get { return rootLog; } set { rootLog = value; } }

        private void EditCommand()
        {
            // Both contexts receive this object; only the flag passed differs.
            this.firstVersion.SelectActivator(this, false);
            this.outputInstance.SelectActivator(this, true);
        }

        internal void AddBookmark(int handlerHeader, bool timerID)
        {
            // Changing the mask also resets ChangeEditor to -1 and ToggleSelection to 0.
            urlHeader = handlerHeader;
            variableInstance = -1;
            currentLine = 0;
            if (timerID)
            {
                EditCommand();
            }
        }

        internal void SortCommand(bool handlerHeader, bool timerID)
        {
            namesMap = handlerHeader;
            if (timerID)
            {
                EditCommand();
            }
        }

        internal void DetachDeployment(bool handlerHeader, bool timerID)
        {
            firstPath = handlerHeader;
            if (timerID)
            {
                EditCommand();
            }
        }

        internal void SortConnection(bool handlerHeader, bool timerID)
        {
            sessionDisposed = handlerHeader;
            if (timerID)
            {
                EditCommand();
            }
        }

        internal void ListActivator(BitmapSet handlerHeader)
        {
            rootUserData = handlerHeader;
        }

        internal void CopyEmulator(int handlerHeader)
        {
            uriHeader = handlerHeader;
        }

        internal void RebuildOptions(int handlerHeader)
        {
            rootGenerator = handlerHeader;
            EditCommand();
        }

        internal bool ConnectClient(int handlerHeader)
        {
            // Because of short-circuiting, the form context's timerID counter is decremented only
            // after the budget and BitmapSet checks pass; failure follows if it was zero or less
            // before, and every failure sets ChangeEditor on the form context.
            if ((urlList == 0) || ((rootUserData == null) || this.handlerHeader.timerID-- <= 0))
            {
                this.handlerHeader.ChangeEditor = true;
                return false;
            }
            urlList--;
            bool flag = rootUserData.BatchBuildMethod(this, handlerHeader);
            urlList++;
            return flag;
        }
    
        /// <summary>
        /// Rejects a table sharing any of bits 2, 4 or 8 with the mask; e.g. flags 6 with mask 4
        /// gives 6 &amp; 4 &amp; 14 = 4, so false. Tables with bit 8 are then checked by
        /// ChangeServer; others pass.
        /// </summary>
        internal bool ViewTeltanex(AspectTable handlerHeader, int timerID)
        {
            int num = handlerHeader.ToggleAspect;
            if ((num & timerID & 14) != 0)
            {
                return false;
            }
            if ((num & 8) != 0)
            {
                return ChangeServer(handlerHeader.DeletePath, num, timerID);
            }
            return true;
        }

        /// <summary>
        /// With mask bit 16 set, the mask's upper 16 bits index a FormatBuilder entry that decides;
        /// otherwise the mask's 0xff00 bits must be empty or equal the table's, e.g. mask 0x0300
        /// matches flags 0x0308 but not 0x0208.
        /// </summary>
        internal bool ChangeServer(int handlerHeader, int timerID, int uriMap)
        {
            if ((uriMap & 16) != 0)
            {
                return this.uriMap.DisconnectBuilder.FormatBuilder[uriMap >> 16].OpenTeltanex(handlerHeader);
            }
            return (((uriMap & 0xff00) == 0) || ((uriMap & 0xff00) == (timerID & 0xff00)));
        }

        internal void BuildRegistry(int handlerHeader)
        {
            this.TestDisk(handlerHeader, 0, false, false);
            bool b = this.handlerHeader.UncheckPane(handlerHeader);
        }

        /// <summary>
        /// Differs from BuildRegistry by marking the table with 0x20 and possibly taking its low
        /// bits from timerID.
        /// </summary>
        internal void FindNetwork(int handlerHeader, int timerID)
        {
            this.TestDisk(handlerHeader, timerID, true, false);
            bool b = this.handlerHeader.UncheckPane(handlerHeader);
        }

        /// <summary>
        /// Bit 0x10 is always set; uriMap adds 0x20 and clears 0x40, and reasonHeader adds 0x40.
        /// </summary>
        private void TestDisk(int handlerHeader, int timerID, bool uriMap, bool reasonHeader)
        {
            AspectTable table = this.handlerHeader.BatchBuildDomain();
            if (lastOutput != -1)
            {
                table.CopyDevice = (byte) lastOutput;
            }
            short k2 = table.ToggleAspect;
            k2 |= 0x10;
            if (uriMap)
            {
                k2 |= 0x20;
                k2 = (short) (k2 & -65);
            }
            if (reasonHeader)
            {
                k2 |= 0x40;
            }
            // In these branches only bits 0x10 to 0x70 survive before the low part is added; e.g.
            // flags 0x0105, uriMap true and value 3 give (0x0135 & 0x70) | 3 = 0x33.
            if (this.uriMap.InsertPlugin)
            {
                k2 &= 0x70;
                table.ToggleAspect = (short)(k2 | this.uriMap.UncheckRegistry(handlerHeader));
            }
            else if (timerID != 0)
            {
                k2 &= 0x70;
                table.ToggleAspect = (short) (k2 | (short) timerID);
            }
            else
            {
                table.ToggleAspect = k2;
            }
        }

        internal void AttachAssembly(int handlerHeader, int timerID)
        {
            // Marks the table with 0x40 and then calls CloneView rather than UncheckPane.
            this.TestDisk(handlerHeader, timerID, false, true);
            this.handlerHeader.CloneView(handlerHeader);
        }

        internal class BitmapSet
        {
            private ActivatorAttribute handlerHeader;
            internal BitmapSet(ActivatorAttribute handlerHeader)
            {
                this.handlerHeader = handlerHeader;
            }

            /// <summary>
            /// Saves the option value and index, installs the given index and the token's
            /// CloneAssistant value, runs the token, then restores both so outer calls see their
            /// own values again; each RebuildOptions call also rebuilds the activity contexts.
            /// </summary>
            internal virtual bool BatchBuildMethod(QueueSettings handlerHeader, int timerID)
            {
                ServerToken token = this.handlerHeader.LoadDisk(timerID);
                int q = handlerHeader.rootGenerator;
                int w = handlerHeader.uriHeader;
                handlerHeader.CopyEmulator(timerID);
                handlerHeader.RebuildOptions(token.ConnectPath.CloneAssistant());
                bool flag2 = token.GenerateIcon(handlerHeader);
                handlerHeader.CopyEmulator(w);
                handlerHeader.RebuildOptions(q);
                return flag2;
            }
        }
    }
}
