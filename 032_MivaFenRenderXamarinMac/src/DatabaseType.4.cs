/*
 * Resolves a font name to one of several pairs of static lookup tables, then uses the chosen pair
 * to turn single-byte character codes into numeric values and byte data. DetachMenu runs the name
 * through ToggleOptions and stores the matching name-to-index dictionary in variableCount and its
 * companion collection in fontSet. It also sets up a single encoding record. CloseDevice reads
 * through variableCount and fontSet, so it gives meaningful results only after DetachMenu has
 * chosen a pair. JoinServer repeats the same name resolution statically and builds a
 * three-int-per-code table from a caller's 256 glyph names. FormatWindow fills reasonList, the
 * dictionary selected both by the first branch and by the fallback name that ToggleOptions returns
 * for unknown input.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class DatabaseType : ProjectEventArgs
    {
        /// <summary>
        /// Selects this instance's active table pair from a font name and resets the encoding
        /// state; call it before CloseDevice, which reads the fields set here.
        /// </summary>
        internal void DetachMenu(string keywords)
        {
            // Substring(1) drops the first character unconditionally, so a null name throws
            // NullReferenceException and an empty one throws ArgumentOutOfRangeException.
            // ToggleOptions then returns the head name of the group containing the rest, or the
            // 42207 name when no group contains it, so unknown fonts land in the first branch
            // below.
            keywords = ToggleOptions(keywords.Substring(1));

            // Each branch pairs a dictionary whose values are indexes with the collection those
            // indexes point into; CloseDevice relies on the two matching, so change them together.
            // If the normalized name matches no branch, both fields keep whatever they held before
            // the call.
            if (keywords == DialogSet.HideCondition(42207))
            {
                // Same dictionary and index space that FormatWindow builds and JoinServer also
                // uses for the 42207 name.
                variableCount = reasonList;
                fontSet = querySet;
            }
            else if (keywords == DialogSet.HideCondition(42226))
            {
                variableCount = idPosition;
                fontSet = categoryCollection;
            }
            else if (keywords == DialogSet.HideCondition(42255))
            {
                variableCount = versionInstance;
                fontSet = lastPath;
            }
            else if (keywords == DialogSet.HideCondition(42298))
            {
                variableCount = outputLength;
                fontSet = nodeMap;
            }
            else if (keywords == DialogSet.HideCondition(42333))
            {
                variableCount = versionCache;
                fontSet = previousSyncObject;
            }
            else if (keywords == DialogSet.HideCondition(42348))
            {
                variableCount = containerSet;
                fontSet = wrapperInitialized;
            }
            else if (keywords == DialogSet.HideCondition(42373))
            {
                variableCount = handlerToken;
                fontSet = colorDisposed;
            }
            else if (keywords == DialogSet.HideCondition(42412))
            {
                variableCount = captionAvailable;
                fontSet = lockInstance;
            }
            else if (keywords == DialogSet.HideCondition(42443))
            {
                variableCount = namesInitialized;
                fontSet = fontHandle;
            }
            else if (keywords == DialogSet.HideCondition(42466))
            {
                variableCount = nodeList;
                fontSet = messageInstance;
            }
            else if (keywords == DialogSet.HideCondition(42487))
            {
                variableCount = nameEnabled;
                fontSet = reasonEnabled;
            }
            else if (keywords == DialogSet.HideCondition(42520))
            {
                variableCount = idDisposed;
                fontSet = userDataList;
            }
            else if (keywords == DialogSet.HideCondition(41968))
            {
                variableCount = uriSet;
                fontSet = syncObjectCollection;
                // Only the last two branches set ProcessDatabase to 4 and record the matched name
                // in UncheckAction; every other branch leaves both fields untouched, so values
                // from an earlier call can survive.
                ProcessDatabase = 4;
                UncheckAction = DialogSet.HideCondition(41968);
            }
            else if (keywords == DialogSet.HideCondition(41981))
            {
                variableCount = firstManager;
                fontSet = previousHandler;
                ProcessDatabase = 4;
                UncheckAction = DialogSet.HideCondition(41981);
            }

            // Reset to a fixed box from (0, 0) to (1, 1) on every call, regardless of which branch
            // ran.
            nextLine = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);

            // The record table always holds exactly one entry after this method.
            addressLength = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];

            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encodingRecordTable = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();

            // Platform and encoding identifiers are fixed values, paired with the
            // UnicodeBigUnmarked text encoding below.
            encodingRecordTable.PlatformID = 0x0003;
            encodingRecordTable.EncodingID = 0x0001;
            encodingRecordTable.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.UnicodeBigUnmarked;

            addressLength[0] = encodingRecordTable;

            // The same record instance is referenced from addressLength[0] and versionPosition, so
            // a change made through one is visible through the other.
            versionPosition = encodingRecordTable;
        }

        /// <summary>
        /// Maps five specific code points to single-byte values and returns every other input
        /// unchanged; for example 0x2019 becomes 0x92, 0x201D becomes 0x94 and 0x41 stays 0x41.
        /// </summary>
        internal override int PrintIcon(int keywords)
        {
            switch (keywords)
            {
                case 0x2013:

                    keywords = 0x0096;
                    break;

                case 0x2018:

                    keywords = 0x0091;
                    break;

                case 0x2019:

                    keywords = 0x0092;
                    break;

                case 0x201C:

                    keywords = 0x0093;
                    break;

                case 0x201D:

                    keywords = 0x0094;
                    break;
            }

            return keywords;
        }

        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition EditEditor(int keywords, double valuesInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath windowEnabled)
        {
            // A new OutlineCollection bound to this instance is created on every call. Only the
            // code and the path are passed on; the double argument is not forwarded.
            OutlineCollection outlineCollection = new OutlineCollection(this);

            return outlineCollection.HideCondition(keywords, windowEnabled);
        }

        /// <summary>
        /// Looks up the byte data for a single-byte code in two steps: code to name through
        /// previousCategory, then name to index through variableCount, then index into fontSet. It
        /// returns null whenever a step finds nothing.
        /// </summary>
        internal byte[] CloseDevice(int keywords)
        {
            byte[] dialogManager = null;

            // Codes of 0x100 and above return null immediately. A negative code passes this check
            // and makes the array access throw, and so does any code at or past previousCategory's
            // length.
            if (keywords < 0x0100)
            {
                string str = null;

                str = previousCategory[keywords];

                if (str != null)
                {
                    int index = 0;

                    // A code with no name, or a name absent from the active dictionary, leaves the
                    // result null rather than throwing.
                    if (variableCount.TryGetValue(str, out index))
                    {
                        dialogManager = fontSet[index];
                    }
                }
            }

            return dialogManager;
        }

        /// <summary>
        /// Linear search for the first slot in previousCategory whose name equals the argument,
        /// compared with string equality. A missing name returns 0, which cannot be told apart from
        /// a match at slot 0; for example, if slot 0 holds "a", both "a" and an unknown name yield
        /// 0.
        /// </summary>
        internal override int ShowDirectory(string keywords)
        {
            int dialogManager = 0x0000;

            for (int index = 0; index < previousCategory.Length; index++)
            {
                if (previousCategory[index] == keywords)
                {
                    dialogManager = index;
                    break;
                }
            }

            return dialogManager;
        }

        /// <summary>
        /// Static counterpart of DetachMenu that does not touch instance state. It picks an int
        /// array and a name-to-index dictionary for the font name, then maps each of 256
        /// caller-supplied glyph names to a value from that array.
        /// </summary>
        internal static int[] JoinServer(string keywords, string[] valuesInitialized)
        {
            // Defaults to the same pair as the 42207 branch, so a normalized name that matches no
            // branch still produces a table built from handlerMap and reasonList.
            int[] userHandle = handlerMap;

            int[] dialogLanguageToKeyboard = null;

            System.Collections.Generic.Dictionary<string, int> keywordMap = reasonList;

            // Same normalization as DetachMenu, with the same exceptions for a null or empty name.
            keywords = ToggleOptions(keywords.Substring(1));

            if (keywords == DialogSet.HideCondition(42207))
            {
                userHandle = handlerMap;
                keywordMap = reasonList;
            }
            else if (keywords == DialogSet.HideCondition(42226))
            {
                userHandle = addressInstance;
                keywordMap = idPosition;
            }
            else if (keywords == DialogSet.HideCondition(42255))
            {
                userHandle = lastUri;
                keywordMap = versionInstance;
            }
            else if (keywords == DialogSet.HideCondition(42298))
            {
                userHandle = outputInitialized;
                keywordMap = outputLength;
            }
            else if (keywords == DialogSet.HideCondition(42333))
            {
                userHandle = previousPath;
                keywordMap = versionCache;
            }
            else if (keywords == DialogSet.HideCondition(42348))
            {
                userHandle = firstOutput;
                keywordMap = containerSet;
            }
            else if (keywords == DialogSet.HideCondition(42373))
            {
                userHandle = fontPosition;
                keywordMap = handlerToken;
            }
            else if (keywords == DialogSet.HideCondition(42412))
            {
                userHandle = timerPosition;
                keywordMap = captionAvailable;
            }
            else if (keywords == DialogSet.HideCondition(42443))
            {
                userHandle = urlSet;
                keywordMap = namesInitialized;
            }
            else if (keywords == DialogSet.HideCondition(42466))
            {
                userHandle = wrapperPosition;
                keywordMap = nodeList;
            }
            else if (keywords == DialogSet.HideCondition(42487))
            {
                userHandle = fontHeader;
                keywordMap = nameEnabled;
            }
            else if (keywords == DialogSet.HideCondition(42520))
            {
                userHandle = pathLength;
                keywordMap = idDisposed;
            }
            else if (keywords == DialogSet.HideCondition(41968))
            {
                userHandle = nextReason;
                keywordMap = uriSet;
            }
            else if (keywords == DialogSet.HideCondition(41981))
            {
                userHandle = lastSyncObject;
                keywordMap = firstManager;
            }

            double onEntry = 0d;

            // Null only if the selected static array itself is null; in that case the method
            // returns null.
            if (userHandle != null)
            {
                // 768 slots hold 256 triples, one per code.
                dialogLanguageToKeyboard = new int[768];

                for (int index = 0; index < 256; index++)
                {
                    // Reset on each pass so a name that fails the lookup contributes 0, not the
                    // previous code's value.
                    onEntry = 0d;

                    // valuesInitialized must have at least 256 entries; a shorter array throws
                    // IndexOutOfRangeException. Null entries are allowed and yield 0.
                    string str = valuesInitialized[index];

                    if (str != null)
                    {
                        int validAddress = 0;

                        if (keywordMap.TryGetValue(str, out validAddress))
                        {
                            onEntry = userHandle[validAddress];
                        }
                    }

                    // Each triple is (code, code, value). For example, if index 65 has a name that
                    // maps to slot 7 of the array and that slot holds 600, elements 195, 196 and
                    // 197 become 65, 65 and 600.
                    dialogLanguageToKeyboard[3 * index] = index;
                    dialogLanguageToKeyboard[3 * index + 1] = index;
                    dialogLanguageToKeyboard[3 * index + 2] = (int)onEntry;
                }
            }

            return dialogLanguageToKeyboard;
        }

        /// <summary>
        /// Reports whether the cleaned name occurs in any group of captionDisposed, using the same
        /// cleaning ToggleOptions applies. Throws on null input.
        /// </summary>
        internal static bool UnregisterMenuItem(string keywords)
        {
            // When the name starts with the 1 string, exactly one character is removed, however
            // long that string is.
            if (keywords.StartsWith(DialogSet.HideCondition(1)))
            {
                keywords = keywords.Substring(1);
            }

            // Every occurrence of the 42545 string is deleted, not only a leading or trailing one.
            keywords = keywords.Replace(DialogSet.HideCondition(42545), "");

            // Array.IndexOf uses default string equality, so the match is ordinal and
            // case-sensitive; any member of a group counts, not only its head.
            for (int index = 0; index < captionDisposed.Length; index++)
            {
                if (System.Array.IndexOf<string>(captionDisposed[index], keywords) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Normalizes a name to the head, element 0, of the first captionDisposed group that
        /// contains it, after removing every occurrence of the 42545 string. A name found in no
        /// group becomes the 42207 name, so the result is never the input itself unless the input
        /// is a group head.
        /// </summary>
        internal static string ToggleOptions(string keywords)
        {
            // The input is held here before cleaning, but both exits below overwrite it.
            string formattedValue = keywords;

            keywords = keywords.Replace(DialogSet.HideCondition(42545), "");

            bool actionLabel = false;

            // Groups are scanned in array order and the first hit wins, so a name placed in two
            // groups resolves to the earlier group's head.
            for (int index = 0; index < captionDisposed.Length; index++)
            {
                if (System.Array.IndexOf<string>(captionDisposed[index], keywords) != -1)
                {
                    // Any group can only be read this way if it has at least one element.
                    formattedValue = captionDisposed[index][0];
                    actionLabel = true;
                    break;
                }
            }

            if (!actionLabel)
            {
                formattedValue = DialogSet.HideCondition(42207);
            }

            return formattedValue;
        }

        /// <summary>
        /// Rebuilds reasonList from scratch, mapping names to the codes 0x00 through 0xDF in order.
        /// The dictionary is replaced rather than cleared, so code that captured the old reference
        /// keeps the old contents.
        /// </summary>
        private static void FormatWindow()
        {
            reasonList = new System.Collections.Generic.Dictionary<string, int>();
            // Assigning through the indexer replaces any existing entry, so when two lines below
            // produce the same key, the later code is the one stored and the earlier code gets no
            // name.
            reasonList[DialogSet.HideCondition(30788)] = 0x00;
            reasonList[DialogSet.HideCondition(30799)] = 0x01;
            reasonList[DialogSet.HideCondition(30812)] = 0x02;
            reasonList[DialogSet.HideCondition(30829)] = 0x03;
            reasonList[DialogSet.HideCondition(30850)] = 0x04;
            reasonList[DialogSet.HideCondition(30863)] = 0x05;
            reasonList[DialogSet.HideCondition(30878)] = 0x06;
            reasonList[DialogSet.HideCondition(31673)] = 0x07;
            reasonList[DialogSet.HideCondition(30918)] = 0x08;
            reasonList[DialogSet.HideCondition(30937)] = 0x09;
            reasonList[DialogSet.HideCondition(30958)] = 0x0A;
            reasonList[DialogSet.HideCondition(30975)] = 0x0B;
            reasonList[DialogSet.HideCondition(30984)] = 0x0C;
            reasonList[DialogSet.HideCondition(30995)] = 0x0D;
            reasonList[DialogSet.HideCondition(31008)] = 0x0E;
            reasonList[DialogSet.HideCondition(31021)] = 0x0F;
            reasonList[DialogSet.HideCondition(31032)] = 0x10;
            reasonList[DialogSet.HideCondition(31041)] = 0x11;
            reasonList[DialogSet.HideCondition(31048)] = 0x12;
            reasonList[DialogSet.HideCondition(31055)] = 0x13;
            reasonList[DialogSet.HideCondition(31066)] = 0x14;
            reasonList[DialogSet.HideCondition(31075)] = 0x15;
            reasonList[DialogSet.HideCondition(31084)] = 0x16;
            reasonList[DialogSet.HideCondition(31091)] = 0x17;
            reasonList[DialogSet.HideCondition(31102)] = 0x18;
            reasonList[DialogSet.HideCondition(31113)] = 0x19;
            reasonList[DialogSet.HideCondition(31122)] = 0x1A;
            reasonList[DialogSet.HideCondition(31133)] = 0x1B;
            reasonList[DialogSet.HideCondition(31152)] = 0x1C;
            reasonList[DialogSet.HideCondition(31161)] = 0x1D;
            reasonList[DialogSet.HideCondition(31172)] = 0x1E;
            reasonList[DialogSet.HideCondition(31187)] = 0x1F;
            reasonList[DialogSet.HideCondition(31204)] = 0x20;
            reasonList[DialogSet.HideCondition(31209)] = 0x21;
            reasonList[DialogSet.HideCondition(31212)] = 0x22;
            reasonList[DialogSet.HideCondition(31215)] = 0x23;
            reasonList[DialogSet.HideCondition(31218)] = 0x24;
            reasonList[DialogSet.HideCondition(31221)] = 0x25;
            reasonList[DialogSet.HideCondition(31224)] = 0x26;
            reasonList[DialogSet.HideCondition(31227)] = 0x27;
            // Entries are written strictly by ascending code; the keys do not follow any order, so
            // when adding or moving a name, locate it by its code value.
            reasonList[DialogSet.HideCondition(166)] = 0x28;
            reasonList[DialogSet.HideCondition(31230)] = 0x29;
            reasonList[DialogSet.HideCondition(31233)] = 0x2A;
            reasonList[DialogSet.HideCondition(31236)] = 0x2B;
            reasonList[DialogSet.HideCondition(31239)] = 0x2C;
            reasonList[DialogSet.HideCondition(31242)] = 0x2D;
            reasonList[DialogSet.HideCondition(31245)] = 0x2E;
            reasonList[DialogSet.HideCondition(31248)] = 0x2F;
            reasonList[DialogSet.HideCondition(31251)] = 0x30;
            reasonList[DialogSet.HideCondition(31254)] = 0x31;
            reasonList[DialogSet.HideCondition(31257)] = 0x32;
            reasonList[DialogSet.HideCondition(31260)] = 0x33;
            reasonList[DialogSet.HideCondition(31263)] = 0x34;
            reasonList[DialogSet.HideCondition(31266)] = 0x35;
            reasonList[DialogSet.HideCondition(163)] = 0x36;
            reasonList[DialogSet.HideCondition(31269)] = 0x37;
            reasonList[DialogSet.HideCondition(31272)] = 0x38;
            reasonList[DialogSet.HideCondition(31275)] = 0x39;
            reasonList[DialogSet.HideCondition(31278)] = 0x3A;
            reasonList[DialogSet.HideCondition(31281)] = 0x3B;
            reasonList[DialogSet.HideCondition(31304)] = 0x3C;
            reasonList[DialogSet.HideCondition(31323)] = 0x3D;
            reasonList[DialogSet.HideCondition(31348)] = 0x3E;
            reasonList[DialogSet.HideCondition(31371)] = 0x3F;
            reasonList[DialogSet.HideCondition(32095)] = 0x40;
            reasonList[DialogSet.HideCondition(31411)] = 0x41;
            reasonList[DialogSet.HideCondition(31414)] = 0x42;
            reasonList[DialogSet.HideCondition(31417)] = 0x43;
            reasonList[DialogSet.HideCondition(31420)] = 0x44;
            reasonList[DialogSet.HideCondition(31423)] = 0x45;
            reasonList[DialogSet.HideCondition(31426)] = 0x46;
            reasonList[DialogSet.HideCondition(31429)] = 0x47;
            reasonList[DialogSet.HideCondition(31432)] = 0x48;
            reasonList[DialogSet.HideCondition(31435)] = 0x49;
            reasonList[DialogSet.HideCondition(31438)] = 0x4A;
            reasonList[DialogSet.HideCondition(31441)] = 0x4B;
            reasonList[DialogSet.HideCondition(31444)] = 0x4C;
            reasonList[DialogSet.HideCondition(31447)] = 0x4D;
            reasonList[DialogSet.HideCondition(31450)] = 0x4E;
            reasonList[DialogSet.HideCondition(31453)] = 0x4F;
            reasonList[DialogSet.HideCondition(31456)] = 0x50;
            reasonList[DialogSet.HideCondition(31459)] = 0x51;
            reasonList[DialogSet.HideCondition(31462)] = 0x52;
            reasonList[DialogSet.HideCondition(31465)] = 0x53;
            reasonList[DialogSet.HideCondition(31468)] = 0x54;
            reasonList[DialogSet.HideCondition(31471)] = 0x55;
            reasonList[DialogSet.HideCondition(31474)] = 0x56;
            reasonList[DialogSet.HideCondition(31477)] = 0x57;
            reasonList[DialogSet.HideCondition(31480)] = 0x58;
            reasonList[DialogSet.HideCondition(31483)] = 0x59;
            reasonList[DialogSet.HideCondition(31486)] = 0x5A;
            reasonList[DialogSet.HideCondition(31489)] = 0x5B;
            reasonList[DialogSet.HideCondition(31508)] = 0x5C;
            reasonList[DialogSet.HideCondition(31515)] = 0x5D;
            reasonList[DialogSet.HideCondition(31536)] = 0x5E;
            reasonList[DialogSet.HideCondition(31907)] = 0x5F;
            reasonList[DialogSet.HideCondition(37881)] = 0x60;
            // Repeats the key written for 0x5F, so this line replaces that entry; the key written
            // again at 0x6D, 0x6F, 0x70, 0x75 and 0x7D moves its code each time.
            reasonList[DialogSet.HideCondition(31907)] = 0x61;
            reasonList[DialogSet.HideCondition(31920)] = 0x62;
            reasonList[DialogSet.HideCondition(31628)] = 0x63;
            reasonList[DialogSet.HideCondition(31949)] = 0x64;
            reasonList[DialogSet.HideCondition(32030)] = 0x65;
            reasonList[DialogSet.HideCondition(31827)] = 0x66;
            reasonList[DialogSet.HideCondition(31840)] = 0x67;
            reasonList[DialogSet.HideCondition(32117)] = 0x68;
            reasonList[DialogSet.HideCondition(32047)] = 0x69;
            reasonList[DialogSet.HideCondition(33141)] = 0x6A;
            reasonList[DialogSet.HideCondition(31748)] = 0x6B;
            reasonList[DialogSet.HideCondition(32349)] = 0x6C;
            reasonList[DialogSet.HideCondition(31907)] = 0x6D;
            reasonList[DialogSet.HideCondition(33254)] = 0x6E;
            reasonList[DialogSet.HideCondition(31907)] = 0x6F;
            reasonList[DialogSet.HideCondition(31907)] = 0x70;
            reasonList[DialogSet.HideCondition(31392)] = 0x71;
            reasonList[DialogSet.HideCondition(30897)] = 0x72;
            reasonList[DialogSet.HideCondition(31696)] = 0x73;
            reasonList[DialogSet.HideCondition(31974)] = 0x74;
            reasonList[DialogSet.HideCondition(31907)] = 0x75;
            reasonList[DialogSet.HideCondition(31814)] = 0x76;
            reasonList[DialogSet.HideCondition(32282)] = 0x77;
            reasonList[DialogSet.HideCondition(32138)] = 0x78;
            reasonList[DialogSet.HideCondition(32502)] = 0x79;
            reasonList[DialogSet.HideCondition(33606)] = 0x7A;
            reasonList[DialogSet.HideCondition(31775)] = 0x7B;
            reasonList[DialogSet.HideCondition(32427)] = 0x7C;
            reasonList[DialogSet.HideCondition(31907)] = 0x7D;
            reasonList[DialogSet.HideCondition(33719)] = 0x7E;
            reasonList[DialogSet.HideCondition(33235)] = 0x7F;
            reasonList[DialogSet.HideCondition(31557)] = 0x80;
            reasonList[DialogSet.HideCondition(31578)] = 0x81;
            reasonList[DialogSet.HideCondition(31587)] = 0x82;
            reasonList[DialogSet.HideCondition(31656)] = 0x83;
            reasonList[DialogSet.HideCondition(31621)] = 0x84;
            reasonList[DialogSet.HideCondition(32607)] = 0x85;
            reasonList[DialogSet.HideCondition(31641)] = 0x86;
            reasonList[DialogSet.HideCondition(32192)] = 0x87;
            reasonList[DialogSet.HideCondition(32783)] = 0x88;
            reasonList[DialogSet.HideCondition(32300)] = 0x89;
            reasonList[DialogSet.HideCondition(31721)] = 0x8A;
            reasonList[DialogSet.HideCondition(32476)] = 0x8B;
            // Reuses the key from 0x0D; after this line that name maps to 0x8C.
            reasonList[DialogSet.HideCondition(30995)] = 0x8C;
            reasonList[DialogSet.HideCondition(32700)] = 0x8D;
            reasonList[DialogSet.HideCondition(32149)] = 0x8E;
            reasonList[DialogSet.HideCondition(32626)] = 0x8F;
            reasonList[DialogSet.HideCondition(32543)] = 0x90;
            reasonList[DialogSet.HideCondition(32677)] = 0x91;
            reasonList[DialogSet.HideCondition(32756)] = 0x92;
            reasonList[DialogSet.HideCondition(32106)] = 0x93;
            reasonList[DialogSet.HideCondition(32497)] = 0x94;
            reasonList[DialogSet.HideCondition(31888)] = 0x95;
            reasonList[DialogSet.HideCondition(31859)] = 0x96;
            reasonList[DialogSet.HideCondition(32218)] = 0x97;
            reasonList[DialogSet.HideCondition(32453)] = 0x98;
            reasonList[DialogSet.HideCondition(32354)] = 0x99;
            reasonList[DialogSet.HideCondition(32001)] = 0x9A;
            reasonList[DialogSet.HideCondition(32573)] = 0x9B;
            reasonList[DialogSet.HideCondition(32528)] = 0x9C;
            reasonList[DialogSet.HideCondition(32650)] = 0x9D;
            reasonList[DialogSet.HideCondition(32070)] = 0x9E;
            reasonList[DialogSet.HideCondition(32857)] = 0x9F;
            reasonList[DialogSet.HideCondition(32802)] = 0xA0;
            reasonList[DialogSet.HideCondition(32815)] = 0xA1;
            reasonList[DialogSet.HideCondition(32881)] = 0xA2;
            reasonList[DialogSet.HideCondition(32838)] = 0xA3;
            reasonList[DialogSet.HideCondition(32870)] = 0xA4;
            reasonList[DialogSet.HideCondition(32295)] = 0xA5;
            reasonList[DialogSet.HideCondition(32894)] = 0xA6;
            reasonList[DialogSet.HideCondition(32966)] = 0xA7;
            reasonList[DialogSet.HideCondition(32911)] = 0xA8;
            reasonList[DialogSet.HideCondition(32924)] = 0xA9;
            reasonList[DialogSet.HideCondition(32947)] = 0xAA;
            reasonList[DialogSet.HideCondition(33034)] = 0xAB;
            reasonList[DialogSet.HideCondition(32979)] = 0xAC;
            reasonList[DialogSet.HideCondition(32992)] = 0xAD;
            reasonList[DialogSet.HideCondition(33015)] = 0xAE;
            reasonList[DialogSet.HideCondition(32521)] = 0xAF;
            reasonList[DialogSet.HideCondition(33047)] = 0xB0;
            reasonList[DialogSet.HideCondition(33115)] = 0xB1;
            reasonList[DialogSet.HideCondition(33060)] = 0xB2;
            reasonList[DialogSet.HideCondition(33073)] = 0xB3;
            reasonList[DialogSet.HideCondition(33128)] = 0xB4;
            reasonList[DialogSet.HideCondition(33096)] = 0xB5;
            reasonList[DialogSet.HideCondition(32739)] = 0xB6;
            reasonList[DialogSet.HideCondition(32336)] = 0xB7;
            reasonList[DialogSet.HideCondition(33209)] = 0xB8;
            reasonList[DialogSet.HideCondition(33154)] = 0xB9;
            reasonList[DialogSet.HideCondition(33167)] = 0xBA;
            reasonList[DialogSet.HideCondition(33190)] = 0xBB;
            reasonList[DialogSet.HideCondition(33222)] = 0xBC;
            reasonList[DialogSet.HideCondition(32562)] = 0xBD;
            reasonList[DialogSet.HideCondition(32432)] = 0xBE;
            reasonList[DialogSet.HideCondition(33322)] = 0xBF;
            reasonList[DialogSet.HideCondition(33267)] = 0xC0;
            reasonList[DialogSet.HideCondition(33280)] = 0xC1;
            reasonList[DialogSet.HideCondition(33346)] = 0xC2;
            reasonList[DialogSet.HideCondition(33303)] = 0xC3;
            reasonList[DialogSet.HideCondition(33335)] = 0xC4;
            reasonList[DialogSet.HideCondition(32379)] = 0xC5;
            reasonList[DialogSet.HideCondition(33359)] = 0xC6;
            reasonList[DialogSet.HideCondition(33431)] = 0xC7;
            reasonList[DialogSet.HideCondition(33376)] = 0xC8;
            reasonList[DialogSet.HideCondition(33389)] = 0xC9;
            reasonList[DialogSet.HideCondition(33412)] = 0xCA;
            reasonList[DialogSet.HideCondition(33499)] = 0xCB;
            reasonList[DialogSet.HideCondition(33444)] = 0xCC;
            reasonList[DialogSet.HideCondition(33457)] = 0xCD;
            reasonList[DialogSet.HideCondition(33480)] = 0xCE;
            reasonList[DialogSet.HideCondition(32732)] = 0xCF;
            reasonList[DialogSet.HideCondition(33512)] = 0xD0;
            reasonList[DialogSet.HideCondition(33580)] = 0xD1;
            reasonList[DialogSet.HideCondition(33525)] = 0xD2;
            reasonList[DialogSet.HideCondition(33538)] = 0xD3;
            reasonList[DialogSet.HideCondition(33593)] = 0xD4;
            reasonList[DialogSet.HideCondition(33561)] = 0xD5;
            reasonList[DialogSet.HideCondition(32594)] = 0xD6;
            reasonList[DialogSet.HideCondition(32414)] = 0xD7;
            reasonList[DialogSet.HideCondition(33674)] = 0xD8;
            reasonList[DialogSet.HideCondition(33619)] = 0xD9;
            reasonList[DialogSet.HideCondition(33632)] = 0xDA;
            reasonList[DialogSet.HideCondition(33655)] = 0xDB;
            reasonList[DialogSet.HideCondition(33687)] = 0xDC;
            reasonList[DialogSet.HideCondition(32639)] = 0xDD;
            reasonList[DialogSet.HideCondition(33700)] = 0xDE;
            // Last entry; codes from 0xE0 up have no name in this dictionary, so lookups for them
            // find nothing and JoinServer gives such codes 0.
            reasonList[DialogSet.HideCondition(32721)] = 0xDF;
        }
    }
}
