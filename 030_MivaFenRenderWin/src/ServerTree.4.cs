/*
 * Resolves a name string to one of several fixed groups of per-glyph tables, then uses that choice
 * to look up glyph data and build per-code arrays. Each name first has its leading character
 * dropped and is normalized by EditPlugin to the first entry of its alias group in activeUrl, then
 * compared against a fixed set of strings. DeleteEmulator stores the matching name-to-index
 * dictionary and per-glyph table on the instance, while SplitSolution picks the matching int array
 * for a static result. DisposeDrive reads the pair that DeleteEmulator stored, so DeleteEmulator
 * must run first.
 */
namespace MivaFen.Render.Win
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Text;
    using MivaFen.Core;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal partial class ServerTree : DeviceResolver
    {
        /// <summary>
        /// Fills the static keywordsID dictionary, keying each ViewResolver.JoinLine string on its
        /// position in glyphNameIds, so that position can index the parallel tables paired with
        /// keywordsID. Repeated ids (31188 several times, 30276 twice) keep only the index of their
        /// last occurrence, because indexer assignment overwrites where Add would throw.
        /// </summary>
        private static void SelectOutline()
        {
            int[] glyphNameIds = new int[]
            {
                30069, 30080, 30093, 30110, 30131, 30144, 30159, 30954, 30199, 30218,
                30239, 30256, 30265, 30276, 30289, 30302, 30313, 30322, 30329, 30336,
                30347, 30356, 30365, 30372, 30383, 30394, 30403, 30414, 30433, 30442,
                30453, 30468, 30485, 30490, 30493, 30496, 30499, 30502, 30505, 30508,
                30511, 30514, 30517, 30520, 30523, 30526, 30529, 30532, 30535, 30538,
                30541, 30544, 30547, 30550, 30553, 30556, 30559, 30562, 30565, 30568,
                30591, 30610, 30635, 30658, 31376, 30698, 30701, 30704, 28812, 30707,
                30710, 29210, 30713, 30716, 30719, 30722, 30725, 30728, 30731, 30734,
                30737, 30740, 30743, 30746, 30749, 30752, 30755, 30758, 30761, 30764,
                30767, 30770, 30789, 30796, 30817, 31188, 37162, 31188, 31201, 30909,
                31230, 31311, 31108, 31121, 31398, 31328, 32422, 31029, 31630, 31188,
                32535, 31188, 31188, 30679, 30178, 30977, 31255, 31188, 31095, 31563,
                31419, 31783, 32887, 31056, 31708, 31188, 33000, 32516, 30838, 30859,
                30868, 30937, 30902, 31888, 30922, 31473, 32064, 31581, 31002, 31757,
                30276, 31981, 31430, 31907, 31824, 31958, 32037, 31387, 31778, 31169,
                31140, 31499, 31734, 31635, 31282, 31854, 31809, 31931, 31351, 32138,
                32083, 32096, 32162, 32119, 32151, 31576, 32175, 32247, 32192, 32205,
                32228, 32315, 32260, 32273, 32296, 31802, 32328, 32396, 32341, 32354,
                32409, 32377, 32020, 31617, 32490, 32435, 32448, 32471, 32503, 31843,
                31713, 32603, 32548, 32561, 32627, 32584, 32616, 31660, 32640, 32712,
                32657, 32670, 32693, 32780, 32725, 32738, 32761, 32013, 32793, 32861,
                32806, 32819, 32874, 32842, 31875, 31695, 32955, 32900, 32913, 32936,
                32968, 31920, 32981
            };

            keywordsID = new Dictionary<string, int>();
            for (int glyphIndex = 0; glyphIndex < glyphNameIds.Length; glyphIndex++)
            {
                keywordsID[ViewResolver.JoinLine(glyphNameIds[glyphIndex])] = glyphIndex;
            }
        }

        /// <summary>
        /// Returns the single-record array that DeleteEmulator builds.
        /// </summary>
        internal override OtfEncodingRecordTable[] DeployAssembly
        {
            get { return this.currentCaption; }
        }

        internal void DeleteEmulator(string reasonSet)
        {
            // Substring(1) drops the first character unconditionally, so an empty string throws
            // ArgumentOutOfRangeException and null throws NullReferenceException. EditPlugin falls
            // back to the same string the first branch tests, so a name found in no alias group
            // selects the first pair.
            reasonSet = EditPlugin(reasonSet.Substring(1));
            // If the normalized name matches none of these branches, variable and wrapperToken
            // keep whatever values they held before.
            if (reasonSet == ViewResolver.JoinLine(41684))
            {
                this.variable = lastWindow; this.wrapperToken = logList;
            }
            else if (reasonSet == ViewResolver.JoinLine(41703))
            {
                this.variable = currentFilter; this.wrapperToken = nodeLength;
            }
            else if (reasonSet == ViewResolver.JoinLine(41732))
            {
                this.variable = timerCount; this.wrapperToken = previousCaption;
            }
            else if (reasonSet == ViewResolver.JoinLine(41775))
            {
                this.variable = handlerInstance; this.wrapperToken = lastSyncObject;
            }
            else if (reasonSet == ViewResolver.JoinLine(41810))
            {
                this.variable = keywordsLength; this.wrapperToken = previousMessage;
            }
            else if (reasonSet == ViewResolver.JoinLine(41825))
            {
                this.variable = filterPosition; this.wrapperToken = lockPosition;
            }
            else if (reasonSet == ViewResolver.JoinLine(41850))
            {
                this.variable = lineMap; this.wrapperToken = dataAvailable;
            }
            else if (reasonSet == ViewResolver.JoinLine(41889))
            {
                this.variable = keywordsID; this.wrapperToken = lockMap;
            }
            else if (reasonSet == ViewResolver.JoinLine(41920))
            {
                this.variable = parentPath; this.wrapperToken = addressDisposed;
            }
            else if (reasonSet == ViewResolver.JoinLine(41943))
            {
                this.variable = syncObjectHeader; this.wrapperToken = propStoreMap;
            }
            else if (reasonSet == ViewResolver.JoinLine(41964))
            {
                this.variable = versionHandle; this.wrapperToken = cancelToken;
            }
            else if (reasonSet == ViewResolver.JoinLine(41997))
            {
                this.variable = activeLine; this.wrapperToken = urlHandle;
            }
            else if (reasonSet == ViewResolver.JoinLine(41249))
            {
                // Only this branch and the next set ProcessMenuItem and CopyBitmap; the other
                // branches leave their earlier values in place.
                this.variable = currentNode; this.wrapperToken = childWrapper; this.ProcessMenuItem = 4;
                this.CopyBitmap = ViewResolver.JoinLine(41249);
            }
            else if (reasonSet == ViewResolver.JoinLine(41262))
            {
                this.variable = currentOutput; this.wrapperToken = propStoreHandle; this.ProcessMenuItem = 4;
                this.CopyBitmap = ViewResolver.JoinLine(41262);
            }

            // Runs whichever branch was taken, so every call replaces the bounding box and the
            // encoding record array.
            this.versionInstance = new BoundingBox(0, 0, 1, 1);
            this.currentCaption = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingTable = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pairing for Windows Unicode BMP.
            // currentCaption[0] and childVersion end up sharing this one instance, so a change
            // made through either is seen by both.
            encodingTable.PlatformID = 3;
            encodingTable.EncodingID = 1;
            encodingTable.Encoding = PdfFontEncoding.Unicode;
            this.currentCaption[0] = encodingTable;
            this.childVersion = encodingTable;
        }

        /// <summary>
        /// Code points outside the listed cases come back unchanged. For example, 0x41 stays 0x41,
        /// while 0x201D becomes 0x94.
        /// </summary>
        internal override int ListDeployment(int reasonSet)
        {
            switch (reasonSet)
            {
                // 'SINGLE LOW-9 QUOTATION MARK' (U+201A) is left at font level
                case 0x201A: break;
                // 'SINGLE HIGH-REVERSED-9 QUOTATION MARK' (U+201B) is left at font level
                case 0x201B: break;
                // 'LEFT SINGLE QUOTATION MARK' (U+2018) to QUOTELEFT (0x91)
                case 0x2018: reasonSet = 0x91; break;
                // 'RIGHT SINGLE QUOTATION MARK' (U+2019) to QUOTERIGHT (0x92)
                case 0x2019: reasonSet = 0x92; break;
                // 'LEFT DOUBLE QUOTATION MARK' (U+201C) to QUOTEDBLLEFT (0x93)
                case 0x201C: reasonSet = 0x93; break;
                // 'RIGHT DOUBLE QUOTATION MARK' (U+201D) to QUOTEDBLRIGHT (0x94)
                case 0x201D: reasonSet = 0x94; break;
                // 'EN DASH' (U+2013) to ENDASH (0x96)
                case 0x2013: reasonSet = 0x96; break;
            }

            return reasonSet;
        }

        /// <summary>
        /// Builds a fresh AddinScope bound to this instance on every call and lets it produce the
        /// glyph for the code and path. No state is kept here between calls.
        /// </summary>
        protected override GlyphDefinition RebuildConfig(int reasonSet, double wrapperSet, ExtensibleGraphicPath queryID)
        {
            AddinScope glyphData = new AddinScope(this);
            GlyphDefinition glyphResult = glyphData.JoinLine(reasonSet, queryID);
            return glyphResult;
        }

        /// <summary>
        /// Resolves a byte code through a three-step chain: reasonCount gives the name, the
        /// dictionary chosen by DeleteEmulator gives its index, and wrapperToken at that index
        /// gives the bytes. For example, code 65 gives a name that maps to index 7, which returns
        /// wrapperToken[7].
        /// </summary>
        internal byte[] DisposeDrive(int reasonSet)
        {
            byte[] retval = null;

            // Codes of 256 and above return null. A negative code would index reasonCount out of
            // range and throw.
            if (reasonSet < 256)
            {
                string glyphOrdering = string.Empty;
                int encodingRecordTable = 0;

                glyphOrdering = reasonCount[reasonSet];
                // A null slot or a name missing from the chosen dictionary also leaves retval
                // null.
                if (glyphOrdering != null)
                {
                    if (this.variable.TryGetValue(glyphOrdering, out encodingRecordTable))
                    {
                        retval = this.wrapperToken[encodingRecordTable];
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Reverse of the reasonCount lookup: a linear scan with ordinal string equality that
        /// returns the first matching slot. It returns 0 both for a match at slot 0 and for no
        /// match, so callers cannot tell these apart.
        /// </summary>
        internal override int GenerateDeployment(string reasonSet)
        {
            int reasonID = 0;

            for (int lastActivity = 0; lastActivity < reasonCount.Length; lastActivity++)
            {
                if (reasonCount[lastActivity] == reasonSet)
                {
                    reasonID = lastActivity;
                    break;
                }
            }

            return reasonID;
        }

        /// <summary>
        /// Static counterpart of DeleteEmulator's selection: it picks an int array and a
        /// name-to-index dictionary without touching instance state. wrapperSet supplies a name for
        /// each code from 0 to 255 and needs at least 256 entries, or the loop throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static int[] SplitSolution(string reasonSet, string[] wrapperSet)
        {
            // These defaults equal the first branch, so a normalized name matching no branch uses
            // the first pair, consistent with EditPlugin's fallback.
            int[] widths = syncObjectInitialized;
            int[] reasonCode = null;
            Dictionary<string, int> handler = lastWindow;

            reasonSet = ServerTree.EditPlugin(reasonSet.Substring(1));
            if (reasonSet == ViewResolver.JoinLine(41684))
            {
                widths = syncObjectInitialized; handler = lastWindow;
            }
            else if (reasonSet == ViewResolver.JoinLine(41703))
            {
                widths = addressToken; handler = currentFilter;
            }
            else if (reasonSet == ViewResolver.JoinLine(41732))
            {
                widths = managerID; handler = timerCount;
            }
            else if (reasonSet == ViewResolver.JoinLine(41775))
            {
                widths = currentValues; handler = handlerInstance;
            }
            else if (reasonSet == ViewResolver.JoinLine(41810))
            {
                widths = filterHeader; handler = keywordsLength;
            }
            else if (reasonSet == ViewResolver.JoinLine(41825))
            {
                widths = reasonID; handler = filterPosition;
            }
            else if (reasonSet == ViewResolver.JoinLine(41850))
            {
                widths = propStoreID; handler = lineMap;
            }
            else if (reasonSet == ViewResolver.JoinLine(41889))
            {
                widths = firstVariable; handler = keywordsID;
            }
            else if (reasonSet == ViewResolver.JoinLine(41920))
            {
                widths = propStoreCollection; handler = parentPath;
            }
            else if (reasonSet == ViewResolver.JoinLine(41943))
            {
                widths = nextSyncObject; handler = syncObjectHeader;
            }
            else if (reasonSet == ViewResolver.JoinLine(41964))
            {
                widths = timerLength; handler = versionHandle;
            }
            else if (reasonSet == ViewResolver.JoinLine(41997))
            {
                widths = sessionHeader; handler = activeLine;
            }
            else if (reasonSet == ViewResolver.JoinLine(41249))
            {
                widths = reasonHandle; handler = currentNode;
            }
            else if (reasonSet == ViewResolver.JoinLine(41262))
            {
                widths = childColor; handler = currentOutput;
            }

            double reasonActivity = 0;

            // If the selected array is null, the method returns null instead of an array.
            if (widths != null)
            {
                // Holds three ints per code, so code i occupies slots 3i to 3i+2.
                reasonCode = new int[3 * 256];

                for (int i = 0; i < 256; i++)
                {
                    reasonActivity = 0;

                    string loggingActivity = wrapperSet[i];
                    if (loggingActivity != null)
                    {
                        int count = 0;
                        // Codes whose name is null or absent from the dictionary keep 0 as their
                        // value.
                        if (handler.TryGetValue(loggingActivity, out count))
                        {
                            reasonActivity = widths[count];
                        }
                    }

                    // For example, if wrapperSet[65] maps to index 34 and widths[34] is 667, slots
                    // 195, 196 and 197 become 65, 65 and 667.
                    reasonCode[3 * i] = i;
                    reasonCode[(3 * i) + 1] = i;
                    reasonCode[(3 * i) + 2] = (int)reasonActivity;
                }
            }

            return reasonCode;
        }

        /// <summary>
        /// Drops exactly one leading character, and only when the string starts with the
        /// JoinLine(42022) text. It then removes every occurrence of the JoinLine(42025) text and
        /// returns true when any alias group contains the result exactly. By contrast, EditPlugin's
        /// callers strip the first character unconditionally.
        /// </summary>
        internal static bool InsertImage(string reasonSet)
        {
            if (reasonSet.StartsWith(ViewResolver.JoinLine(42022)))
            {
                reasonSet = reasonSet.Substring(1);
            }

            reasonSet = reasonSet.Replace(ViewResolver.JoinLine(42025), "");

            int glyphOrdering;
            for (glyphOrdering = 0; glyphOrdering < activeUrl.Length; glyphOrdering++)
            {
                if (Array.IndexOf(activeUrl[glyphOrdering], reasonSet) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Normalizes a name to the first entry of the first activeUrl group that contains it once
        /// the JoinLine(42025) text is removed. For example, with a group {"X","Y"}, input "Y"
        /// returns "X". When a name appears in several groups, the earliest group wins.
        /// </summary>
        internal static string EditPlugin(string reasonSet)
        {
            // This holds the original input, but both outcomes overwrite it, so the unmodified
            // input is never returned.
            string reasonName = reasonSet;

            reasonSet = reasonSet.Replace(ViewResolver.JoinLine(42025), "");

            bool reasonCode = false;

            int j;
            for (j = 0; j < activeUrl.Length; j++)
            {
                if (Array.IndexOf(activeUrl[j], reasonSet) != -1)
                {
                    reasonName = activeUrl[j][0];
                    reasonCode = true;
                    break;
                }
            }

            // A name found in no group maps to the fallback string, never to itself.
            if (!reasonCode)
            {
                reasonName = ViewResolver.JoinLine(41684);
            }

            return reasonName;
        }
    }
}
