/*
 * Picks and loads a font reader from a font stream or from a font name and subtype string, then
 * turns character codes into glyph IDs and caches glyph definitions. PublishPath probes the stream
 * with several format checks and returns the matching reader as an EmulatorManager. AddNetwork
 * picks one encoding table into firstName, which ViewConfig and JoinDomain read, so lookups return
 * 0 until a table is chosen. FormatPane records the resolver it is given, then serves glyph
 * definitions from a per-ID cache and calls EditDrive only on a miss.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Shared base for the font readers that PublishPath creates; its virtual members return empty
    /// defaults here (null, 0 or -1).
    /// </summary>
    internal class EmulatorManager
    {
        #region Variables

        /// <summary>
        /// The resolver from the latest FormatPane call, stored even when the glyph comes from the
        /// cache; CloneWindow exposes it.
        /// </summary>
        private QueueResolver currentUrl;

        protected TeltanexToken userDataCache;
        private int valuesHandle;
        private int captionCount;
        private int pathHeader;
        private int childPropStore;
        private int containerMap;
        private string colorSet;
        private string addressCache;
        private int keywordsID;
        /// <summary>
        /// The encoding table that ViewConfig uses; it stays null until AddNetwork or the
        /// TestTreeNode setter assigns it, and while it is null every code maps to glyph 0.
        /// </summary>
        protected OtfEncodingRecordTable firstName;
        protected string[] pathInstance;
        protected BoundingBox lastWrapper;
        protected ushort lineInstance;
        protected short reason;
        protected short previousValues;
        protected short currentCaption;
        protected short colorHeader;
        protected short rootUri;
        protected short addressPosition;
        protected short lastLine;

        /// <summary>
        /// Glyph definitions cached by the ID passed to FormatPane; nothing here ever removes
        /// entries, and null results are cached as well.
        /// </summary>
        private Dictionary<int, GlyphDefinition> valuesCount;

        #endregion

        #region Construction

        /// <summary>
        /// Only the glyph cache is created, so firstName and the other fields keep their defaults
        /// until set.
        /// </summary>
        internal EmulatorManager()
        {
            this.valuesCount = new Dictionary<int, GlyphDefinition>();
        }

        #endregion

        #region Properties

        internal QueueResolver CloneWindow { get { return this.currentUrl; } }

        internal TeltanexToken CloseDeployment { get { return this.userDataCache; } }

        internal int PublishMenu { get { return this.valuesHandle; } set { this.valuesHandle = value; } }

        internal int SplitDockingPane { get { return this.captionCount; } set { this.captionCount = value; } }

        internal int CopyPlugin { get { return this.pathHeader; } set { this.pathHeader = value; } }

        internal int FreeAddin { get { return this.childPropStore; } set { this.childPropStore = value; } }

        internal int FreePane { get { return this.containerMap; } set { this.containerMap = value; } }

        internal string SaveDatabase { get { return this.colorSet; } set { this.colorSet = value; } }

        internal string ProcessRegistry { get { return this.addressCache; } set { this.addressCache = value; } }

        internal int ViewOutline { get { return this.keywordsID; } set { this.keywordsID = value; } }

        /// <summary>
        /// Null in this base, so AddNetwork does nothing unless a derived reader supplies tables.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] HideTreeNode { get { return null; } }

        internal virtual OtfEncodingRecordTable TestTreeNode { get { return this.firstName; } set { this.firstName = value; } }

        internal virtual string[] OpenPlugin { get { return this.pathInstance; } set { this.pathInstance = value; } }

        internal BoundingBox ReplaceStore { get { return this.lastWrapper; } set { this.lastWrapper = value; } }

        internal ushort DetachToolbar { get { return this.lineInstance; } set { this.lineInstance = value; } }

        internal short DisconnectAssistant { get { return this.reason; } set { this.reason = value; } }

        internal short InsertSelection { get { return this.previousValues; } set { this.previousValues = value; } }

        internal short DeployNode { get { return this.currentCaption; } set { this.currentCaption = value; } }

        internal short DeleteIcon { get { return this.colorHeader; } set { this.colorHeader = value; } }

        internal short AllocateDeployment { get { return this.rootUri; } set { this.rootUri = value; } }

        internal short ListDeployment { get { return this.addressPosition; } set { this.addressPosition = value; } }

        internal short IncreaseIcon { get { return this.lastLine; } set { this.lastLine = value; } }

        #endregion

        #region Methods

        /// <summary>
        /// With a stream, an OpenType signature wins, then the TextFileInvoker check, then the
        /// subtype string, then a name-based load. Without a stream, the choice depends on the
        /// subtype, the name and the two flags. The result can be null when the stream is OpenType
        /// but lacks a valid table.
        /// </summary>
        internal static EmulatorManager PublishPath(Stream keywordsToken, string idInitialized, string pathAvailable, int handler, bool nodeMap, bool wrapperAvailable)
        {
            EmulatorManager fileFont = null;

            if (keywordsToken != null)
            {
                // Each probe reads from the stream, so this position lets every branch rewind
                // before the real load.
                long startPosition = keywordsToken.Position;

                if (AddinDesigner.AttachOutline(keywordsToken))// try open font using OpenType reader to check if OpenType file is not in embedded Type1 format
                {
                    keywordsToken.Position = startPosition;//seek backwards to start
                    AddinDesigner fontOpenType = new AddinDesigner();

                    // A non-null result means the OpenType container wraps Type1 data, already
                    // decrypted into these bytes.
                    byte[] decryptedType1FontBytes = fontOpenType.HideQueue(keywordsToken, handler);

                    if (decryptedType1FontBytes == null)// standard OpenType file
                    {
                        // 'loca' table tag
                        OtfTable locaTable = fontOpenType.DisableBuilder.GetFontTable(1819239265);

                        // If the table is missing or invalid, fileFont stays null and the caller
                        // gets null.
                        if (locaTable != null && locaTable.IsValid)
                        {
                            fileFont = fontOpenType;
                        }
                    }
                    else// OpenType file in embedded Type1 format
                    {
                        // The decrypted bytes get their own stream, so the caller's stream is not
                        // read again.
                        MemoryStream type1DecryptedStream = new MemoryStream(decryptedType1FontBytes);
                        RegistryFactory fontType1 = new RegistryFactory();
                        fontType1.HideQueue(type1DecryptedStream, true);

                        fileFont = fontType1;
                    }
                }
                else
                {
                    // The AttachOutline probe consumed bytes, so the stream is rewound before the
                    // next check.
                    keywordsToken.Position = startPosition;

                    if (TextFileInvoker.CleanOptions(keywordsToken))
                    {
                        keywordsToken.Position = startPosition;

                        TextFileInvoker fontTrueType = new TextFileInvoker();
                        fontTrueType.HideQueue(keywordsToken);

                        fileFont = fontTrueType;
                    }
                    else if (idInitialized == "/CIDFontType0C" || idInitialized == "/Type1C"
                        || idInitialized == "/OpenType")
                    {
                        // These subtypes are tried only after the TextFileInvoker check has
                        // failed; they are loaded by RegistryFactory from the start of the stream.
                        keywordsToken.Position = startPosition;

                        RegistryFactory fontType1 = new RegistryFactory();
                        fontType1.HideQueue(keywordsToken, true);

                        fileFont = fontType1;
                    }
                    else if (idInitialized == "/CIDFontType0")
                    {
                        // This subtype goes to the TextFileInvoker reader even though its own
                        // check rejected the stream.
                        keywordsToken.Position = startPosition;

                        TextFileInvoker fontTrueType = new TextFileInvoker();
                        fontTrueType.HideQueue(keywordsToken);

                        fileFont = fontTrueType;
                    }
                    else
                    {
                        // The stream is ignored here and the font is loaded by name alone.
                        NetworkType fontStandard = new NetworkType();
                        fontStandard.HideQueue(pathAvailable);

                        fileFont = fontStandard;
                    }
                }
            }
            else if (idInitialized == "/Type3")
            {
                // No data is loaded for this subtype; the reader is created empty.
                fileFont = new EmulatorDesigner();
            }
            else if (NodeCollection.FormatAssembly(pathAvailable) && !nodeMap && idInitialized != "/TrueType" && wrapperAvailable)
            {
                // Chosen only when NodeCollection accepts the name, nodeMap is false, the subtype
                // is not "/TrueType" and wrapperAvailable is true.
                NodeCollection fontCid = new NodeCollection();
                fontCid.HideQueue(pathAvailable);
                fileFont = fontCid;
            }
            else
            {
                NetworkType fontStandard = new NetworkType();
                fontStandard.HideQueue(pathAvailable);

                // A non-null result from ShowReference replaces the name-based reader with a
                // RegistryFactory.
                RegistryFactory fontType1 = fontStandard.ShowReference();

                if (fontType1 != null)
                {
                    fileFont = fontType1;
                }
                else
                {
                    fileFont = fontStandard;
                }
            }

            return fileFont;
        }

        /// <summary>
        /// The base gives 0 for any string.
        /// </summary>
        internal virtual int JoinReference(string keywordsToken)
        {
            return 0;
        }

        /// <summary>
        /// Applies fallbacks in order while the result is still 0. Example: 0x41 with no direct
        /// match is retried as 0xF041. For 0x22EF the first fallback is skipped because it is not
        /// below 0x1000, and 0x2026 is tried instead.
        /// </summary>
        internal int JoinDomain(int keywordsToken)
        {
            int glyphID = ViewConfig(keywordsToken);

            if (glyphID == 0 && keywordsToken < 0x1000)
            {
                //try code + 0xF000
                glyphID = ViewConfig(0xF000 + keywordsToken);
            }

            if (glyphID == 0 && keywordsToken == 0x22EF)
            {
                //midline horizontal ellipsis uni22EF falls back to horizontal ellipsis uni2026
                glyphID = ViewConfig(0x2026);
            }

            return glyphID;
        }

        /// <summary>
        /// Uses 0 both as a glyph ID and as "not found", which is the signal JoinDomain checks
        /// before trying its fallbacks.
        /// </summary>
        internal virtual int ViewConfig(int keywordsToken)
        {
            int glyphID = 0;

            if (this.firstName != null)
            {
                if (this.firstName.EncodingMap.ContainsKey(keywordsToken))
                {
                    glyphID = this.firstName.EncodingMap[keywordsToken];
                }
                else
                {
                    // The code values 150 and 151 are retried as 0x2013 and 0x2014 only when they
                    // have no entry of their own.
                    if (keywordsToken == 150)// 150 Pdf offset of dash, not the same as Unicode 0x2013 (en dash)
                    {
                        //fix for Arial/Dash character, which is defined in some broken PDF documents with code 150 instead of 0x2013 (en dash)   

                        if (this.firstName.EncodingMap.ContainsKey(0x2013))
                        {
                            glyphID = this.firstName.EncodingMap[0x2013];
                        }
                    }
                    else if (keywordsToken == 151)// 151 Pdf offset of em dash, not the same as Unicode 0x2014
                    {
                        //fix for Arial/Em Dash character, which is defined in some broken PDF documents with code 151 instead of 0x2014

                        if (this.firstName.EncodingMap.ContainsKey(0x2014))
                        {
                            glyphID = this.firstName.EncodingMap[0x2014];
                        }
                    }
                }
            }

            return glyphID;
        }

        /// <summary>
        /// On a cache hit, pathAvailable and handler are ignored, so a later call with different
        /// values for the same ID returns the first definition.
        /// </summary>
        internal GlyphDefinition FormatPane(int keywordsToken, QueueResolver idInitialized, double pathAvailable, ExtensibleGraphicPath handler)
        {
            currentUrl = idInitialized;

            if (valuesCount.ContainsKey(keywordsToken))
                return valuesCount[keywordsToken];

            // On a miss, EditDrive builds the definition; in this base it returns null, and that
            // null is then cached.
            var result = EditDrive(keywordsToken, pathAvailable, handler);

            // cache glyph definition by glyph ID
            valuesCount[keywordsToken] = result;

            return result;
        }

        /// <summary>
        /// The base has no outlines and returns null.
        /// </summary>
        protected virtual GlyphDefinition EditDrive(int keywordsToken, double idInitialized, ExtensibleGraphicPath pathAvailable)
        {
            return null;
        }

        /// <summary>
        /// The base returns -1 for any input.
        /// </summary>
        internal virtual int BatchBuildOutline(int keywordsToken)
        {
            return -1;
        }

        /// <summary>
        /// Walks the tables from last to first in two passes, so later tables win. If no table
        /// qualifies, firstName keeps its earlier value.
        /// </summary>
        internal void AddNetwork()
        {
            if (HideTreeNode != null)
            {
                for (int i = HideTreeNode.Length - 1; i >= 0; i--)
                {
                    if (HideTreeNode[i] != null)
                    {
                        if (HideTreeNode[i].Encoding == PdfFontEncoding.Windows)
                        {
                            // In the first pass, only Windows/UCS4 or Unicode/Unicode platform and
                            // encoding pairs are accepted.
                            if ((HideTreeNode[i].PlatformID != OtfPlatformID.Windows || HideTreeNode[i].EncodingID != OtfEncodingID.Windows_UCS4) && (HideTreeNode[i].PlatformID != OtfPlatformID.Unicode || HideTreeNode[i].EncodingID != OtfEncodingID.Unicode_Unicode))
                                continue;

                            // A table with an empty map is skipped so that the lookups can find
                            // codes.
                            if (HideTreeNode[i].EncodingMap.Count > 0)
                            {
                                this.firstName = HideTreeNode[i];
                                return;
                            }
                        }
                    }
                }

                // The second pass accepts any Windows-encoding table with entries, whatever its
                // platform and encoding pair.
                for (int i = HideTreeNode.Length - 1; i >= 0; i--)
                {
                    if (HideTreeNode[i] != null && HideTreeNode[i].Encoding == PdfFontEncoding.Windows)
                    {
                        if (HideTreeNode[i].EncodingMap.Count > 0)
                        {
                            this.firstName = HideTreeNode[i];
                            return;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
