/*
 * Keeps per-site state for an OtfFont and an XmlFileService: counters, flags, and objects reached
 * through them. At construction and after most setters it registers itself with two EditorDesigner
 * instances. BuildFile runs the attached ViewScope, which swaps logPosition and firstPropStore
 * around a nested PageOptions call and then restores them. CloseFile, UnregisterProcess and
 * ToggleGroup first rewrite the flag word of the service's OutlineSettings through HideStore, then
 * pass the int on to the service. LoadToolbox and FreeToolbar test a flag word against a caller
 * mask.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class SelectionSite
    {

        /// <summary>
        /// The QueueSet and SymbolDesigner are read from the font and the service, so both
        /// arguments must be non-null. The constructor ends by registering with both designers.
        /// </summary>
        public SelectionSite (int previousMessage, OtfFont firstColor, XmlFileService generatorList, ServerResolver queryInstance)
        {
            urlInitialized = previousMessage;
            this.firstColor = firstColor;
            this.previousMessage = generatorList;
            this.generatorList = firstColor.DisposeTextFile;
            this.queryInstance = generatorList.FreeResource.firstColor;

            nextCategory = this.generatorList.DisposeStore;
            managerCollection = new EditorDesigner ();
            cancelHandle = new EditorDesigner ();
            firstPropStore = 0;
            keywordsID = true;
            syncObject = true;
            parentWindow = false;
            outputLength = 1;
            logPosition = -1;
            syncObjectDisposed = -1;
            addressID = -1;
            reasonList = 0;
            FreeDeployment ();
        }

        XmlFileService previousMessage;

        internal XmlFileService FindMenuItem { get { return previousMessage; } }

        OtfFont firstColor;

        internal OtfFont DisposePane { get { return firstColor; } }

        QueueSet generatorList;
        SymbolDesigner queryInstance;

        internal SymbolDesigner RebuildContext { get { return queryInstance; } }

        EditorDesigner managerCollection;

        internal EditorDesigner ExitOutline { get { return managerCollection; } }

        EditorDesigner cancelHandle;

        internal EditorDesigner TestIcon { get { return cancelHandle; } }

        int addressID;

        internal int DisposeTextFile { get { return addressID; } set { addressID = value; } }

        int reasonList;

        internal int QuoteContext { get { return reasonList; } set { reasonList = value; } }

        int outputLength;

        internal int HideMethod { get { return outputLength; } }

        int firstPropStore;

        internal int QuoteTextFile { get { return firstPropStore; } }

        bool keywordsID = true;
        internal bool RegisterWindow { get { return keywordsID; } set { keywordsID = value; } }

        bool syncObject = true;
        internal bool RegisterToolbar { get { return syncObject; } set { syncObject = value; } }

        bool nextCategory;

        bool parentWindow;

        internal bool DetachDomain { get { return parentWindow; } }

        int urlInitialized;

        internal int RegisterToolbox { get { return urlInitialized; } }

        bool urlAvailable;

        internal bool FreeResource { get { return urlAvailable; } set { urlAvailable = value; } }

        int syncObjectDisposed;

        /// <summary>
        /// Nesting budget for BuildFile. It is decremented before each ViewScope call and
        /// incremented after it, so re-entrant calls stop after 64 levels.
        /// </summary>
        int nextSyncObject = 64;

        /// <summary>
        /// Stays null until EditDevice sets it, and BuildFile returns false while it is null.
        /// </summary>
        ViewScope colorHandle;

        /// <summary>
        /// Holds the int that the current ViewScope.ShowVector call is handling.
        /// </summary>
        int logPosition;

        /// <summary>
        /// Registers this site with both designers, passing false to one and true to the other.
        /// Setters call this again when their second argument is true, so the designers see the new
        /// values.
        /// </summary>
        void FreeDeployment ()
        {
            managerCollection.SearchClient (this, false);
            cancelHandle.SearchClient (this, true);
        }

        /// <summary>
        /// Changing outputLength also resets addressID to -1 and reasonList to 0.
        /// </summary>
        internal void ToggleView (int previousMessage, bool firstColor)
        {
            outputLength = previousMessage;
            addressID = -1;
            reasonList = 0;
            if (firstColor) {
                FreeDeployment ();
            }
        }

        internal void AttachDevice(bool previousMessage, bool firstColor)
        {
            syncObject = previousMessage;
            if(firstColor)
            {
                FreeDeployment();
            }
        }

        internal void CheckBookmark(bool previousMessage, bool firstColor)
        {
            keywordsID = previousMessage;
            if(firstColor)
            {
                FreeDeployment();
            }
        }

        internal void BatchBuildDeployment(bool previousMessage, bool firstColor)
        {
            parentWindow = previousMessage;
            if(firstColor)
            {
                FreeDeployment();
            }
        }

        internal void EditDevice (ViewScope previousMessage)
        {
            colorHandle = previousMessage;
        }

        internal void FreeTemplate(int previousMessage)
        {
            logPosition = previousMessage;
        }

        internal void InsertDockingPane (int previousMessage)
        {
            firstPropStore = previousMessage;
            FreeDeployment ();
        }

        /// <summary>
        /// Because of short-circuiting, the service's counter is decremented only when the depth
        /// and scope checks pass. Any failure sets the service's DisposeTextFile flag and returns
        /// false without running the scope.
        /// </summary>
        internal bool BuildFile (int previousMessage)
        {
            if (nextSyncObject == 0 || colorHandle == null ||
                this.previousMessage.firstColor-- <= 0) {
                this.previousMessage.DisposeTextFile = true;
                return false;
            }

            nextSyncObject--;
            bool result = colorHandle.ShowVector (this, previousMessage);
            nextSyncObject++;

            return result;
        }

        /// <summary>
        /// Rejects when the flags and the mask share any of bits 2, 4 or 8 (mask 14). For example,
        /// flags 0x0108 and mask 0x0100 pass, and bit 8 sends the check on to FreeToolbar with the
        /// flags and mask as its second and third arguments.
        /// </summary>
        internal bool LoadToolbox (OutlineSettings previousMessage, int firstColor)
        {
            int flags = previousMessage.DisconnectDialog;
            if ((flags & firstColor & 14) != 0) {
                return false;
            }

            if ((flags & 8) != 0) {
                return FreeToolbar (previousMessage.SaveAspect, flags, firstColor);
            }
            return true;
        }

        internal bool FreeToolbar(
            int previousMessage, int firstColor, int generatorList)
        {

            // Bit 16 of the mask means its upper 16 bits index a DeleteTemplate entry, which
            // decides the result.
            if ((generatorList & 16) != 0) {
                return
                    this.generatorList.DeleteIcon.
                    DeleteTemplate [generatorList >> 16].ReduceOutline (previousMessage);
            }

            // Otherwise the check passes when bits 8 to 15 of the mask are zero or equal those of
            // the flags. For example, 0x0100 and 0x0108 both give 0x0100, so the result is true.
            return ((generatorList & 65280) == 0 ||
                    (generatorList & 65280) ==
                    (firstColor & 65280));
        }

        internal void CloseFile(int previousMessage)
        {
            // Only marker bit 16 is added, and the low bits are kept unless the QueueSet's
            // DisposeStore is set.
            HideStore (previousMessage, 0, false, false);

            this.previousMessage.PublishProject (previousMessage);
        }

        internal void UnregisterProcess(int previousMessage, int firstColor)
        {
            HideStore (previousMessage, firstColor, true, false);

            bool canonical
                = this.previousMessage.PublishProject (previousMessage);
        }


        /// <summary>
        /// Rewrites the flag word of the service's OutlineSettings. Bit 16 is always set; bit 32 is
        /// set and 64 cleared when generatorList is true; bit 64 is set when queryInstance is true.
        /// </summary>
        void HideStore (
            int previousMessage, int firstColor, bool generatorList, bool queryInstance)
        {

            OutlineSettings memo = this.previousMessage.DisableDomain ();
            // -1, the constructor's value, means the DisposePane byte is left unchanged.
            if (syncObjectDisposed != -1) {
                memo.DisposePane = (byte)syncObjectDisposed;
            }

            short flags = memo.DisconnectDialog;

            flags |= 16;
            if (generatorList) {
                flags |= 32;
                flags &= -65;
            }

            if (queryInstance) {
                flags |= 64;
            }

            // Mask 112 keeps only bits 16, 32 and 64. The rest comes from TestMemory or from the
            // caller's value. For example, flags 0x0138 with firstColor 0x0200 become 0x0230.
            if (this.generatorList.DisposeStore) {
                flags &= 112;
                memo.DisconnectDialog =
                    (short)(flags | this.generatorList.TestMemory (previousMessage));
            } else if (firstColor != 0) {
                flags &= 112;
                memo.DisconnectDialog = (short)(flags | (short)firstColor);
            } else {
                // With no replacement, the existing bits stay alongside the marker bits.
                memo.DisconnectDialog = flags;
            }
        }

        internal void ToggleGroup (int previousMessage, int firstColor)
        {
            // Sets marker bit 64 rather than 32, then lets the service's ListDialog handle the
            // int.
            HideStore (previousMessage, firstColor, false, true);
            bool canonical = this.previousMessage.ListDialog (previousMessage);
        }

        internal class ViewScope
        {
            ServerResolver previousMessage;
            
            internal ViewScope(ServerResolver previousMessage)
            {
                this.previousMessage = previousMessage;
            }

            /// <summary>
            /// Resolves a PageOptions for the int, then makes it the site's logPosition and its
            /// RegisterConnection value the site's firstPropStore while the nested call runs. Both
            /// values are restored afterwards, so an outer call sees its own values again.
            /// </summary>
            internal virtual bool ShowVector
                (SelectionSite previousMessage, int firstColor)
            {
                PageOptions a;
                
                a = this.previousMessage.AttachNode (firstColor);

                int b = previousMessage.firstPropStore;

                int c = previousMessage.logPosition;
                previousMessage.FreeTemplate(firstColor);
                previousMessage.InsertDockingPane (a.SearchClient.RegisterConnection ());
                bool g = a.ShowVector(previousMessage);
                previousMessage.FreeTemplate(c);
                // InsertDockingPane registers the site with both designers again, once for the
                // nested value and once for the restored value.
                previousMessage.InsertDockingPane(b);
                
                return g;
            }
        }
    }
}
