/*
 * Maps font names to lookup tables and answers per-character queries against the tables chosen for
 * the current font. SplitDirectory turns a name into the first entry of whichever fontCount group
 * contains it, or a default name. LoadCommand and DisableDialog compare that result against a
 * fixed set of names to pick a static name-to-index dictionary plus a parallel table. LoadCommand
 * keeps its pair in uriLength and captionHeader, which UncheckAspect then reads through
 * windowLength, the per-code name array. CloseSolution builds one of those dictionaries. Lookups
 * that find nothing give null or zero rather than throwing.
 */
using System;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Primitives;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.Collections.Generic;
namespace MivaFen.Render.Mono
{
    internal partial class FileSerializer : BitmapDictionary
    {
        /// <summary>
        /// Builds the static fontEnabled dictionary, mapping each name string from
        /// GroupDictionary.PrintGroup to a position from 0 to 222. The index is the slot that
        /// LoadCommand's captionHeader and DisableDialog's activeCancel table are read at. The
        /// PrintGroup(40926) branches in LoadCommand and DisableDialog hand out fontEnabled, so
        /// this has to have run before either takes that branch.
        /// </summary>
        private static void CloseSolution()
        {
            // A fresh dictionary replaces any earlier one, so calling this again rebuilds the
            // table from scratch instead of adding to it.
            fontEnabled = new Dictionary<string, int>();
            // The indexer adds a new key or overwrites an existing one and never throws on a
            // repeat. If two calls produce the same string, that key keeps the index written last.
            fontEnabled[GroupDictionary.PrintGroup(29100)] = 0;
            fontEnabled[GroupDictionary.PrintGroup(29111)] = 1;
            fontEnabled[GroupDictionary.PrintGroup(29124)] = 2;
            fontEnabled[GroupDictionary.PrintGroup(29141)] = 3;
            fontEnabled[GroupDictionary.PrintGroup(29162)] = 4;
            fontEnabled[GroupDictionary.PrintGroup(29175)] = 5;
            fontEnabled[GroupDictionary.PrintGroup(29190)] = 6;
            fontEnabled[GroupDictionary.PrintGroup(29991)] = 7;
            fontEnabled[GroupDictionary.PrintGroup(29230)] = 8;
            fontEnabled[GroupDictionary.PrintGroup(29249)] = 9;
            fontEnabled[GroupDictionary.PrintGroup(29270)] = 10;
            fontEnabled[GroupDictionary.PrintGroup(29287)] = 11;
            fontEnabled[GroupDictionary.PrintGroup(29296)] = 12;
            fontEnabled[GroupDictionary.PrintGroup(29307)] = 13;
            fontEnabled[GroupDictionary.PrintGroup(29320)] = 14;
            fontEnabled[GroupDictionary.PrintGroup(29333)] = 15;
            fontEnabled[GroupDictionary.PrintGroup(29344)] = 16;
            fontEnabled[GroupDictionary.PrintGroup(29353)] = 17;
            fontEnabled[GroupDictionary.PrintGroup(29360)] = 18;
            fontEnabled[GroupDictionary.PrintGroup(29367)] = 19;
            fontEnabled[GroupDictionary.PrintGroup(29378)] = 20;
            fontEnabled[GroupDictionary.PrintGroup(29387)] = 21;
            fontEnabled[GroupDictionary.PrintGroup(29396)] = 22;
            fontEnabled[GroupDictionary.PrintGroup(29403)] = 23;
            fontEnabled[GroupDictionary.PrintGroup(29414)] = 24;
            fontEnabled[GroupDictionary.PrintGroup(29425)] = 25;
            fontEnabled[GroupDictionary.PrintGroup(29434)] = 26;
            fontEnabled[GroupDictionary.PrintGroup(29445)] = 27;
            fontEnabled[GroupDictionary.PrintGroup(29464)] = 28;
            fontEnabled[GroupDictionary.PrintGroup(29473)] = 29;
            fontEnabled[GroupDictionary.PrintGroup(29484)] = 30;
            fontEnabled[GroupDictionary.PrintGroup(29499)] = 31;
            fontEnabled[GroupDictionary.PrintGroup(29516)] = 32;
            fontEnabled[GroupDictionary.PrintGroup(29521)] = 33;
            fontEnabled[GroupDictionary.PrintGroup(29524)] = 34;
            fontEnabled[GroupDictionary.PrintGroup(29527)] = 35;
            fontEnabled[GroupDictionary.PrintGroup(29530)] = 36;
            fontEnabled[GroupDictionary.PrintGroup(29533)] = 37;
            fontEnabled[GroupDictionary.PrintGroup(29536)] = 38;
            fontEnabled[GroupDictionary.PrintGroup(29539)] = 39;
            fontEnabled[GroupDictionary.PrintGroup(29542)] = 40;
            fontEnabled[GroupDictionary.PrintGroup(29545)] = 41;
            fontEnabled[GroupDictionary.PrintGroup(29548)] = 42;
            fontEnabled[GroupDictionary.PrintGroup(29551)] = 43;
            fontEnabled[GroupDictionary.PrintGroup(29554)] = 44;
            fontEnabled[GroupDictionary.PrintGroup(29557)] = 45;
            fontEnabled[GroupDictionary.PrintGroup(29560)] = 46;
            fontEnabled[GroupDictionary.PrintGroup(29563)] = 47;
            fontEnabled[GroupDictionary.PrintGroup(29566)] = 48;
            fontEnabled[GroupDictionary.PrintGroup(29569)] = 49;
            fontEnabled[GroupDictionary.PrintGroup(29572)] = 50;
            fontEnabled[GroupDictionary.PrintGroup(29575)] = 51;
            fontEnabled[GroupDictionary.PrintGroup(29578)] = 52;
            fontEnabled[GroupDictionary.PrintGroup(29581)] = 53;
            fontEnabled[GroupDictionary.PrintGroup(29584)] = 54;
            fontEnabled[GroupDictionary.PrintGroup(29587)] = 55;
            fontEnabled[GroupDictionary.PrintGroup(29590)] = 56;
            fontEnabled[GroupDictionary.PrintGroup(29593)] = 57;
            fontEnabled[GroupDictionary.PrintGroup(29596)] = 58;
            fontEnabled[GroupDictionary.PrintGroup(29599)] = 59;
            fontEnabled[GroupDictionary.PrintGroup(29622)] = 60;
            fontEnabled[GroupDictionary.PrintGroup(29641)] = 61;
            fontEnabled[GroupDictionary.PrintGroup(29666)] = 62;
            fontEnabled[GroupDictionary.PrintGroup(29689)] = 63;
            fontEnabled[GroupDictionary.PrintGroup(30413)] = 64;
            fontEnabled[GroupDictionary.PrintGroup(29729)] = 65;
            fontEnabled[GroupDictionary.PrintGroup(29732)] = 66;
            fontEnabled[GroupDictionary.PrintGroup(29735)] = 67;
            fontEnabled[GroupDictionary.PrintGroup(29738)] = 68;
            fontEnabled[GroupDictionary.PrintGroup(29741)] = 69;
            fontEnabled[GroupDictionary.PrintGroup(29744)] = 70;
            fontEnabled[GroupDictionary.PrintGroup(29747)] = 71;
            fontEnabled[GroupDictionary.PrintGroup(29750)] = 72;
            fontEnabled[GroupDictionary.PrintGroup(29753)] = 73;
            fontEnabled[GroupDictionary.PrintGroup(29756)] = 74;
            fontEnabled[GroupDictionary.PrintGroup(29759)] = 75;
            fontEnabled[GroupDictionary.PrintGroup(29762)] = 76;
            fontEnabled[GroupDictionary.PrintGroup(29765)] = 77;
            fontEnabled[GroupDictionary.PrintGroup(29768)] = 78;
            fontEnabled[GroupDictionary.PrintGroup(29771)] = 79;
            fontEnabled[GroupDictionary.PrintGroup(29774)] = 80;
            fontEnabled[GroupDictionary.PrintGroup(29777)] = 81;
            fontEnabled[GroupDictionary.PrintGroup(29780)] = 82;
            fontEnabled[GroupDictionary.PrintGroup(29783)] = 83;
            fontEnabled[GroupDictionary.PrintGroup(29786)] = 84;
            fontEnabled[GroupDictionary.PrintGroup(29789)] = 85;
            fontEnabled[GroupDictionary.PrintGroup(29792)] = 86;
            fontEnabled[GroupDictionary.PrintGroup(29795)] = 87;
            fontEnabled[GroupDictionary.PrintGroup(29798)] = 88;
            fontEnabled[GroupDictionary.PrintGroup(29801)] = 89;
            fontEnabled[GroupDictionary.PrintGroup(29804)] = 90;
            fontEnabled[GroupDictionary.PrintGroup(29807)] = 91;
            fontEnabled[GroupDictionary.PrintGroup(29826)] = 92;
            fontEnabled[GroupDictionary.PrintGroup(29833)] = 93;
            fontEnabled[GroupDictionary.PrintGroup(29854)] = 94;
            fontEnabled[GroupDictionary.PrintGroup(30225)] = 95;
            fontEnabled[GroupDictionary.PrintGroup(36199)] = 96;
            fontEnabled[GroupDictionary.PrintGroup(30225)] = 97;
            fontEnabled[GroupDictionary.PrintGroup(30238)] = 98;
            fontEnabled[GroupDictionary.PrintGroup(29946)] = 99;
            fontEnabled[GroupDictionary.PrintGroup(30267)] = 100;
            fontEnabled[GroupDictionary.PrintGroup(30348)] = 101;
            fontEnabled[GroupDictionary.PrintGroup(30145)] = 102;
            fontEnabled[GroupDictionary.PrintGroup(30158)] = 103;
            fontEnabled[GroupDictionary.PrintGroup(30435)] = 104;
            fontEnabled[GroupDictionary.PrintGroup(30365)] = 105;
            fontEnabled[GroupDictionary.PrintGroup(31459)] = 106;
            fontEnabled[GroupDictionary.PrintGroup(30066)] = 107;
            fontEnabled[GroupDictionary.PrintGroup(30667)] = 108;
            fontEnabled[GroupDictionary.PrintGroup(30225)] = 109;
            fontEnabled[GroupDictionary.PrintGroup(31572)] = 110;
            fontEnabled[GroupDictionary.PrintGroup(30225)] = 111;
            fontEnabled[GroupDictionary.PrintGroup(30225)] = 112;
            fontEnabled[GroupDictionary.PrintGroup(29710)] = 113;
            fontEnabled[GroupDictionary.PrintGroup(29209)] = 114;
            fontEnabled[GroupDictionary.PrintGroup(30014)] = 115;
            fontEnabled[GroupDictionary.PrintGroup(30292)] = 116;
            fontEnabled[GroupDictionary.PrintGroup(30225)] = 117;
            fontEnabled[GroupDictionary.PrintGroup(30132)] = 118;
            fontEnabled[GroupDictionary.PrintGroup(30600)] = 119;
            fontEnabled[GroupDictionary.PrintGroup(30456)] = 120;
            fontEnabled[GroupDictionary.PrintGroup(30820)] = 121;
            fontEnabled[GroupDictionary.PrintGroup(31924)] = 122;
            fontEnabled[GroupDictionary.PrintGroup(30093)] = 123;
            fontEnabled[GroupDictionary.PrintGroup(30745)] = 124;
            fontEnabled[GroupDictionary.PrintGroup(30225)] = 125;
            fontEnabled[GroupDictionary.PrintGroup(32037)] = 126;
            fontEnabled[GroupDictionary.PrintGroup(31553)] = 127;
            fontEnabled[GroupDictionary.PrintGroup(29875)] = 128;
            fontEnabled[GroupDictionary.PrintGroup(29896)] = 129;
            fontEnabled[GroupDictionary.PrintGroup(29905)] = 130;
            fontEnabled[GroupDictionary.PrintGroup(29974)] = 131;
            fontEnabled[GroupDictionary.PrintGroup(29939)] = 132;
            fontEnabled[GroupDictionary.PrintGroup(30925)] = 133;
            fontEnabled[GroupDictionary.PrintGroup(29959)] = 134;
            fontEnabled[GroupDictionary.PrintGroup(30510)] = 135;
            fontEnabled[GroupDictionary.PrintGroup(31101)] = 136;
            fontEnabled[GroupDictionary.PrintGroup(30618)] = 137;
            fontEnabled[GroupDictionary.PrintGroup(30039)] = 138;
            fontEnabled[GroupDictionary.PrintGroup(30794)] = 139;
            fontEnabled[GroupDictionary.PrintGroup(29307)] = 140;
            fontEnabled[GroupDictionary.PrintGroup(31018)] = 141;
            fontEnabled[GroupDictionary.PrintGroup(30467)] = 142;
            fontEnabled[GroupDictionary.PrintGroup(30944)] = 143;
            fontEnabled[GroupDictionary.PrintGroup(30861)] = 144;
            fontEnabled[GroupDictionary.PrintGroup(30995)] = 145;
            fontEnabled[GroupDictionary.PrintGroup(31074)] = 146;
            fontEnabled[GroupDictionary.PrintGroup(30424)] = 147;
            fontEnabled[GroupDictionary.PrintGroup(30815)] = 148;
            fontEnabled[GroupDictionary.PrintGroup(30206)] = 149;
            fontEnabled[GroupDictionary.PrintGroup(30177)] = 150;
            fontEnabled[GroupDictionary.PrintGroup(30536)] = 151;
            fontEnabled[GroupDictionary.PrintGroup(30771)] = 152;
            fontEnabled[GroupDictionary.PrintGroup(30672)] = 153;
            fontEnabled[GroupDictionary.PrintGroup(30319)] = 154;
            fontEnabled[GroupDictionary.PrintGroup(30891)] = 155;
            fontEnabled[GroupDictionary.PrintGroup(30846)] = 156;
            fontEnabled[GroupDictionary.PrintGroup(30968)] = 157;
            fontEnabled[GroupDictionary.PrintGroup(30388)] = 158;
            fontEnabled[GroupDictionary.PrintGroup(31175)] = 159;
            fontEnabled[GroupDictionary.PrintGroup(31120)] = 160;
            fontEnabled[GroupDictionary.PrintGroup(31133)] = 161;
            fontEnabled[GroupDictionary.PrintGroup(31199)] = 162;
            fontEnabled[GroupDictionary.PrintGroup(31156)] = 163;
            fontEnabled[GroupDictionary.PrintGroup(31188)] = 164;
            fontEnabled[GroupDictionary.PrintGroup(30613)] = 165;
            fontEnabled[GroupDictionary.PrintGroup(31212)] = 166;
            fontEnabled[GroupDictionary.PrintGroup(31284)] = 167;
            fontEnabled[GroupDictionary.PrintGroup(31229)] = 168;
            fontEnabled[GroupDictionary.PrintGroup(31242)] = 169;
            fontEnabled[GroupDictionary.PrintGroup(31265)] = 170;
            fontEnabled[GroupDictionary.PrintGroup(31352)] = 171;
            fontEnabled[GroupDictionary.PrintGroup(31297)] = 172;
            fontEnabled[GroupDictionary.PrintGroup(31310)] = 173;
            fontEnabled[GroupDictionary.PrintGroup(31333)] = 174;
            fontEnabled[GroupDictionary.PrintGroup(30839)] = 175;
            fontEnabled[GroupDictionary.PrintGroup(31365)] = 176;
            fontEnabled[GroupDictionary.PrintGroup(31433)] = 177;
            fontEnabled[GroupDictionary.PrintGroup(31378)] = 178;
            fontEnabled[GroupDictionary.PrintGroup(31391)] = 179;
            fontEnabled[GroupDictionary.PrintGroup(31446)] = 180;
            fontEnabled[GroupDictionary.PrintGroup(31414)] = 181;
            fontEnabled[GroupDictionary.PrintGroup(31057)] = 182;
            fontEnabled[GroupDictionary.PrintGroup(30654)] = 183;
            fontEnabled[GroupDictionary.PrintGroup(31527)] = 184;
            fontEnabled[GroupDictionary.PrintGroup(31472)] = 185;
            fontEnabled[GroupDictionary.PrintGroup(31485)] = 186;
            fontEnabled[GroupDictionary.PrintGroup(31508)] = 187;
            fontEnabled[GroupDictionary.PrintGroup(31540)] = 188;
            fontEnabled[GroupDictionary.PrintGroup(30880)] = 189;
            fontEnabled[GroupDictionary.PrintGroup(30750)] = 190;
            fontEnabled[GroupDictionary.PrintGroup(31640)] = 191;
            fontEnabled[GroupDictionary.PrintGroup(31585)] = 192;
            fontEnabled[GroupDictionary.PrintGroup(31598)] = 193;
            fontEnabled[GroupDictionary.PrintGroup(31664)] = 194;
            fontEnabled[GroupDictionary.PrintGroup(31621)] = 195;
            fontEnabled[GroupDictionary.PrintGroup(31653)] = 196;
            fontEnabled[GroupDictionary.PrintGroup(30697)] = 197;
            fontEnabled[GroupDictionary.PrintGroup(31677)] = 198;
            fontEnabled[GroupDictionary.PrintGroup(31749)] = 199;
            fontEnabled[GroupDictionary.PrintGroup(31694)] = 200;
            fontEnabled[GroupDictionary.PrintGroup(31707)] = 201;
            fontEnabled[GroupDictionary.PrintGroup(31730)] = 202;
            fontEnabled[GroupDictionary.PrintGroup(31817)] = 203;
            fontEnabled[GroupDictionary.PrintGroup(31762)] = 204;
            fontEnabled[GroupDictionary.PrintGroup(31775)] = 205;
            fontEnabled[GroupDictionary.PrintGroup(31798)] = 206;
            fontEnabled[GroupDictionary.PrintGroup(31050)] = 207;
            fontEnabled[GroupDictionary.PrintGroup(31830)] = 208;
            fontEnabled[GroupDictionary.PrintGroup(31898)] = 209;
            fontEnabled[GroupDictionary.PrintGroup(31843)] = 210;
            fontEnabled[GroupDictionary.PrintGroup(31856)] = 211;
            fontEnabled[GroupDictionary.PrintGroup(31911)] = 212;
            fontEnabled[GroupDictionary.PrintGroup(31879)] = 213;
            fontEnabled[GroupDictionary.PrintGroup(30912)] = 214;
            fontEnabled[GroupDictionary.PrintGroup(30732)] = 215;
            fontEnabled[GroupDictionary.PrintGroup(31992)] = 216;
            fontEnabled[GroupDictionary.PrintGroup(31937)] = 217;
            fontEnabled[GroupDictionary.PrintGroup(31950)] = 218;
            fontEnabled[GroupDictionary.PrintGroup(31973)] = 219;
            fontEnabled[GroupDictionary.PrintGroup(32005)] = 220;
            fontEnabled[GroupDictionary.PrintGroup(30957)] = 221;
            fontEnabled[GroupDictionary.PrintGroup(32018)] = 222;
        }

