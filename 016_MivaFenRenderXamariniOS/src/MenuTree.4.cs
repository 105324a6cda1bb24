/*
 * Maps the codes of a single-byte font to glyph names, glyph data and per-code values, choosing
 * one of fourteen families by a normalized family name. InsertPage reduces a requested name to the
 * head of its alias group in childName, or to the first family when no group lists it.
 * GenerateStream and QuoteBuilder then select that family's name-to-index dictionary, paired with
 * either a per-instance table or a static int array. GenerateStream must run before
 * DeployDatabase, which reads activeVariable and nameToken through the code-to-name slots of
 * propStoreSet. CloseLine fills rootColor, one of those dictionaries, so it needs to run before
 * that family is looked up.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class MenuTree : ImageProvider
    {
        #region Properties

        /// <summary>
        /// Exposes the encoding record array built by GenerateStream; each call to GenerateStream
        /// replaces the whole array with a new one holding exactly one record.
        /// </summary>
        internal override OtfEncodingRecordTable[] FreeBookmark
        {
            get { return this.idEnabled; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds rootColor, the name-to-index dictionary used for the family selected by key 42546
        /// in GenerateStream and QuoteBuilder.
        /// </summary>
        private static void CloseLine()
        {
            // Each entry is a key passed to ServerFactory.QuoteComponent to get a name, and the
            // entry's position in this array becomes the value stored for that name. Some keys
            // repeat, for example 32041 at several positions and 31129 twice; the loop overwrites,
            // so a repeated name ends up mapped to its last position.
            int[] glyphNameKeys = new int[]
            {
                30922, 30933, 30946, 30963, 30984, 30997, 31012, 31807, 31052, 31071,
                31092, 31109, 31118, 31129, 31142, 31155, 31166, 31175, 31182, 31189,
                31200, 31209, 31218, 31225, 31236, 31247, 31256, 31267, 31286, 31295,
                31306, 31321, 31338, 31343, 31346, 31349, 31352, 31355, 31358, 31361,
                166, 31364, 31367, 31370, 31373, 31376, 31379, 31382, 31385, 31388,
                31391, 31394, 31397, 31400, 163, 31403, 31406, 31409, 31412, 31415,
                31438, 31457, 31482, 31505, 32229, 31545, 31548, 31551, 31554, 31557,
                31560, 31563, 31566, 31569, 31572, 31575, 31578, 31581, 31584, 31587,
                31590, 31593, 31596, 31599, 31602, 31605, 31608, 31611, 31614, 31617,
                31620, 31623, 31642, 31649, 31670, 32041, 38015, 32041, 32054, 31762,
                32083, 32164, 31961, 31974, 32251, 32181, 33275, 31882, 32483, 32041,
                33388, 32041, 32041, 31526, 31031, 31830, 32108, 32041, 31948, 32416,
                32272, 32636, 33740, 31909, 32561, 32041, 33853, 33369, 31691, 31712,
                31721, 31790, 31755, 32741, 31775, 32326, 32917, 32434, 31855, 32610,
                31129, 32834, 32283, 32760, 32677, 32811, 32890, 32240, 32631, 32022,
                31993, 32352, 32587, 32488, 32135, 32707, 32662, 32784, 32204, 32991,
                32936, 32949, 33015, 32972, 33004, 32429, 33028, 33100, 33045, 33058,
                33081, 33168, 33113, 33126, 33149, 32655, 33181, 33249, 33194, 33207,
                33262, 33230, 32873, 32470, 33343, 33288, 33301, 33324, 33356, 32696,
                32566, 33456, 33401, 33414, 33480, 33437, 33469, 32513, 33493, 33565,
                33510, 33523, 33546, 33633, 33578, 33591, 33614, 32866, 33646, 33714,
                33659, 33672, 33727, 33695, 32728, 32548, 33808, 33753, 33766, 33789,
                33821, 32773, 33834
            };
            // A new dictionary replaces any earlier one, so calling CloseLine again rebuilds
            // rootColor from scratch instead of adding to it.
            rootColor = new Dictionary<string, int>();
            for (int glyphIndex = 0; (glyphIndex < glyphNameKeys.Length); glyphIndex++)
            {
                // Worked case: key 166 sits at position 40 and key 163 at position 54, so their
                // names map to 40 and 54.
                rootColor[ServerFactory.QuoteComponent(glyphNameKeys[glyphIndex])] = glyphIndex;
            }
        }

        /// <summary>
        /// Selects this instance's family tables from a font name and sets up the single encoding
        /// record that FreeBookmark exposes.
        /// </summary>
        internal void GenerateStream(string codeSet)
        {
            // The first character is always dropped, so an empty codeSet throws here. Because
            // InsertPage falls back to the 42341 family for names it does not know, such a name
            // ends up in the first branch below.
            string propStoreSelection = InsertPage(codeSet.Substring(1));
            // Each branch pairs a name-to-index dictionary with a table that is indexed by those
            // values. QuoteBuilder picks the same dictionary for every family, so both chains must
            // be kept in step when a family is added or changed.
            if ((propStoreSelection == ServerFactory.QuoteComponent(42341)))
            {
                this.activeVariable = fontToken;
                this.nameToken = sessionSet;
            }
            else
            {
                if ((propStoreSelection == ServerFactory.QuoteComponent(42360)))
                {
                    this.activeVariable = lockPosition;
                    this.nameToken = optionsCount;
                }
                else
                {
                    if ((propStoreSelection == ServerFactory.QuoteComponent(42389)))
                    {
                        this.activeVariable = activeLog;
                        this.nameToken = childLine;
                    }
                    else
                    {
                        if ((propStoreSelection == ServerFactory.QuoteComponent(42432)))
                        {
                            this.activeVariable = rootWindow;
                            this.nameToken = namesCache;
                        }
                        else
                        {
                            if ((propStoreSelection == ServerFactory.QuoteComponent(42467)))
                            {
                                this.activeVariable = rootName;
                                this.nameToken = lockSet;
                            }
                            else
                            {
                                if ((propStoreSelection == ServerFactory.QuoteComponent(42482)))
                                {
                                    this.activeVariable = logMap;
                                    this.nameToken = previousUserData;
                                }
                                else
                                {
                                    if ((propStoreSelection == ServerFactory.QuoteComponent(42507)))
                                    {
                                        this.activeVariable = wrapperDisposed;
                                        this.nameToken = syncObjectSet;
                                    }
                                    else
                                    {
                                        if ((propStoreSelection == ServerFactory.QuoteComponent(42546)))
                                        {
                                            // rootColor is the dictionary CloseLine builds, so
                                            // CloseLine needs to have run before DeployDatabase
                                            // reads this family.
                                            this.activeVariable = rootColor;
                                            this.nameToken = keywordsCache;
                                        }
                                        else
                                        {
                                            if ((propStoreSelection == ServerFactory.QuoteComponent(42577)))
                                            {
                                                this.activeVariable = idHandle;
                                                this.nameToken = queryInitialized;
                                            }
                                            else
                                            {
                                                if ((propStoreSelection == ServerFactory.QuoteComponent(42600)))
                                                {
                                                    this.activeVariable = currentFont;
                                                    this.nameToken = firstTimer;
                                                }
                                                else
                                                {
                                                    if ((propStoreSelection == ServerFactory.QuoteComponent(42621)))
                                                    {
                                                        this.activeVariable = childUri;
                                                        this.nameToken = userDataEnabled;
                                                    }
                                                    else
                                                    {
                                                        if ((propStoreSelection == ServerFactory.QuoteComponent(42654)))
                                                        {
                                                            this.activeVariable = categorySet;
                                                            this.nameToken = propStoreAvailable;
                                                        }
                                                        else
                                                        {
                                                            // Only this branch and the next one also set
                                                            // RebuildTeltanex and EditDeployment. Every other
                                                            // family leaves their earlier values as they were.
                                                            if ((propStoreSelection == ServerFactory.QuoteComponent(42102)))
                                                            {
                                                                this.activeVariable = variableCollection;
                                                                this.nameToken = generatorMap;
                                                                RebuildTeltanex = 4;
                                                                EditDeployment = ServerFactory.QuoteComponent(42102);
                                                            }
                                                            else
                                                            {
                                                                // A group head matching none of the fourteen names
                                                                // leaves activeVariable and nameToken as they were
                                                                // before this call.
                                                                if ((propStoreSelection == ServerFactory.QuoteComponent(42115)))
                                                                {
                                                                    this.activeVariable = userDataCollection;
                                                                    this.nameToken = colorPosition;
                                                                    RebuildTeltanex = 4;
                                                                    EditDeployment = ServerFactory.QuoteComponent(42115);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Every family gets the same unit box from 0,0 to 1,1, whichever branch was taken
            // above.
            keywordsInstance = new BoundingBox(0, 0, 1, 1);
            this.idEnabled = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable caption = new OtfEncodingRecordTable();
            // In OpenType cmap terms, platform 3 with encoding 1 is Windows Unicode BMP. The
            // attached WinAnsi encoding is the single-byte code page that ExtractMenuItem maps
            // into.
            caption.PlatformID = ((UInt16)(3));
            caption.EncodingID = ((UInt16)(1));
            caption.Encoding = PdfFontEncoding.WinAnsiEncoding;
            this.idEnabled[0] = caption;
            // firstCancel and idEnabled[0] refer to the same record, so a change made through one
            // is seen through the other.
            firstCancel = caption;
        }

        /// <summary>
        /// Maps six Unicode punctuation code points to their WinAnsi (Windows-1252) positions: en
        /// dash 8211 to 150, em dash 8212 to 151, single quotes 8216 and 8217 to 145 and 146, and
        /// double quotes 8220 and 8221 to 147 and 148. Every other value is returned unchanged, so
        /// 65 stays 65, and an unlisted code above 255 stays above 255, which DeployDatabase then
        /// answers with null.
        /// </summary>
        internal override int ExtractMenuItem(int identityLine)
        {
            switch (identityLine)
            {
                case 8211:
                    return 150;
                case 8212:
                    return 151;
                case 8216:
                    return 145;
                case 8217:
                    return 146;
                case 8220:
                    return 147;
                case 8221:
                    return 148;
                default:
                    return identityLine;
            }
        }

        /// <summary>
        /// A new TreeNodeTable bound to this instance is created on each call, and it builds the
        /// glyph from the code and the path.
        /// </summary>
        protected override GlyphDefinition BatchBuildNetwork(int modeType, double handlerSet, ExtensibleGraphicPath terminationOption)
        {
            TreeNodeTable decorationMap = new TreeNodeTable(this);
            return decorationMap.QuoteComponent(modeType, terminationOption);
        }

        /// <summary>
        /// Resolves a single-byte code to the data of its glyph in two steps: propStoreSet gives
        /// the glyph name, activeVariable turns the name into an index, and nameToken[index] is
        /// returned. Codes of 256 or more, empty slots and names missing from the dictionary all
        /// yield null. Callers must pass a non-negative code, because only the upper bound is
        /// checked.
        /// </summary>
        internal byte[] DeployDatabase(int columnWidth)
        {
            byte[] exceptionQueue = null;
            if ((columnWidth < 256))
            {
                string fontData = null;
                // propStoreSet needs at least 256 entries for every code that passes the check to
                // be in range.
                fontData = propStoreSet[columnWidth];
                if ((fontData != null))
                {
                    int modeMode = 0;
                    // activeVariable and nameToken come from GenerateStream, so that method must
                    // already have run on this instance.
                    if (this.activeVariable.TryGetValue(fontData, out modeMode))
                    {
                        exceptionQueue = this.nameToken[modeMode];
                    }
                }
            }
            return exceptionQueue;
        }

        /// <summary>
        /// Reverse lookup from a glyph name to its code: a linear scan that returns the first
        /// matching slot. A name that is not found also returns 0, which cannot be told apart from
        /// a match at slot 0. A null fontData matches the first empty slot.
        /// </summary>
        internal override int EditSelection(string fontData)
        {
            int columnHeader = 0;
            for (int timeSlot = 0; (timeSlot < propStoreSet.Length); timeSlot++)
            {
                if ((propStoreSet[timeSlot] == fontData))
                {
                    columnHeader = timeSlot;
                    break;
                }
            }
            return columnHeader;
        }

        /// <summary>
        /// Builds, without touching instance state, a table of 256 triples (code, code, value) for
        /// a family, where each value comes from the family's static int array. The value is looked
        /// up through the glyph name that customFunction gives for each code.
        /// </summary>
        internal static int[] QuoteBuilder(string codeSet, string[] customFunction)
        {
            // The defaults equal the first family's pair, so a group head that matches no branch
            // below still produces a table from the first family.
            int[] fontArray = previousWrapper;
            int[] subStream = null;
            Dictionary<string, int> contextID = fontToken;
            // As in GenerateStream, the first character is dropped unconditionally before
            // InsertPage normalizes the name.
            codeSet = InsertPage(codeSet.Substring(1));
            // The branch order and dictionary choices mirror GenerateStream, but here each family
            // is paired with an int array instead of an instance table.
            if ((codeSet == ServerFactory.QuoteComponent(42341)))
            {
                fontArray = previousWrapper;
                contextID = fontToken;
            }
            else
            {
                if ((codeSet == ServerFactory.QuoteComponent(42360)))
                {
                    fontArray = captionLength;
                    contextID = lockPosition;
                }
                else
                {
                    if ((codeSet == ServerFactory.QuoteComponent(42389)))
                    {
                        fontArray = syncObjectID;
                        contextID = activeLog;
                    }
                    else
                    {
                        if ((codeSet == ServerFactory.QuoteComponent(42432)))
                        {
                            fontArray = lastOutput;
                            contextID = rootWindow;
                        }
                        else
                        {
                            if ((codeSet == ServerFactory.QuoteComponent(42467)))
                            {
                                fontArray = containerEnabled;
                                contextID = rootName;
                            }
                            else
                            {
                                if ((codeSet == ServerFactory.QuoteComponent(42482)))
                                {
                                    fontArray = propStoreInitialized;
                                    contextID = logMap;
                                }
                                else
                                {
                                    if ((codeSet == ServerFactory.QuoteComponent(42507)))
                                    {
                                        fontArray = handlerList;
                                        contextID = wrapperDisposed;
                                    }
                                    else
                                    {
                                        if ((codeSet == ServerFactory.QuoteComponent(42546)))
                                        {
                                            fontArray = querySet;
                                            contextID = rootColor;
                                        }
                                        else
                                        {
                                            if ((codeSet == ServerFactory.QuoteComponent(42577)))
                                            {
                                                fontArray = dataCache;
                                                contextID = idHandle;
                                            }
                                            else
                                            {
                                                if ((codeSet == ServerFactory.QuoteComponent(42600)))
                                                {
                                                    fontArray = parentLog;
                                                    contextID = currentFont;
                                                }
                                                else
                                                {
                                                    if ((codeSet == ServerFactory.QuoteComponent(42621)))
                                                    {
                                                        fontArray = valuesInitialized;
                                                        contextID = childUri;
                                                    }
                                                    else
                                                    {
                                                        if ((codeSet == ServerFactory.QuoteComponent(42654)))
                                                        {
                                                            fontArray = nextWindow;
                                                            contextID = categorySet;
                                                        }
                                                        else
                                                        {
                                                            if ((codeSet == ServerFactory.QuoteComponent(42102)))
                                                            {
                                                                fontArray = optionsCache;
                                                                contextID = variableCollection;
                                                            }
                                                            else
                                                            {
                                                                if ((codeSet == ServerFactory.QuoteComponent(42115)))
                                                                {
                                                                    fontArray = firstId;
                                                                    contextID = userDataCollection;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            double expiredPrefix;
            // If the chosen array is null, the method returns null instead of a table.
            if ((fontArray != null))
            {
                // 768 is three ints for each of the 256 codes.
                subStream = new int[768];
                for (int widthLength = 0; (widthLength < 256); widthLength++)
                {
                    expiredPrefix = 0.000000;
                    // customFunction must hold at least 256 entries. A null entry, or a name the
                    // dictionary lacks, leaves the value at 0.
                    string linePosition = customFunction[widthLength];
                    if ((linePosition != null))
                    {
                        int hashSet = 0;
                        if (contextID.TryGetValue(linePosition, out hashSet))
                        {
                            // The int read here is widened to double and cast back when stored, so
                            // it reaches the table unchanged.
                            expiredPrefix = fontArray[hashSet];
                        }
                    }
                    // Worked case: code 65 fills slots 195, 196 and 197 with 65, 65 and its
                    // looked-up value.
                    subStream[(3 * widthLength)] = widthLength;
                    subStream[((3 * widthLength) + 1)] = widthLength;
                    subStream[((3 * widthLength) + 2)] = ((int)(expiredPrefix));
                }
            }
            return subStream;
        }

        /// <summary>
        /// Reports whether a name appears in any alias group of childName. Unlike InsertPage's
        /// callers, it strips the leading character only when that character equals
        /// ServerFactory.QuoteComponent(1). Matching goes through Array.IndexOf, so it is exact and
        /// case-sensitive.
        /// </summary>
        internal static bool DeployAssistant(string codeSet)
        {
            if (codeSet.StartsWith(ServerFactory.QuoteComponent(1)))
            {
                codeSet = codeSet.Substring(1);
            }
            // Every occurrence of this substring is removed, wherever it appears in the name, not
            // only at its ends.
            codeSet = codeSet.Replace(ServerFactory.QuoteComponent(42679), "");
            // An empty childName, or a name listed in no group, gives false.
            for (int columnIndex = 0; (columnIndex < childName.Length); columnIndex++)
            {
                if ((Array.IndexOf(childName[columnIndex], codeSet) != -1))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Normalizes a name to the first element of the alias group that lists it, after removing
        /// the same substring DeployAssistant removes. Unlike DeployAssistant, it does not strip
        /// any leading character itself; its callers do that.
        /// </summary>
        internal static string InsertPage(string codeSet)
        {
            // This copy of the input is always overwritten below, so the raw input itself is never
            // returned.
            string codeSelection = codeSet;
            codeSet = codeSet.Replace(ServerFactory.QuoteComponent(42679), "");
            bool statusLine = false;
            // Groups are searched in order and the first group containing the name wins, so a name
            // listed in two groups resolves to the earlier group's head.
            for (int assemblyElement = 0; (assemblyElement < childName.Length); assemblyElement++)
            {
                if ((Array.IndexOf(childName[assemblyElement], codeSet) != -1))
                {
                    codeSelection = childName[assemblyElement][0];
                    statusLine = true;
                    break;
                }
            }
            // With no match, the result is the 42341 family name, which is the first branch in
            // both GenerateStream and QuoteBuilder.
            if ((statusLine == false))
            {
                codeSelection = ServerFactory.QuoteComponent(42341);
            }
            return codeSelection;
        }

        #endregion
    }
}
