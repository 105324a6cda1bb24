/*
 * Resolves a font name to a canonical key and uses that key to select glyph tables for the
 * renderer. ChangePath matches the name against the alias rows in childWrapper. NavigatePane uses
 * the resulting key to choose, for this instance, a glyph-name-to-index dictionary (versionHandle)
 * and a parallel glyph data store (lastPropStore). ViewContext uses the same key statically to
 * build a 256-entry width table. ProcessDeployment reads the dictionary and store that
 * NavigatePane selected, so NavigatePane has to run first. ShowSymbol fills one of the name
 * dictionaries, and ChangeAddin maps a few Unicode punctuation code points to single-byte codes.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Encodings;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    internal partial class NetworkQueue : DirectorySite
    {
        #region Methods

        /// <summary>
        /// Builds the static glyph-name-to-index dictionary held in versionPosition. NavigatePane
        /// and ViewContext select this dictionary when the resolved key is the one produced by
        /// SplitClient(41830). The index stored for each name is a position in the parallel arrays
        /// paired with it: queryID in NavigatePane and previousVariable in ViewContext.
        /// </summary>
        private static void ShowSymbol()
        {
            // A fresh dictionary replaces any earlier one, so calling ShowSymbol again rebuilds
            // the table rather than adding to it.
            versionPosition = new Dictionary<string, int>();
            // Entries are written through the indexer rather than Add. If a key is written twice,
            // no exception is thrown; the last write wins and keeps the later index. The indices
            // run from 0 through 222 in the order written.
            versionPosition[TeltanexLayout.SplitClient(30031)] = 0;
            versionPosition[TeltanexLayout.SplitClient(30042)] = 1;
            versionPosition[TeltanexLayout.SplitClient(30055)] = 2;
            versionPosition[TeltanexLayout.SplitClient(30072)] = 3;
            versionPosition[TeltanexLayout.SplitClient(30093)] = 4;
            versionPosition[TeltanexLayout.SplitClient(30106)] = 5;
            versionPosition[TeltanexLayout.SplitClient(30121)] = 6;
            versionPosition[TeltanexLayout.SplitClient(30895)] = 7;
            versionPosition[TeltanexLayout.SplitClient(30161)] = 8;
            versionPosition[TeltanexLayout.SplitClient(30180)] = 9;
            versionPosition[TeltanexLayout.SplitClient(30201)] = 10;
            versionPosition[TeltanexLayout.SplitClient(30218)] = 11;
            versionPosition[TeltanexLayout.SplitClient(30227)] = 12;
            versionPosition[TeltanexLayout.SplitClient(30238)] = 13;
            versionPosition[TeltanexLayout.SplitClient(30251)] = 14;
            versionPosition[TeltanexLayout.SplitClient(30264)] = 15;
            versionPosition[TeltanexLayout.SplitClient(30275)] = 16;
            versionPosition[TeltanexLayout.SplitClient(30284)] = 17;
            versionPosition[TeltanexLayout.SplitClient(30291)] = 18;
            versionPosition[TeltanexLayout.SplitClient(30298)] = 19;
            versionPosition[TeltanexLayout.SplitClient(30309)] = 20;
            versionPosition[TeltanexLayout.SplitClient(30318)] = 21;
            versionPosition[TeltanexLayout.SplitClient(30327)] = 22;
            versionPosition[TeltanexLayout.SplitClient(30334)] = 23;
            versionPosition[TeltanexLayout.SplitClient(30345)] = 24;
            versionPosition[TeltanexLayout.SplitClient(30356)] = 25;
            versionPosition[TeltanexLayout.SplitClient(30365)] = 26;
            versionPosition[TeltanexLayout.SplitClient(30376)] = 27;
            versionPosition[TeltanexLayout.SplitClient(30395)] = 28;
            versionPosition[TeltanexLayout.SplitClient(30404)] = 29;
            versionPosition[TeltanexLayout.SplitClient(30415)] = 30;
            versionPosition[TeltanexLayout.SplitClient(30430)] = 31;
            versionPosition[TeltanexLayout.SplitClient(30447)] = 32;
            versionPosition[TeltanexLayout.SplitClient(30452)] = 33;
            versionPosition[TeltanexLayout.SplitClient(30455)] = 34;
            versionPosition[TeltanexLayout.SplitClient(30458)] = 35;
            versionPosition[TeltanexLayout.SplitClient(30461)] = 36;
            versionPosition[TeltanexLayout.SplitClient(30464)] = 37;
            versionPosition[TeltanexLayout.SplitClient(30467)] = 38;
            versionPosition[TeltanexLayout.SplitClient(30470)] = 39;
            versionPosition[TeltanexLayout.SplitClient(30473)] = 40;
            versionPosition[TeltanexLayout.SplitClient(30476)] = 41;
            versionPosition[TeltanexLayout.SplitClient(30479)] = 42;
            versionPosition[TeltanexLayout.SplitClient(30482)] = 43;
            versionPosition[TeltanexLayout.SplitClient(30485)] = 44;
            versionPosition[TeltanexLayout.SplitClient(30488)] = 45;
            versionPosition[TeltanexLayout.SplitClient(30491)] = 46;
            versionPosition[TeltanexLayout.SplitClient(30494)] = 47;
            versionPosition[TeltanexLayout.SplitClient(30497)] = 48;
            versionPosition[TeltanexLayout.SplitClient(30500)] = 49;
            versionPosition[TeltanexLayout.SplitClient(30503)] = 50;
            versionPosition[TeltanexLayout.SplitClient(30506)] = 51;
            versionPosition[TeltanexLayout.SplitClient(30509)] = 52;
            versionPosition[TeltanexLayout.SplitClient(30512)] = 53;
            versionPosition[TeltanexLayout.SplitClient(30515)] = 54;
            versionPosition[TeltanexLayout.SplitClient(30518)] = 55;
            versionPosition[TeltanexLayout.SplitClient(29961)] = 56;
            versionPosition[TeltanexLayout.SplitClient(30521)] = 57;
            versionPosition[TeltanexLayout.SplitClient(30524)] = 58;
            versionPosition[TeltanexLayout.SplitClient(30527)] = 59;
            versionPosition[TeltanexLayout.SplitClient(30550)] = 60;
            versionPosition[TeltanexLayout.SplitClient(30569)] = 61;
            versionPosition[TeltanexLayout.SplitClient(30594)] = 62;
            versionPosition[TeltanexLayout.SplitClient(30617)] = 63;
            versionPosition[TeltanexLayout.SplitClient(31317)] = 64;
            versionPosition[TeltanexLayout.SplitClient(30657)] = 65;
            versionPosition[TeltanexLayout.SplitClient(30660)] = 66;
            versionPosition[TeltanexLayout.SplitClient(29970)] = 67;
            versionPosition[TeltanexLayout.SplitClient(28759)] = 68;
            versionPosition[TeltanexLayout.SplitClient(30663)] = 69;
            versionPosition[TeltanexLayout.SplitClient(30666)] = 70;
            versionPosition[TeltanexLayout.SplitClient(29157)] = 71;
            versionPosition[TeltanexLayout.SplitClient(29979)] = 72;
            versionPosition[TeltanexLayout.SplitClient(30669)] = 73;
            versionPosition[TeltanexLayout.SplitClient(30672)] = 74;
            versionPosition[TeltanexLayout.SplitClient(30675)] = 75;
            versionPosition[TeltanexLayout.SplitClient(29967)] = 76;
            versionPosition[TeltanexLayout.SplitClient(29964)] = 77;
            versionPosition[TeltanexLayout.SplitClient(30678)] = 78;
            versionPosition[TeltanexLayout.SplitClient(30681)] = 79;
            versionPosition[TeltanexLayout.SplitClient(30684)] = 80;
            versionPosition[TeltanexLayout.SplitClient(30687)] = 81;
            versionPosition[TeltanexLayout.SplitClient(30690)] = 82;
            versionPosition[TeltanexLayout.SplitClient(30693)] = 83;
            versionPosition[TeltanexLayout.SplitClient(30696)] = 84;
            versionPosition[TeltanexLayout.SplitClient(30699)] = 85;
            versionPosition[TeltanexLayout.SplitClient(29973)] = 86;
            versionPosition[TeltanexLayout.SplitClient(30702)] = 87;
            versionPosition[TeltanexLayout.SplitClient(30705)] = 88;
            versionPosition[TeltanexLayout.SplitClient(29976)] = 89;
            versionPosition[TeltanexLayout.SplitClient(30708)] = 90;
            versionPosition[TeltanexLayout.SplitClient(30711)] = 91;
            versionPosition[TeltanexLayout.SplitClient(30730)] = 92;
            versionPosition[TeltanexLayout.SplitClient(30737)] = 93;
            versionPosition[TeltanexLayout.SplitClient(30758)] = 94;
            versionPosition[TeltanexLayout.SplitClient(31129)] = 95;
            versionPosition[TeltanexLayout.SplitClient(37103)] = 96;
            versionPosition[TeltanexLayout.SplitClient(31129)] = 97;
            versionPosition[TeltanexLayout.SplitClient(31142)] = 98;
            versionPosition[TeltanexLayout.SplitClient(30850)] = 99;
            versionPosition[TeltanexLayout.SplitClient(31171)] = 100;
            versionPosition[TeltanexLayout.SplitClient(31252)] = 101;
            versionPosition[TeltanexLayout.SplitClient(31049)] = 102;
            versionPosition[TeltanexLayout.SplitClient(31062)] = 103;
            versionPosition[TeltanexLayout.SplitClient(31339)] = 104;
            versionPosition[TeltanexLayout.SplitClient(31269)] = 105;
            versionPosition[TeltanexLayout.SplitClient(32363)] = 106;
            versionPosition[TeltanexLayout.SplitClient(30970)] = 107;
            versionPosition[TeltanexLayout.SplitClient(31571)] = 108;
            versionPosition[TeltanexLayout.SplitClient(31129)] = 109;
            versionPosition[TeltanexLayout.SplitClient(32476)] = 110;
            versionPosition[TeltanexLayout.SplitClient(31129)] = 111;
            versionPosition[TeltanexLayout.SplitClient(31129)] = 112;
            versionPosition[TeltanexLayout.SplitClient(30638)] = 113;
            versionPosition[TeltanexLayout.SplitClient(30140)] = 114;
            versionPosition[TeltanexLayout.SplitClient(30918)] = 115;
            versionPosition[TeltanexLayout.SplitClient(31196)] = 116;
            versionPosition[TeltanexLayout.SplitClient(31129)] = 117;
            versionPosition[TeltanexLayout.SplitClient(31036)] = 118;
            versionPosition[TeltanexLayout.SplitClient(31504)] = 119;
            versionPosition[TeltanexLayout.SplitClient(31360)] = 120;
            versionPosition[TeltanexLayout.SplitClient(31724)] = 121;
            versionPosition[TeltanexLayout.SplitClient(32828)] = 122;
            versionPosition[TeltanexLayout.SplitClient(30997)] = 123;
            versionPosition[TeltanexLayout.SplitClient(31649)] = 124;
            versionPosition[TeltanexLayout.SplitClient(31129)] = 125;
            versionPosition[TeltanexLayout.SplitClient(32941)] = 126;
            versionPosition[TeltanexLayout.SplitClient(32457)] = 127;
            versionPosition[TeltanexLayout.SplitClient(30779)] = 128;
            versionPosition[TeltanexLayout.SplitClient(30800)] = 129;
            versionPosition[TeltanexLayout.SplitClient(30809)] = 130;
            versionPosition[TeltanexLayout.SplitClient(30878)] = 131;
            versionPosition[TeltanexLayout.SplitClient(30843)] = 132;
            versionPosition[TeltanexLayout.SplitClient(31829)] = 133;
            versionPosition[TeltanexLayout.SplitClient(30863)] = 134;
            versionPosition[TeltanexLayout.SplitClient(31414)] = 135;
            versionPosition[TeltanexLayout.SplitClient(32005)] = 136;
            versionPosition[TeltanexLayout.SplitClient(31522)] = 137;
            versionPosition[TeltanexLayout.SplitClient(30943)] = 138;
            versionPosition[TeltanexLayout.SplitClient(31698)] = 139;
            versionPosition[TeltanexLayout.SplitClient(30238)] = 140;
            versionPosition[TeltanexLayout.SplitClient(31922)] = 141;
            versionPosition[TeltanexLayout.SplitClient(31371)] = 142;
            versionPosition[TeltanexLayout.SplitClient(31848)] = 143;
            versionPosition[TeltanexLayout.SplitClient(31765)] = 144;
            versionPosition[TeltanexLayout.SplitClient(31899)] = 145;
            versionPosition[TeltanexLayout.SplitClient(31978)] = 146;
            versionPosition[TeltanexLayout.SplitClient(31328)] = 147;
            versionPosition[TeltanexLayout.SplitClient(31719)] = 148;
            versionPosition[TeltanexLayout.SplitClient(31110)] = 149;
            versionPosition[TeltanexLayout.SplitClient(31081)] = 150;
            versionPosition[TeltanexLayout.SplitClient(31440)] = 151;
            versionPosition[TeltanexLayout.SplitClient(31675)] = 152;
            versionPosition[TeltanexLayout.SplitClient(31576)] = 153;
            versionPosition[TeltanexLayout.SplitClient(31223)] = 154;
            versionPosition[TeltanexLayout.SplitClient(31795)] = 155;
            versionPosition[TeltanexLayout.SplitClient(31750)] = 156;
            versionPosition[TeltanexLayout.SplitClient(31872)] = 157;
            versionPosition[TeltanexLayout.SplitClient(31292)] = 158;
            versionPosition[TeltanexLayout.SplitClient(32079)] = 159;
            versionPosition[TeltanexLayout.SplitClient(32024)] = 160;
            versionPosition[TeltanexLayout.SplitClient(32037)] = 161;
            versionPosition[TeltanexLayout.SplitClient(32103)] = 162;
            versionPosition[TeltanexLayout.SplitClient(32060)] = 163;
            versionPosition[TeltanexLayout.SplitClient(32092)] = 164;
            versionPosition[TeltanexLayout.SplitClient(31517)] = 165;
            versionPosition[TeltanexLayout.SplitClient(32116)] = 166;
            versionPosition[TeltanexLayout.SplitClient(32188)] = 167;
            versionPosition[TeltanexLayout.SplitClient(32133)] = 168;
            versionPosition[TeltanexLayout.SplitClient(32146)] = 169;
            versionPosition[TeltanexLayout.SplitClient(32169)] = 170;
            versionPosition[TeltanexLayout.SplitClient(32256)] = 171;
            versionPosition[TeltanexLayout.SplitClient(32201)] = 172;
            versionPosition[TeltanexLayout.SplitClient(32214)] = 173;
            versionPosition[TeltanexLayout.SplitClient(32237)] = 174;
            versionPosition[TeltanexLayout.SplitClient(31743)] = 175;
            versionPosition[TeltanexLayout.SplitClient(32269)] = 176;
            versionPosition[TeltanexLayout.SplitClient(32337)] = 177;
            versionPosition[TeltanexLayout.SplitClient(32282)] = 178;
            versionPosition[TeltanexLayout.SplitClient(32295)] = 179;
            versionPosition[TeltanexLayout.SplitClient(32350)] = 180;
            versionPosition[TeltanexLayout.SplitClient(32318)] = 181;
            versionPosition[TeltanexLayout.SplitClient(31961)] = 182;
            versionPosition[TeltanexLayout.SplitClient(31558)] = 183;
            versionPosition[TeltanexLayout.SplitClient(32431)] = 184;
            versionPosition[TeltanexLayout.SplitClient(32376)] = 185;
            versionPosition[TeltanexLayout.SplitClient(32389)] = 186;
            versionPosition[TeltanexLayout.SplitClient(32412)] = 187;
            versionPosition[TeltanexLayout.SplitClient(32444)] = 188;
            versionPosition[TeltanexLayout.SplitClient(31784)] = 189;
            versionPosition[TeltanexLayout.SplitClient(31654)] = 190;
            versionPosition[TeltanexLayout.SplitClient(32544)] = 191;
            versionPosition[TeltanexLayout.SplitClient(32489)] = 192;
            versionPosition[TeltanexLayout.SplitClient(32502)] = 193;
            versionPosition[TeltanexLayout.SplitClient(32568)] = 194;
            versionPosition[TeltanexLayout.SplitClient(32525)] = 195;
            versionPosition[TeltanexLayout.SplitClient(32557)] = 196;
            versionPosition[TeltanexLayout.SplitClient(31601)] = 197;
            versionPosition[TeltanexLayout.SplitClient(32581)] = 198;
            versionPosition[TeltanexLayout.SplitClient(32653)] = 199;
            versionPosition[TeltanexLayout.SplitClient(32598)] = 200;
            versionPosition[TeltanexLayout.SplitClient(32611)] = 201;
            versionPosition[TeltanexLayout.SplitClient(32634)] = 202;
            versionPosition[TeltanexLayout.SplitClient(32721)] = 203;
            versionPosition[TeltanexLayout.SplitClient(32666)] = 204;
            versionPosition[TeltanexLayout.SplitClient(32679)] = 205;
            versionPosition[TeltanexLayout.SplitClient(32702)] = 206;
            versionPosition[TeltanexLayout.SplitClient(31954)] = 207;
            versionPosition[TeltanexLayout.SplitClient(32734)] = 208;
            versionPosition[TeltanexLayout.SplitClient(32802)] = 209;
            versionPosition[TeltanexLayout.SplitClient(32747)] = 210;
            versionPosition[TeltanexLayout.SplitClient(32760)] = 211;
            versionPosition[TeltanexLayout.SplitClient(32815)] = 212;
            versionPosition[TeltanexLayout.SplitClient(32783)] = 213;
            versionPosition[TeltanexLayout.SplitClient(31816)] = 214;
            versionPosition[TeltanexLayout.SplitClient(31636)] = 215;
            versionPosition[TeltanexLayout.SplitClient(32896)] = 216;
            versionPosition[TeltanexLayout.SplitClient(32841)] = 217;
            versionPosition[TeltanexLayout.SplitClient(32854)] = 218;
            versionPosition[TeltanexLayout.SplitClient(32877)] = 219;
            versionPosition[TeltanexLayout.SplitClient(32909)] = 220;
            versionPosition[TeltanexLayout.SplitClient(31861)] = 221;
            versionPosition[TeltanexLayout.SplitClient(32922)] = 222;
        }
        /// <summary>
        /// Selects the glyph tables for the font named by activeReason and resets the encoding
        /// state that DeployOptions exposes. The first character of the name is dropped, and the
        /// rest is resolved by ChangePath. ChangePath returns the default key for any name it does
        /// not recognise, so an unknown font falls into the first branch instead of leaving the
        /// tables unset. A null name throws, and so does an empty name, because Substring(1) is out
        /// of range on an empty string.
        /// </summary>
        internal void NavigatePane(string activeReason)
        {
            activeReason = ChangePath(activeReason.Substring(1));
            if (activeReason == TeltanexLayout.SplitClient(41625))
            {
                // Each branch assigns a matching pair of fields. versionHandle maps glyph names to
                // indices, and lastPropStore is read with those indices in ProcessDeployment, so
                // the two members of a pair must stay aligned.
                versionHandle = fontCount;
                lastPropStore = lockList;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41644))
            {
                versionHandle = generatorCollection;
                lastPropStore = activeLine;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41673))
            {
                versionHandle = rootData;
                lastPropStore = rootContainer;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41716))
            {
                versionHandle = previousReason;
                lastPropStore = lineLength;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41751))
            {
                versionHandle = syncObjectHeader;
                lastPropStore = namesID;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41766))
            {
                versionHandle = valuesSet;
                lastPropStore = currentName;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41791))
            {
                versionHandle = handlerInitialized;
                lastPropStore = previousLine;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41830))
            {
                versionHandle = versionPosition;
                lastPropStore = queryID;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41861))
            {
                versionHandle = nextCancel;
                lastPropStore = valuesCollection;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41884))
            {
                versionHandle = lastColor;
                lastPropStore = childValues;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41905))
            {
                versionHandle = pathAvailable;
                lastPropStore = fontLength;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41938))
            {
                versionHandle = firstFont;
                lastPropStore = rootPropStore;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41190))
            {
                versionHandle = timerID;
                lastPropStore = lockCache;
                // Only the last two keys also set BatchBuildStore to 4 and record their key in
                // BuildPartition. The other branches leave those two properties at whatever value
                // they already had.
                BatchBuildStore = 4;
                BuildPartition = TeltanexLayout.SplitClient(41190);
            }
            else if (activeReason == TeltanexLayout.SplitClient(41203))
            {
                versionHandle = versionCache;
                lastPropStore = fontPosition;
                BatchBuildStore = 4;
                BuildPartition = TeltanexLayout.SplitClient(41203);
            }
            // These assignments run after every branch. The bounding box is always reset to the
            // unit square from (0,0) to (1,1).
            currentHandler = new BoundingBox(0, 0, 1, 1);
            // Replaces the encoding record list with a single record. DeployOptions returns this
            // array.
            lastNode = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
            // In the OpenType cmap table, platform 3 with encoding 1 is the Windows Unicode BMP
            // subtable. The record is tagged with the Windows PDF font encoding to match.
            encodingRecord.PlatformID = 3;
            encodingRecord.EncodingID = 1;
            encodingRecord.Encoding = PdfFontEncoding.Windows;
            lastNode[0] = encodingRecord;
            // The same record object is kept in previousData and in lastNode[0], so a change made
            // through either field is visible through the other.
            previousData = encodingRecord;
        }
        /// <summary>
        /// Maps a small set of Unicode punctuation code points to their single-byte Windows-1252
        /// codes. Any other value, including ones already below 256, is returned unchanged. For
        /// example, 0x201C (left double quotation mark) becomes 0x93, and 0x41 stays 0x41.
        /// </summary>
        internal override int ChangeAddin(int activeReason)
        {
            switch (activeReason)
            {
                #region Characters remapping

                // The left and right single quotation marks, U+2018 and U+2019, become 0x91 and
                // 0x92.
                case 0x2018:
                    activeReason = 0x91;
                    break;

                case 0x2019:
                    activeReason = 0x92;
                    break;

                // The left and right double quotation marks, U+201C and U+201D, become 0x93 and
                // 0x94.
                case 0x201c:
                    activeReason = 0x93;
                    break;

                case 0x201d:
                    activeReason = 0x94;
                    break;

                // The en dash, U+2013, becomes 0x96. No other dash is remapped.
                case 0x2013:
                    activeReason = 0x96;
                    break;

                #endregion Characters remapping
            }
            return activeReason;
        }
        /// <summary>
        /// Builds the glyph for code activeReason by creating a DiskCollection over this instance
        /// and returning the result of its SplitClient call for that code.
        /// </summary>
        protected override GlyphDefinition OpenProject(int activeReason, double reasonPosition)
        {
            DiskCollection glyphReader = new DiskCollection(this);
            return glyphReader.SplitClient(activeReason);
        }
        /// <summary>
        /// Returns the stored glyph bytes for a single-byte code, or null. It maps the code to a
        /// glyph name through rootCancel, then to an index through the dictionary NavigatePane
        /// selected, and finally reads the bytes at that index in the matching store. Null is
        /// returned when the code is 256 or above, when rootCancel has no name for it, or when the
        /// name is not in the dictionary.
        /// </summary>
        internal byte[] ProcessDeployment(int activeReason)
        {
            byte[] glyphData = null;
            // Only the upper bound is checked. A negative code, or a code beyond the length of
            // rootCancel, causes the array index to throw rather than return null.
            if (activeReason < 256)
            {
                string glyphName = null;
                glyphName = rootCancel[activeReason];
                if (glyphName != null)
                {
                    int glyphIndex = 0;
                    if (versionHandle.TryGetValue(glyphName, out glyphIndex))
                    {
                        glyphData = lastPropStore[glyphIndex];
                    }
                }
            }
            return glyphData;
        }
        /// <summary>
        /// Reverse lookup: returns the position of the first entry in rootCancel that equals the
        /// given glyph name, comparing strings by value with ==. If no entry matches, it returns 0,
        /// which is the same result as a match at position 0.
        /// </summary>
        internal override int DeployAssembly(string activeReason)
        {
            int code = 0;
            for (int i = 0; i < rootCancel.Length; i++)
            {
                if (rootCancel[i] == activeReason)
                {
                    code = i;
                    break;
                }
            }
            return code;
        }
        /// <summary>
        /// Builds a width table for the font named by activeReason using the static tables, so no
        /// instance state is needed. The name is resolved exactly as in NavigatePane. Each branch
        /// selects a width array and the name dictionary that indexes it, and reasonPosition
        /// supplies the glyph name for each of the 256 codes. The result holds 768 ints in triples
        /// of (code, code, width). It is null only when the selected width array is null.
        /// </summary>
        internal static int[] ViewContext(string activeReason, string[] reasonPosition)
        {
            // Both variables start on the first font's tables. ChangePath sends unknown names to
            // that same key, so these defaults match the first branch.
            int[] widths = childUserData;
            int[] result = null;
            Dictionary<string, int> nameMap = fontCount;
            activeReason = ChangePath(activeReason.Substring(1));
            if (activeReason == TeltanexLayout.SplitClient(41625))
            {
                widths = childUserData;
                nameMap = fontCount;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41644))
            {
                widths = dataPosition;
                nameMap = generatorCollection;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41673))
            {
                widths = propStoreToken;
                nameMap = rootData;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41716))
            {
                widths = keywordsCollection;
                nameMap = previousReason;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41751))
            {
                widths = optionsList;
                nameMap = syncObjectHeader;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41766))
            {
                widths = lockEnabled;
                nameMap = valuesSet;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41791))
            {
                widths = currentSyncObject;
                nameMap = handlerInitialized;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41830))
            {
                widths = previousVariable;
                nameMap = versionPosition;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41861))
            {
                widths = wrapperMap;
                nameMap = nextCancel;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41884))
            {
                widths = keywordsPosition;
                nameMap = lastColor;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41905))
            {
                widths = rootUri;
                nameMap = pathAvailable;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41938))
            {
                widths = nameToken;
                nameMap = firstFont;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41190))
            {
                widths = userDataHandle;
                nameMap = timerID;
            }
            else if (activeReason == TeltanexLayout.SplitClient(41203))
            {
                widths = lineToken;
                nameMap = versionCache;
            }
            double width = 0;
            if (widths != null)
            {
                // Three slots per code: the first and last code of a one-code range, then that
                // range's width.
                result = new int[256 * 3];
                for (int i = 0; i < 256; i++)
                {
                    width = 0;
                    // reasonPosition must have at least 256 entries, or this index throws. A null
                    // entry gives the code a width of 0.
                    string glyphName = reasonPosition[i];
                    if (glyphName != null)
                    {
                        int glyphIndex = 0;
                        // A glyph name that is missing from the dictionary also leaves the width
                        // at 0, so unknown glyphs still produce a triple.
                        if (nameMap.TryGetValue(glyphName, out glyphIndex))
                        {
                            width = widths[glyphIndex];
                        }
                    }
                    // For example, code 65 with width 722 fills result[195], result[196] and
                    // result[197] with 65, 65 and 722.
                    result[3 * i] = i;
                    result[3 * i + 1] = i;
                    // The widths come from an int array, so this cast returns the stored value
                    // unchanged.
                    result[3 * i + 2] = (int)width;
                }
            }
            return result;
        }
        /// <summary>
        /// Reports whether the name matches any alias in childWrapper. Unlike NavigatePane, it
        /// removes the leading character only when the name starts with the SplitClient(41963)
        /// prefix. It then removes every occurrence of the SplitClient(29931) text, the same text
        /// ChangePath removes, so the two methods agree on names given in the same form.
        /// </summary>
        internal static bool EnableDockingPane(string activeReason)
        {
            if (activeReason.StartsWith(TeltanexLayout.SplitClient(41963)))
            {
                activeReason = activeReason.Substring(1);
            }
            activeReason = activeReason.Replace(TeltanexLayout.SplitClient(29931), "");
            for (int i = 0; i < childWrapper.Length; i++)
            {
                // childWrapper is an array of alias rows, and a hit in any row is enough. The
                // whole string must match an entry exactly, including case.
                if (Array.IndexOf<string>(childWrapper[i], activeReason) != -1)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Resolves a font name to the canonical key of its alias group. After the same text
        /// removal as EnableDockingPane, the first row of childWrapper that contains the name
        /// returns that row's first entry. Both NavigatePane and ViewContext branch on these first
        /// entries.
        /// </summary>
        internal static string ChangePath(string activeReason)
        {
            string result = activeReason;
            activeReason = activeReason.Replace(TeltanexLayout.SplitClient(29931), "");
            bool found = false;
            for (int i = 0; i < childWrapper.Length; i++)
            {
                if (Array.IndexOf<string>(childWrapper[i], activeReason) != -1)
                {
                    // Rows are searched in order and the search stops at the first hit, so if an
                    // alias appears in several rows, the earliest row decides the key.
                    result = childWrapper[i][0];
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                // An unrecognised name resolves to the first font's key. That is why callers
                // always find a matching branch.
                result = TeltanexLayout.SplitClient(41625);
            }
            return result;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Exposes the encoding record array. After NavigatePane has run, this is the one-element
        /// array holding the Windows Unicode record.
        /// </summary>
        internal override OtfEncodingRecordTable[] DeployOptions
        {
            get
            {
                return lastNode;
            }
        }

        #endregion
    }
}
