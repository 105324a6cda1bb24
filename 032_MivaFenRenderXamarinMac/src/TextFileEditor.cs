/*
 * Picks a font-handling subclass for a stream or a name, then maps character codes to glyph
 * indices through one chosen encoding table and caches the glyph definitions it builds. TestConfig
 * probes the stream, or falls back to the name arguments, and returns a derived instance whose
 * loading call has already run. FreeOutline chooses nodeCache from the TestFunction entries.
 * PublishDrive and AllocatePlugin read that table. Until FreeOutline or the RemoveSymbol setter
 * assigns it, every lookup returns 0. DisconnectDomain memoizes CheckAddin results per code in
 * wrapperCache.
 */
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class TextFileEditor
    {
        /// <summary>
        /// Overwritten on every DisconnectDomain call, including cache hits, and exposed read-only
        /// through DetachSelection.
        /// </summary>
        private ReferenceContext managerCount;

        protected ClientSet sessionPosition;

        private int nodeToken;

        private int windowLength;

        private int lockInitialized;

        private int idPosition;

        private int currentPropStore;

        private string currentQuery;

        private string firstLine;

        private int childTimer;
        /// <summary>
        /// The single encoding table used for code-to-glyph lookups; null means every lookup yields
        /// glyph index 0.
        /// </summary>
        protected OtfEncodingRecordTable nodeCache;

        protected string[] versionDisposed;

        protected BoundingBox rootFont;
        protected ushort lineSet;
        protected short logInitialized;
        protected short rootCategory;
        protected short nextLine;
        protected short messagePosition;
        protected short firstLog;
        protected short firstWrapper;
        protected short previousOptions;


        /// <summary>
        /// Keyed only by the code passed to DisconnectDomain, so one entry serves every later call
        /// with that code.
        /// </summary>
        private Dictionary<int, GlyphDefinition> wrapperCache;

        /// <summary>
        /// Only the glyph cache is created here; the other fields keep their defaults until a
        /// subclass's loading call or a setter fills them.
        /// </summary>
        internal TextFileEditor()
        {
            wrapperCache = new Dictionary<int, GlyphDefinition>();
        }


        internal ReferenceContext DetachSelection {
			get {
				return managerCount;
			}
		}
		
		internal ClientSet OpenCommand {
			get {
				return sessionPosition;
			}
		}
		
		internal int UpdateReference {
			get {
				return nodeToken;
			}
			set {
				nodeToken = value;
			}
		}
		
		internal int SaveAspect {
			get {
				return windowLength;
			}
			set {
				windowLength = value;
			}
		}
		
		internal int ViewForm {
			get {
				return lockInitialized;
			}
			set {
				lockInitialized = value;
			}
		}
		
		internal int RegisterMemory {
			get {
				return idPosition;
			}
			set {
				idPosition = value;
			}
		}
		
		internal int IncreaseProcess {
			get {
				return currentPropStore;
			}
			set {
				currentPropStore = value;
			}
		}
		
		internal string DisablePlugin {
			get {
				return currentQuery;
			}
			set {
				currentQuery = value;
			}
		}
		
		internal string OpenDockingPane {
			get {
				return firstLine;
			}
			set {
				firstLine = value;
			}
		}
		
		internal int UncheckBookmark {
			get {
				return childTimer;
			}
			set {
				childTimer = value;
			}
		}
		
		/// <summary>
		/// Virtual, so a derived handler can supply or swap the lookup table instead of relying on
		/// FreeOutline.
		/// </summary>
		internal virtual OtfEncodingRecordTable RemoveSymbol {
			get {
				return nodeCache;
			}
			set {
				nodeCache = value;
			}
		}
		
		internal virtual string[] ConnectAssistant {
			get {
				return versionDisposed;
			}
			set {
				versionDisposed = value;
			}
		}
		
		internal BoundingBox SaveDevice {
			get {
				return rootFont;
			}
			set {
				rootFont = value;
			}
		}
		
		internal ushort TestImage {
			get {
				return lineSet;
			}
			set {
				lineSet = value;
			}
		}
		
		internal short GenerateTeltanex {
			get {
				return logInitialized;
			}
			set {
				logInitialized = value;
			}
		}
		
		internal short JoinFile {
			get {
				return rootCategory;
			}
			set {
				rootCategory = value;
			}
		}
		
		internal short GenerateView {
			get {
				return nextLine;
			}
			set {
				nextLine = value;
			}
		}
		
		internal short DisconnectProject {
			get {
				return messagePosition;
			}
			set {
				messagePosition = value;
			}
		}
		
		internal short SaveWindow {
			get {
				return firstLog;
			}
			set {
				firstLog = value;
			}
		}
		
		internal short FindEmulator {
			get {
				return firstWrapper;
			}
			set {
				firstWrapper = value;
			}
		}
		
		internal short OpenMethod {
			get {
				return previousOptions;
			}
			set {
				previousOptions = value;
			}
		}

        /// <summary>
        /// The stream position is saved once, because each format probe reads ahead and every
        /// handler must start reading from the same place. The result is null only when the first
        /// probe succeeds, no TTC buffer comes back and the 'loca' table is missing or invalid;
        /// every other path assigns a handler. With a null stream, the string arguments alone
        /// decide the type.
        /// </summary>
        internal static TextFileEditor TestConfig(Stream addressInstance, string queryHeader, string currentCategory, int urlHandle, bool lockHeader, bool parentManager)
        {
            TextFileEditor handler = null;
            if (addressInstance != null)
            {
                long startOffset = addressInstance.Position;

                //check stream for different supported formats

                //test if file is Ot Font (otf or ttf)  file
                if (ConfigCollection.ReplaceBitmap(addressInstance) == true)
                {
                    addressInstance.Position = startOffset;
                    ConfigCollection otfHandler = new ConfigCollection();
                    // A non-null result holds one font's bytes cut from a collection, selected by
                    // urlHandle; null means the stream is read as a single font.
                    byte[] ttcBuffer = otfHandler.DisposeSelection(addressInstance, urlHandle);
                    if (ttcBuffer == null) //no ttc raw data selected
                    {
                        // The handler is kept only when this table exists and reports itself
                        // valid; otherwise handler stays null.
                        OtfTable locaTable = otfHandler.ConnectConnection.GetFontTable(1819239265); //'loca' table tag
                        if (locaTable != null)
                        {
                            if (locaTable.IsValid == true)
                            {
                                handler = otfHandler;
                            }
                        }
                    }
                    else
                    {
                        //we need to find regular font data withing TTC file
                        MemoryStream memoryStream = new MemoryStream(ttcBuffer);
                        IconInfo fileHandler = new IconInfo();
                        // The extracted bytes are parsed from a fresh MemoryStream, so the
                        // caller's stream position is irrelevant on this path.
                        fileHandler.DisposeSelection(memoryStream, true);
                        handler = fileHandler;
                    }
                }
                else
                {
                    addressInstance.Position = startOffset;
                    // Rewound first because the first probe has already consumed bytes.
                    if (ConditionToken.SelectNode(addressInstance) == true)
                    {
                        addressInstance.Position = startOffset;
                        ConditionToken type1Handler = new ConditionToken();
                        type1Handler.DisposeSelection(addressInstance);
                        handler = type1Handler;
                    }
                    else if (queryHeader == Assistant.DetachQueue(41855) || queryHeader == Assistant.DetachQueue(41884) || queryHeader == Assistant.DetachQueue(41899))
                    {
                        addressInstance.Position = startOffset;
                        IconInfo type1Handler = new IconInfo();
                        type1Handler.DisposeSelection(addressInstance, true);
                        handler = type1Handler;
                    }
                    else if (queryHeader == Assistant.DetachQueue(41918))
                    {
                        addressInstance.Position = startOffset;
                        ConditionToken type1cHandler = new ConditionToken();
                        type1cHandler.DisposeSelection(addressInstance);
                        handler = type1cHandler;
                    }
                    else
                    {
                        // Fallback for an unrecognized stream: it loads from the currentCategory
                        // string, and the stream is left wherever the last probe stopped.
                        ActionResolver sfntHandler = new ActionResolver();
                        sfntHandler.DisposeSelection(currentCategory);
                        handler = sfntHandler;
                    }
                }

            }
            else if (queryHeader == Assistant.DetachQueue(3225))
            {
                handler = new TreeNodeDictionary();
            }
            else if (PathStack.FindOutline(currentCategory) == true && lockHeader == false && queryHeader != Assistant.DetachQueue(3206) && parentManager == true)
            {
                PathStack sfntHandler = new PathStack();
                sfntHandler.DisposeSelection(currentCategory);
                handler = sfntHandler;
            }
            else
            {
                ActionResolver sfntHandler = new ActionResolver();
                sfntHandler.DisposeSelection(currentCategory);
                //pick proper sfn handler via criteria selection
                IconInfo resultSfntHandler = sfntHandler.EnablePlugin();
                if (resultSfntHandler != null)
                {
                    handler = resultSfntHandler;
                }
                else
                {
                    handler = sfntHandler;
                }
            }

            return handler;
        }
        /// <summary>
        /// Base version reports 0 for any string; derived handlers override it.
        /// </summary>
        internal virtual int CheckActivator(string addressInstance)
        {
            return 0;
        }
        /// <summary>
        /// Glyph index 0 counts as not found, so each fallback runs only after the previous lookup
        /// failed. For code 0x41, the second attempt queries 0xF041, the private-use offset form.
        /// </summary>
        internal int AllocatePlugin(int addressInstance)
        {
            int glyphIndex = PublishDrive(addressInstance);

            if (glyphIndex == 0)
            {
                glyphIndex = PublishDrive(0xF000 + addressInstance);
            }

            if (glyphIndex == 0)
            {
                if (addressInstance == 0x22EF)  // midline horizontal ellipsis falls back to the horizontal ellipsis
                {
                    glyphIndex = PublishDrive(0x2026);
                }
            }
            return glyphIndex;
        }

        /// <summary>
        /// The cast to ushort keeps only the low 16 bits, so 0x1F600 is looked up as 0xF600. Codes
        /// 150 and 151 are retried as 8211 and 8212 only when the table lacks them directly.
        /// </summary>
        internal virtual int PublishDrive(int addressInstance)
        {

            int glyphIndex = 0;

            if (this.nodeCache != null)
            {
                if (nodeCache.EncodingMap.ContainsKey((ushort)addressInstance) == true)
                {
                    glyphIndex = nodeCache.EncodingMap[(ushort)addressInstance];
                }
                else
                {
                    if (addressInstance == 150)
                    {
                        if (nodeCache.EncodingMap.ContainsKey(8211) == true)
                        {
                            glyphIndex = nodeCache.EncodingMap[8211];
                        }
                    }
                    else if (addressInstance == 151)
                    {
                        if (nodeCache.EncodingMap.ContainsKey(8212) == true)
                        {
                            glyphIndex = nodeCache.EncodingMap[8212];
                        }
                    }

                }

            }

            return glyphIndex;
        }
        internal GlyphDefinition DisconnectDomain(int addressInstance, ReferenceContext queryHeader, double currentCategory, ExtensibleGraphicPath urlHandle)
        {
            // Stored before the cache check, so DetachSelection reflects the latest call even when
            // the cached glyph is returned.
            managerCount = queryHeader;

            // On a hit, currentCategory and urlHandle are not used at all; whatever the first call
            // produced for this code is returned again.
            if (wrapperCache.ContainsKey(addressInstance) == true)
            {
                return wrapperCache[addressInstance];
            }
            else
            {
                GlyphDefinition glyph = CheckAddin(addressInstance, currentCategory, urlHandle);
                // Whatever CheckAddin returns is stored, so CheckAddin runs at most once per code
                // for this instance.
                wrapperCache[addressInstance] = glyph;
                return glyph;
            }

        }

        /// <summary>
        /// Base version returns -1 for every input; derived handlers override it.
        /// </summary>
        internal virtual int FormatPage(int addressInstance)
        {
            return -1;
        }

        /// <summary>
        /// Two passes, each scanning from the last entry to the first, so a later entry wins ties.
        /// The first pass takes a non-Symbol entry whose platform/encoding pair is (3,10) or (0,4)
        /// and whose map is non-empty. Only if none qualifies does the second pass take a non-empty
        /// Symbol entry. If neither pass finds one, nodeCache keeps its previous value.
        /// </summary>
        internal void FreeOutline()
        {
            if (TestFunction != null)
            {
                for (int i = TestFunction.Length - 1; i >= 0; i--)
                {
                    if (TestFunction[i] != null)
                    {
                        if (TestFunction[i].Encoding != PdfFontEncoding.Symbol)
                        {
                            // && binds tighter than ||, so this reads as (3 and 10) or (0 and 4);
                            // a (3,1) entry is skipped here.
                            if (TestFunction[i].PlatformID == 3 && TestFunction[i].EncodingID == 10 ||
                                TestFunction[i].PlatformID == 0 && TestFunction[i].EncodingID == 4)
                            {
                                // An empty map is skipped so that a usable table further down the
                                // list can still be chosen.
                                if (TestFunction[i].EncodingMap.Count > 0)
                                {
                                    nodeCache = TestFunction[i];
                                    return;
                                }
                            }
                        }
                    }
                }

                for (int i = TestFunction.Length - 1; i >= 0; i--)
                {
                    if (TestFunction[i] != null)
                    {
                        if (TestFunction[i].Encoding == PdfFontEncoding.Symbol)
                        {
                            if (TestFunction[i].EncodingMap.Count > 0)
                            {
                                nodeCache = TestFunction[i];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
