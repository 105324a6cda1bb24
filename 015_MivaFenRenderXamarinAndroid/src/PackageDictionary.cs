/*
 * Acts as the base for the readers chosen by EnableTeltanex and turns character codes into glyph
 * indices and glyph indices into cached glyph definitions. EnableTeltanex probes a stream's
 * content, or uses a name string when there is no stream, to pick a derived reader. Code lookups
 * in FreeCommand and DisposePane go through childNode, which RegisterForm or BatchBuildPage sets;
 * while it is null every lookup returns 0. SplitControl records the TreeNodeStack it is given and
 * caches each glyph from RemoveDisk in namesPosition.
 */
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class PackageDictionary
    {
        /// <summary>
        /// Last TreeNodeStack passed to SplitControl, exposed through ReduceDevice.
        /// </summary>
        private TreeNodeStack dataSet;

        protected BitmapSite rootSession;

        private int syncObjectCache;

        private int lockAvailable;

        private int versionID;

        private int previousFont;

        private int currentUrl;

        private string rootUri;

        private string rootKeywords;

        private int childLock;

        /// <summary>
        /// Encoding table FreeCommand reads; while null, every code maps to 0.
        /// </summary>
        protected OtfEncodingRecordTable childNode;

        protected string[] filterDisposed;

        protected MivaFen.Rendering.Core.BoundingBox uriID;

        protected ushort lineToken;

        protected short categoryAvailable;

        protected short firstOutput;

        protected short sessionEnabled;

        protected short fontEnabled;

        protected short parentSyncObject;

        protected short lastId;

        protected short uriToken;

        /// <summary>
        /// Glyph cache for SplitControl keyed by its first argument; a null from RemoveDisk is
        /// stored too, so that key never reaches RemoveDisk again.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, MivaFen.Rendering.Core.Fonts.GlyphDefinition> namesPosition;

        internal PackageDictionary()
        {
            namesPosition = new System.Collections.Generic.Dictionary<int, MivaFen.Rendering.Core.Fonts.GlyphDefinition>();
        }

        internal TreeNodeStack ReduceDevice
        {
            get { return dataSet; }
        }

        internal BitmapSite ReplaceVector
        {
            get { return rootSession; }
        }

        internal int AddAssembly
        {
            get { return syncObjectCache; }
            set { syncObjectCache = value; }
        }

        internal int LoadMethod
        {
            get { return lockAvailable; }
            set { lockAvailable = value; }
        }

        internal int ListDockingPane
        {
            get { return versionID; }
            set { versionID = value; }
        }

        internal int CopyResource
        {
            get { return previousFont; }
            set { previousFont = value; }
        }

        internal int AllocateAddin
        {
            get { return currentUrl; }
            set { currentUrl = value; }
        }

        internal string CopyTextFile
        {
            get { return rootUri; }
            set { rootUri = value; }
        }

        internal string ReplaceAction
        {
            get { return rootKeywords; }
            set { rootKeywords = value; }
        }

        internal int RebuildConnection
        {
            get { return childLock; }
            set { childLock = value; }
        }

        /// <summary>
        /// The base returns null, so RegisterForm does nothing unless a derived reader overrides
        /// this.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] FreeIcon
        {
            get { return null; }
        }

        internal virtual OtfEncodingRecordTable BatchBuildPage
        {
            get { return childNode; }
            set { childNode = value; }
        }

        internal virtual string[] ListDialog
        {
            get { return filterDisposed; }
            set { filterDisposed = value; }
        }

        internal MivaFen.Rendering.Core.BoundingBox BuildTeltanex
        {
            get { return uriID; }
            set { uriID = value; }
        }

        internal ushort QuoteVector
        {
            get { return lineToken; }
            set { lineToken = value; }
        }

        internal short SaveServer
        {
            get { return categoryAvailable; }
            set { categoryAvailable = value; }
        }

        internal short DetachBitmap
        {
            get { return firstOutput; }
            set { firstOutput = value; }
        }

        internal short GenerateAddin
        {
            get { return sessionEnabled; }
            set { sessionEnabled = value; }
        }

        internal short TestAssistant
        {
            get { return fontEnabled; }
            set { fontEnabled = value; }
        }

        internal short ExtractAspect
        {
            get { return parentSyncObject; }
            set { parentSyncObject = value; }
        }

        internal short ExtractDevice
        {
            get { return lastId; }
            set { lastId = value; }
        }

        internal short AllocateSymbol
        {
            get { return uriToken; }
            set { uriToken = value; }
        }

        /// <summary>
        /// Returns null only when the DomainStream probe passes, its UnregisterDevice returns null,
        /// and the table fetched by that tag is missing or not IsValid. Exceptions from the parsers
        /// reach the caller.
        /// </summary>
        internal static PackageDictionary EnableTeltanex(System.IO.Stream activeOptions, string sessionHeader, string managerLength, int childWrapper, bool childData, bool lockCount)
        {
            PackageDictionary a = null;
            if (activeOptions != null)
            {
                // Each probe reads from the stream, so the start position is saved and restored
                // before every parse so each parser begins at the same offset.
                long b = activeOptions.Position;
                if (DomainStream.DeleteWindow(activeOptions))
                {
                    activeOptions.Position = b;
                    DomainStream c = new DomainStream();
                    // A null result means the DomainStream parsed the content itself; a byte array
                    // is instead parsed as a ComponentInfo from memory.
                    byte[] d = c.UnregisterDevice(activeOptions, childWrapper);
                    if (d == null)
                    {
                        // The DomainStream is kept only if this table exists and reports IsValid.
                        OtfTable e = c.SearchRegistry.GetFontTable(1819239265);
                        if (e != null)
                        {
                            if (e.IsValid)
                            {
                                a = c;
                            }
                        }
                    }
                    else
                    {
                        System.IO.MemoryStream f = new System.IO.MemoryStream(d);
                        ComponentInfo g = new ComponentInfo();
                        g.UnregisterDevice(f, true);
                        a = g;
                    }
                }
                else
                {
                    activeOptions.Position = b;
                    // Content probes run first, then the name is compared with fixed entries; the
                    // first match decides the reader.
                    if (DeviceSite.PublishOptions(activeOptions))
                    {
                        activeOptions.Position = b;
                        DeviceSite h = new DeviceSite();
                        h.UnregisterDevice(activeOptions);
                        a = h;
                    }
                    else if (sessionHeader == SelectionType.CopyPackage(41662) || (sessionHeader == SelectionType.CopyPackage(41691) || sessionHeader == SelectionType.CopyPackage(41706)))
                    {
                        activeOptions.Position = b;
                        ComponentInfo i = new ComponentInfo();
                        i.UnregisterDevice(activeOptions, true);
                        a = i;
                    }
                    else if (sessionHeader == SelectionType.CopyPackage(41725))
                    {
                        activeOptions.Position = b;
                        DeviceSite j = new DeviceSite();
                        j.UnregisterDevice(activeOptions);
                        a = j;
                    }
                    else
                    {
                        // With no probe or name match, the stream is not used and a DriveOptions
                        // is loaded by name from managerLength.
                        DriveOptions k = new DriveOptions();
                        k.UnregisterDevice(managerLength);
                        a = k;
                    }
                }
            }
            else if (sessionHeader == SelectionType.CopyPackage(3335))
            {
                a = new QueueProvider();
            }
            else if ((SolutionAttribute.LoadBuilder(managerLength) && !childData && sessionHeader != SelectionType.CopyPackage(3316)) & lockCount)
            {
                SolutionAttribute l = new SolutionAttribute();
                l.UnregisterDevice(managerLength);
                a = l;
            }
            else
            {
                // A ComponentInfo from SelectControl replaces the DriveOptions; otherwise the
                // DriveOptions itself is returned.
                DriveOptions m = new DriveOptions();
                m.UnregisterDevice(managerLength);
                ComponentInfo n = m.SelectControl();
                if (n != null)
                {
                    a = n;
                }
                else
                {
                    a = m;
                }
            }

            return a;
        }

        internal virtual int ProcessDisk(string activeOptions)
        {
            return 0;
        }

        /// <summary>
        /// Tries up to three lookups and stops at the first non-zero one. Example: if 65 is
        /// unmapped, FreeCommand(61505) is tried next; for 8943 a further fallback looks up 8230.
        /// </summary>
        internal int DisposePane(int activeOptions)
        {
            int a = FreeCommand(activeOptions);
            if (a == 0)
            {
                a = FreeCommand(61440 + activeOptions);
            }

            if (a == 0 && activeOptions == 8943)
            {
                a = FreeCommand(8230);
            }

            return a;
        }

        /// <summary>
        /// The code is cast to ushort before the lookup. Codes 150 and 151 fall back to keys 8211
        /// and 8212 only when not mapped directly. A missing table or key gives 0.
        /// </summary>
        internal virtual int FreeCommand(int activeOptions)
        {
            int a = 0;
            if (childNode != null)
            {
                if (childNode.EncodingMap.ContainsKey((ushort)activeOptions))
                {
                    a = childNode.EncodingMap[(ushort)activeOptions];
                }
                else if (activeOptions == 150)
                {
                    if (childNode.EncodingMap.ContainsKey(8211))
                    {
                        a = childNode.EncodingMap[8211];
                    }
                }
                else if (activeOptions == 151)
                {
                    if (childNode.EncodingMap.ContainsKey(8212))
                    {
                        a = childNode.EncodingMap[8212];
                    }
                }
            }

            return a;
        }

        /// <summary>
        /// dataSet is updated before the cache check, so it changes even on a hit. managerLength
        /// reaches RemoveDisk only on a miss: after SplitControl(5, s, 10), a call SplitControl(5,
        /// s, 20) returns the glyph built with 10.
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition SplitControl(int activeOptions, TreeNodeStack sessionHeader, double managerLength)
        {
            dataSet = sessionHeader;
            if (namesPosition.ContainsKey(activeOptions))
            {
                return namesPosition[activeOptions];
            }

            MivaFen.Rendering.Core.Fonts.GlyphDefinition a = RemoveDisk(activeOptions, managerLength);
            namesPosition[activeOptions] = a;
            return a;
        }

        /// <summary>
        /// Base returns null; derived readers build the glyph here.
        /// </summary>
        protected virtual MivaFen.Rendering.Core.Fonts.GlyphDefinition RemoveDisk(int activeOptions, double sessionHeader)
        {
            return null;
        }

        /// <summary>
        /// Base returns -1 for every input.
        /// </summary>
        internal virtual int CleanAction(int activeOptions)
        {
            return -1;
        }

        /// <summary>
        /// Runs two passes over FreeIcon. The first wants a MicrosoftUnicode table with a non-empty
        /// map whose platform and encoding pair is (3, 10) or (0, 4). The second takes any
        /// non-empty MicrosoftUnicode table. If neither finds one, childNode is left as it was.
        /// </summary>
        internal void RegisterForm()
        {
            if (FreeIcon != null)
            {
                // Scans from the last index down, so a later qualifying entry wins over an earlier
                // one.
                for (int a = FreeIcon.Length - 1; a >= 0; a--)
                {
                    if (FreeIcon[a] != null)
                    {
                        if (FreeIcon[a].Encoding == PdfFontEncoding.MicrosoftUnicode)
                        {
                            // A table that is not (3, 10) must be exactly (0, 4) to reach the map
                            // check; any other pair is skipped.
                            if (FreeIcon[a].PlatformID != 3 || FreeIcon[a].EncodingID != 10)
                            {
                                if (FreeIcon[a].PlatformID != 0)
                                {
                                    continue;
                                }

                                if (FreeIcon[a].EncodingID != 4)
                                {
                                    continue;
                                }
                            }

                            // An empty map is passed over so a later lookup does not land on a
                            // table that would return 0 for every code.
                            if (FreeIcon[a].EncodingMap.Count > 0)
                            {
                                childNode = FreeIcon[a];
                                return;
                            }
                        }
                    }
                }

                // Fallback pass with no platform or encoding limit, reached only when the first
                // pass chose nothing.
                for (int b = FreeIcon.Length - 1; b >= 0; b--)
                {
                    if (FreeIcon[b] != null)
                    {
                        if (FreeIcon[b].Encoding == PdfFontEncoding.MicrosoftUnicode)
                        {
                            if (FreeIcon[b].EncodingMap.Count > 0)
                            {
                                childNode = FreeIcon[b];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
