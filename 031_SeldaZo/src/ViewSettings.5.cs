/*
 * Picks one of fourteen pairs of static lookup tables for a font name and answers per-character
 * queries against the chosen pair. Each pair is a name-to-index dictionary plus an array indexed
 * by those positions. Names are first normalized by DeployControl: it strips a fixed substring,
 * maps any alias found in a row of lastWindow to that row's first entry, and otherwise falls back
 * to one default name. FindDomain stores the chosen dictionary and byte-array table in parentUri
 * and categoryInitialized and installs a single encoding record. PrintGroup reads through
 * wrapperAvailable and that stored pair, so FindDomain must run before it. OrderImage repeats the
 * same selection statically to produce a flat width array, and UncheckQueue fills one of the
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal partial class ViewSettings : DomainToken
    {
        /// <summary>
        /// Builds the dataEnabled dictionary, mapping each name key to its position in the paired
        /// arrays. FindDomain pairs this dictionary with filterEnabled, and OrderImage pairs it
        /// with cancelHandle. The values run from 0 to 222 in order, so the arrays it indexes need
        /// at least 223 slots.
        /// </summary>
        private static void UncheckQueue()
        {
            // A fresh dictionary replaces any earlier one, so calling this again rebuilds the map
            // from scratch rather than adding to it.
            dataEnabled = new Dictionary<string, int>();
            // The indexer adds a new key or overwrites an existing one and never throws on
            // duplicates. Where an argument recurs, as 33004 and 32098 do below, that key keeps
            // the last index assigned to it, assuming RebuildConfig returns the same string each
            // time. In that case the dictionary holds fewer than 223 entries.
            dataEnabled[ProcessEditor.RebuildConfig(31891)] = 0;
            dataEnabled[ProcessEditor.RebuildConfig(31902)] = 1;
            dataEnabled[ProcessEditor.RebuildConfig(31915)] = 2;
            dataEnabled[ProcessEditor.RebuildConfig(31932)] = 3;
            dataEnabled[ProcessEditor.RebuildConfig(31953)] = 4;
            dataEnabled[ProcessEditor.RebuildConfig(31966)] = 5;
            dataEnabled[ProcessEditor.RebuildConfig(31981)] = 6;
            dataEnabled[ProcessEditor.RebuildConfig(32770)] = 7;
            dataEnabled[ProcessEditor.RebuildConfig(32021)] = 8;
            dataEnabled[ProcessEditor.RebuildConfig(32040)] = 9;
            dataEnabled[ProcessEditor.RebuildConfig(32061)] = 10;
            dataEnabled[ProcessEditor.RebuildConfig(32078)] = 11;
            dataEnabled[ProcessEditor.RebuildConfig(32087)] = 12;
            dataEnabled[ProcessEditor.RebuildConfig(32098)] = 13;
            dataEnabled[ProcessEditor.RebuildConfig(32111)] = 14;
            dataEnabled[ProcessEditor.RebuildConfig(32124)] = 15;
            dataEnabled[ProcessEditor.RebuildConfig(32135)] = 16;
            dataEnabled[ProcessEditor.RebuildConfig(32144)] = 17;
            dataEnabled[ProcessEditor.RebuildConfig(32151)] = 18;
            dataEnabled[ProcessEditor.RebuildConfig(32158)] = 19;
            dataEnabled[ProcessEditor.RebuildConfig(32169)] = 20;
            dataEnabled[ProcessEditor.RebuildConfig(32178)] = 21;
            dataEnabled[ProcessEditor.RebuildConfig(32187)] = 22;
            dataEnabled[ProcessEditor.RebuildConfig(32194)] = 23;
            dataEnabled[ProcessEditor.RebuildConfig(32205)] = 24;
            dataEnabled[ProcessEditor.RebuildConfig(32216)] = 25;
            dataEnabled[ProcessEditor.RebuildConfig(32225)] = 26;
            dataEnabled[ProcessEditor.RebuildConfig(32236)] = 27;
            dataEnabled[ProcessEditor.RebuildConfig(32255)] = 28;
            dataEnabled[ProcessEditor.RebuildConfig(32264)] = 29;
            dataEnabled[ProcessEditor.RebuildConfig(32275)] = 30;
            dataEnabled[ProcessEditor.RebuildConfig(32290)] = 31;
            dataEnabled[ProcessEditor.RebuildConfig(32307)] = 32;
            dataEnabled[ProcessEditor.RebuildConfig(32312)] = 33;
            dataEnabled[ProcessEditor.RebuildConfig(32315)] = 34;
            dataEnabled[ProcessEditor.RebuildConfig(32318)] = 35;
            dataEnabled[ProcessEditor.RebuildConfig(32321)] = 36;
            dataEnabled[ProcessEditor.RebuildConfig(32324)] = 37;
            dataEnabled[ProcessEditor.RebuildConfig(32327)] = 38;
            dataEnabled[ProcessEditor.RebuildConfig(32330)] = 39;
            dataEnabled[ProcessEditor.RebuildConfig(166)] = 40;
            dataEnabled[ProcessEditor.RebuildConfig(32333)] = 41;
            dataEnabled[ProcessEditor.RebuildConfig(32336)] = 42;
            dataEnabled[ProcessEditor.RebuildConfig(32339)] = 43;
            dataEnabled[ProcessEditor.RebuildConfig(32342)] = 44;
            dataEnabled[ProcessEditor.RebuildConfig(32345)] = 45;
            dataEnabled[ProcessEditor.RebuildConfig(32348)] = 46;
            dataEnabled[ProcessEditor.RebuildConfig(32351)] = 47;
            dataEnabled[ProcessEditor.RebuildConfig(32354)] = 48;
            dataEnabled[ProcessEditor.RebuildConfig(32357)] = 49;
            dataEnabled[ProcessEditor.RebuildConfig(32360)] = 50;
            dataEnabled[ProcessEditor.RebuildConfig(32363)] = 51;
            dataEnabled[ProcessEditor.RebuildConfig(32366)] = 52;
            dataEnabled[ProcessEditor.RebuildConfig(32369)] = 53;
            dataEnabled[ProcessEditor.RebuildConfig(163)] = 54;
            dataEnabled[ProcessEditor.RebuildConfig(32372)] = 55;
            dataEnabled[ProcessEditor.RebuildConfig(32375)] = 56;
            dataEnabled[ProcessEditor.RebuildConfig(32378)] = 57;
            dataEnabled[ProcessEditor.RebuildConfig(32381)] = 58;
            dataEnabled[ProcessEditor.RebuildConfig(32384)] = 59;
            dataEnabled[ProcessEditor.RebuildConfig(32407)] = 60;
            dataEnabled[ProcessEditor.RebuildConfig(32426)] = 61;
            dataEnabled[ProcessEditor.RebuildConfig(32451)] = 62;
            dataEnabled[ProcessEditor.RebuildConfig(32474)] = 63;
            dataEnabled[ProcessEditor.RebuildConfig(33192)] = 64;
            dataEnabled[ProcessEditor.RebuildConfig(32514)] = 65;
            dataEnabled[ProcessEditor.RebuildConfig(32517)] = 66;
            dataEnabled[ProcessEditor.RebuildConfig(32520)] = 67;
            dataEnabled[ProcessEditor.RebuildConfig(30634)] = 68;
            dataEnabled[ProcessEditor.RebuildConfig(32523)] = 69;
            dataEnabled[ProcessEditor.RebuildConfig(32526)] = 70;
            dataEnabled[ProcessEditor.RebuildConfig(31032)] = 71;
            dataEnabled[ProcessEditor.RebuildConfig(32529)] = 72;
            dataEnabled[ProcessEditor.RebuildConfig(32532)] = 73;
            dataEnabled[ProcessEditor.RebuildConfig(32535)] = 74;
            dataEnabled[ProcessEditor.RebuildConfig(32538)] = 75;
            dataEnabled[ProcessEditor.RebuildConfig(32541)] = 76;
            dataEnabled[ProcessEditor.RebuildConfig(32544)] = 77;
            dataEnabled[ProcessEditor.RebuildConfig(32547)] = 78;
            dataEnabled[ProcessEditor.RebuildConfig(32550)] = 79;
            dataEnabled[ProcessEditor.RebuildConfig(32553)] = 80;
            dataEnabled[ProcessEditor.RebuildConfig(32556)] = 81;
            dataEnabled[ProcessEditor.RebuildConfig(32559)] = 82;
            dataEnabled[ProcessEditor.RebuildConfig(32562)] = 83;
            dataEnabled[ProcessEditor.RebuildConfig(32565)] = 84;
            dataEnabled[ProcessEditor.RebuildConfig(32568)] = 85;
            dataEnabled[ProcessEditor.RebuildConfig(32571)] = 86;
            dataEnabled[ProcessEditor.RebuildConfig(32574)] = 87;
            dataEnabled[ProcessEditor.RebuildConfig(32577)] = 88;
            dataEnabled[ProcessEditor.RebuildConfig(32580)] = 89;
            dataEnabled[ProcessEditor.RebuildConfig(32583)] = 90;
            dataEnabled[ProcessEditor.RebuildConfig(32586)] = 91;
            dataEnabled[ProcessEditor.RebuildConfig(32605)] = 92;
            dataEnabled[ProcessEditor.RebuildConfig(32612)] = 93;
            dataEnabled[ProcessEditor.RebuildConfig(32633)] = 94;
            dataEnabled[ProcessEditor.RebuildConfig(33004)] = 95;
            dataEnabled[ProcessEditor.RebuildConfig(38978)] = 96;
            dataEnabled[ProcessEditor.RebuildConfig(33004)] = 97;
            dataEnabled[ProcessEditor.RebuildConfig(33017)] = 98;
            dataEnabled[ProcessEditor.RebuildConfig(32725)] = 99;
            dataEnabled[ProcessEditor.RebuildConfig(33046)] = 100;
            dataEnabled[ProcessEditor.RebuildConfig(33127)] = 101;
            dataEnabled[ProcessEditor.RebuildConfig(32924)] = 102;
            dataEnabled[ProcessEditor.RebuildConfig(32937)] = 103;
            dataEnabled[ProcessEditor.RebuildConfig(33214)] = 104;
            dataEnabled[ProcessEditor.RebuildConfig(33144)] = 105;
            dataEnabled[ProcessEditor.RebuildConfig(34238)] = 106;
            dataEnabled[ProcessEditor.RebuildConfig(32845)] = 107;
            dataEnabled[ProcessEditor.RebuildConfig(33446)] = 108;
            dataEnabled[ProcessEditor.RebuildConfig(33004)] = 109;
            dataEnabled[ProcessEditor.RebuildConfig(34351)] = 110;
            dataEnabled[ProcessEditor.RebuildConfig(33004)] = 111;
            dataEnabled[ProcessEditor.RebuildConfig(33004)] = 112;
            dataEnabled[ProcessEditor.RebuildConfig(32495)] = 113;
            dataEnabled[ProcessEditor.RebuildConfig(32000)] = 114;
            dataEnabled[ProcessEditor.RebuildConfig(32793)] = 115;
            dataEnabled[ProcessEditor.RebuildConfig(33071)] = 116;
            dataEnabled[ProcessEditor.RebuildConfig(33004)] = 117;
            dataEnabled[ProcessEditor.RebuildConfig(32911)] = 118;
            dataEnabled[ProcessEditor.RebuildConfig(33379)] = 119;
            dataEnabled[ProcessEditor.RebuildConfig(33235)] = 120;
            dataEnabled[ProcessEditor.RebuildConfig(33599)] = 121;
            dataEnabled[ProcessEditor.RebuildConfig(34703)] = 122;
            dataEnabled[ProcessEditor.RebuildConfig(32872)] = 123;
            dataEnabled[ProcessEditor.RebuildConfig(33524)] = 124;
            dataEnabled[ProcessEditor.RebuildConfig(33004)] = 125;
            dataEnabled[ProcessEditor.RebuildConfig(34816)] = 126;
            dataEnabled[ProcessEditor.RebuildConfig(34332)] = 127;
            dataEnabled[ProcessEditor.RebuildConfig(32654)] = 128;
            dataEnabled[ProcessEditor.RebuildConfig(32675)] = 129;
            dataEnabled[ProcessEditor.RebuildConfig(32684)] = 130;
            dataEnabled[ProcessEditor.RebuildConfig(32753)] = 131;
            dataEnabled[ProcessEditor.RebuildConfig(32718)] = 132;
            dataEnabled[ProcessEditor.RebuildConfig(33704)] = 133;
            dataEnabled[ProcessEditor.RebuildConfig(32738)] = 134;
            dataEnabled[ProcessEditor.RebuildConfig(33289)] = 135;
            dataEnabled[ProcessEditor.RebuildConfig(33880)] = 136;
            dataEnabled[ProcessEditor.RebuildConfig(33397)] = 137;
            dataEnabled[ProcessEditor.RebuildConfig(32818)] = 138;
            dataEnabled[ProcessEditor.RebuildConfig(33573)] = 139;
            dataEnabled[ProcessEditor.RebuildConfig(32098)] = 140;
            dataEnabled[ProcessEditor.RebuildConfig(33797)] = 141;
            dataEnabled[ProcessEditor.RebuildConfig(33246)] = 142;
            dataEnabled[ProcessEditor.RebuildConfig(33723)] = 143;
            dataEnabled[ProcessEditor.RebuildConfig(33640)] = 144;
            dataEnabled[ProcessEditor.RebuildConfig(33774)] = 145;
            dataEnabled[ProcessEditor.RebuildConfig(33853)] = 146;
            dataEnabled[ProcessEditor.RebuildConfig(33203)] = 147;
            dataEnabled[ProcessEditor.RebuildConfig(33594)] = 148;
            dataEnabled[ProcessEditor.RebuildConfig(32985)] = 149;
            dataEnabled[ProcessEditor.RebuildConfig(32956)] = 150;
            dataEnabled[ProcessEditor.RebuildConfig(33315)] = 151;
            dataEnabled[ProcessEditor.RebuildConfig(33550)] = 152;
            dataEnabled[ProcessEditor.RebuildConfig(33451)] = 153;
            dataEnabled[ProcessEditor.RebuildConfig(33098)] = 154;
            dataEnabled[ProcessEditor.RebuildConfig(33670)] = 155;
            dataEnabled[ProcessEditor.RebuildConfig(33625)] = 156;
            dataEnabled[ProcessEditor.RebuildConfig(33747)] = 157;
            dataEnabled[ProcessEditor.RebuildConfig(33167)] = 158;
            dataEnabled[ProcessEditor.RebuildConfig(33954)] = 159;
            dataEnabled[ProcessEditor.RebuildConfig(33899)] = 160;
            dataEnabled[ProcessEditor.RebuildConfig(33912)] = 161;
            dataEnabled[ProcessEditor.RebuildConfig(33978)] = 162;
            dataEnabled[ProcessEditor.RebuildConfig(33935)] = 163;
            dataEnabled[ProcessEditor.RebuildConfig(33967)] = 164;
            dataEnabled[ProcessEditor.RebuildConfig(33392)] = 165;
            dataEnabled[ProcessEditor.RebuildConfig(33991)] = 166;
            dataEnabled[ProcessEditor.RebuildConfig(34063)] = 167;
            dataEnabled[ProcessEditor.RebuildConfig(34008)] = 168;
            dataEnabled[ProcessEditor.RebuildConfig(34021)] = 169;
            dataEnabled[ProcessEditor.RebuildConfig(34044)] = 170;
            dataEnabled[ProcessEditor.RebuildConfig(34131)] = 171;
            dataEnabled[ProcessEditor.RebuildConfig(34076)] = 172;
            dataEnabled[ProcessEditor.RebuildConfig(34089)] = 173;
            dataEnabled[ProcessEditor.RebuildConfig(34112)] = 174;
            dataEnabled[ProcessEditor.RebuildConfig(33618)] = 175;
            dataEnabled[ProcessEditor.RebuildConfig(34144)] = 176;
            dataEnabled[ProcessEditor.RebuildConfig(34212)] = 177;
            dataEnabled[ProcessEditor.RebuildConfig(34157)] = 178;
            dataEnabled[ProcessEditor.RebuildConfig(34170)] = 179;
            dataEnabled[ProcessEditor.RebuildConfig(34225)] = 180;
            dataEnabled[ProcessEditor.RebuildConfig(34193)] = 181;
            dataEnabled[ProcessEditor.RebuildConfig(33836)] = 182;
            dataEnabled[ProcessEditor.RebuildConfig(33433)] = 183;
            dataEnabled[ProcessEditor.RebuildConfig(34306)] = 184;
            dataEnabled[ProcessEditor.RebuildConfig(34251)] = 185;
            dataEnabled[ProcessEditor.RebuildConfig(34264)] = 186;
            dataEnabled[ProcessEditor.RebuildConfig(34287)] = 187;
            dataEnabled[ProcessEditor.RebuildConfig(34319)] = 188;
            dataEnabled[ProcessEditor.RebuildConfig(33659)] = 189;
            dataEnabled[ProcessEditor.RebuildConfig(33529)] = 190;
            dataEnabled[ProcessEditor.RebuildConfig(34419)] = 191;
            dataEnabled[ProcessEditor.RebuildConfig(34364)] = 192;
            dataEnabled[ProcessEditor.RebuildConfig(34377)] = 193;
            dataEnabled[ProcessEditor.RebuildConfig(34443)] = 194;
            dataEnabled[ProcessEditor.RebuildConfig(34400)] = 195;
            dataEnabled[ProcessEditor.RebuildConfig(34432)] = 196;
            dataEnabled[ProcessEditor.RebuildConfig(33476)] = 197;
            dataEnabled[ProcessEditor.RebuildConfig(34456)] = 198;
            dataEnabled[ProcessEditor.RebuildConfig(34528)] = 199;
            dataEnabled[ProcessEditor.RebuildConfig(34473)] = 200;
            dataEnabled[ProcessEditor.RebuildConfig(34486)] = 201;
            dataEnabled[ProcessEditor.RebuildConfig(34509)] = 202;
            dataEnabled[ProcessEditor.RebuildConfig(34596)] = 203;
            dataEnabled[ProcessEditor.RebuildConfig(34541)] = 204;
            dataEnabled[ProcessEditor.RebuildConfig(34554)] = 205;
            dataEnabled[ProcessEditor.RebuildConfig(34577)] = 206;
            dataEnabled[ProcessEditor.RebuildConfig(33829)] = 207;
            dataEnabled[ProcessEditor.RebuildConfig(34609)] = 208;
            dataEnabled[ProcessEditor.RebuildConfig(34677)] = 209;
            dataEnabled[ProcessEditor.RebuildConfig(34622)] = 210;
            dataEnabled[ProcessEditor.RebuildConfig(34635)] = 211;
            dataEnabled[ProcessEditor.RebuildConfig(34690)] = 212;
            dataEnabled[ProcessEditor.RebuildConfig(34658)] = 213;
            dataEnabled[ProcessEditor.RebuildConfig(33691)] = 214;
            dataEnabled[ProcessEditor.RebuildConfig(33511)] = 215;
            dataEnabled[ProcessEditor.RebuildConfig(34771)] = 216;
            dataEnabled[ProcessEditor.RebuildConfig(34716)] = 217;
            dataEnabled[ProcessEditor.RebuildConfig(34729)] = 218;
            dataEnabled[ProcessEditor.RebuildConfig(34752)] = 219;
            dataEnabled[ProcessEditor.RebuildConfig(34784)] = 220;
            dataEnabled[ProcessEditor.RebuildConfig(33736)] = 221;
            dataEnabled[ProcessEditor.RebuildConfig(34797)] = 222;
        }
        
        /// <summary>
        /// Exposes the encoding-record array that FindDomain rebuilds. Before the first FindDomain
        /// call it returns whatever uriSet already held.
        /// </summary>
        internal override OtfEncodingRecordTable[] ExtractControl
        {
            get
            {
                return uriSet;
            }
        }
        
        /// <summary>
        /// Selects the lookup pair and encoding state for a font name on this instance. The
        /// dictionary goes to parentUri and the per-index byte-array table goes to
        /// categoryInitialized, and PrintGroup reads both later.
        /// </summary>
        internal void FindDomain(string activeCancel)
        {
            // The first character is dropped unconditionally before normalizing. An empty string
            // makes Substring throw, and a null argument throws before any state changes. Because
            // DeployControl falls back to the name tested in the first branch, an unrecognized
            // name selects the first pair.
            activeCancel = DeployControl(activeCancel.Substring(1));
            // The fourteen branches compare against the same strings, in the same order, as
            // OrderImage, so both methods pick matching tables for one name. If none matches,
            // parentUri and categoryInitialized keep their previous values.
            if ((activeCancel == ProcessEditor.RebuildConfig(43304)))
            {
                parentUri = lockPosition;
                categoryInitialized = wrapperCache;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43323)))
            {
                parentUri = activeId;
                categoryInitialized = lineDisposed;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43352)))
            {
                parentUri = uriMap;
                categoryInitialized = captionList;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43395)))
            {
                parentUri = outputMap;
                categoryInitialized = pathCollection;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43430)))
            {
                parentUri = managerPosition;
                categoryInitialized = handlerEnabled;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43445)))
            {
                parentUri = windowHandle;
                categoryInitialized = reasonHandle;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43470)))
            {
                parentUri = namesCache;
                categoryInitialized = queryCount;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43509)))
            {
                parentUri = dataEnabled;
                categoryInitialized = filterEnabled;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43540)))
            {
                parentUri = lastNames;
                categoryInitialized = categoryHandle;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43563)))
            {
                parentUri = handlerMap;
                categoryInitialized = rootOutput;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43584)))
            {
                parentUri = uriHeader;
                categoryInitialized = windowInstance;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43617)))
            {
                parentUri = currentData;
                categoryInitialized = nextHandler;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43065)))
            {
                // Only this branch and the next one set BuildDevice and ReplaceOutline. The other
                // twelve branches leave those two members as they were, so switching from one of
                // these names to another name keeps the old values.
                parentUri = lastMessage;
                categoryInitialized = firstFont;
                BuildDevice = 4;
                // ReplaceOutline receives the same string the branch compared against, which is
                // the normalized name.
                ReplaceOutline = ProcessEditor.RebuildConfig(43065);
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43078)))
            {
                parentUri = colorPosition;
                categoryInitialized = categoryMap;
                BuildDevice = 4;
                ReplaceOutline = ProcessEditor.RebuildConfig(43078);
            }
            // Every name gets the same box from (0, 0) to (1, 1), whichever branch ran.
            generatorInstance = new BoundingBox(0, 0, 1, 1);
            // A new one-element array replaces uriSet on every call. ExtractControl therefore
            // always reports exactly one record after FindDomain has run.
            uriSet = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the Windows Unicode pair used in OpenType cmap
            // encoding records.
            encodingRecord.PlatformID = ((ushort)(3));
            encodingRecord.EncodingID = ((ushort)(1));
            encodingRecord.Encoding = PdfFontEncoding.Win;
            uriSet[0] = encodingRecord;
            // fontLength refers to the same record object as uriSet[0], so a change made through
            // either one is seen through the other.
            fontLength = encodingRecord;
        }
        
        /// <summary>
        /// Remaps five specific input values and returns every other value unchanged. For example,
        /// 8211 becomes 150, 8216 becomes 145, 8217 becomes 146, 8220 becomes 147, and 8221 becomes
        /// 148, while 65 or 9000 come back as given.
        /// </summary>
        internal override int TestSymbol(int activeCancel)
        {
            // 8211 is checked separately, and the switch handles the other four values. A value
            // that matches no case falls through and is returned as it was.
            if ((activeCancel != 8211))
            {
                switch (activeCancel)
                {
                    case 8216:
                        activeCancel = 145;
                        break;
                    case 8217:
                        activeCancel = 146;
                        break;
                    case 8220:
                        activeCancel = 147;
                        break;
                    case 8221:
                        activeCancel = 148;
                        break;
                }
            }
            else
            {
                activeCancel = 150;
            }
            return activeCancel;
        }
        
        /// <summary>
        /// Hands glyph construction to a new ReferenceToken bound to this instance for each call.
        /// The double argument is not passed on, so only the code and the path reach the helper.
        /// </summary>
        protected override GlyphDefinition RegisterForm(int activeCancel, double optionsHandle, ExtensibleGraphicPath handlerToken)
        {
            ReferenceToken glyphBuilder = new ReferenceToken(this);
            return glyphBuilder.RebuildConfig(activeCancel, handlerToken);
        }
        
        /// <summary>
        /// Returns the byte array stored for a character code in the table chosen by the latest
        /// FindDomain call. It returns null when the code is 256 or more, when wrapperAvailable has
        /// no name at that code, or when parentUri does not know the name.
        /// </summary>
        internal byte[] PrintGroup(int activeCancel)
        {
            byte[] glyphData = null;
            // A negative code still passes this check and reaches the wrapperAvailable index,
            // which throws.
            if ((activeCancel < 256))
            {
                string glyphName = null;
                // wrapperAvailable converts the code to a name, and the name is then converted to
                // a table position through parentUri. A code therefore works only if both steps
                // succeed.
                glyphName = wrapperAvailable[activeCancel];
                if ((glyphName != null))
                {
                    int glyphIndex = 0;
                    if (parentUri.TryGetValue(glyphName, out glyphIndex))
                    {
                        glyphData = categoryInitialized[glyphIndex];
                    }
                }
            }
            return glyphData;
        }
        
        /// <summary>
        /// Finds the first code whose entry in wrapperAvailable equals the given name, using
        /// ordinal string equality. A missing name returns 0, the same result as a real match at
        /// code 0, so callers cannot tell the two cases apart.
        /// </summary>
        internal override int ResolveRegistry(string activeCancel)
        {
            int code = 0;
            for (int i = 0; (i < wrapperAvailable.Length); i = (i + 1))
            {
                if ((wrapperAvailable[i] == activeCancel))
                {
                    code = i;
                    break;
                }
            }
            return code;
        }
        
        /// <summary>
        /// Builds a width table for 256 codes from a font name and a code-to-name array, without
        /// touching instance state. It uses the same fourteen-way selection as FindDomain, but
        /// picks width arrays instead of byte tables.
        /// </summary>
        internal static int[] OrderImage(string activeCancel, string[] optionsHandle)
        {
            // These defaults equal the first branch, which is also what DeployControl's fallback
            // selects. An unknown name therefore yields the first width table.
            int[] widths = lastCategory;
            int[] result = null;
            Dictionary<string, int> nameMap = lockPosition;
            // As in FindDomain, the first character is removed before normalizing, so an empty
            // name throws here.
            activeCancel = DeployControl(activeCancel.Substring(1));
            if ((activeCancel == ProcessEditor.RebuildConfig(43304)))
            {
                widths = lastCategory;
                nameMap = lockPosition;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43323)))
            {
                widths = uriList;
                nameMap = activeId;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43352)))
            {
                widths = categoryCollection;
                nameMap = uriMap;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43395)))
            {
                widths = handlerHandle;
                nameMap = outputMap;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43430)))
            {
                widths = lockHandle;
                nameMap = managerPosition;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43445)))
            {
                widths = activeOptions;
                nameMap = windowHandle;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43470)))
            {
                widths = previousOutput;
                nameMap = namesCache;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43509)))
            {
                widths = cancelHandle;
                nameMap = dataEnabled;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43540)))
            {
                widths = keywordsInitialized;
                nameMap = lastNames;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43563)))
            {
                widths = nameCount;
                nameMap = handlerMap;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43584)))
            {
                widths = previousContainer;
                nameMap = uriHeader;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43617)))
            {
                widths = namesList;
                nameMap = currentData;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43065)))
            {
                widths = parentCaption;
                nameMap = lastMessage;
            }
            else if ((activeCancel == ProcessEditor.RebuildConfig(43078)))
            {
                widths = previousWrapper;
                nameMap = colorPosition;
            }
            // width is reset to 0 for every code, so a code whose name is null or unknown to
            // nameMap gets width 0 instead of the previous code's width.
            double width = 0;
            // A null result means the selected width field is null. In that case optionsHandle is
            // never read.
            if ((widths != null))
            {
                // The result holds three ints per code, 256 × 3 = 768. optionsHandle must have at
                // least 256 entries, or the loop throws.
                result = new int[768];
                for (int i = 0; (i < 256); i = (i + 1))
                {
                    width = 0;
                    // Each name is looked up in the dictionary chosen above. Its index then picks
                    // the width from the paired array, so both must come from the same branch.
                    string glyphName = optionsHandle[i];
                    if ((glyphName != null))
                    {
                        int glyphIndex = 0;
                        if (nameMap.TryGetValue(glyphName, out glyphIndex))
                        {
                            width = widths[glyphIndex];
                        }
                    }
                    // Each triple is (i, i, width) at offsets 3i, 3i+1 and 3i+2. For example, if
                    // optionsHandle[65] maps to index 5 and widths[5] is 600, then result[195],
                    // result[196] and result[197] become 65, 65 and 600.
                    result[(3 * i)] = i;
                    result[(3 * i + 1)] = i;
                    // The width goes through a double and is truncated back to int. Since it comes
                    // from an int array, the value is unchanged.
                    result[(3 * i + 2)] = ((int)(width));
                }
            }
            return result;
        }
        
        /// <summary>
        /// Tells whether a name, after cleaning, appears anywhere in any row of lastWindow. The
        /// cleaning matches DeployControl's, so a true result means DeployControl would find a row
        /// rather than fall back.
        /// </summary>
        internal static bool FreeAddin(string activeCancel)
        {
            // The first character is removed only when the name starts with this prefix.
            // FindDomain and OrderImage instead drop it unconditionally.
            if (activeCancel.StartsWith(ProcessEditor.RebuildConfig(1)))
            {
                activeCancel = activeCancel.Substring(1);
            }
            // Every occurrence of this substring is removed, not just the first, before searching.
            activeCancel = activeCancel.Replace(ProcessEditor.RebuildConfig(43642), "");
            // Rows are scanned in order and the method returns on the first hit. Array.IndexOf
            // matches whole entries only, so a partial name returns false.
            for (int i = 0; (i < lastWindow.Length); i = (i + 1))
            {
                if ((System.Array.IndexOf(lastWindow[i], activeCancel) != -1))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Normalizes a name to the first entry of the lastWindow row that contains it. This lets
        /// several aliases in one row resolve to a single canonical name, which FindDomain and
        /// OrderImage then compare against their fourteen branches.
        /// </summary>
        internal static string DeployControl(string activeCancel)
        {
            string fontName = activeCancel;
            // The substring is removed before the search, so it never takes part in matching. The
            // input is not trimmed or case-folded otherwise.
            activeCancel = activeCancel.Replace(ProcessEditor.RebuildConfig(43642), "");
            bool found = false;
            for (int i = 0; (i < lastWindow.Length); i = (i + 1))
            {
                if ((System.Array.IndexOf(lastWindow[i], activeCancel) != -1))
                {
                    // The first row containing the name wins, so if a name appears in two rows,
                    // the earlier row decides the result.
                    fontName = lastWindow[i][0];
                    found = true;
                    break;
                }
            }
            // Without a match, the method returns the name tested in the first selection branch.
            // Unknown input therefore never leaves the callers without a table.
            if ((found != true))
            {
                fontName = ProcessEditor.RebuildConfig(43304);
            }
            return fontName;
        }
    }
}
