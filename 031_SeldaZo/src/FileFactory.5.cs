/*
 * Picks per-name glyph tables from a canonical name and answers lookups over them: glyph name to
 * byte data, glyph name to code, and a 256-slot width array. JoinCondition must run first on an
 * instance. It selects the colorToken dictionary and the firstTimer byte tables that CloseStore
 * reads, and it builds the single encoding record that QuoteSolution returns. SortSymbol turns
 * names into canonical form using the groups in managerInstance, and ReduceNetwork tests group
 * membership the same way. SplitOutline is static and pairs the same name-to-index dictionaries
 * with width arrays, while CopyView fills colorInstance, the dictionary behind the default branch.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal partial class FileFactory : MethodService
    {
        /// <summary>
        /// Returns colorAvailable as it stands. After JoinCondition it is a one-element array
        /// holding the record also kept in reasonHandle, so callers see the result of the latest
        /// JoinCondition call.
        /// </summary>
        internal override OtfEncodingRecordTable[] QuoteSolution
        {
            get
            {
                return colorAvailable;
            }
        }
        /// <summary>
        /// Chooses the name-to-index dictionary (colorToken) and the matching indexed byte tables
        /// (firstTimer) for a name, then resets the bounding box and the encoding record. The
        /// argument needs at least one character, because its first character is dropped before
        /// SortSymbol sees it; an empty string makes Substring throw.
        /// </summary>
        internal void JoinCondition(string valuesEnabled)
        {
            // SortSymbol returns either the first entry of the managerInstance group that holds
            // the name or the default ViewDomain(43304). A name in no group therefore lands in the
            // first branch below.
            valuesEnabled = SortSymbol(valuesEnabled.Substring(1));
            
			// Each branch pairs one dictionary with one byte table, and an index from colorToken
			// is only meant for the firstTimer set in the same branch. SplitOutline pairs the same
			// dictionaries with width arrays. If no branch matches, both fields keep their earlier
			// values.
			if (valuesEnabled == FormInvoker.ViewDomain(43304))
			{
				colorToken = colorInstance;
                firstTimer = filterCache;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43323))
			{
				colorToken = sessionMap;
                firstTimer = activeAddress;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43352))
			{
				colorToken = previousCancel;
                firstTimer = parentWindow;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43395))
			{
				colorToken = parentLock;
                firstTimer = managerList;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43430))
			{
				colorToken = lastCancel;
                firstTimer = versionCollection;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43445))
			{
				colorToken = queryDisposed;
                firstTimer = containerPosition;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43470))
			{
				colorToken = lastQuery;
                firstTimer = nextLock;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43509))
			{
				colorToken = urlCache;
                firstTimer = valuesMap;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43540))
			{
				colorToken = userDataCache;
                firstTimer = url;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43563))
			{
				colorToken = dataLength;
                firstTimer = nameDisposed;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43584))
			{
				colorToken = childUserData;
                firstTimer = nameList;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43617))
			{
				colorToken = activeContainer;
                firstTimer = timerDisposed;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43065))
			{
				// Only the last two branches also set SaveResource to 4 and copy the matched name
				// into ConnectImage. The other branches leave those two fields as they were.
				colorToken = messageID;
                firstTimer = firstWrapper;
                SaveResource = 4;
                ConnectImage = FormInvoker.ViewDomain(43065);
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43078))
			{
				colorToken = cancelID;
                firstTimer = cancelToken;
                SaveResource = 4;
                ConnectImage = FormInvoker.ViewDomain(43078);
			}

            // Runs whichever branch was taken: the box is reset to the unit square from (0,0) to
            // (1,1), and colorAvailable is rebuilt with one record.
            nextUserData = new BoundingBox(0, 0, 1, 1);
            colorAvailable = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode (BMP),
            // which agrees with the Unicode encoding set next.
            encodingRecord.PlatformID = 3;
            encodingRecord.EncodingID = 1;
            encodingRecord.Encoding = PdfFontEncoding.Unicode;
            colorAvailable[0] = encodingRecord;
            // reasonHandle points at the same object as colorAvailable[0], so a change made
            // through either reference shows in both.
            reasonHandle = encodingRecord;
        }
        /// <summary>
        /// Maps five code values into the 145–150 range and returns every other value unchanged.
        /// For example, 8216 returns 145, 8221 returns 148 and 8211 returns 150. Cases 8218 and
        /// 8219 only break, so they come back as 8218 and 8219, like any value not listed.
        /// </summary>
        internal override int ProcessActivity(int valuesEnabled)
        {
            switch (valuesEnabled)
            {
                case 8216:
                    valuesEnabled = 145;
                    break;
                case 8217:
                    valuesEnabled = 146;
                    break;
                case 8220:
                    valuesEnabled = 147;
                    break;
                case 8221:
                    valuesEnabled = 148;
                    break;
                case 8211:
                    valuesEnabled = 150;
                    break;
                case 8218:
                    break;
                case 8219:
                    break;
            }

            return valuesEnabled;
        }
        /// <summary>
        /// Builds a new Toolbox over this instance on every call and returns the glyph it produces
        /// for the code and path; nothing is cached here.
        /// </summary>
        protected override GlyphDefinition RegisterIcon(int valuesEnabled, double optionsCollection, ExtensibleGraphicPath currentMessage)
        {
            Toolbox toolbox = new Toolbox(this);
            return toolbox.ViewDomain(valuesEnabled, currentMessage);
        }

        /// <summary>
        /// Finds the byte data for a code in three steps. The code indexes nextUrl to get a name,
        /// colorToken maps that name to an index, and firstTimer[index] is returned. The result is
        /// null for codes of 256 or more, for slots with no name, and for names not in colorToken.
        /// colorToken and firstTimer come from the latest JoinCondition call.
        /// </summary>
        internal byte[] CloseStore(int valuesEnabled)
        {
            byte[] bytes = null;

            // Codes of 256 or more skip the lookup and return null.
            if (valuesEnabled < 256)
            {
                string glyphName = null;
                glyphName = nextUrl[valuesEnabled];

                if (glyphName != null)
                {
                    int index = 0;
                    if (colorToken.TryGetValue(glyphName, out index))
                    {
                        bytes = firstTimer[index];
                    }
                }
            }

            return bytes;

        }
        /// <summary>
        /// Searches nextUrl in order for the first slot equal to the name, using string ==, which
        /// is ordinal and case-sensitive. An absent name returns 0, the same result as a match in
        /// slot 0, so the return value alone can't tell the two apart.
        /// </summary>
        internal override int OpenDeployment(string valuesEnabled)
        {
            int point = 0;
            for (int i = 0; i < nextUrl.Length; i++)
            {
                if (nextUrl[i] == valuesEnabled)
                {
                    point = i;
                    break;
                }
            }

            return point;
        }
        /// <summary>
        /// Static counterpart of JoinCondition's selection. It picks a width array and its
        /// name-to-index dictionary for the canonical name, then builds 768 ints laid out as 256
        /// triples of (code, code, width). It returns null when the selected width array is null.
        /// optionsCollection gives the glyph name for each of the 256 codes.
        /// </summary>
        internal static int[] SplitOutline(string valuesEnabled, string[] optionsCollection)
        {
            // These defaults match the first branch, which is also where SortSymbol's default name
            // leads. An unmatched name therefore uses valuesLength and colorInstance.
            int[] widths = valuesLength;
            int[] converted = null;
            Dictionary<string, int> indexes = colorInstance;

            // As in JoinCondition, the first character is dropped before canonicalizing, so the
            // argument needs at least one character.
            valuesEnabled = SortSymbol(valuesEnabled.Substring(1));
            if (valuesEnabled == FormInvoker.ViewDomain(43304))
			{
				widths = valuesLength;
                indexes = colorInstance;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43323))
			{
				widths = cancelPosition;
                indexes = sessionMap;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43352))
			{
				widths = fontToken;
                indexes = previousCancel;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43395))
			{
				widths = propStoreCollection;
                indexes = parentLock;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43430))
			{
				widths = childKeywords;
                indexes = lastCancel;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43445))
			{
				widths = containerAvailable;
                indexes = queryDisposed;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43470))
			{
				widths = parentMessage;
                indexes = lastQuery;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43509))
			{
				widths = firstUri;
                indexes = urlCache;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43540))
			{
				widths = activeKeywords;
                indexes = userDataCache;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43563))
			{
				widths = dataHeader;
                indexes = dataLength;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43584))
			{
				widths = propStoreInstance;
                indexes = childUserData;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43617))
			{
				widths = containerSet;
                indexes = activeContainer;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43065))
			{
				widths = generatorHeader;
                indexes = messageID;
			}
			else if (valuesEnabled == FormInvoker.ViewDomain(43078))
			{
				widths = nodeCount;
                indexes = cancelID;
			}

            // count is reset for every code, so a null name or a name missing from the dictionary
            // gives width 0 rather than the previous code's width.
            double count = 0;
            if (widths != null)
            {
                // The array is allocated only when a width array was selected; a null widths
                // leaves converted null.
                converted = new int[256 * 3];
                for (int i = 0; i < 256; i++)
                {
                    count = 0;
                    // optionsCollection[i] is read for each of the 256 codes, so it must have at
                    // least 256 entries even where most are null.
                    string glyphName = optionsCollection[i];
                    if (glyphName != null)
                    {
                        int index = 0;
                        if (indexes.TryGetValue(glyphName, out index))
                        {
                            count = widths[index];
                        }
                    }

                    // Example: for i = 65 the triple occupies slots 195, 196 and 197 and holds 65,
                    // 65 and the width found for optionsCollection[65], or 0.
                    converted[(3 * i)] = i;
                    converted[(3 * i) + 1] = i;
                    // widths holds ints, so converting back from double gives the stored value
                    // unchanged.
                    converted[(3 * i) + 2] = (int)count;
                }
            }

            return converted;
        }

        /// <summary>
        /// Reports whether a name belongs to any group in managerInstance. When the name starts
        /// with ViewDomain(1), its first character is dropped. Every occurrence of
        /// ViewDomain(43642) is then removed before the search.
        /// </summary>
        internal static bool ReduceNetwork(string valuesEnabled)
        {
            if (valuesEnabled.StartsWith(FormInvoker.ViewDomain(1)))
            {
                valuesEnabled = valuesEnabled.Substring(1);
            }

            // Replace with an empty string removes every occurrence, not only one at the start or
            // end.
            valuesEnabled = valuesEnabled.Replace(FormInvoker.ViewDomain(43642), "");
            for (int i = 0; i < managerInstance.Length; i++)
            {
                // Array.IndexOf on a string array uses default string equality, so the match is
                // exact and case-sensitive. The first group that contains the name ends the search
                // with true.
                if (Array.IndexOf(managerInstance[i], valuesEnabled) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the canonical form of a name. It removes every occurrence of ViewDomain(43642),
        /// finds the first managerInstance group containing the result, and returns that group's
        /// first entry. For example, a name found at managerInstance[2][3] returns
        /// managerInstance[2][0], and a name in no group returns ViewDomain(43304). Both paths
        /// overwrite sanitized, so the input itself is never returned. Unlike ReduceNetwork, this
        /// method drops no leading character; its callers do that first.
        /// </summary>
        internal static string SortSymbol(string valuesEnabled)
        {
            string sanitized = valuesEnabled;

            valuesEnabled = valuesEnabled.Replace(FormInvoker.ViewDomain(43642), "");

            bool located = false;
            for (int i = 0; i < managerInstance.Length; i++)
            {
                if (Array.IndexOf(managerInstance[i], valuesEnabled) != -1)
                {
                    // The first entry of each group is its canonical form. When a name appears in
                    // more than one group, the earliest group in managerInstance wins.
                    sanitized = managerInstance[i][0];
                    located = true;
                    break;
                }
            }

            // The fallback is the same name that the first branch of JoinCondition and
            // SplitOutline tests for.
            if (!located)
            {
                sanitized = FormInvoker.ViewDomain(43304);
            }

            return sanitized;
        }
        /// <summary>
        /// Fills colorInstance with name-to-index entries numbered 0 to 223; JoinCondition and
        /// SplitOutline use this dictionary for the default branch. Each call replaces any earlier
        /// dictionary with a new one. Assigning through the indexer overwrites, so when two lines
        /// produce the same key the later index stays, and the dictionary can end up with fewer
        /// than 224 keys.
        /// </summary>
        private static void CopyView()
        {
            colorInstance = new Dictionary<string, int>();
            colorInstance[FormInvoker.ViewDomain(31891)] = 0;
            colorInstance[FormInvoker.ViewDomain(31902)] = 1;
            colorInstance[FormInvoker.ViewDomain(31915)] = 2;
            colorInstance[FormInvoker.ViewDomain(31932)] = 3;
            colorInstance[FormInvoker.ViewDomain(31953)] = 4;
            colorInstance[FormInvoker.ViewDomain(31966)] = 5;
            colorInstance[FormInvoker.ViewDomain(31981)] = 6;
            colorInstance[FormInvoker.ViewDomain(32770)] = 7;
            colorInstance[FormInvoker.ViewDomain(32021)] = 8;
            colorInstance[FormInvoker.ViewDomain(32040)] = 9;
            colorInstance[FormInvoker.ViewDomain(32061)] = 10;
            colorInstance[FormInvoker.ViewDomain(32078)] = 11;
            colorInstance[FormInvoker.ViewDomain(32087)] = 12;
            colorInstance[FormInvoker.ViewDomain(32098)] = 13;
            colorInstance[FormInvoker.ViewDomain(32111)] = 14;
            colorInstance[FormInvoker.ViewDomain(32124)] = 15;
            colorInstance[FormInvoker.ViewDomain(32135)] = 16;
            colorInstance[FormInvoker.ViewDomain(32144)] = 17;
            colorInstance[FormInvoker.ViewDomain(32151)] = 18;
            colorInstance[FormInvoker.ViewDomain(32158)] = 19;
            colorInstance[FormInvoker.ViewDomain(32169)] = 20;
            colorInstance[FormInvoker.ViewDomain(32178)] = 21;
            colorInstance[FormInvoker.ViewDomain(32187)] = 22;
            colorInstance[FormInvoker.ViewDomain(32194)] = 23;
            colorInstance[FormInvoker.ViewDomain(32205)] = 24;
            colorInstance[FormInvoker.ViewDomain(32216)] = 25;
            colorInstance[FormInvoker.ViewDomain(32225)] = 26;
            colorInstance[FormInvoker.ViewDomain(32236)] = 27;
            colorInstance[FormInvoker.ViewDomain(32255)] = 28;
            colorInstance[FormInvoker.ViewDomain(32264)] = 29;
            colorInstance[FormInvoker.ViewDomain(32275)] = 30;
            colorInstance[FormInvoker.ViewDomain(32290)] = 31;
            colorInstance[FormInvoker.ViewDomain(32307)] = 32;
            colorInstance[FormInvoker.ViewDomain(32312)] = 33;
            colorInstance[FormInvoker.ViewDomain(32315)] = 34;
            colorInstance[FormInvoker.ViewDomain(32318)] = 35;
            colorInstance[FormInvoker.ViewDomain(32321)] = 36;
            colorInstance[FormInvoker.ViewDomain(32324)] = 37;
            colorInstance[FormInvoker.ViewDomain(32327)] = 38;
            colorInstance[FormInvoker.ViewDomain(32330)] = 39;
            colorInstance[FormInvoker.ViewDomain(166)] = 40;
            colorInstance[FormInvoker.ViewDomain(32333)] = 41;
            colorInstance[FormInvoker.ViewDomain(32336)] = 42;
            colorInstance[FormInvoker.ViewDomain(32339)] = 43;
            colorInstance[FormInvoker.ViewDomain(32342)] = 44;
            colorInstance[FormInvoker.ViewDomain(32345)] = 45;
            colorInstance[FormInvoker.ViewDomain(32348)] = 46;
            colorInstance[FormInvoker.ViewDomain(32351)] = 47;
            colorInstance[FormInvoker.ViewDomain(32354)] = 48;
            colorInstance[FormInvoker.ViewDomain(32357)] = 49;
            colorInstance[FormInvoker.ViewDomain(32360)] = 50;
            colorInstance[FormInvoker.ViewDomain(32363)] = 51;
            colorInstance[FormInvoker.ViewDomain(32366)] = 52;
            colorInstance[FormInvoker.ViewDomain(32369)] = 53;
            colorInstance[FormInvoker.ViewDomain(163)] = 54;
            colorInstance[FormInvoker.ViewDomain(32372)] = 55;
            colorInstance[FormInvoker.ViewDomain(32375)] = 56;
            colorInstance[FormInvoker.ViewDomain(32378)] = 57;
            colorInstance[FormInvoker.ViewDomain(32381)] = 58;
            colorInstance[FormInvoker.ViewDomain(32384)] = 59;
            colorInstance[FormInvoker.ViewDomain(32407)] = 60;
            colorInstance[FormInvoker.ViewDomain(32426)] = 61;
            colorInstance[FormInvoker.ViewDomain(32451)] = 62;
            colorInstance[FormInvoker.ViewDomain(32474)] = 63;
            colorInstance[FormInvoker.ViewDomain(33192)] = 64;
            colorInstance[FormInvoker.ViewDomain(32514)] = 65;
            colorInstance[FormInvoker.ViewDomain(32517)] = 66;
            colorInstance[FormInvoker.ViewDomain(32520)] = 67;
            colorInstance[FormInvoker.ViewDomain(30634)] = 68;
            colorInstance[FormInvoker.ViewDomain(32523)] = 69;
            colorInstance[FormInvoker.ViewDomain(32526)] = 70;
            colorInstance[FormInvoker.ViewDomain(31032)] = 71;
            colorInstance[FormInvoker.ViewDomain(32529)] = 72;
            colorInstance[FormInvoker.ViewDomain(32532)] = 73;
            colorInstance[FormInvoker.ViewDomain(32535)] = 74;
            colorInstance[FormInvoker.ViewDomain(32538)] = 75;
            colorInstance[FormInvoker.ViewDomain(32541)] = 76;
            colorInstance[FormInvoker.ViewDomain(32544)] = 77;
            colorInstance[FormInvoker.ViewDomain(32547)] = 78;
            colorInstance[FormInvoker.ViewDomain(32550)] = 79;
            colorInstance[FormInvoker.ViewDomain(32553)] = 80;
            colorInstance[FormInvoker.ViewDomain(32556)] = 81;
            colorInstance[FormInvoker.ViewDomain(32559)] = 82;
            colorInstance[FormInvoker.ViewDomain(32562)] = 83;
            colorInstance[FormInvoker.ViewDomain(32565)] = 84;
            colorInstance[FormInvoker.ViewDomain(32568)] = 85;
            colorInstance[FormInvoker.ViewDomain(32571)] = 86;
            colorInstance[FormInvoker.ViewDomain(32574)] = 87;
            colorInstance[FormInvoker.ViewDomain(32577)] = 88;
            colorInstance[FormInvoker.ViewDomain(32580)] = 89;
            colorInstance[FormInvoker.ViewDomain(32583)] = 90;
            colorInstance[FormInvoker.ViewDomain(32586)] = 91;
            colorInstance[FormInvoker.ViewDomain(32605)] = 92;
            colorInstance[FormInvoker.ViewDomain(32612)] = 93;
            colorInstance[FormInvoker.ViewDomain(32633)] = 94;
            // ViewDomain(33004) is also passed for indices 97, 109, 111, 112, 117 and 125. If it
            // yields the same string each time, that key ends up mapped to 125, and the earlier
            // indices have no key of their own in this dictionary.
            colorInstance[FormInvoker.ViewDomain(33004)] = 95;
            colorInstance[FormInvoker.ViewDomain(38978)] = 96;
            colorInstance[FormInvoker.ViewDomain(33004)] = 97;
            colorInstance[FormInvoker.ViewDomain(33017)] = 98;
            colorInstance[FormInvoker.ViewDomain(32725)] = 99;
            colorInstance[FormInvoker.ViewDomain(33046)] = 100;
            colorInstance[FormInvoker.ViewDomain(33127)] = 101;
            colorInstance[FormInvoker.ViewDomain(32924)] = 102;
            colorInstance[FormInvoker.ViewDomain(32937)] = 103;
            colorInstance[FormInvoker.ViewDomain(33214)] = 104;
            colorInstance[FormInvoker.ViewDomain(33144)] = 105;
            colorInstance[FormInvoker.ViewDomain(34238)] = 106;
            colorInstance[FormInvoker.ViewDomain(32845)] = 107;
            colorInstance[FormInvoker.ViewDomain(33446)] = 108;
            colorInstance[FormInvoker.ViewDomain(33004)] = 109;
            colorInstance[FormInvoker.ViewDomain(34351)] = 110;
            colorInstance[FormInvoker.ViewDomain(33004)] = 111;
            colorInstance[FormInvoker.ViewDomain(33004)] = 112;
            colorInstance[FormInvoker.ViewDomain(32495)] = 113;
            colorInstance[FormInvoker.ViewDomain(32000)] = 114;
            colorInstance[FormInvoker.ViewDomain(32793)] = 115;
            colorInstance[FormInvoker.ViewDomain(33071)] = 116;
            colorInstance[FormInvoker.ViewDomain(33004)] = 117;
            colorInstance[FormInvoker.ViewDomain(32911)] = 118;
            colorInstance[FormInvoker.ViewDomain(33379)] = 119;
            colorInstance[FormInvoker.ViewDomain(33235)] = 120;
            colorInstance[FormInvoker.ViewDomain(33599)] = 121;
            colorInstance[FormInvoker.ViewDomain(34703)] = 122;
            colorInstance[FormInvoker.ViewDomain(32872)] = 123;
            colorInstance[FormInvoker.ViewDomain(33524)] = 124;
            colorInstance[FormInvoker.ViewDomain(33004)] = 125;
            colorInstance[FormInvoker.ViewDomain(34816)] = 126;
            colorInstance[FormInvoker.ViewDomain(34332)] = 127;
            colorInstance[FormInvoker.ViewDomain(32654)] = 128;
            colorInstance[FormInvoker.ViewDomain(32675)] = 129;
            colorInstance[FormInvoker.ViewDomain(32684)] = 130;
            colorInstance[FormInvoker.ViewDomain(32753)] = 131;
            colorInstance[FormInvoker.ViewDomain(32718)] = 132;
            colorInstance[FormInvoker.ViewDomain(33704)] = 133;
            colorInstance[FormInvoker.ViewDomain(32738)] = 134;
            colorInstance[FormInvoker.ViewDomain(33289)] = 135;
            colorInstance[FormInvoker.ViewDomain(33880)] = 136;
            colorInstance[FormInvoker.ViewDomain(33397)] = 137;
            colorInstance[FormInvoker.ViewDomain(32818)] = 138;
            colorInstance[FormInvoker.ViewDomain(33573)] = 139;
            // The argument 32098 was also used for index 13. If both calls yield one string, the
            // same overwrite applies and that key ends at 140.
            colorInstance[FormInvoker.ViewDomain(32098)] = 140;
            colorInstance[FormInvoker.ViewDomain(33797)] = 141;
            colorInstance[FormInvoker.ViewDomain(33246)] = 142;
            colorInstance[FormInvoker.ViewDomain(33723)] = 143;
            colorInstance[FormInvoker.ViewDomain(33640)] = 144;
            colorInstance[FormInvoker.ViewDomain(33774)] = 145;
            colorInstance[FormInvoker.ViewDomain(33853)] = 146;
            colorInstance[FormInvoker.ViewDomain(33203)] = 147;
            colorInstance[FormInvoker.ViewDomain(33594)] = 148;
            colorInstance[FormInvoker.ViewDomain(32985)] = 149;
            colorInstance[FormInvoker.ViewDomain(32956)] = 150;
            colorInstance[FormInvoker.ViewDomain(33315)] = 151;
            colorInstance[FormInvoker.ViewDomain(33550)] = 152;
            colorInstance[FormInvoker.ViewDomain(33451)] = 153;
            colorInstance[FormInvoker.ViewDomain(33098)] = 154;
            colorInstance[FormInvoker.ViewDomain(33670)] = 155;
            colorInstance[FormInvoker.ViewDomain(33625)] = 156;
            colorInstance[FormInvoker.ViewDomain(33747)] = 157;
            colorInstance[FormInvoker.ViewDomain(33167)] = 158;
            colorInstance[FormInvoker.ViewDomain(33954)] = 159;
            colorInstance[FormInvoker.ViewDomain(33899)] = 160;
            colorInstance[FormInvoker.ViewDomain(33912)] = 161;
            colorInstance[FormInvoker.ViewDomain(33978)] = 162;
            colorInstance[FormInvoker.ViewDomain(33935)] = 163;
            colorInstance[FormInvoker.ViewDomain(33967)] = 164;
            colorInstance[FormInvoker.ViewDomain(33392)] = 165;
            colorInstance[FormInvoker.ViewDomain(33991)] = 166;
            colorInstance[FormInvoker.ViewDomain(34063)] = 167;
            colorInstance[FormInvoker.ViewDomain(34008)] = 168;
            colorInstance[FormInvoker.ViewDomain(34021)] = 169;
            colorInstance[FormInvoker.ViewDomain(34044)] = 170;
            colorInstance[FormInvoker.ViewDomain(34131)] = 171;
            colorInstance[FormInvoker.ViewDomain(34076)] = 172;
            colorInstance[FormInvoker.ViewDomain(34089)] = 173;
            colorInstance[FormInvoker.ViewDomain(34112)] = 174;
            colorInstance[FormInvoker.ViewDomain(33618)] = 175;
            colorInstance[FormInvoker.ViewDomain(34144)] = 176;
            colorInstance[FormInvoker.ViewDomain(34212)] = 177;
            colorInstance[FormInvoker.ViewDomain(34157)] = 178;
            colorInstance[FormInvoker.ViewDomain(34170)] = 179;
            colorInstance[FormInvoker.ViewDomain(34225)] = 180;
            colorInstance[FormInvoker.ViewDomain(34193)] = 181;
            colorInstance[FormInvoker.ViewDomain(33836)] = 182;
            colorInstance[FormInvoker.ViewDomain(33433)] = 183;
            colorInstance[FormInvoker.ViewDomain(34306)] = 184;
            colorInstance[FormInvoker.ViewDomain(34251)] = 185;
            colorInstance[FormInvoker.ViewDomain(34264)] = 186;
            colorInstance[FormInvoker.ViewDomain(34287)] = 187;
            colorInstance[FormInvoker.ViewDomain(34319)] = 188;
            colorInstance[FormInvoker.ViewDomain(33659)] = 189;
            colorInstance[FormInvoker.ViewDomain(33529)] = 190;
            colorInstance[FormInvoker.ViewDomain(34419)] = 191;
            colorInstance[FormInvoker.ViewDomain(34364)] = 192;
            colorInstance[FormInvoker.ViewDomain(34377)] = 193;
            colorInstance[FormInvoker.ViewDomain(34443)] = 194;
            colorInstance[FormInvoker.ViewDomain(34400)] = 195;
            colorInstance[FormInvoker.ViewDomain(34432)] = 196;
            colorInstance[FormInvoker.ViewDomain(33476)] = 197;
            colorInstance[FormInvoker.ViewDomain(34456)] = 198;
            colorInstance[FormInvoker.ViewDomain(34528)] = 199;
            colorInstance[FormInvoker.ViewDomain(34473)] = 200;
            colorInstance[FormInvoker.ViewDomain(34486)] = 201;
            colorInstance[FormInvoker.ViewDomain(34509)] = 202;
            colorInstance[FormInvoker.ViewDomain(34596)] = 203;
            colorInstance[FormInvoker.ViewDomain(34541)] = 204;
            colorInstance[FormInvoker.ViewDomain(34554)] = 205;
            colorInstance[FormInvoker.ViewDomain(34577)] = 206;
            colorInstance[FormInvoker.ViewDomain(33829)] = 207;
            colorInstance[FormInvoker.ViewDomain(34609)] = 208;
            colorInstance[FormInvoker.ViewDomain(34677)] = 209;
            colorInstance[FormInvoker.ViewDomain(34622)] = 210;
            colorInstance[FormInvoker.ViewDomain(34635)] = 211;
            colorInstance[FormInvoker.ViewDomain(34690)] = 212;
            colorInstance[FormInvoker.ViewDomain(34658)] = 213;
            colorInstance[FormInvoker.ViewDomain(33691)] = 214;
            colorInstance[FormInvoker.ViewDomain(33511)] = 215;
            colorInstance[FormInvoker.ViewDomain(34771)] = 216;
            colorInstance[FormInvoker.ViewDomain(34716)] = 217;
            colorInstance[FormInvoker.ViewDomain(34729)] = 218;
            colorInstance[FormInvoker.ViewDomain(34752)] = 219;
            colorInstance[FormInvoker.ViewDomain(34784)] = 220;
            colorInstance[FormInvoker.ViewDomain(33736)] = 221;
            colorInstance[FormInvoker.ViewDomain(34797)] = 222;
            colorInstance[FormInvoker.ViewDomain(33818)] = 223;
        }
    }
}
