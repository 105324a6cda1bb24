/*
 * Chooses per-font lookup tables by font name, maps a few Unicode punctuation code points to
 * single-byte values, and turns 256-entry name arrays into byte data or integer triples.
 * ViewControl first reduces a font name to a canonical name using the alias groups in @lock. That
 * name then selects one of fourteen pairs of static tables, both in UncheckReference, which stores
 * the pair on the instance, and in SortDirectory, which is static and keeps no state. CopyActivity
 * reads the categoryInstance and parentUri pair that UncheckReference stored, so UncheckReference
 * must run first. ViewPane builds logInstance, one of the name-to-index dictionaries those
 * branches can select.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Win
{
    internal partial class ClientSet : DomainManager
    {
        /// <summary>
        /// Maps a name to an index into parentUri; UncheckReference assigns this field and
        /// parentUri together in every branch, so they stay a matched pair.
        /// </summary>
        private Dictionary<string, int> categoryInstance;
        /// <summary>
        /// Byte arrays indexed by the values in categoryInstance; CopyActivity returns one of them
        /// for each character code.
        /// </summary>
        private byte[][] parentUri;
        /// <summary>
        /// Encoding-record array with a single entry, built by UncheckReference and exposed through
        /// OpenEmulator.
        /// </summary>
        private OtfEncodingRecordTable[] windowMap;
        internal override OtfEncodingRecordTable[] OpenEmulator { get { return windowMap; } }

        /// <summary>
        /// Builds logInstance from a list of 223 string offsets, mapping each string from
        /// PartitionAttribute.ListMethod to its position in the list; that position is later used
        /// as an index into parentReason or optionsSet.
        /// </summary>
        private static void ViewPane()
        {
            int[] nameOffsets = new int[]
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
            // A new dictionary replaces any earlier one, so calling ViewPane again rebuilds the
            // map instead of adding to it.
            ClientSet.logInstance = new Dictionary<string, int>();
            for (int i = 0; i < nameOffsets.Length; i++)
            {
                // The indexer assigns rather than adds, so if two offsets give the same string the
                // later position wins and no duplicate-key exception is thrown.
                ClientSet.logInstance[PartitionAttribute.ListMethod(nameOffsets[i])] = i;
            }
        }

        /// <summary>
        /// Configures this instance for a font name. The first character is dropped, the rest is
        /// canonicalized, and the match picks the dictionary and byte-array table that CopyActivity
        /// will read. The name needs at least one character, because Substring(1) on an empty
        /// string throws. If the canonical name matches no branch, the two fields keep their
        /// earlier values, but the bounding box and encoding record are still reset.
        /// </summary>
        internal void UncheckReference(string previousFont)
        {
            // For a name in no alias group, ViewControl returns the ListMethod(41684) string,
            // which is the value the first branch compares against, so managerID and
            // namesAvailable become the fallback.
            previousFont = ViewControl(previousFont.Substring(1));
            if (previousFont == PartitionAttribute.ListMethod(41684))
            {
                this.categoryInstance = ClientSet.managerID;
                this.parentUri = ClientSet.namesAvailable;
            }
            else if (previousFont == PartitionAttribute.ListMethod(41703))
            {
                this.categoryInstance = ClientSet.previousCaption;
                this.parentUri = ClientSet.parentWrapper;
            }
            else if (previousFont == PartitionAttribute.ListMethod(41732))
            {
                this.categoryInstance = ClientSet.categoryHeader;
                this.parentUri = ClientSet.versionPosition;
            }
            else if (previousFont == PartitionAttribute.ListMethod(41775))
            {
                this.categoryInstance = ClientSet.keywordsPosition;
                this.parentUri = ClientSet.messageHeader;
            }
            else if (previousFont == PartitionAttribute.ListMethod(41810))
            {
                this.categoryInstance = ClientSet.syncObjectHandle;
                this.parentUri = ClientSet.handlerInitialized;
            }
            else if (previousFont == PartitionAttribute.ListMethod(41825))
            {
                this.categoryInstance = ClientSet.categoryCount;
                this.parentUri = ClientSet.fontPosition;
            }
            else if (previousFont == PartitionAttribute.ListMethod(41850))
            {
                this.categoryInstance = ClientSet.uriPosition;
                this.parentUri = ClientSet.cancelSet;
            }
            else if (previousFont == PartitionAttribute.ListMethod(41889))
            {
                this.categoryInstance = ClientSet.logInstance;
                this.parentUri = ClientSet.parentReason;
            }
            else if (previousFont == PartitionAttribute.ListMethod(41920))
            {
                this.categoryInstance = ClientSet.rootCancel;
                this.parentUri = ClientSet.reasonEnabled;
            }
            else if (previousFont == PartitionAttribute.ListMethod(41943))
            {
                this.categoryInstance = ClientSet.childHandler;
                this.parentUri = ClientSet.fontInitialized;
            }
            else if (previousFont == PartitionAttribute.ListMethod(41964))
            {
                this.categoryInstance = ClientSet.currentLog;
                this.parentUri = ClientSet.captionCollection;
            }
            else if (previousFont == PartitionAttribute.ListMethod(41997))
            {
                this.categoryInstance = ClientSet.generatorHeader;
                this.parentUri = ClientSet.uriLength;
            }
            else if (previousFont == PartitionAttribute.ListMethod(41249))
            {
                this.categoryInstance = ClientSet.reason;
                this.parentUri = ClientSet.propStoreMap;
                // Only these last two branches also set BatchBuildMenuItem to 4 and DisconnectStub
                // to the matched name; the other branches leave both base members as they were.
                base.BatchBuildMenuItem = 4;
                base.DisconnectStub = PartitionAttribute.ListMethod(41249);
            }
            else if (previousFont == PartitionAttribute.ListMethod(41262))
            {
                this.categoryInstance = ClientSet.urlID;
                this.parentUri = ClientSet.nextVariable;
                base.BatchBuildMenuItem = 4;
                base.DisconnectStub = PartitionAttribute.ListMethod(41262);
            }
            // These steps run after the branch chain whichever branch matched, including when none
            // did.
            this.address = new BoundingBox(0, 0, 1, 1);
            this.windowMap = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode BMP, and it
            // is paired here with the Unicode PDF encoding.
            otfEncodingRecordTable.PlatformID = 3;
            otfEncodingRecordTable.EncodingID = 1;
            otfEncodingRecordTable.Encoding = PdfFontEncoding.UnicodeEncoding;
            this.windowMap[0] = otfEncodingRecordTable;
            // timerHeader refers to the same record object as windowMap[0], so a change made
            // through either one is visible through both.
            this.timerHeader = otfEncodingRecordTable;
        }

        /// <summary>
        /// Converts five Unicode punctuation code points to their Windows-1252 byte values and
        /// returns every other value unchanged. For example, 0x201C (left double quotation mark)
        /// becomes 0x93, and 0x2013 (en dash) becomes 150, which is 0x96.
        /// </summary>
        internal override int InsertServer(int previousFont)
        {
            switch (previousFont)
            {
                case 0x2018:
                    previousFont = 0x91;
                    break;

                case 0x2019:
                    previousFont = 0x92;
                    break;

                case 0x201c:
                    previousFont = 0x93;
                    break;

                case 0x201d:
                    previousFont = 0x94;
                    break;

                case 0x2013:
                    previousFont = 150;
                    break;

                // 0x201A and 0x201B have cases that do nothing, so they are returned as given, the
                // same result as the default path.
                case 0x201a:
                    break;

                case 0x201b:
                    break;
            }
            return previousFont;
        }

        /// <summary>
        /// Creates a new CommandAttribute around this instance on every call and lets it build the
        /// glyph from the code and the path; containerToken is not used.
        /// </summary>
        protected override GlyphDefinition OrderRegistry(int previousFont, double containerToken, ExtensibleGraphicPath reasonSet)
        {
            CommandAttribute commandAttribute = new CommandAttribute(this);
            return commandAttribute.ListMethod(previousFont, reasonSet);
        }

        /// <summary>
        /// Gets a character code's byte array through two lookups: session turns the code into a
        /// name, categoryInstance turns the name into an index, and parentUri gives the bytes at
        /// that index. It returns null for codes of 256 or more, for a code with no name in
        /// session, and for a name missing from the dictionary. A negative code passes the range
        /// check and goes on to session's indexer.
        /// </summary>
        internal byte[] CopyActivity(int previousFont)
        {
                    byte[] nameSet = null;
                    if (previousFont < 256)
                    {
                        string value = null;
                        value = this.session[previousFont];
                        if (value != null)
                        {
                            int num = 0;
                            if (this.categoryInstance.TryGetValue(value, out num))
                            {
                                nameSet = this.parentUri[num];
                            }
                        }
                    }
                    return nameSet;
                }

        /// <summary>
        /// Does the reverse of the session lookup and returns the first code whose name equals the
        /// argument. An absent name also gives 0, so a result of 0 does not show whether code 0
        /// matched or nothing did.
        /// </summary>
        internal override int PrintFile(string previousFont)
        {
            int num = 0;
            for (int i = 0; i < this.session.Length; i++)
            {
                if (this.session[i] == previousFont)
                {
                    num = i;
                    break;
                }
            }
            return num;
        }

        /// <summary>
        /// Static counterpart of UncheckReference that picks an int array and a name-to-index
        /// dictionary by canonical font name, then returns 768 integers as 256 triples. For each
        /// code j it writes j, j, and the array value found by looking up containerToken[j], or 0
        /// when that name is null or unknown. containerToken must have at least 256 entries. For
        /// example, if containerToken[65] maps to index 3 and array[3] is 722, positions 195, 196
        /// and 197 receive 65, 65 and 722.
        /// </summary>
        internal static int[] SortDirectory(string previousFont, string[] containerToken)
        {
            // These defaults are the same as the first branch, so a null canonical name, or one
            // that matches no branch, leaves generatorCollection and managerID selected.
            int[] array = generatorCollection;
            int[] array2 = null;
            Dictionary<string, int> dictionary = managerID;
            // As in UncheckReference, the first character is dropped before canonicalizing, so an
            // empty name makes Substring throw.
            previousFont = ClientSet.ViewControl(previousFont.Substring(1));
            if (previousFont != null)
            {
                // The nested negated tests make the same fourteen-way choice as UncheckReference,
                // but each dictionary is paired with an int array instead of a byte-array table.
                if (!(previousFont == PartitionAttribute.ListMethod(41684)))
                {
                    if (!(previousFont == PartitionAttribute.ListMethod(41703)))
                    {
                        if (!(previousFont == PartitionAttribute.ListMethod(41732)))
                        {
                            if (!(previousFont == PartitionAttribute.ListMethod(41775)))
                            {
                                if (!(previousFont == PartitionAttribute.ListMethod(41810)))
                                {
                                    if (!(previousFont == PartitionAttribute.ListMethod(41825)))
                                    {
                                        if (!(previousFont == PartitionAttribute.ListMethod(41850)))
                                        {
                                            if (!(previousFont == PartitionAttribute.ListMethod(41889)))
                                            {
                                                if (!(previousFont == PartitionAttribute.ListMethod(41920)))
                                                {
                                                    if (!(previousFont == PartitionAttribute.ListMethod(41943)))
                                                    {
                                                        if (!(previousFont == PartitionAttribute.ListMethod(41964)))
                                                        {
                                                            if (!(previousFont == PartitionAttribute.ListMethod(41997)))
                                                            {
                                                                if (!(previousFont == PartitionAttribute.ListMethod(41249)))
                                                                {
                                                                    if (previousFont == PartitionAttribute.ListMethod(41262))
                                                                    {
                                                                        array = colorDisposed;
                                                                        dictionary = urlID;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    array = activeWrapper;
                                                                    dictionary = reason;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                array = userData;
                                                                dictionary = generatorHeader;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            array = previousVersion;
                                                            dictionary = currentLog;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        array = messageInitialized;
                                                        dictionary = childHandler;
                                                    }
                                                }
                                                else
                                                {
                                                    array = currentData;
                                                    dictionary = rootCancel;
                                                }
                                            }
                                            else
                                            {
                                                array = optionsSet;
                                                dictionary = logInstance;
                                            }
                                        }
                                        else
                                        {
                                            array = queryCount;
                                            dictionary = uriPosition;
                                        }
                                    }
                                    else
                                    {
                                        array = sessionLength;
                                        dictionary = categoryCount;
                                    }
                                }
                                else
                                {
                                    array = optionsEnabled;
                                    dictionary = syncObjectHandle;
                                }
                            }
                            else
                            {
                                array = linePosition;
                                dictionary = keywordsPosition;
                            }
                        }
                        else
                        {
                            array = nameCount;
                            dictionary = categoryHeader;
                        }
                    }
                    else
                    {
                        array = pathCache;
                        dictionary = previousCaption;
                    }
                }
                else
                {
                    array = generatorCollection;
                    dictionary = managerID;
                }
            }
            double num = 0;
            // A null result is returned only when the selected array field is itself null.
            if (array != null)
            {
                array2 = new int[768];
                for (int j = 0; j < 256; j++)
                {
                    num = 0;
                    string key = containerToken[j];
                    if (key != null)
                    {
                        int index = 0;
                        if (dictionary.TryGetValue(key, out index))
                        {
                            // The value passes through a double and back to int, which leaves int
                            // values unchanged.
                            num = (double)array[index];
                        }
                    }
                    // Slot 3*j holds the code, so for j = 2 the triple fills positions 6, 7 and 8.
                    array2[3 * j] = j;
                    array2[3 * j + 1] = j;
                    array2[3 * j + 2] = (int)num;
                }
            }
            return array2;
        }

        internal static bool ViewEditor(string previousFont)
        {
            if (previousFont.StartsWith(PartitionAttribute.ListMethod(42022)))
            {
                previousFont = previousFont.Substring(1);
            }
            previousFont = previousFont.Replace(PartitionAttribute.ListMethod(42025), "");
            for (int i = 0; i < ClientSet.@lock.Length; i++)
            {
                if (Array.IndexOf<string>(ClientSet.@lock[i], previousFont) != -1)
                {
                    return true;
                }
            }
            return false;
        }

        internal static string ViewControl(string previousFont)
        {
            string result = previousFont;
            previousFont = previousFont.Replace(PartitionAttribute.ListMethod(42025), "");
            bool flag = false;
            for (int i = 0; i < ClientSet.@lock.Length; i++)
            {
                if (Array.IndexOf<string>(ClientSet.@lock[i], previousFont) != -1)
                {
                    // Entry 0 of a group is the canonical name, so every alias in a group maps to
                    // the same result; if a name appears in several groups, the first one wins.
                    result = ClientSet.@lock[i][0];
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                result = PartitionAttribute.ListMethod(41684);
            }
            return result;
        }
    }
}