        /// <summary>
        /// Hands out the encoding-record array that LoadCommand builds. The getter has no fallback
        /// of its own, so callers see whatever versionPosition holds until LoadCommand has filled
        /// it.
        /// </summary>
        internal override OtfEncodingRecordTable[] JoinTemplate
        {
            get
            {
                return this.versionPosition;
            }
        }

        /// <summary>
        /// Chooses this instance's character tables for the named font and resets its encoding
        /// record and bounding box. The name is normalised first and compared against fixed names.
        /// Each match stores a name-to-index dictionary in uriLength and the matching byte-array
        /// table in captionHeader, which UncheckAspect reads later. Only the last two names also
        /// set ProcessWindow and ChangeForm. The steps after the comparison chain run on every
        /// call.
        /// </summary>
        internal void LoadCommand(string parentUserData)
        {
            // The first character is dropped before normalising, so the argument must hold at
            // least one character. An empty string makes Substring throw, and null fails before
            // that. SplitDirectory then returns either a group's first entry or the
            // PrintGroup(40721) default, so this first branch also catches every unrecognised
            // name.
            parentUserData = SplitDirectory(parentUserData.Substring(1));
            // The comparisons use string ==, which is exact, case-sensitive ordinal equality. A
            // branch fires only when the group head returned by SplitDirectory is identical to the
            // string that branch tests.
            if (parentUserData == GroupDictionary.PrintGroup(40721))
            {
                this.uriLength = categoryInstance;
                this.captionHeader = optionsToken;
            }
            else
            {
                if (parentUserData == GroupDictionary.PrintGroup(40740))
                {
                    this.uriLength = userDataMap;
                    this.captionHeader = childCategory;
                }
                else
                {
                    if (parentUserData == GroupDictionary.PrintGroup(40769))
                    {
                        this.uriLength = valuesInitialized;
                        this.captionHeader = windowMap;
                    }
                    else
                    {
                        if (parentUserData == GroupDictionary.PrintGroup(40812))
                        {
                            this.uriLength = parentFont;
                            this.captionHeader = previousVersion;
                        }
                        else
                        {
                            if (parentUserData == GroupDictionary.PrintGroup(40847))
                            {
                                this.uriLength = handlerEnabled;
                                this.captionHeader = variableLength;
                            }
                            else
                            {
                                if (parentUserData == GroupDictionary.PrintGroup(40862))
                                {
                                    this.uriLength = generatorInitialized;
                                    this.captionHeader = userDataCache;
                                }
                                else
                                {
                                    if (parentUserData == GroupDictionary.PrintGroup(40887))
                                    {
                                        this.uriLength = managerInstance;
                                        this.captionHeader = handlerPosition;
                                    }
                                    else
                                    {
                                        if (parentUserData == GroupDictionary.PrintGroup(40926))
                                        {
                                            this.uriLength = fontEnabled;
                                            this.captionHeader = rootNode;
                                        }
                                        else
                                        {
                                            if (parentUserData == GroupDictionary.PrintGroup(40957))
                                            {
                                                this.uriLength = urlID;
                                                this.captionHeader = childSession;
                                            }
                                            else
                                            {
                                                if (parentUserData == GroupDictionary.PrintGroup(40980))
                                                {
                                                    this.uriLength = nextColor;
                                                    this.captionHeader = lastLog;
                                                }
                                                else
                                                {
                                                    if (parentUserData == GroupDictionary.PrintGroup(41001))
                                                    {
                                                        this.uriLength = generatorHandle;
                                                        this.captionHeader = captionLength;
                                                    }
                                                    else
                                                    {
                                                        if (parentUserData == GroupDictionary.PrintGroup(41034))
                                                        {
                                                            this.uriLength = propStoreHandle;
                                                            this.captionHeader = rootWindow;
                                                        }
                                                        else
                                                        {
                                                            // In these two branches ProcessWindow is set to 4
                                                            // and ChangeForm records the matched name. The other
                                                            // branches leave both properties as they were, so
                                                            // values from an earlier call can carry over.
                                                            if (parentUserData == GroupDictionary.PrintGroup(40286))
                                                            {
                                                                this.uriLength = timerCache;
                                                                this.captionHeader = valuesCache;
                                                                this.ProcessWindow = 4;
                                                                this.ChangeForm = GroupDictionary.PrintGroup(40286);
                                                            }
                                                            else
                                                            {
                                                                // If no branch matches, uriLength and captionHeader
                                                                // keep their previous values. Given what
                                                                // SplitDirectory returns, that only happens when a
                                                                // group head is a name none of these branches tests.
                                                                if (parentUserData == GroupDictionary.PrintGroup(40299))
                                                                {
                                                                    this.uriLength = syncObjectMap;
                                                                    this.captionHeader = lockID;
                                                                    this.ProcessWindow = 4;
                                                                    this.ChangeForm = GroupDictionary.PrintGroup(40299);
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
            // The bounding box is reset to (0, 0, 1, 1) on every call, whichever branch ran.
            this.logCollection = new BoundingBox(0, 0, 1, 1);
            // A new one-element array replaces the old one each time, so JoinTemplate always
            // reports exactly one encoding record after this method.
            this.versionPosition = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable a = new OtfEncodingRecordTable();
            // In the OpenType cmap numbering, platform 3 with encoding 1 is the Windows platform
            // with its Unicode BMP encoding.
            a.PlatformID = (ushort)3;
            a.EncodingID = (ushort)1;
            a.Encoding = (PdfFontEncoding)2;
            this.versionPosition[0] = a;
            // The same record `a` is put into the array slot and into cancelHeader, so both fields
            // start from identical settings.
            this.cancelHeader = a;
        }

        /// <summary>
        /// Remaps a few character codes to small codes and returns everything else as given. For
        /// example, 8216 comes back as 145 and 8211 as 150. 8218 and 8219 have cases of their own
        /// but hit an immediate break, so they come back unchanged, just like any unlisted value.
        /// </summary>
        internal override int SelectPane(int parentUserData)
        {
            switch (parentUserData)
            {
                // 8216 is 0x2018. Together with 8217, 8220 and 8221 it maps to the consecutive
                // values 145 to 148, while 8211 (0x2013) maps to 150.
                case 8216:
                {
                    parentUserData = 145;
                    break;
                }

                case 8217:
                {
                    parentUserData = 146;
                    break;
                }

                case 8220:
                {
                    parentUserData = 147;
                    break;
                }

                case 8221:
                {
                    parentUserData = 148;
                    break;
                }

                case 8211:
                {
                    parentUserData = 150;
                    break;
                }

                case 8218:
                {
                    break;
                }

                case 8219:
                {
                    break;
                }
            }

            // The switch only reassigns the parameter, so this single return covers both remapped
            // and untouched codes.
            return parentUserData;
        }

        /// <summary>
        /// Builds a glyph for a code by handing it to a new DeploymentInfo bound to this
        /// serializer. Only the code and the path reach the helper. The double argument urlEnabled
        /// is accepted but plays no part in the result.
        /// </summary>
        protected override GlyphDefinition DisconnectTeltanex(int parentUserData, double urlEnabled, ExtensibleGraphicPath categoryHeader)
        {
            // A new helper is created on each call, so nothing built for one glyph is kept for the
            // next through this method.
            DeploymentInfo a = new DeploymentInfo(this);
            return a.PrintGroup(parentUserData, categoryHeader);
        }

        /// <summary>
        /// Returns the byte data for a single-byte character code, or null when there is none. It
        /// works in three steps. windowLength[code] gives a name, uriLength turns that name into an
        /// index, and captionHeader[index] gives the bytes. It depends on LoadCommand having set
        /// uriLength and captionHeader.
        /// </summary>
        internal byte[] UncheckAspect(int parentUserData)
        {
            byte[] a = null;
            // Codes of 256 or more return null straight away. A negative code is not filtered
            // here, so it would fail when it indexes windowLength.
            if (parentUserData < 256)
            {
                string b = null;
                // windowLength is indexed directly, so it needs at least code + 1 entries. A null
                // entry means the code has no name and the method returns null.
                b = this.windowLength[parentUserData];
                if (b != null)
                {
                    int c = 0;
                    // A name that is missing from the chosen dictionary also gives null. With
                    // TryGetValue a miss costs nothing and raises no exception.
                    if (this.uriLength.TryGetValue(b, out c))
                    {
                        a = this.captionHeader[c];
                    }
                }
            }

            return a;
        }

        /// <summary>
        /// Reverse lookup: finds the first code whose windowLength entry equals the given string,
        /// using ordinal ==, and returns that position. A string that is not found also yields 0,
        /// so that result cannot be told apart from a match at position 0.
        /// </summary>
        internal override int SelectQueue(string parentUserData)
        {
            int a = 0;
            // The scan stops at the first hit, so if the same name sits at several codes the
            // lowest code wins.
            for (int b = 0; b < this.windowLength.Length; b++)
            {
                if (this.windowLength[b] == parentUserData)
                {
                    a = b;
                    break;
                }
            }

            return a;
        }

        /// <summary>
        /// Builds a flat 768-element array with one triple per code from 0 to 255. Each triple is
        /// the code, the code again, and a number taken from an int table chosen by the font name.
        /// The name is normalised and matched exactly as in LoadCommand, but this method is static
        /// and changes no fields. urlEnabled supplies the per-code names and must hold at least 256
        /// entries.
        /// </summary>
        internal static int[] DisableDialog(string parentUserData, string[] urlEnabled)
        {
            // Before matching, the default pair is currentLog with categoryInstance. That is the
            // same pair the first branch picks, so an unmatched name behaves like the default
            // group.
            int[] a = currentLog;
            int[] b = null;
            Dictionary<string, int> c = categoryInstance;
            // As in LoadCommand, the first character is removed before normalising, so an empty or
            // null name makes this line throw.
            parentUserData = SplitDirectory(parentUserData.Substring(1));
            if (parentUserData == GroupDictionary.PrintGroup(40721))
            {
                a = currentLog;
                c = categoryInstance;
            }
            else
            {
                if (parentUserData == GroupDictionary.PrintGroup(40740))
                {
                    a = syncObjectToken;
                    c = userDataMap;
                }
                else
                {
                    if (parentUserData == GroupDictionary.PrintGroup(40769))
                    {
                        a = nextAddress;
                        c = valuesInitialized;
                    }
                    else
                    {
                        if (parentUserData == GroupDictionary.PrintGroup(40812))
                        {
                            a = idLength;
                            c = parentFont;
                        }
                        else
                        {
                            if (parentUserData == GroupDictionary.PrintGroup(40847))
                            {
                                a = pathHeader;
                                c = handlerEnabled;
                            }
                            else
                            {
                                if (parentUserData == GroupDictionary.PrintGroup(40862))
                                {
                                    a = firstUrl;
                                    c = generatorInitialized;
                                }
                                else
                                {
                                    if (parentUserData == GroupDictionary.PrintGroup(40887))
                                    {
                                        a = outputDisposed;
                                        c = managerInstance;
                                    }
                                    else
                                    {
                                        if (parentUserData == GroupDictionary.PrintGroup(40926))
                                        {
                                            a = activeCancel;
                                            c = fontEnabled;
                                        }
                                        else
                                        {
                                            if (parentUserData == GroupDictionary.PrintGroup(40957))
                                            {
                                                a = rootSyncObject;
                                                c = urlID;
                                            }
                                            else
                                            {
                                                if (parentUserData == GroupDictionary.PrintGroup(40980))
                                                {
                                                    a = childNode;
                                                    c = nextColor;
                                                }
                                                else
                                                {
                                                    if (parentUserData == GroupDictionary.PrintGroup(41001))
                                                    {
                                                        a = previousPath;
                                                        c = generatorHandle;
                                                    }
                                                    else
                                                    {
                                                        if (parentUserData == GroupDictionary.PrintGroup(41034))
                                                        {
                                                            a = rootHandler;
                                                            c = propStoreHandle;
                                                        }
                                                        else
                                                        {
                                                            // The last two names pick nextNames and firstLine.
                                                            // Unlike in LoadCommand, no mode flag is set for
                                                            // them here.
                                                            if (parentUserData == GroupDictionary.PrintGroup(40286))
                                                            {
                                                                a = nextNames;
                                                                c = timerCache;
                                                            }
                                                            else
                                                            {
                                                                if (parentUserData == GroupDictionary.PrintGroup(40299))
                                                                {
                                                                    a = firstLine;
                                                                    c = syncObjectMap;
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

            // The number is stored as a double and truncated back to int when it is written out.
            // Every table value is already an int, so no precision is lost.
            double d = 0;
            // If the chosen int table is null, the loop is skipped and the method returns null
            // instead of an all-zero array.
            if (a != null)
            {
                // The array holds three ints for each of the 256 single-byte codes, so position 3
                // * e is where code e starts.
                b = new int[256 * 3];
                for (int e = 0; e < 256; e++)
                {
                    // The value is reset for each code, so a code with no name or an unknown name
                    // gets 0 rather than the previous code's value.
                    d = 0;
                    string f = urlEnabled[e];
                    if (f != null)
                    {
                        int g = 0;
                        // The dictionary turns the name into an index into table a. For example,
                        // if urlEnabled[65] names an entry with index 10 and a[10] is 500, then
                        // b[195] = 65, b[196] = 65 and b[197] = 500.
                        if (c.TryGetValue(f, out g))
                        {
                            d = a[g];
                        }
                    }

                    // The first two ints of each triple are both the code itself, so every triple
                    // covers a range of exactly one code.
                    b[(3 * e)] = e;
                    b[(3 * e) + 1] = e;
                    b[(3 * e) + 2] = (int)d;
                }
            }

            // Callers get null when no table was chosen, and otherwise a full 768-element array.
            return b;
        }

        /// <summary>
        /// Reports whether a name belongs to any fontCount group after normalisation. Unlike
        /// SplitDirectory, it does not fall back to a default when nothing matches.
        /// </summary>
        internal static bool IncreasePage(string parentUserData)
        {
            // When the name starts with the PrintGroup(41059) string, exactly one character is
            // removed. Any further characters of that prefix stay in the name.
            if (parentUserData.StartsWith(GroupDictionary.PrintGroup(41059)))
            {
                parentUserData = parentUserData.Substring(1);
            }

            // Every occurrence of the PrintGroup(41062) string is deleted before matching, the
            // same step SplitDirectory takes.
            parentUserData = parentUserData.Replace(GroupDictionary.PrintGroup(41062), "");
            // fontCount is an array of string groups. Array.IndexOf checks each group for an
            // element equal to the name, and the first group containing it ends the search with
            // true.
            for (int a = 0; a < fontCount.Length; a++)
            {
                if (System.Array.IndexOf(fontCount[a], parentUserData) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Normalises a font name to its canonical form, which is the first entry of the fontCount
        /// group containing it. LoadCommand and DisableDialog feed the result into their exact
        /// comparisons. A name that belongs to no group becomes the PrintGroup(40721) string.
        /// </summary>
        internal static string SplitDirectory(string parentUserData)
        {
            // The original name is kept in `a`, but both exits below overwrite it, so the
            // unmodified input is never what this method returns.
            string a = parentUserData;
            // The PrintGroup(41062) string is deleted from the name before the search. Names that
            // differ only by that substring therefore normalise to the same result.
            parentUserData = parentUserData.Replace(GroupDictionary.PrintGroup(41062), "");
            bool b = false;
            // The groups are searched in order and the first one that contains the name wins. A
            // name listed in two groups maps to the head of the earlier group.
            for (int c = 0; c < fontCount.Length; c++)
            {
                if (System.Array.IndexOf(fontCount[c], parentUserData) != -1)
                {
                    // Element 0 of each group is its canonical name, so every member of a group,
                    // including the head itself, comes back as that head.
                    a = fontCount[c][0];
                    b = true;
                    break;
                }
            }

            // With no match, the fallback is the same string that LoadCommand and DisableDialog
            // test first. Unknown names therefore get the first branch's tables.
            if (!b)
            {
                a = GroupDictionary.PrintGroup(40721);
            }

            return a;
        }
    }
}
