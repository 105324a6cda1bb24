/*
 * Keeps a code-to-string map plus a per-code flag map and uses both to answer whether a code is
 * defined. The constructor that takes an encoding handles two cases. From an ActivityType it
 * copies the strings for codes 0 to 255 and flags each code 1; from a StoreToken it fixes the flag
 * that FreeTreeNode records to 2. DisposeActivity and UncheckActivator read the flags, and
 * FreeTreeNode writes them. SplitXmlFile returns a code's string after rewriting a few
 * single-character and zero-code cases.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Android
{
    internal class ToolboxManager: StoreScope
    {
        /// <summary>
        /// Per-code flag: 1 marks a code as defined whether or not a string is stored for it, and 2
        /// is the value UncheckActivator tests for.
        /// </summary>
        private Dictionary<int, int> checkAsset;
        
        private Dictionary<int, string> nodeCache;
        
        /// <summary>
        /// A value of -1 means FreeTreeNode stores the caller's flag; any other value replaces it.
        /// </summary>
        private int countScope;
        
        internal ToolboxManager() {
            this.nodeCache = new Dictionary<int, string>();
            this.countScope = -1;
            this.checkAsset = new Dictionary<int, int>();
        }
        
        internal ToolboxManager(PdfEncoding currentScope): 
                this() {
            ActivityType regionTabname = ((object)currentScope) as ActivityType;
            if ((regionTabname != null)) {
                char[] root = null;
                for (int mergeStatus = 0; (mergeStatus < 256); mergeStatus = (mergeStatus + 1)) {
                    root = regionTabname.SplitXmlFile(mergeStatus);
                    this.nodeCache[mergeStatus] = new string(root);
                    this.checkAsset[mergeStatus] = 1;
                }
                // The early return skips the StoreToken check, so copied encodings keep countScope
                // at -1.
                return;
            }
            if ((((object)currentScope) is StoreToken)) {
                this.countScope = 2;
            }
        }
        
        internal bool ReducePackage {
            get {
                // This reads the string map only; codes that have flags but no strings still leave
                // it true.
                return (this.nodeCache.Count == 0);
            }
        }
        
        internal bool DisposeActivity(int versionApplyKeys) {
            bool name = false;
            // A code with no flag is never defined. Flag 1 is enough on its own, while any other
            // flag also needs a stored string.
            if (this.checkAsset.ContainsKey(versionApplyKeys)) {
                if ((this.checkAsset[versionApplyKeys] == 1)) {
                    name = true;
                }
                else {
                    name = this.nodeCache.ContainsKey(versionApplyKeys);
                }
            }
            return name;
        }
        
        internal bool UncheckActivator(int versionApplyKeys) {
            bool at = false;
            if (this.checkAsset.ContainsKey(versionApplyKeys)) {
                if ((this.checkAsset[versionApplyKeys] == 2)) {
                    at = true;
                }
            }
            return at;
        }
        
        internal void FreeTreeNode(int versionApplyKeys, int dispose) {
            // Example: after construction from a StoreToken encoding, FreeTreeNode(5, 1) records
            // flag 2 for code 5, not 1.
            if ((this.countScope == -1)) {
                this.checkAsset[versionApplyKeys] = dispose;
                return;
            }
            this.checkAsset[versionApplyKeys] = this.countScope;
        }
        
        internal override void ReduceIcon(int versionApplyKeys, string dispose) {
            this.nodeCache[versionApplyKeys] = dispose;
        }
        
        internal override int CloneDomain(char versionApplyKeys) {
            // There is no reverse lookup here: every char maps to -1.
            return -1;
        }
        
        internal override char[] SplitXmlFile(int versionApplyKeys) {
            string line = "";
            if (this.nodeCache.ContainsKey(versionApplyKeys)) {
                line = this.nodeCache[versionApplyKeys];
            }
            // For code zero, a stored string equal to TextFileStack.ShowDomain(127094) counts as
            // no mapping and is cleared to empty.
            if ((versionApplyKeys == '\0')) {
                if ((line == TextFileStack.ShowDomain(127094))) {
                    line = "";
                }
            }
            if ((line != null)) {
                int maximum = line.Length;
                // Only one-character strings are examined. A single character whose code is 64256
                // through 64262 is replaced by a string from TextFileStack.ShowDomain, and any
                // other character passes through unchanged.
                if ((maximum == 1)) {
                    switch (((int)(line[0]))) {
                            case 64256:
                                {
                                    line = TextFileStack.ShowDomain(499596);
                                    break;
                                }
                            case 64257:
                                {
                                    line = TextFileStack.ShowDomain(129380);
                                    break;
                                }
                            case 64258:
                                {
                                    line = TextFileStack.ShowDomain(129385);
                                    break;
                                }
                            case 64259:
                                {
                                    line = TextFileStack.ShowDomain(499601);
                                    break;
                                }
                            case 64260:
                                {
                                    line = TextFileStack.ShowDomain(499608);
                                    break;
                                }
                            case 64261:
                                {
                                    line = TextFileStack.ShowDomain(620122);
                                    break;
                                }
                            case 64262:
                                {
                                    line = TextFileStack.ShowDomain(499615);
                                    break;
                                }
                    }
                }
            }
            return line.ToCharArray();
        }
        
        /// <summary>
        /// The byte-encoding overrides return null or 0 regardless of input, so this class offers
        /// no encoding back to bytes.
        /// </summary>
        internal override byte[] UncheckPane(string versionApplyKeys) {
            return null;
        }
        
        internal override int UncheckPane(string versionApplyKeys, byte[] dispose, int invoke) {
            return 0;
        }
        
        internal override string SortResource(byte[] versionApplyKeys, int dispose, int invoke) {
            return null;
        }
    }
}
