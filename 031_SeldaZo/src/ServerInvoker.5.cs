/*
 * Resolves a font name to a built-in set of per-glyph tables and answers lookups against that set.
 * AttachConnection first canonicalises a name through the alias groups in fontSet, falling back to
 * one default name. ClearRegistry and UpdateWindow then branch on that canonical name to pick a
 * glyph-name-to-index dictionary plus the table that index reads from. ClearRegistry stores its
 * pick in instance fields, where ReplaceSolution later reads it through nodeMap's code-to-name
 * array, so ClearRegistry must run first. UpdateWindow is static and instead returns a 256-slot
 * table of code and width triples.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.MetricsDefinitions;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal partial class ServerInvoker : ConditionSerializer
    {
        #region Resource Creation
        /// <summary>
        /// Rebuilds userDataHandle from scratch on each call, mapping glyph-name strings to
        /// consecutive positions 0 through 222. ClearRegistry and UpdateWindow use it as the name
        /// dictionary for the branch that pairs it with wrapperHandle or urlHandle. It must
        /// therefore exist before either method selects that branch, or the later TryGetValue has
        /// no dictionary to read.
        /// </summary>
        private static void SaveResource()
        {
            // A new instance replaces any earlier map rather than adding to it, so calling this
            // twice leaves only the second build.
            userDataHandle = new Dictionary<string, int>();
            // Entries are written with the indexer, not Add. If two calls yield the same key
            // string, no exception is thrown and the later index wins.
            userDataHandle[ReferenceAttribute.CopyFunction(31891)] = 0;
            userDataHandle[ReferenceAttribute.CopyFunction(31902)] = 1;
            userDataHandle[ReferenceAttribute.CopyFunction(31915)] = 2;
            userDataHandle[ReferenceAttribute.CopyFunction(31932)] = 3;
            userDataHandle[ReferenceAttribute.CopyFunction(31953)] = 4;
            userDataHandle[ReferenceAttribute.CopyFunction(31966)] = 5;
            userDataHandle[ReferenceAttribute.CopyFunction(31981)] = 6;
            userDataHandle[ReferenceAttribute.CopyFunction(32770)] = 7;
            userDataHandle[ReferenceAttribute.CopyFunction(32021)] = 8;
            userDataHandle[ReferenceAttribute.CopyFunction(32040)] = 9;
            userDataHandle[ReferenceAttribute.CopyFunction(32061)] = 10;
            userDataHandle[ReferenceAttribute.CopyFunction(32078)] = 11;
            userDataHandle[ReferenceAttribute.CopyFunction(32087)] = 12;
            userDataHandle[ReferenceAttribute.CopyFunction(32098)] = 13;
            userDataHandle[ReferenceAttribute.CopyFunction(32111)] = 14;
            userDataHandle[ReferenceAttribute.CopyFunction(32124)] = 15;
            userDataHandle[ReferenceAttribute.CopyFunction(32135)] = 16;
            userDataHandle[ReferenceAttribute.CopyFunction(32144)] = 17;
            userDataHandle[ReferenceAttribute.CopyFunction(32151)] = 18;
            userDataHandle[ReferenceAttribute.CopyFunction(32158)] = 19;
            userDataHandle[ReferenceAttribute.CopyFunction(32169)] = 20;
            userDataHandle[ReferenceAttribute.CopyFunction(32178)] = 21;
            userDataHandle[ReferenceAttribute.CopyFunction(32187)] = 22;
            userDataHandle[ReferenceAttribute.CopyFunction(32194)] = 23;
            userDataHandle[ReferenceAttribute.CopyFunction(32205)] = 24;
            userDataHandle[ReferenceAttribute.CopyFunction(32216)] = 25;
            userDataHandle[ReferenceAttribute.CopyFunction(32225)] = 26;
            userDataHandle[ReferenceAttribute.CopyFunction(32236)] = 27;
            userDataHandle[ReferenceAttribute.CopyFunction(32255)] = 28;
            userDataHandle[ReferenceAttribute.CopyFunction(32264)] = 29;
            userDataHandle[ReferenceAttribute.CopyFunction(32275)] = 30;
            userDataHandle[ReferenceAttribute.CopyFunction(32290)] = 31;
            userDataHandle[ReferenceAttribute.CopyFunction(32307)] = 32;
            userDataHandle[ReferenceAttribute.CopyFunction(32312)] = 33;
            userDataHandle[ReferenceAttribute.CopyFunction(32315)] = 34;
            userDataHandle[ReferenceAttribute.CopyFunction(32318)] = 35;
            userDataHandle[ReferenceAttribute.CopyFunction(32321)] = 36;
            userDataHandle[ReferenceAttribute.CopyFunction(32324)] = 37;
            userDataHandle[ReferenceAttribute.CopyFunction(32327)] = 38;
            userDataHandle[ReferenceAttribute.CopyFunction(32330)] = 39;
            userDataHandle[ReferenceAttribute.CopyFunction(166)] = 40;
            userDataHandle[ReferenceAttribute.CopyFunction(32333)] = 41;
            userDataHandle[ReferenceAttribute.CopyFunction(32336)] = 42;
            userDataHandle[ReferenceAttribute.CopyFunction(32339)] = 43;
            userDataHandle[ReferenceAttribute.CopyFunction(32342)] = 44;
            userDataHandle[ReferenceAttribute.CopyFunction(32345)] = 45;
            userDataHandle[ReferenceAttribute.CopyFunction(32348)] = 46;
            userDataHandle[ReferenceAttribute.CopyFunction(32351)] = 47;
            userDataHandle[ReferenceAttribute.CopyFunction(32354)] = 48;
            userDataHandle[ReferenceAttribute.CopyFunction(32357)] = 49;
            userDataHandle[ReferenceAttribute.CopyFunction(32360)] = 50;
            userDataHandle[ReferenceAttribute.CopyFunction(32363)] = 51;
            userDataHandle[ReferenceAttribute.CopyFunction(32366)] = 52;
            userDataHandle[ReferenceAttribute.CopyFunction(32369)] = 53;
            userDataHandle[ReferenceAttribute.CopyFunction(163)] = 54;
            userDataHandle[ReferenceAttribute.CopyFunction(32372)] = 55;
            userDataHandle[ReferenceAttribute.CopyFunction(32375)] = 56;
            userDataHandle[ReferenceAttribute.CopyFunction(32378)] = 57;
            userDataHandle[ReferenceAttribute.CopyFunction(32381)] = 58;
            userDataHandle[ReferenceAttribute.CopyFunction(32384)] = 59;
            userDataHandle[ReferenceAttribute.CopyFunction(32407)] = 60;
            userDataHandle[ReferenceAttribute.CopyFunction(32426)] = 61;
            userDataHandle[ReferenceAttribute.CopyFunction(32451)] = 62;
            userDataHandle[ReferenceAttribute.CopyFunction(32474)] = 63;
            userDataHandle[ReferenceAttribute.CopyFunction(33192)] = 64;
            userDataHandle[ReferenceAttribute.CopyFunction(32514)] = 65;
            userDataHandle[ReferenceAttribute.CopyFunction(32517)] = 66;
            userDataHandle[ReferenceAttribute.CopyFunction(32520)] = 67;
            userDataHandle[ReferenceAttribute.CopyFunction(30634)] = 68;
            userDataHandle[ReferenceAttribute.CopyFunction(32523)] = 69;
            userDataHandle[ReferenceAttribute.CopyFunction(32526)] = 70;
            userDataHandle[ReferenceAttribute.CopyFunction(31032)] = 71;
            userDataHandle[ReferenceAttribute.CopyFunction(32529)] = 72;
            userDataHandle[ReferenceAttribute.CopyFunction(32532)] = 73;
            userDataHandle[ReferenceAttribute.CopyFunction(32535)] = 74;
            userDataHandle[ReferenceAttribute.CopyFunction(32538)] = 75;
            userDataHandle[ReferenceAttribute.CopyFunction(32541)] = 76;
            userDataHandle[ReferenceAttribute.CopyFunction(32544)] = 77;
            userDataHandle[ReferenceAttribute.CopyFunction(32547)] = 78;
            userDataHandle[ReferenceAttribute.CopyFunction(32550)] = 79;
            userDataHandle[ReferenceAttribute.CopyFunction(32553)] = 80;
            userDataHandle[ReferenceAttribute.CopyFunction(32556)] = 81;
            userDataHandle[ReferenceAttribute.CopyFunction(32559)] = 82;
            userDataHandle[ReferenceAttribute.CopyFunction(32562)] = 83;
            userDataHandle[ReferenceAttribute.CopyFunction(32565)] = 84;
            userDataHandle[ReferenceAttribute.CopyFunction(32568)] = 85;
            userDataHandle[ReferenceAttribute.CopyFunction(32571)] = 86;
            userDataHandle[ReferenceAttribute.CopyFunction(32574)] = 87;
            userDataHandle[ReferenceAttribute.CopyFunction(32577)] = 88;
            userDataHandle[ReferenceAttribute.CopyFunction(32580)] = 89;
            userDataHandle[ReferenceAttribute.CopyFunction(32583)] = 90;
            userDataHandle[ReferenceAttribute.CopyFunction(32586)] = 91;
            userDataHandle[ReferenceAttribute.CopyFunction(32605)] = 92;
            userDataHandle[ReferenceAttribute.CopyFunction(32612)] = 93;
            userDataHandle[ReferenceAttribute.CopyFunction(32633)] = 94;
            userDataHandle[ReferenceAttribute.CopyFunction(33004)] = 95;
            userDataHandle[ReferenceAttribute.CopyFunction(38978)] = 96;
            // This key argument appears several times in the list. With indexer assignment the
            // last write, 125, is the value that remains for it.
            userDataHandle[ReferenceAttribute.CopyFunction(33004)] = 97;
            userDataHandle[ReferenceAttribute.CopyFunction(33017)] = 98;
            userDataHandle[ReferenceAttribute.CopyFunction(32725)] = 99;
            userDataHandle[ReferenceAttribute.CopyFunction(33046)] = 100;
            userDataHandle[ReferenceAttribute.CopyFunction(33127)] = 101;
            userDataHandle[ReferenceAttribute.CopyFunction(32924)] = 102;
            userDataHandle[ReferenceAttribute.CopyFunction(32937)] = 103;
            userDataHandle[ReferenceAttribute.CopyFunction(33214)] = 104;
            userDataHandle[ReferenceAttribute.CopyFunction(33144)] = 105;
            userDataHandle[ReferenceAttribute.CopyFunction(34238)] = 106;
            userDataHandle[ReferenceAttribute.CopyFunction(32845)] = 107;
            userDataHandle[ReferenceAttribute.CopyFunction(33446)] = 108;
            userDataHandle[ReferenceAttribute.CopyFunction(33004)] = 109;
            userDataHandle[ReferenceAttribute.CopyFunction(34351)] = 110;
            userDataHandle[ReferenceAttribute.CopyFunction(33004)] = 111;
            userDataHandle[ReferenceAttribute.CopyFunction(33004)] = 112;
            userDataHandle[ReferenceAttribute.CopyFunction(32495)] = 113;
            userDataHandle[ReferenceAttribute.CopyFunction(32000)] = 114;
            userDataHandle[ReferenceAttribute.CopyFunction(32793)] = 115;
            userDataHandle[ReferenceAttribute.CopyFunction(33071)] = 116;
            userDataHandle[ReferenceAttribute.CopyFunction(33004)] = 117;
            userDataHandle[ReferenceAttribute.CopyFunction(32911)] = 118;
            userDataHandle[ReferenceAttribute.CopyFunction(33379)] = 119;
            userDataHandle[ReferenceAttribute.CopyFunction(33235)] = 120;
            userDataHandle[ReferenceAttribute.CopyFunction(33599)] = 121;
            userDataHandle[ReferenceAttribute.CopyFunction(34703)] = 122;
            userDataHandle[ReferenceAttribute.CopyFunction(32872)] = 123;
            userDataHandle[ReferenceAttribute.CopyFunction(33524)] = 124;
            userDataHandle[ReferenceAttribute.CopyFunction(33004)] = 125;
            userDataHandle[ReferenceAttribute.CopyFunction(34816)] = 126;
            userDataHandle[ReferenceAttribute.CopyFunction(34332)] = 127;
            userDataHandle[ReferenceAttribute.CopyFunction(32654)] = 128;
            userDataHandle[ReferenceAttribute.CopyFunction(32675)] = 129;
            userDataHandle[ReferenceAttribute.CopyFunction(32684)] = 130;
            userDataHandle[ReferenceAttribute.CopyFunction(32753)] = 131;
            userDataHandle[ReferenceAttribute.CopyFunction(32718)] = 132;
            userDataHandle[ReferenceAttribute.CopyFunction(33704)] = 133;
            userDataHandle[ReferenceAttribute.CopyFunction(32738)] = 134;
            userDataHandle[ReferenceAttribute.CopyFunction(33289)] = 135;
            userDataHandle[ReferenceAttribute.CopyFunction(33880)] = 136;
            userDataHandle[ReferenceAttribute.CopyFunction(33397)] = 137;
            userDataHandle[ReferenceAttribute.CopyFunction(32818)] = 138;
            userDataHandle[ReferenceAttribute.CopyFunction(33573)] = 139;
            userDataHandle[ReferenceAttribute.CopyFunction(32098)] = 140;
            userDataHandle[ReferenceAttribute.CopyFunction(33797)] = 141;
            userDataHandle[ReferenceAttribute.CopyFunction(33246)] = 142;
            userDataHandle[ReferenceAttribute.CopyFunction(33723)] = 143;
            userDataHandle[ReferenceAttribute.CopyFunction(33640)] = 144;
            userDataHandle[ReferenceAttribute.CopyFunction(33774)] = 145;
            userDataHandle[ReferenceAttribute.CopyFunction(33853)] = 146;
            userDataHandle[ReferenceAttribute.CopyFunction(33203)] = 147;
            userDataHandle[ReferenceAttribute.CopyFunction(33594)] = 148;
            userDataHandle[ReferenceAttribute.CopyFunction(32985)] = 149;
            userDataHandle[ReferenceAttribute.CopyFunction(32956)] = 150;
            userDataHandle[ReferenceAttribute.CopyFunction(33315)] = 151;
            userDataHandle[ReferenceAttribute.CopyFunction(33550)] = 152;
            userDataHandle[ReferenceAttribute.CopyFunction(33451)] = 153;
            userDataHandle[ReferenceAttribute.CopyFunction(33098)] = 154;
            userDataHandle[ReferenceAttribute.CopyFunction(33670)] = 155;
            userDataHandle[ReferenceAttribute.CopyFunction(33625)] = 156;
            userDataHandle[ReferenceAttribute.CopyFunction(33747)] = 157;
            userDataHandle[ReferenceAttribute.CopyFunction(33167)] = 158;
            userDataHandle[ReferenceAttribute.CopyFunction(33954)] = 159;
            userDataHandle[ReferenceAttribute.CopyFunction(33899)] = 160;
            userDataHandle[ReferenceAttribute.CopyFunction(33912)] = 161;
            userDataHandle[ReferenceAttribute.CopyFunction(33978)] = 162;
            userDataHandle[ReferenceAttribute.CopyFunction(33935)] = 163;
            userDataHandle[ReferenceAttribute.CopyFunction(33967)] = 164;
            userDataHandle[ReferenceAttribute.CopyFunction(33392)] = 165;
            userDataHandle[ReferenceAttribute.CopyFunction(33991)] = 166;
            userDataHandle[ReferenceAttribute.CopyFunction(34063)] = 167;
            userDataHandle[ReferenceAttribute.CopyFunction(34008)] = 168;
            userDataHandle[ReferenceAttribute.CopyFunction(34021)] = 169;
            userDataHandle[ReferenceAttribute.CopyFunction(34044)] = 170;
            userDataHandle[ReferenceAttribute.CopyFunction(34131)] = 171;
            userDataHandle[ReferenceAttribute.CopyFunction(34076)] = 172;
            userDataHandle[ReferenceAttribute.CopyFunction(34089)] = 173;
            userDataHandle[ReferenceAttribute.CopyFunction(34112)] = 174;
            userDataHandle[ReferenceAttribute.CopyFunction(33618)] = 175;
            userDataHandle[ReferenceAttribute.CopyFunction(34144)] = 176;
            userDataHandle[ReferenceAttribute.CopyFunction(34212)] = 177;
            userDataHandle[ReferenceAttribute.CopyFunction(34157)] = 178;
            userDataHandle[ReferenceAttribute.CopyFunction(34170)] = 179;
            userDataHandle[ReferenceAttribute.CopyFunction(34225)] = 180;
            userDataHandle[ReferenceAttribute.CopyFunction(34193)] = 181;
            userDataHandle[ReferenceAttribute.CopyFunction(33836)] = 182;
            userDataHandle[ReferenceAttribute.CopyFunction(33433)] = 183;
            userDataHandle[ReferenceAttribute.CopyFunction(34306)] = 184;
            userDataHandle[ReferenceAttribute.CopyFunction(34251)] = 185;
            userDataHandle[ReferenceAttribute.CopyFunction(34264)] = 186;
            userDataHandle[ReferenceAttribute.CopyFunction(34287)] = 187;
            userDataHandle[ReferenceAttribute.CopyFunction(34319)] = 188;
            userDataHandle[ReferenceAttribute.CopyFunction(33659)] = 189;
            userDataHandle[ReferenceAttribute.CopyFunction(33529)] = 190;
            userDataHandle[ReferenceAttribute.CopyFunction(34419)] = 191;
            userDataHandle[ReferenceAttribute.CopyFunction(34364)] = 192;
            userDataHandle[ReferenceAttribute.CopyFunction(34377)] = 193;
            userDataHandle[ReferenceAttribute.CopyFunction(34443)] = 194;
            userDataHandle[ReferenceAttribute.CopyFunction(34400)] = 195;
            userDataHandle[ReferenceAttribute.CopyFunction(34432)] = 196;
            userDataHandle[ReferenceAttribute.CopyFunction(33476)] = 197;
            userDataHandle[ReferenceAttribute.CopyFunction(34456)] = 198;
            userDataHandle[ReferenceAttribute.CopyFunction(34528)] = 199;
            userDataHandle[ReferenceAttribute.CopyFunction(34473)] = 200;
            userDataHandle[ReferenceAttribute.CopyFunction(34486)] = 201;
            userDataHandle[ReferenceAttribute.CopyFunction(34509)] = 202;
            userDataHandle[ReferenceAttribute.CopyFunction(34596)] = 203;
            userDataHandle[ReferenceAttribute.CopyFunction(34541)] = 204;
            userDataHandle[ReferenceAttribute.CopyFunction(34554)] = 205;
            userDataHandle[ReferenceAttribute.CopyFunction(34577)] = 206;
            userDataHandle[ReferenceAttribute.CopyFunction(33829)] = 207;
            userDataHandle[ReferenceAttribute.CopyFunction(34609)] = 208;
            userDataHandle[ReferenceAttribute.CopyFunction(34677)] = 209;
            userDataHandle[ReferenceAttribute.CopyFunction(34622)] = 210;
            userDataHandle[ReferenceAttribute.CopyFunction(34635)] = 211;
            userDataHandle[ReferenceAttribute.CopyFunction(34690)] = 212;
            userDataHandle[ReferenceAttribute.CopyFunction(34658)] = 213;
            userDataHandle[ReferenceAttribute.CopyFunction(33691)] = 214;
            userDataHandle[ReferenceAttribute.CopyFunction(33511)] = 215;
            userDataHandle[ReferenceAttribute.CopyFunction(34771)] = 216;
            userDataHandle[ReferenceAttribute.CopyFunction(34716)] = 217;
            userDataHandle[ReferenceAttribute.CopyFunction(34729)] = 218;
            userDataHandle[ReferenceAttribute.CopyFunction(34752)] = 219;
            userDataHandle[ReferenceAttribute.CopyFunction(34784)] = 220;
            userDataHandle[ReferenceAttribute.CopyFunction(33736)] = 221;
            userDataHandle[ReferenceAttribute.CopyFunction(34797)] = 222;
        }

        /// <summary>
        /// Exposes the single-element cmap record array that ClearRegistry builds, returning the
        /// stored array itself rather than a copy.
        /// </summary>
        internal override OtfEncodingRecordTable[] NavigateReference
        {
            get
            {
                return userDataDisposed;
            }
        }

        /// <summary>
        /// Selects the lookup tables for a font name and stores them in instance state. It drops
        /// the first character, canonicalises the rest with AttachConnection, and picks the
        /// matching pair of filterToken (name to index) and sessionMap (index to bytes). A null
        /// name throws on Substring, and an empty name throws because index 1 is past its end. If
        /// no branch matches, filterToken and sessionMap keep whatever they held before. It always
        /// rebuilds windowHandle and the cmap record, whichever branch matched.
        /// </summary>
        internal void ClearRegistry(string previousName)
        {
            // The first character is removed unconditionally, so callers must pass a name carrying
            // a one-character prefix. LoadAction, by contrast, strips its prefix only when
            // present.
            previousName = AttachConnection(previousName.Substring(1));
            // The branch keys here repeat the keys in UpdateWindow in the same order. Each font
            // name pairs its dictionary with a different table in each method, so adding a font
            // means editing both chains.
            if (previousName == ReferenceAttribute.CopyFunction(43304))
            {
                filterToken = namesHandle;
                sessionMap = lockSet;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43323))
            {
                filterToken = cancelCount;
                sessionMap = previousKeywords;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43352))
            {
                filterToken = activeName;
                sessionMap = generatorLength;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43395))
            {
                filterToken = wrapperSet;
                sessionMap = addressDisposed;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43430))
            {
                filterToken = parentWrapper;
                sessionMap = dataID;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43445))
            {
                filterToken = currentNames;
                sessionMap = generatorHandle;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43470))
            {
                filterToken = versionCache;
                sessionMap = timerID;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43509))
            {
                filterToken = userDataHandle;
                sessionMap = wrapperHandle;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43540))
            {
                filterToken = activeOptions;
                sessionMap = childCategory;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43563))
            {
                filterToken = lastFont;
                sessionMap = lineCount;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43584))
            {
                filterToken = rootWindow;
                sessionMap = childUri;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43617))
            {
                filterToken = activeLine;
                sessionMap = syncObjectCollection;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43065))
            {
                // Only the last two fonts also set DeployMenu to 4 and record their canonical name
                // in SortAssembly. For the other fonts these two members are left as they were.
                filterToken = windowInitialized;
                sessionMap = lastFilter;
                DeployMenu = 4;
                SortAssembly = ReferenceAttribute.CopyFunction(43065);
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43078))
            {
                filterToken = firstUserData;
                sessionMap = messageAvailable;
                DeployMenu = 4;
                SortAssembly = ReferenceAttribute.CopyFunction(43078);
            }

            // A fixed unit box from 0,0 to 1,1, set the same way for every font.
            windowHandle = new BoundingBox(0, 0, 1, 1);

            // Exactly one encoding record is published through NavigateReference, and it is
            // replaced on every call.
            userDataDisposed = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable table = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pairing for the Windows Unicode BMP
            // subtable, which matches the UnicodeBmp encoding assigned below.
            table.PlatformID = 3;
            table.EncodingID = 1;
            table.Encoding = PdfFontEncoding.UnicodeBmp;

            userDataDisposed[0] = table;
            // The same record object is kept both in the array and in idHandle, so a change
            // through either reference is visible through the other.
            idHandle = table;
        }

        /// <summary>
        /// Remaps a few specific input codes to fixed small values and returns every other code
        /// unchanged. For example, 8216 returns 145 and 8211 returns 150. The cases for 8218 and
        /// 8219 only break, so those codes come back as given, exactly like codes with no case.
        /// </summary>
        internal override int ViewDeployment(int previousName)
        {
            switch (previousName)
            {
                case 8216:
                    {
                        previousName = 145;
                        break;
                    }

                case 8217:
                    {
                        previousName = 146;
                        break;
                    }

                case 8220:
                    {
                        previousName = 147;
                        break;
                    }

                case 8221:
                    {
                        previousName = 148;
                        break;
                    }

                case 8211:
                    {
                        previousName = 150;
                        break;
                    }

                case 8218:
                    break;

                case 8219:
                    break;
            }

            // The parameter is reused as the result, so on a miss the caller gets its own value
            // back.
            return previousName;
        }

        /// <summary>
        /// Delegates glyph construction to a fresh MethodResolver bound to this instance, passing
        /// only the code and the path. The double argument is not used here.
        /// </summary>
        protected override GlyphDefinition FreeTeltanex(int previousName, double nextLog, ExtensibleGraphicPath versionList)
        {
            MethodResolver heightSpan = new MethodResolver(this);
            return heightSpan.CopyFunction(previousName, versionList);
        }

        /// <summary>
        /// Looks up the data for a single-byte code through the state that ClearRegistry selected.
        /// The code is turned into a glyph name through nodeMap, the name into an index through
        /// filterToken, and the index into an entry of sessionMap. It returns null when the code is
        /// 256 or more, when nodeMap has no name at that slot, or when the name is missing from the
        /// dictionary.
        /// </summary>
        internal byte[] ReplaceSolution(int previousName)
        {
            byte[] definition = null;
            // The upper bound is checked but not the lower one, so a negative code indexes nodeMap
            // directly and the array access throws.
            if (previousName < 256)
            {
                string character = null;

                character = nodeMap[previousName];
                if (character != null)
                {
                    int value = 0;

                    // TryGetValue avoids an exception for names the chosen font does not list;
                    // such codes simply yield null.
                    if (filterToken.TryGetValue(character, out value))
                    {
                        definition = sessionMap[value];
                    }
                }
            }

            return definition;
        }

        /// <summary>
        /// Finds the position of a glyph name in nodeMap with a linear scan that stops at the first
        /// exact, case-sensitive match. A name that is absent also returns 0, the same as a name
        /// found at slot 0, so callers cannot tell the two apart from the result.
        /// </summary>
        internal override int UnregisterGroup(string previousName)
        {
            int value = 0;

            for (int i = 0; i < nodeMap.Length; i++)
            {
                if (nodeMap[i] == previousName)
                {
                    value = i;
                    break;
                }
            }

            return value;
        }

        /// <summary>
        /// Builds a width table for a font name and a caller-supplied code-to-name array, without
        /// touching instance state. The name is prefix-stripped and canonicalised exactly as in
        /// ClearRegistry. The result holds 256 triples of code, code and advance width, and is null
        /// only if the selected width array is null. The nextLog argument needs at least 256
        /// entries, or the loop throws.
        /// </summary>
        internal static int[] UpdateWindow(string previousName, string[] nextLog)
        {
            // These defaults equal the first branch's pair, so a canonical name that matches no
            // branch still gets a complete, consistent selection.
            int[] widths = timerSet;
            int[] glyphIDs = null;

            Dictionary<string, int> values = namesHandle;

            // A null or empty name throws here, as in ClearRegistry, because Substring(1) requires
            // at least one character.
            previousName = AttachConnection(previousName.Substring(1));

            if (previousName == ReferenceAttribute.CopyFunction(43304))
            {
                widths = timerSet;
                values = namesHandle;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43323))
            {
                widths = versionSet;
                values = cancelCount;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43352))
            {
                widths = currentLog;
                values = activeName;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43395))
            {
                widths = timerHandle;
                values = wrapperSet;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43430))
            {
                widths = currentKeywords;
                values = parentWrapper;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43445))
            {
                widths = versionLength;
                values = currentNames;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43470))
            {
                widths = parentPath;
                values = versionCache;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43509))
            {
                widths = urlHandle;
                values = userDataHandle;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43540))
            {
                widths = childPropStore;
                values = activeOptions;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43563))
            {
                widths = parentValues;
                values = lastFont;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43584))
            {
                widths = versionToken;
                values = rootWindow;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43617))
            {
                widths = windowCount;
                values = activeLine;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43065))
            {
                widths = nodeToken;
                values = windowInitialized;
            }
            else if (previousName == ReferenceAttribute.CopyFunction(43078))
            {
                widths = childSession;
                values = firstUserData;
            }

            // Widths read from the int array are held in a double and cast back to int when
            // stored, so their values pass through unchanged.
            double advanceWidth = 0;
            if (widths != null)
            {
                // Three ints per code for codes 0 through 255, which is 768 slots in all.
                glyphIDs = new int[256 * 3];

                for (int glyphID = 0; glyphID < 256; glyphID++)
                {
                    // The width is reset for every code so that an unnamed or unknown glyph gets 0
                    // instead of the previous code's width.
                    advanceWidth = 0;
                    string name = nextLog[glyphID];

                    if (name != null)
                    {
                        int value = 0;

                        // The index found in the font's name dictionary selects the width. If the
                        // name is absent, the width for that code stays 0.
                        if (values.TryGetValue(name, out value))
                        {
                            advanceWidth = widths[value];
                        }
                    }

                    // Each code fills slots 3c, 3c+1 and 3c+2. For example, code 65 writes 65 at
                    // index 195, 65 at index 196 and its width at index 197.
                    glyphIDs[glyphID * 3] = glyphID;
                    glyphIDs[glyphID * 3 + 1] = glyphID;
                    glyphIDs[glyphID * 3 + 2] = (int)advanceWidth;
                }
            }

            return glyphIDs;
        }

        /// <summary>
        /// Reports whether a name, after normalisation, appears anywhere in the fontSet alias
        /// groups. Normalisation strips one leading prefix string if present and removes every
        /// occurrence of a second string. Unlike AttachConnection, this does not fall back to a
        /// default name, so an unknown name returns false.
        /// </summary>
        internal static bool LoadAction(string previousName)
        {
            // The prefix is removed at most once, so a name that begins with it twice keeps one
            // copy and will not match.
            if (previousName.StartsWith(ReferenceAttribute.CopyFunction(1)))
            {
                previousName = previousName.Substring(1);
            }

            // Replace removes every occurrence of this string, not only one at the start or end.
            previousName = previousName.Replace(ReferenceAttribute.CopyFunction(43642), "");

            // fontSet is a jagged array of alias groups. Array.IndexOf compares by string
            // equality, so the match is exact and case-sensitive.
            for (int i = 0; i < fontSet.Length; i++)
            {
                if (Array.IndexOf(fontSet[i], previousName) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a font name to its canonical form. After removing every occurrence of one string,
        /// it returns the first element of the first fontSet group that contains the result. If no
        /// group contains it, it returns the default name that ClearRegistry and UpdateWindow test
        /// in their first branch. The result is therefore always either a group's first entry or
        /// that default, never the raw input.
        /// </summary>
        internal static string AttachConnection(string previousName)
        {
            // This initial value is overwritten on both paths below, by the group head or by the
            // default, so the unmodified input is never what comes back.
            string foundName = previousName;
            previousName = previousName.Replace(ReferenceAttribute.CopyFunction(43642), "");

            bool found = false;

            for (int i = 0; i < fontSet.Length; i++)
            {
                if (Array.IndexOf(fontSet[i], previousName) != -1)
                {
                    // Index 0 of a group acts as its canonical name, so any alias in the group,
                    // including the head itself, resolves to that head. If groups overlap, the
                    // earliest group wins because the loop breaks on the first match.
                    foundName = fontSet[i][0];
                    found = true;
                    break;
                }
            }

            // Unknown names fall back to the same font as UpdateWindow's defaults, so lookups for
            // them still use a full set of tables.
            if (!found)
            {
                foundName = ReferenceAttribute.CopyFunction(43304);
            }

            return foundName;
        }

        #endregion Resource Creation
    }
}
