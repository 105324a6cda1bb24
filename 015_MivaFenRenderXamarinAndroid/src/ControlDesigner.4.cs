/*
 * Builds and queries per-name lookup tables for one object in this class hierarchy. FreeTeltanex
 * reduces an incoming name to a canonical form with FormatMenu and uses it to select a pair of
 * parallel structures, a string-to-index dictionary (fontEnabled) and an array of byte arrays
 * (userDataInitialized); it also replaces the one-record encoding table. FindView later resolves a
 * character code through propStoreHandle to a name, then through that pair to a byte array, so
 * FreeTeltanex must run first. FindMenuItem repeats the same canonicalisation statically to build
 * a width table, and SortEditor fills currentSession, one of the dictionaries either selection can
 * return.
 */
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ControlDesigner : BitmapHelper
    {
        /// <summary>
        /// Rebuilds currentSession, mapping each key to a position from 0 to 222 in the arrays it
        /// is paired with: addressInstance in FreeTeltanex and idList in FindMenuItem. Those arrays
        /// need at least 223 entries, or a lookup that finds a high index will fail.
        /// </summary>
        private static void SortEditor()
        {
            // A fresh instance is assigned. A field that already took the old reference, such as
            // fontEnabled after an earlier FreeTeltanex call, keeps pointing at the old dictionary
            // until FreeTeltanex runs again.
            currentSession = new System.Collections.Generic.Dictionary<string, int>();
            // The indexer is used rather than Add, so a repeated key does not throw; the later
            // assignment replaces the earlier value.
            currentSession[GroupTable.IncreaseToolbox(4041)] = 0;
            currentSession[GroupTable.IncreaseToolbox(4052)] = 1;
            currentSession[GroupTable.IncreaseToolbox(4065)] = 2;
            currentSession[GroupTable.IncreaseToolbox(4082)] = 3;
            currentSession[GroupTable.IncreaseToolbox(4103)] = 4;
            currentSession[GroupTable.IncreaseToolbox(4116)] = 5;
            currentSession[GroupTable.IncreaseToolbox(4131)] = 6;
            currentSession[GroupTable.IncreaseToolbox(4926)] = 7;
            currentSession[GroupTable.IncreaseToolbox(4171)] = 8;
            currentSession[GroupTable.IncreaseToolbox(4190)] = 9;
            currentSession[GroupTable.IncreaseToolbox(4211)] = 10;
            currentSession[GroupTable.IncreaseToolbox(4228)] = 11;
            currentSession[GroupTable.IncreaseToolbox(4237)] = 12;
            currentSession[GroupTable.IncreaseToolbox(4248)] = 13;
            currentSession[GroupTable.IncreaseToolbox(4261)] = 14;
            currentSession[GroupTable.IncreaseToolbox(4274)] = 15;
            currentSession[GroupTable.IncreaseToolbox(4285)] = 16;
            currentSession[GroupTable.IncreaseToolbox(4294)] = 17;
            currentSession[GroupTable.IncreaseToolbox(4301)] = 18;
            currentSession[GroupTable.IncreaseToolbox(4308)] = 19;
            currentSession[GroupTable.IncreaseToolbox(4319)] = 20;
            currentSession[GroupTable.IncreaseToolbox(4328)] = 21;
            currentSession[GroupTable.IncreaseToolbox(4337)] = 22;
            currentSession[GroupTable.IncreaseToolbox(4344)] = 23;
            currentSession[GroupTable.IncreaseToolbox(4355)] = 24;
            currentSession[GroupTable.IncreaseToolbox(4366)] = 25;
            currentSession[GroupTable.IncreaseToolbox(4375)] = 26;
            currentSession[GroupTable.IncreaseToolbox(4386)] = 27;
            currentSession[GroupTable.IncreaseToolbox(4405)] = 28;
            currentSession[GroupTable.IncreaseToolbox(4414)] = 29;
            currentSession[GroupTable.IncreaseToolbox(4425)] = 30;
            currentSession[GroupTable.IncreaseToolbox(4440)] = 31;
            currentSession[GroupTable.IncreaseToolbox(4457)] = 32;
            currentSession[GroupTable.IncreaseToolbox(4462)] = 33;
            currentSession[GroupTable.IncreaseToolbox(4465)] = 34;
            currentSession[GroupTable.IncreaseToolbox(4468)] = 35;
            currentSession[GroupTable.IncreaseToolbox(4471)] = 36;
            currentSession[GroupTable.IncreaseToolbox(4474)] = 37;
            currentSession[GroupTable.IncreaseToolbox(4477)] = 38;
            currentSession[GroupTable.IncreaseToolbox(4480)] = 39;
            currentSession[GroupTable.IncreaseToolbox(166)] = 40;
            currentSession[GroupTable.IncreaseToolbox(4483)] = 41;
            currentSession[GroupTable.IncreaseToolbox(4486)] = 42;
            currentSession[GroupTable.IncreaseToolbox(4489)] = 43;
            currentSession[GroupTable.IncreaseToolbox(4492)] = 44;
            currentSession[GroupTable.IncreaseToolbox(4495)] = 45;
            currentSession[GroupTable.IncreaseToolbox(4498)] = 46;
            currentSession[GroupTable.IncreaseToolbox(4501)] = 47;
            currentSession[GroupTable.IncreaseToolbox(4504)] = 48;
            currentSession[GroupTable.IncreaseToolbox(4507)] = 49;
            currentSession[GroupTable.IncreaseToolbox(4510)] = 50;
            currentSession[GroupTable.IncreaseToolbox(4513)] = 51;
            currentSession[GroupTable.IncreaseToolbox(4516)] = 52;
            currentSession[GroupTable.IncreaseToolbox(4519)] = 53;
            currentSession[GroupTable.IncreaseToolbox(163)] = 54;
            currentSession[GroupTable.IncreaseToolbox(4522)] = 55;
            currentSession[GroupTable.IncreaseToolbox(4525)] = 56;
            currentSession[GroupTable.IncreaseToolbox(4528)] = 57;
            currentSession[GroupTable.IncreaseToolbox(4531)] = 58;
            currentSession[GroupTable.IncreaseToolbox(4534)] = 59;
            currentSession[GroupTable.IncreaseToolbox(4557)] = 60;
            currentSession[GroupTable.IncreaseToolbox(4576)] = 61;
            currentSession[GroupTable.IncreaseToolbox(4601)] = 62;
            currentSession[GroupTable.IncreaseToolbox(4624)] = 63;
            currentSession[GroupTable.IncreaseToolbox(5348)] = 64;
            currentSession[GroupTable.IncreaseToolbox(4664)] = 65;
            currentSession[GroupTable.IncreaseToolbox(4667)] = 66;
            currentSession[GroupTable.IncreaseToolbox(4670)] = 67;
            currentSession[GroupTable.IncreaseToolbox(4673)] = 68;
            currentSession[GroupTable.IncreaseToolbox(4676)] = 69;
            currentSession[GroupTable.IncreaseToolbox(4679)] = 70;
            currentSession[GroupTable.IncreaseToolbox(4682)] = 71;
            currentSession[GroupTable.IncreaseToolbox(4685)] = 72;
            currentSession[GroupTable.IncreaseToolbox(4688)] = 73;
            currentSession[GroupTable.IncreaseToolbox(4691)] = 74;
            currentSession[GroupTable.IncreaseToolbox(4694)] = 75;
            currentSession[GroupTable.IncreaseToolbox(4697)] = 76;
            currentSession[GroupTable.IncreaseToolbox(4700)] = 77;
            currentSession[GroupTable.IncreaseToolbox(4703)] = 78;
            currentSession[GroupTable.IncreaseToolbox(4706)] = 79;
            currentSession[GroupTable.IncreaseToolbox(4709)] = 80;
            currentSession[GroupTable.IncreaseToolbox(4712)] = 81;
            currentSession[GroupTable.IncreaseToolbox(4715)] = 82;
            currentSession[GroupTable.IncreaseToolbox(4718)] = 83;
            currentSession[GroupTable.IncreaseToolbox(4721)] = 84;
            currentSession[GroupTable.IncreaseToolbox(4724)] = 85;
            currentSession[GroupTable.IncreaseToolbox(4727)] = 86;
            currentSession[GroupTable.IncreaseToolbox(4730)] = 87;
            currentSession[GroupTable.IncreaseToolbox(4733)] = 88;
            currentSession[GroupTable.IncreaseToolbox(4736)] = 89;
            currentSession[GroupTable.IncreaseToolbox(4739)] = 90;
            currentSession[GroupTable.IncreaseToolbox(4742)] = 91;
            currentSession[GroupTable.IncreaseToolbox(4761)] = 92;
            currentSession[GroupTable.IncreaseToolbox(4768)] = 93;
            currentSession[GroupTable.IncreaseToolbox(4789)] = 94;
            // The key from 5160 is assigned again on later lines, so if the lookup returns the
            // same string each time, that key finally resolves to 125, the last value written to
            // it.
            currentSession[GroupTable.IncreaseToolbox(5160)] = 95;
            currentSession[GroupTable.IncreaseToolbox(11149)] = 96;
            currentSession[GroupTable.IncreaseToolbox(5160)] = 97;
            currentSession[GroupTable.IncreaseToolbox(5173)] = 98;
            currentSession[GroupTable.IncreaseToolbox(4881)] = 99;
            currentSession[GroupTable.IncreaseToolbox(5202)] = 100;
            currentSession[GroupTable.IncreaseToolbox(5283)] = 101;
            currentSession[GroupTable.IncreaseToolbox(5080)] = 102;
            currentSession[GroupTable.IncreaseToolbox(5093)] = 103;
            currentSession[GroupTable.IncreaseToolbox(5370)] = 104;
            currentSession[GroupTable.IncreaseToolbox(5300)] = 105;
            currentSession[GroupTable.IncreaseToolbox(6394)] = 106;
            currentSession[GroupTable.IncreaseToolbox(5001)] = 107;
            currentSession[GroupTable.IncreaseToolbox(5602)] = 108;
            currentSession[GroupTable.IncreaseToolbox(5160)] = 109;
            currentSession[GroupTable.IncreaseToolbox(6507)] = 110;
            currentSession[GroupTable.IncreaseToolbox(5160)] = 111;
            currentSession[GroupTable.IncreaseToolbox(5160)] = 112;
            currentSession[GroupTable.IncreaseToolbox(4645)] = 113;
            currentSession[GroupTable.IncreaseToolbox(4150)] = 114;
            currentSession[GroupTable.IncreaseToolbox(4949)] = 115;
            currentSession[GroupTable.IncreaseToolbox(5227)] = 116;
            currentSession[GroupTable.IncreaseToolbox(5160)] = 117;
            currentSession[GroupTable.IncreaseToolbox(5067)] = 118;
            currentSession[GroupTable.IncreaseToolbox(5535)] = 119;
            currentSession[GroupTable.IncreaseToolbox(5391)] = 120;
            currentSession[GroupTable.IncreaseToolbox(5755)] = 121;
            currentSession[GroupTable.IncreaseToolbox(6859)] = 122;
            currentSession[GroupTable.IncreaseToolbox(5028)] = 123;
            currentSession[GroupTable.IncreaseToolbox(5680)] = 124;
            currentSession[GroupTable.IncreaseToolbox(5160)] = 125;
            currentSession[GroupTable.IncreaseToolbox(6972)] = 126;
            currentSession[GroupTable.IncreaseToolbox(6488)] = 127;
            currentSession[GroupTable.IncreaseToolbox(4810)] = 128;
            currentSession[GroupTable.IncreaseToolbox(4831)] = 129;
            currentSession[GroupTable.IncreaseToolbox(4840)] = 130;
            currentSession[GroupTable.IncreaseToolbox(4909)] = 131;
            currentSession[GroupTable.IncreaseToolbox(4874)] = 132;
            currentSession[GroupTable.IncreaseToolbox(5860)] = 133;
            currentSession[GroupTable.IncreaseToolbox(4894)] = 134;
            currentSession[GroupTable.IncreaseToolbox(5445)] = 135;
            currentSession[GroupTable.IncreaseToolbox(6036)] = 136;
            currentSession[GroupTable.IncreaseToolbox(5553)] = 137;
            currentSession[GroupTable.IncreaseToolbox(4974)] = 138;
            currentSession[GroupTable.IncreaseToolbox(5729)] = 139;
            // The key from 4248 was already set to 13 above; this later write leaves it at 140.
            currentSession[GroupTable.IncreaseToolbox(4248)] = 140;
            currentSession[GroupTable.IncreaseToolbox(5953)] = 141;
            currentSession[GroupTable.IncreaseToolbox(5402)] = 142;
            currentSession[GroupTable.IncreaseToolbox(5879)] = 143;
            currentSession[GroupTable.IncreaseToolbox(5796)] = 144;
            currentSession[GroupTable.IncreaseToolbox(5930)] = 145;
            currentSession[GroupTable.IncreaseToolbox(6009)] = 146;
            currentSession[GroupTable.IncreaseToolbox(5359)] = 147;
            currentSession[GroupTable.IncreaseToolbox(5750)] = 148;
            currentSession[GroupTable.IncreaseToolbox(5141)] = 149;
            currentSession[GroupTable.IncreaseToolbox(5112)] = 150;
            currentSession[GroupTable.IncreaseToolbox(5471)] = 151;
            currentSession[GroupTable.IncreaseToolbox(5706)] = 152;
            currentSession[GroupTable.IncreaseToolbox(5607)] = 153;
            currentSession[GroupTable.IncreaseToolbox(5254)] = 154;
            currentSession[GroupTable.IncreaseToolbox(5826)] = 155;
            currentSession[GroupTable.IncreaseToolbox(5781)] = 156;
            currentSession[GroupTable.IncreaseToolbox(5903)] = 157;
            currentSession[GroupTable.IncreaseToolbox(5323)] = 158;
            currentSession[GroupTable.IncreaseToolbox(6110)] = 159;
            currentSession[GroupTable.IncreaseToolbox(6055)] = 160;
            currentSession[GroupTable.IncreaseToolbox(6068)] = 161;
            currentSession[GroupTable.IncreaseToolbox(6134)] = 162;
            currentSession[GroupTable.IncreaseToolbox(6091)] = 163;
            currentSession[GroupTable.IncreaseToolbox(6123)] = 164;
            currentSession[GroupTable.IncreaseToolbox(5548)] = 165;
            currentSession[GroupTable.IncreaseToolbox(6147)] = 166;
            currentSession[GroupTable.IncreaseToolbox(6219)] = 167;
            currentSession[GroupTable.IncreaseToolbox(6164)] = 168;
            currentSession[GroupTable.IncreaseToolbox(6177)] = 169;
            currentSession[GroupTable.IncreaseToolbox(6200)] = 170;
            currentSession[GroupTable.IncreaseToolbox(6287)] = 171;
            currentSession[GroupTable.IncreaseToolbox(6232)] = 172;
            currentSession[GroupTable.IncreaseToolbox(6245)] = 173;
            currentSession[GroupTable.IncreaseToolbox(6268)] = 174;
            currentSession[GroupTable.IncreaseToolbox(5774)] = 175;
            currentSession[GroupTable.IncreaseToolbox(6300)] = 176;
            currentSession[GroupTable.IncreaseToolbox(6368)] = 177;
            currentSession[GroupTable.IncreaseToolbox(6313)] = 178;
            currentSession[GroupTable.IncreaseToolbox(6326)] = 179;
            currentSession[GroupTable.IncreaseToolbox(6381)] = 180;
            currentSession[GroupTable.IncreaseToolbox(6349)] = 181;
            currentSession[GroupTable.IncreaseToolbox(5992)] = 182;
            currentSession[GroupTable.IncreaseToolbox(5589)] = 183;
            currentSession[GroupTable.IncreaseToolbox(6462)] = 184;
            currentSession[GroupTable.IncreaseToolbox(6407)] = 185;
            currentSession[GroupTable.IncreaseToolbox(6420)] = 186;
            currentSession[GroupTable.IncreaseToolbox(6443)] = 187;
            currentSession[GroupTable.IncreaseToolbox(6475)] = 188;
            currentSession[GroupTable.IncreaseToolbox(5815)] = 189;
            currentSession[GroupTable.IncreaseToolbox(5685)] = 190;
            currentSession[GroupTable.IncreaseToolbox(6575)] = 191;
            currentSession[GroupTable.IncreaseToolbox(6520)] = 192;
            currentSession[GroupTable.IncreaseToolbox(6533)] = 193;
            currentSession[GroupTable.IncreaseToolbox(6599)] = 194;
            currentSession[GroupTable.IncreaseToolbox(6556)] = 195;
            currentSession[GroupTable.IncreaseToolbox(6588)] = 196;
            currentSession[GroupTable.IncreaseToolbox(5632)] = 197;
            currentSession[GroupTable.IncreaseToolbox(6612)] = 198;
            currentSession[GroupTable.IncreaseToolbox(6684)] = 199;
            currentSession[GroupTable.IncreaseToolbox(6629)] = 200;
            currentSession[GroupTable.IncreaseToolbox(6642)] = 201;
            currentSession[GroupTable.IncreaseToolbox(6665)] = 202;
            currentSession[GroupTable.IncreaseToolbox(6752)] = 203;
            currentSession[GroupTable.IncreaseToolbox(6697)] = 204;
            currentSession[GroupTable.IncreaseToolbox(6710)] = 205;
            currentSession[GroupTable.IncreaseToolbox(6733)] = 206;
            currentSession[GroupTable.IncreaseToolbox(5985)] = 207;
            currentSession[GroupTable.IncreaseToolbox(6765)] = 208;
            currentSession[GroupTable.IncreaseToolbox(6833)] = 209;
            currentSession[GroupTable.IncreaseToolbox(6778)] = 210;
            currentSession[GroupTable.IncreaseToolbox(6791)] = 211;
            currentSession[GroupTable.IncreaseToolbox(6846)] = 212;
            currentSession[GroupTable.IncreaseToolbox(6814)] = 213;
            currentSession[GroupTable.IncreaseToolbox(5847)] = 214;
            currentSession[GroupTable.IncreaseToolbox(5667)] = 215;
            currentSession[GroupTable.IncreaseToolbox(6927)] = 216;
            currentSession[GroupTable.IncreaseToolbox(6872)] = 217;
            currentSession[GroupTable.IncreaseToolbox(6885)] = 218;
            currentSession[GroupTable.IncreaseToolbox(6908)] = 219;
            currentSession[GroupTable.IncreaseToolbox(6940)] = 220;
            currentSession[GroupTable.IncreaseToolbox(5892)] = 221;
            currentSession[GroupTable.IncreaseToolbox(6953)] = 222;
        }

        /// <summary>
        /// Returns the encoding table built by FreeTeltanex. It stays null until that method has
        /// run.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] CheckNetwork
        {
            get
            {
                // This is the array reference itself, so a caller that changes its element changes
                // the table this object holds.
                return keywordsHandle;
            }
        }

        /// <summary>
        /// Selects which dictionary and data array FindView will use, based on the name passed in,
        /// and then resets the bounding box and the encoding table. A null or empty name throws at
        /// the Substring call before any state changes.
        /// </summary>
        internal void FreeTeltanex(string uriList)
        {
            // The first character is dropped unconditionally, then FormatMenu maps the rest to the
            // first entry of its matching group or to the default name.
            uriList = FormatMenu(uriList.Substring(1));
            // Each case compares against a fixed key and assigns a matching pair; the pair must
            // stay parallel, since indices from the dictionary address the byte array. If the
            // canonical name matches no case, both fields keep whatever the previous call left in
            // them.
            if (uriList == GroupTable.IncreaseToolbox(15475))
            {
                fontEnabled = firstOptions;
                userDataInitialized = lineList;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15494))
            {
                fontEnabled = nextWrapper;
                userDataInitialized = keywordsDisposed;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15523))
            {
                fontEnabled = colorInstance;
                userDataInitialized = firstUrl;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15566))
            {
                fontEnabled = currentOutput;
                userDataInitialized = lockAvailable;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15601))
            {
                fontEnabled = filterToken;
                userDataInitialized = cancelToken;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15616))
            {
                fontEnabled = rootUri;
                userDataInitialized = idHeader;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15641))
            {
                fontEnabled = containerCache;
                userDataInitialized = nodeToken;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15680))
            {
                fontEnabled = currentSession;
                userDataInitialized = addressInstance;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15711))
            {
                fontEnabled = urlInitialized;
                userDataInitialized = syncObjectCount;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15734))
            {
                fontEnabled = managerToken;
                userDataInitialized = wrapperCache;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15755))
            {
                fontEnabled = nextHandler;
                userDataInitialized = lineToken;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15788))
            {
                fontEnabled = childWrapper;
                userDataInitialized = reasonToken;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15236))
            {
                fontEnabled = currentColor;
                userDataInitialized = wrapperInitialized;
                // Only the last two cases set FormatBookmark and AddComponent. Every other case
                // leaves these two fields at their values from an earlier call.
                FormatBookmark = 4;
                AddComponent = GroupTable.IncreaseToolbox(15236);
            }
            else if (uriList == GroupTable.IncreaseToolbox(15249))
            {
                fontEnabled = handlerCount;
                userDataInitialized = colorAvailable;
                FormatBookmark = 4;
                AddComponent = GroupTable.IncreaseToolbox(15249);
            }
            // This and the steps below run for every name, matched or not, so the box and the
            // encoding table are always replaced.
            versionList = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            // Callers reading CheckNetwork get a single-element array built anew on each call, not
            // the array from a previous call.
            keywordsHandle = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable record = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            record.PlatformID = (ushort)3;
            record.EncodingID = (ushort)1;
            // The encoding value is set by numeric cast, so it holds whatever enum member has the
            // underlying value 2.
            record.Encoding = (MivaFen.Core.Encodings.PdfFontEncoding)2;
            keywordsHandle[0] = record;
            // generatorSet and keywordsHandle[0] hold the same record object, so a change made
            // through one is seen through the other.
            generatorSet = record;
        }

        /// <summary>
        /// Remaps five specific codes to single-byte replacements and returns every other code
        /// unchanged. For example, 8217 becomes 146, while 65 comes back as 65.
        /// </summary>
        internal override int FreeSolution(int uriList)
        {
            switch (uriList)
            {
                case 8211:
                    uriList = 150;
                    break;
                case 8216:
                    uriList = 145;
                    break;
                case 8217:
                    uriList = 146;
                    break;
                case 8220:
                    uriList = 147;
                    break;
                case 8221:
                    uriList = 148;
                    break;
            }
            return uriList;
        }

        /// <summary>
        /// Creates a new ContextService for this object on each call and lets it produce the glyph
        /// definition for the given code; no service instance is kept between calls.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition ExtractPartition(int uriList)
        {
            ContextService service = new ContextService(this);
            MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = service.IncreaseToolbox(uriList);
            return glyph;
        }

        /// <summary>
        /// Resolves a code to a byte array in two steps: code to name through propStoreHandle, then
        /// name to index through fontEnabled, which selects an entry of userDataInitialized. Both
        /// fields must have been set by FreeTeltanex.
        /// </summary>
        internal byte[] FindView(int uriList)
        {
            byte[] result = null;
            // Codes of 256 and above return null. A negative code is not checked here and goes
            // straight to the indexer.
            if (uriList < 256)
            {
                string name = null;
                name = propStoreHandle[uriList];
                // A code with no name gives null, and so does a name that the selected dictionary
                // does not contain.
                if (name != null)
                {
                    int index = 0;
                    if (fontEnabled.TryGetValue(name, out index))
                    {
                        result = userDataInitialized[index];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Linear search for the first position in propStoreHandle whose entry equals the given
        /// name by string equality. A name that is absent also yields 0, the same result as a name
        /// found at position 0.
        /// </summary>
        internal override int DeleteGroup(string uriList)
        {
            int result = 0;
            for (int i = 0; i < propStoreHandle.Length; i++)
            {
                if (propStoreHandle[i] == uriList)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a table of 256 triples for codes 0 to 255, each holding the code twice followed
        /// by its width. previousUserData supplies the name for each code and needs at least 256
        /// entries.
        /// </summary>
        internal static int[] FindMenuItem(string uriList, string[] previousUserData)
        {
            // These defaults match the first case, so an unmatched canonical name uses
            // linePosition and firstOptions rather than keeping an earlier selection as
            // FreeTeltanex does.
            int[] widths = linePosition;
            int[] result = null;
            // Each case pairs a width array with a dictionary whose values index into it; the
            // pairs mirror the dictionary choices in FreeTeltanex case by case.
            System.Collections.Generic.Dictionary<string, int> indices = firstOptions;
            // Same name normalisation as FreeTeltanex: the first character is dropped, then the
            // name is reduced to its canonical form. An empty name throws here.
            uriList = FormatMenu(uriList.Substring(1));
            if (uriList == GroupTable.IncreaseToolbox(15475))
            {
                widths = linePosition;
                indices = firstOptions;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15494))
            {
                widths = nextName;
                indices = nextWrapper;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15523))
            {
                widths = nextVariable;
                indices = colorInstance;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15566))
            {
                widths = currentCategory;
                indices = currentOutput;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15601))
            {
                widths = pathSet;
                indices = filterToken;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15616))
            {
                widths = captionLength;
                indices = rootUri;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15641))
            {
                widths = userDataAvailable;
                indices = containerCache;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15680))
            {
                widths = idList;
                indices = currentSession;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15711))
            {
                widths = lastOutput;
                indices = urlInitialized;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15734))
            {
                widths = childQuery;
                indices = managerToken;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15755))
            {
                widths = rootValues;
                indices = nextHandler;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15788))
            {
                widths = managerAvailable;
                indices = childWrapper;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15236))
            {
                widths = childReason;
                indices = currentColor;
            }
            else if (uriList == GroupTable.IncreaseToolbox(15249))
            {
                widths = parentNames;
                indices = handlerCount;
            }
            // A width stays 0 when the code has no name or its name is not in the dictionary.
            double width = 0;
            // If the chosen width array is null, no table is built and the method returns null.
            if (widths != null)
            {
                // Each of the 256 codes takes three slots, which gives 768 entries.
                result = new int[768];
                for (int code = 0; code < 256; code++)
                {
                    width = 0;
                    string name = previousUserData[code];
                    if (name != null)
                    {
                        int index = 0;
                        if (indices.TryGetValue(name, out index))
                        {
                            width = widths[index];
                        }
                    }
                    // For code 65, slots 195 and 196 both hold 65 and slot 197 holds its width; a
                    // single-code range is written for every code.
                    result[3 * code] = code;
                    result[3 * code + 1] = code;
                    // The width array holds ints, so the double round-trip through width changes
                    // no value.
                    result[3 * code + 2] = (int)width;
                }
            }
            return result;

        }

        /// <summary>
        /// Reports whether the name, after cleanup, appears in any group of urlInstance. Unlike
        /// FreeTeltanex, it strips the leading prefix only when it is present, and it returns no
        /// canonical form.
        /// </summary>
        internal static bool RegisterVector(string uriList)
        {
            if (uriList.StartsWith(GroupTable.IncreaseToolbox(1)))
            {
                uriList = uriList.Substring(1);
            }
            // Replace removes every occurrence of this substring, not just the first.
            uriList = uriList.Replace(GroupTable.IncreaseToolbox(3883), "");
            for (int i = 0; i < urlInstance.Length; i++)
            {
                // Matching is exact and case-sensitive through Array.IndexOf, and it may hit any
                // member of a group, not just the first.
                if (System.Array.IndexOf<string>(urlInstance[i], uriList) != -1)
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Maps a name to the first entry of the urlInstance group that contains it after the same
        /// substring removal as RegisterVector. The result is always either such a first entry or
        /// the default name, and that default is the key of the first case in FreeTeltanex and
        /// FindMenuItem.
        /// </summary>
        internal static string FormatMenu(string uriList)
        {
            string result = uriList;
            uriList = uriList.Replace(GroupTable.IncreaseToolbox(3883), "");
            bool found = false;
            for (int i = 0; i < urlInstance.Length; i++)
            {
                // Groups are searched in order and the first match wins, so a name listed in two
                // groups takes the earlier group's canonical form.
                if (System.Array.IndexOf<string>(urlInstance[i], uriList) != -1)
                {
                    result = urlInstance[i][0];
                    found = true;
                    break;
                }
            }
            // An unknown name falls back to the default instead of being returned as given.
            if (!found)
            {
                result = GroupTable.IncreaseToolbox(15475);
            }
            return result;
        }
    }
}
