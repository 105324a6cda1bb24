/*
 * Loads a font program from a seekable stream into glyph lookup tables. DisposeSelection reads a
 * clear-text header up to a five-byte marker that ends in 'c', then reads the rest, skips a 6-byte
 * segment header when one is present and decrypts the remainder with the Type 1 font cipher
 * (multipliers 52845 and 22719, seed 55665). The header gives a matrix, a bounding box and
 * overrides for two 256-entry code-to-name tables. The decrypted part gives a discard count,
 * numbered subroutines and named glyph programs, each decrypted again with seed 4330. Every token
 * reader shares the 1024-byte scratch buffer, so each read overwrites the previous token. The
 * expected order is construction, then DisposeSelection, then the lookups Show, ExtractFile and
 * RebuildSolution.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds the parse state of one font. The two name tables are filled in the constructor. The
    /// matrix, the bounding box, the discard count and both program dictionaries are filled only by
    /// DisposeSelection.
    /// </summary>
    class ConditionToken : TextFileEditor
    {
        /// <summary>
        /// Set by UpdateStore when the token after the third header marker equals the
        /// DetachQueue(44804) string. When it is true, no code-to-name overrides are read. It is
        /// exposed through AttachXmlFile.
        /// </summary>
        bool previousData;
        /// <summary>
        /// Starts as a default matrix and is replaced only when UpdateStore finds at least six
        /// numbers. DisposeSelection derives lineSet from its M11 element.
        /// </summary>
        PdfMatrix previousCancel = new PdfMatrix();

        /// <summary>
        /// Shared scratch buffer that receives each whitespace-delimited token. Tokens longer than
        /// 1024 bytes are cut to this length, and every reader overwrites what the previous one
        /// left.
        /// </summary>
        byte[] addressInstance = new byte[1024];
        /// <summary>
        /// Both tables are built before any parsing, so the overrides UpdateStore reads later
        /// replace defaults rather than filling empty slots.
        /// </summary>
        internal ConditionToken()
            : base()
        {
            // Sets the inherited sessionPosition before the tables are built.
            sessionPosition = ClientSet.queryHeader;

            AttachGroup();
            RemoveAssembly();
        }

        /// <summary>
        /// Stays false until DisposeSelection has run and the header's encoding token matched the
        /// DetachQueue(44804) string.
        /// </summary>
        internal bool AttachXmlFile
        {
            get
            {
                return previousData;
            }
        }

        /// <summary>
        /// Exposes the first code-to-name table. It holds defaults until DisposeSelection applies
        /// the header overrides.
        /// </summary>
        internal override string[] ConnectAssistant
        {
            get
            {
                return variableCollection;
            }
        }

        /// <summary>
        /// Second code-to-name table. It is filled with the same defaults and receives the same
        /// overrides as variableCollection, but it is a separate array that ExtractFile reads.
        /// </summary>
        string[] uriHandle;

        /// <summary>
        /// Returns the single-entry encoding table that DisposeSelection creates. It is null before
        /// that call.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] TestFunction
        {
            get
            {
                return namesToken;
            }
        }

        /// <summary>
        /// Reads up to 24 bytes from the stream's current position and reports whether their UTF-8
        /// text contains either of two marker strings. The stream is advanced by the bytes read, so
        /// a caller that then parses the same stream has to reposition it first.
        /// </summary>
        internal static bool SelectNode(System.IO.Stream addressInstance)
        {
            byte[] propertyName = new byte[24];

            int countLength = addressInstance.Read(propertyName, 0, propertyName.Length);

            // The whole 24-byte buffer is decoded. When the stream holds fewer bytes, the tail
            // stays zero.
            string testSource = System.Text.Encoding.UTF8.GetString(propertyName, 0, propertyName.Length);

            return (testSource.IndexOf(Assistant.DetachQueue(44663)) != -1 || testSource.IndexOf(Assistant.DetachQueue(44684)) != -1);
        }

        string[] variableCollection;

        /// <summary>
        /// Builds a 256-entry table. Every slot first gets the DetachQueue(30907) default, then
        /// codes 32 to 126 and selected codes from 161 to 251 get their own names. Slots 127–160,
        /// 176, 181, 190, 192, 201, 204, 209–224, 226, 228–231, 236–240, 242–244, 246, 247 and
        /// 252–255 keep the default.
        /// </summary>
        private void AttachGroup()
        {
            this.variableCollection = new string[256];
            // The default is written first so that no slot is ever null, even for codes that are
            // not assigned below.
            for (int queryHeader = 0; queryHeader < this.variableCollection.Length; queryHeader++)
            {
                this.variableCollection[queryHeader] = Assistant.DetachQueue(30907);
            }
            this.variableCollection[32] = Assistant.DetachQueue(30922);
            this.variableCollection[33] = Assistant.DetachQueue(30933);
            this.variableCollection[34] = Assistant.DetachQueue(30946);
            this.variableCollection[35] = Assistant.DetachQueue(30963);
            this.variableCollection[36] = Assistant.DetachQueue(30984);
            this.variableCollection[37] = Assistant.DetachQueue(30997);
            this.variableCollection[38] = Assistant.DetachQueue(31012);
            this.variableCollection[39] = Assistant.DetachQueue(31031);
            this.variableCollection[40] = Assistant.DetachQueue(31052);
            this.variableCollection[41] = Assistant.DetachQueue(31071);
            this.variableCollection[42] = Assistant.DetachQueue(31092);
            this.variableCollection[43] = Assistant.DetachQueue(31109);
            this.variableCollection[44] = Assistant.DetachQueue(31118);
            this.variableCollection[45] = Assistant.DetachQueue(31129);
            this.variableCollection[46] = Assistant.DetachQueue(31142);
            this.variableCollection[47] = Assistant.DetachQueue(31155);
            this.variableCollection[48] = Assistant.DetachQueue(31166);
            this.variableCollection[49] = Assistant.DetachQueue(31175);
            this.variableCollection[50] = Assistant.DetachQueue(31182);
            this.variableCollection[51] = Assistant.DetachQueue(31189);
            this.variableCollection[52] = Assistant.DetachQueue(31200);
            this.variableCollection[53] = Assistant.DetachQueue(31209);
            this.variableCollection[54] = Assistant.DetachQueue(31218);
            this.variableCollection[55] = Assistant.DetachQueue(31225);
            this.variableCollection[56] = Assistant.DetachQueue(31236);
            this.variableCollection[57] = Assistant.DetachQueue(31247);
            this.variableCollection[58] = Assistant.DetachQueue(31256);
            this.variableCollection[59] = Assistant.DetachQueue(31267);
            this.variableCollection[60] = Assistant.DetachQueue(31286);
            this.variableCollection[61] = Assistant.DetachQueue(31295);
            this.variableCollection[62] = Assistant.DetachQueue(31306);
            this.variableCollection[63] = Assistant.DetachQueue(31321);
            this.variableCollection[64] = Assistant.DetachQueue(31338);
            this.variableCollection[65] = Assistant.DetachQueue(31343);
            this.variableCollection[66] = Assistant.DetachQueue(31346);
            this.variableCollection[67] = Assistant.DetachQueue(31349);
            this.variableCollection[68] = Assistant.DetachQueue(31352);
            this.variableCollection[69] = Assistant.DetachQueue(31355);
            this.variableCollection[70] = Assistant.DetachQueue(31358);
            this.variableCollection[71] = Assistant.DetachQueue(31361);
            this.variableCollection[72] = Assistant.DetachQueue(166);
            this.variableCollection[73] = Assistant.DetachQueue(31364);
            this.variableCollection[74] = Assistant.DetachQueue(31367);
            this.variableCollection[75] = Assistant.DetachQueue(31370);
            this.variableCollection[76] = Assistant.DetachQueue(31373);
            this.variableCollection[77] = Assistant.DetachQueue(31376);
            this.variableCollection[78] = Assistant.DetachQueue(31379);
            this.variableCollection[79] = Assistant.DetachQueue(31382);
            this.variableCollection[80] = Assistant.DetachQueue(31385);
            this.variableCollection[81] = Assistant.DetachQueue(31388);
            this.variableCollection[82] = Assistant.DetachQueue(31391);
            this.variableCollection[83] = Assistant.DetachQueue(31394);
            this.variableCollection[84] = Assistant.DetachQueue(31397);
            this.variableCollection[85] = Assistant.DetachQueue(31400);
            this.variableCollection[86] = Assistant.DetachQueue(163);
            this.variableCollection[87] = Assistant.DetachQueue(31403);
            this.variableCollection[88] = Assistant.DetachQueue(31406);
            this.variableCollection[89] = Assistant.DetachQueue(31409);
            this.variableCollection[90] = Assistant.DetachQueue(31412);
            this.variableCollection[91] = Assistant.DetachQueue(31415);
            this.variableCollection[92] = Assistant.DetachQueue(31438);
            this.variableCollection[93] = Assistant.DetachQueue(31457);
            this.variableCollection[94] = Assistant.DetachQueue(31482);
            this.variableCollection[95] = Assistant.DetachQueue(31505);
            this.variableCollection[96] = Assistant.DetachQueue(31526);
            this.variableCollection[97] = Assistant.DetachQueue(31545);
            this.variableCollection[98] = Assistant.DetachQueue(31548);
            this.variableCollection[99] = Assistant.DetachQueue(31551);
            this.variableCollection[100] = Assistant.DetachQueue(31554);
            this.variableCollection[101] = Assistant.DetachQueue(31557);
            this.variableCollection[102] = Assistant.DetachQueue(31560);
            this.variableCollection[103] = Assistant.DetachQueue(31563);
            this.variableCollection[104] = Assistant.DetachQueue(31566);
            this.variableCollection[105] = Assistant.DetachQueue(31569);
            this.variableCollection[106] = Assistant.DetachQueue(31572);
            this.variableCollection[107] = Assistant.DetachQueue(31575);
            this.variableCollection[108] = Assistant.DetachQueue(31578);
            this.variableCollection[109] = Assistant.DetachQueue(31581);
            this.variableCollection[110] = Assistant.DetachQueue(31584);
            this.variableCollection[111] = Assistant.DetachQueue(31587);
            this.variableCollection[112] = Assistant.DetachQueue(31590);
            this.variableCollection[113] = Assistant.DetachQueue(31593);
            this.variableCollection[114] = Assistant.DetachQueue(31596);
            this.variableCollection[115] = Assistant.DetachQueue(31599);
            this.variableCollection[116] = Assistant.DetachQueue(31602);
            this.variableCollection[117] = Assistant.DetachQueue(31605);
            this.variableCollection[118] = Assistant.DetachQueue(31608);
            this.variableCollection[119] = Assistant.DetachQueue(31611);
            this.variableCollection[120] = Assistant.DetachQueue(31614);
            this.variableCollection[121] = Assistant.DetachQueue(31617);
            this.variableCollection[122] = Assistant.DetachQueue(31620);
            this.variableCollection[123] = Assistant.DetachQueue(31623);
            this.variableCollection[124] = Assistant.DetachQueue(31642);
            this.variableCollection[125] = Assistant.DetachQueue(31649);
            this.variableCollection[126] = Assistant.DetachQueue(31670);
            this.variableCollection[161] = Assistant.DetachQueue(31691);
            this.variableCollection[162] = Assistant.DetachQueue(31712);
            this.variableCollection[163] = Assistant.DetachQueue(31721);
            this.variableCollection[164] = Assistant.DetachQueue(31738);
            this.variableCollection[165] = Assistant.DetachQueue(31755);
            this.variableCollection[166] = Assistant.DetachQueue(31762);
            this.variableCollection[167] = Assistant.DetachQueue(31775);
            this.variableCollection[168] = Assistant.DetachQueue(44713);
            this.variableCollection[169] = Assistant.DetachQueue(31807);
            this.variableCollection[170] = Assistant.DetachQueue(31830);
            this.variableCollection[171] = Assistant.DetachQueue(31855);
            this.variableCollection[172] = Assistant.DetachQueue(31882);
            this.variableCollection[173] = Assistant.DetachQueue(31909);
            this.variableCollection[174] = Assistant.DetachQueue(31938);
            this.variableCollection[175] = Assistant.DetachQueue(31943);
            this.variableCollection[177] = Assistant.DetachQueue(31948);
            this.variableCollection[178] = Assistant.DetachQueue(31961);
            this.variableCollection[179] = Assistant.DetachQueue(31974);
            this.variableCollection[180] = Assistant.DetachQueue(31993);
            this.variableCollection[182] = Assistant.DetachQueue(32022);
            this.variableCollection[183] = Assistant.DetachQueue(32041);
            this.variableCollection[184] = Assistant.DetachQueue(32054);
            this.variableCollection[185] = Assistant.DetachQueue(32083);
            this.variableCollection[186] = Assistant.DetachQueue(32108);
            this.variableCollection[187] = Assistant.DetachQueue(32135);
            this.variableCollection[188] = Assistant.DetachQueue(32164);
            this.variableCollection[189] = Assistant.DetachQueue(32181);
            this.variableCollection[191] = Assistant.DetachQueue(32204);
            this.variableCollection[193] = Assistant.DetachQueue(32229);
            this.variableCollection[194] = Assistant.DetachQueue(32240);
            this.variableCollection[195] = Assistant.DetachQueue(32251);
            this.variableCollection[196] = Assistant.DetachQueue(32272);
            this.variableCollection[197] = Assistant.DetachQueue(32283);
            this.variableCollection[198] = Assistant.DetachQueue(32296);
            this.variableCollection[199] = Assistant.DetachQueue(32307);
            this.variableCollection[200] = Assistant.DetachQueue(32326);
            this.variableCollection[202] = Assistant.DetachQueue(32343);
            this.variableCollection[203] = Assistant.DetachQueue(32352);
            this.variableCollection[205] = Assistant.DetachQueue(32367);
            this.variableCollection[206] = Assistant.DetachQueue(32392);
            this.variableCollection[207] = Assistant.DetachQueue(32405);
            this.variableCollection[208] = Assistant.DetachQueue(32416);
            this.variableCollection[225] = Assistant.DetachQueue(32429);
            this.variableCollection[227] = Assistant.DetachQueue(32434);
            this.variableCollection[232] = Assistant.DetachQueue(32457);
            this.variableCollection[233] = Assistant.DetachQueue(32470);
            this.variableCollection[234] = Assistant.DetachQueue(32483);
            this.variableCollection[235] = Assistant.DetachQueue(32488);
            this.variableCollection[241] = Assistant.DetachQueue(32513);
            this.variableCollection[245] = Assistant.DetachQueue(32518);
            this.variableCollection[248] = Assistant.DetachQueue(32535);
            this.variableCollection[249] = Assistant.DetachQueue(32548);
            this.variableCollection[250] = Assistant.DetachQueue(32561);
            this.variableCollection[251] = Assistant.DetachQueue(32566);
        }
        /// <summary>
        /// Builds the same 256-entry contents as AttachGroup in a separate array, so later
        /// overrides can be written to both tables independently.
        /// </summary>
        private void RemoveAssembly()
        {
            this.uriHandle = new string[256];
            for (int queryHeader = 0; queryHeader < this.uriHandle.Length; queryHeader++)
            {
                this.uriHandle[queryHeader] = Assistant.DetachQueue(30907);
            }
            this.uriHandle[32] = Assistant.DetachQueue(30922);
            this.uriHandle[33] = Assistant.DetachQueue(30933);
            this.uriHandle[34] = Assistant.DetachQueue(30946);
            this.uriHandle[35] = Assistant.DetachQueue(30963);
            this.uriHandle[36] = Assistant.DetachQueue(30984);
            this.uriHandle[37] = Assistant.DetachQueue(30997);
            this.uriHandle[38] = Assistant.DetachQueue(31012);
            this.uriHandle[39] = Assistant.DetachQueue(31031);
            this.uriHandle[40] = Assistant.DetachQueue(31052);
            this.uriHandle[41] = Assistant.DetachQueue(31071);
            this.uriHandle[42] = Assistant.DetachQueue(31092);
            this.uriHandle[43] = Assistant.DetachQueue(31109);
            this.uriHandle[44] = Assistant.DetachQueue(31118);
            this.uriHandle[45] = Assistant.DetachQueue(31129);
            this.uriHandle[46] = Assistant.DetachQueue(31142);
            this.uriHandle[47] = Assistant.DetachQueue(31155);
            this.uriHandle[48] = Assistant.DetachQueue(31166);
            this.uriHandle[49] = Assistant.DetachQueue(31175);
            this.uriHandle[50] = Assistant.DetachQueue(31182);
            this.uriHandle[51] = Assistant.DetachQueue(31189);
            this.uriHandle[52] = Assistant.DetachQueue(31200);
            this.uriHandle[53] = Assistant.DetachQueue(31209);
            this.uriHandle[54] = Assistant.DetachQueue(31218);
            this.uriHandle[55] = Assistant.DetachQueue(31225);
            this.uriHandle[56] = Assistant.DetachQueue(31236);
            this.uriHandle[57] = Assistant.DetachQueue(31247);
            this.uriHandle[58] = Assistant.DetachQueue(31256);
            this.uriHandle[59] = Assistant.DetachQueue(31267);
            this.uriHandle[60] = Assistant.DetachQueue(31286);
            this.uriHandle[61] = Assistant.DetachQueue(31295);
            this.uriHandle[62] = Assistant.DetachQueue(31306);
            this.uriHandle[63] = Assistant.DetachQueue(31321);
            this.uriHandle[64] = Assistant.DetachQueue(31338);
            this.uriHandle[65] = Assistant.DetachQueue(31343);
            this.uriHandle[66] = Assistant.DetachQueue(31346);
            this.uriHandle[67] = Assistant.DetachQueue(31349);
            this.uriHandle[68] = Assistant.DetachQueue(31352);
            this.uriHandle[69] = Assistant.DetachQueue(31355);
            this.uriHandle[70] = Assistant.DetachQueue(31358);
            this.uriHandle[71] = Assistant.DetachQueue(31361);
            this.uriHandle[72] = Assistant.DetachQueue(166);
            this.uriHandle[73] = Assistant.DetachQueue(31364);
            this.uriHandle[74] = Assistant.DetachQueue(31367);
            this.uriHandle[75] = Assistant.DetachQueue(31370);
            this.uriHandle[76] = Assistant.DetachQueue(31373);
            this.uriHandle[77] = Assistant.DetachQueue(31376);
            this.uriHandle[78] = Assistant.DetachQueue(31379);
            this.uriHandle[79] = Assistant.DetachQueue(31382);
            this.uriHandle[80] = Assistant.DetachQueue(31385);
            this.uriHandle[81] = Assistant.DetachQueue(31388);
            this.uriHandle[82] = Assistant.DetachQueue(31391);
            this.uriHandle[83] = Assistant.DetachQueue(31394);
            this.uriHandle[84] = Assistant.DetachQueue(31397);
            this.uriHandle[85] = Assistant.DetachQueue(31400);
            this.uriHandle[86] = Assistant.DetachQueue(163);
            this.uriHandle[87] = Assistant.DetachQueue(31403);
            this.uriHandle[88] = Assistant.DetachQueue(31406);
            this.uriHandle[89] = Assistant.DetachQueue(31409);
            this.uriHandle[90] = Assistant.DetachQueue(31412);
            this.uriHandle[91] = Assistant.DetachQueue(31415);
            this.uriHandle[92] = Assistant.DetachQueue(31438);
            this.uriHandle[93] = Assistant.DetachQueue(31457);
            this.uriHandle[94] = Assistant.DetachQueue(31482);
            this.uriHandle[95] = Assistant.DetachQueue(31505);
            this.uriHandle[96] = Assistant.DetachQueue(31526);
            this.uriHandle[97] = Assistant.DetachQueue(31545);
            this.uriHandle[98] = Assistant.DetachQueue(31548);
            this.uriHandle[99] = Assistant.DetachQueue(31551);
            this.uriHandle[100] = Assistant.DetachQueue(31554);
            this.uriHandle[101] = Assistant.DetachQueue(31557);
            this.uriHandle[102] = Assistant.DetachQueue(31560);
            this.uriHandle[103] = Assistant.DetachQueue(31563);
            this.uriHandle[104] = Assistant.DetachQueue(31566);
            this.uriHandle[105] = Assistant.DetachQueue(31569);
            this.uriHandle[106] = Assistant.DetachQueue(31572);
            this.uriHandle[107] = Assistant.DetachQueue(31575);
            this.uriHandle[108] = Assistant.DetachQueue(31578);
            this.uriHandle[109] = Assistant.DetachQueue(31581);
            this.uriHandle[110] = Assistant.DetachQueue(31584);
            this.uriHandle[111] = Assistant.DetachQueue(31587);
            this.uriHandle[112] = Assistant.DetachQueue(31590);
            this.uriHandle[113] = Assistant.DetachQueue(31593);
            this.uriHandle[114] = Assistant.DetachQueue(31596);
            this.uriHandle[115] = Assistant.DetachQueue(31599);
            this.uriHandle[116] = Assistant.DetachQueue(31602);
            this.uriHandle[117] = Assistant.DetachQueue(31605);
            this.uriHandle[118] = Assistant.DetachQueue(31608);
            this.uriHandle[119] = Assistant.DetachQueue(31611);
            this.uriHandle[120] = Assistant.DetachQueue(31614);
            this.uriHandle[121] = Assistant.DetachQueue(31617);
            this.uriHandle[122] = Assistant.DetachQueue(31620);
            this.uriHandle[123] = Assistant.DetachQueue(31623);
            this.uriHandle[124] = Assistant.DetachQueue(31642);
            this.uriHandle[125] = Assistant.DetachQueue(31649);
            this.uriHandle[126] = Assistant.DetachQueue(31670);
            this.uriHandle[161] = Assistant.DetachQueue(31691);
            this.uriHandle[162] = Assistant.DetachQueue(31712);
            this.uriHandle[163] = Assistant.DetachQueue(31721);
            this.uriHandle[164] = Assistant.DetachQueue(31738);
            this.uriHandle[165] = Assistant.DetachQueue(31755);
            this.uriHandle[166] = Assistant.DetachQueue(31762);
            this.uriHandle[167] = Assistant.DetachQueue(31775);
            this.uriHandle[168] = Assistant.DetachQueue(44713);
            this.uriHandle[169] = Assistant.DetachQueue(31807);
            this.uriHandle[170] = Assistant.DetachQueue(31830);
            this.uriHandle[171] = Assistant.DetachQueue(31855);
            this.uriHandle[172] = Assistant.DetachQueue(31882);
            this.uriHandle[173] = Assistant.DetachQueue(31909);
            this.uriHandle[174] = Assistant.DetachQueue(31938);
            this.uriHandle[175] = Assistant.DetachQueue(31943);
            this.uriHandle[177] = Assistant.DetachQueue(31948);
            this.uriHandle[178] = Assistant.DetachQueue(31961);
            this.uriHandle[179] = Assistant.DetachQueue(31974);
            this.uriHandle[180] = Assistant.DetachQueue(31993);
            this.uriHandle[182] = Assistant.DetachQueue(32022);
            this.uriHandle[183] = Assistant.DetachQueue(32041);
            this.uriHandle[184] = Assistant.DetachQueue(32054);
            this.uriHandle[185] = Assistant.DetachQueue(32083);
            this.uriHandle[186] = Assistant.DetachQueue(32108);
            this.uriHandle[187] = Assistant.DetachQueue(32135);
            this.uriHandle[188] = Assistant.DetachQueue(32164);
            this.uriHandle[189] = Assistant.DetachQueue(32181);
            this.uriHandle[191] = Assistant.DetachQueue(32204);
            this.uriHandle[193] = Assistant.DetachQueue(32229);
            this.uriHandle[194] = Assistant.DetachQueue(32240);
            this.uriHandle[195] = Assistant.DetachQueue(32251);
            this.uriHandle[196] = Assistant.DetachQueue(32272);
            this.uriHandle[197] = Assistant.DetachQueue(32283);
            this.uriHandle[198] = Assistant.DetachQueue(32296);
            this.uriHandle[199] = Assistant.DetachQueue(32307);
            this.uriHandle[200] = Assistant.DetachQueue(32326);
            this.uriHandle[202] = Assistant.DetachQueue(32343);
            this.uriHandle[203] = Assistant.DetachQueue(32352);
            this.uriHandle[205] = Assistant.DetachQueue(32367);
            this.uriHandle[206] = Assistant.DetachQueue(32392);
            this.uriHandle[207] = Assistant.DetachQueue(32405);
            this.uriHandle[208] = Assistant.DetachQueue(32416);
            this.uriHandle[225] = Assistant.DetachQueue(32429);
            this.uriHandle[227] = Assistant.DetachQueue(32434);
            this.uriHandle[232] = Assistant.DetachQueue(32457);
            this.uriHandle[233] = Assistant.DetachQueue(32470);
            this.uriHandle[234] = Assistant.DetachQueue(32483);
            this.uriHandle[235] = Assistant.DetachQueue(32488);
            this.uriHandle[241] = Assistant.DetachQueue(32513);
            this.uriHandle[245] = Assistant.DetachQueue(32518);
            this.uriHandle[248] = Assistant.DetachQueue(32535);
            this.uriHandle[249] = Assistant.DetachQueue(32548);
            this.uriHandle[250] = Assistant.DetachQueue(32561);
            this.uriHandle[251] = Assistant.DetachQueue(32566);
        }

        /// <summary>
        /// Identity mapping: the given value is returned unchanged.
        /// </summary>
        internal override int PublishDrive(int addressInstance)
        {
            return addressInstance;
        }

        /// <summary>
        /// Creates a new BookmarkList over this instance on every call and lets it build the glyph
        /// from the code and the path. The double argument is not passed on.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition CheckAddin(int addressInstance, double queryHeader, ExtensibleGraphicPath currentCategory)
        {
            BookmarkList bookmarkList = new BookmarkList(this);

            return bookmarkList.ProcessLine(addressInstance, currentCategory);
        }

        /// <summary>
        /// Linear search of the inherited versionDisposed array using ordinal string equality. It
        /// returns the first matching index, or 0 when nothing matches, so a missing name and a
        /// name stored at index 0 give the same result.
        /// </summary>
        internal override int CheckActivator(string addressInstance)
        {
            int glyphIndex = 0;

            for (int queryHeader = 0; queryHeader < this.versionDisposed.Length; queryHeader++)
            {
                if (this.versionDisposed[queryHeader] == addressInstance)
                {
                    glyphIndex = queryHeader;
                    break;
                }
            }

            return glyphIndex;
        }

        /// <summary>
        /// Bad-character skip table for ConnectCommand, indexed by byte value. It is rebuilt on
        /// every call.
        /// </summary>
        int[] fontList = new int[256];
        /// <summary>
        /// Number of leading plaintext bytes dropped from each decrypted glyph or subroutine
        /// program. It defaults to 4 and is replaced by UnregisterNode when its marker is found.
        /// </summary>
        int activeLock = 4;
        /// <summary>
        /// Decrypted subroutines keyed by the number read in ReplacePackage. A repeated number
        /// replaces the earlier entry.
        /// </summary>
        Dictionary<int, byte[]> timerMap = new Dictionary<int, byte[]>();
        /// <summary>
        /// Decrypted glyph programs keyed by their name without the leading '/'. A repeated name
        /// replaces the earlier entry.
        /// </summary>
        Dictionary<string, byte[]> childLock = new Dictionary<string, byte[]>();
        /// <summary>
        /// Single-entry encoding table created by DisposeSelection.
        /// </summary>
        MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] namesToken;

        /// <summary>
        /// Maps a code to a name through the inherited versionDisposed array, then returns that
        /// name's decrypted program. It returns null for codes of 256 or more, for a null name, or
        /// when no program has that name. A negative code fails on the array index.
        /// </summary>
        internal byte[] Show(int addressInstance)
        {
            byte[] queryHeader = null;

            if (addressInstance < 256)
            {
                string currentCategory = this.versionDisposed[addressInstance];

                if (currentCategory != null)
                {
                    bool result = this.childLock.TryGetValue(currentCategory, out queryHeader);
                }
            }

            return queryHeader;
        }

        /// <summary>
        /// Works like Show but maps the code through uriHandle, which carries the header's
        /// code-to-name overrides.
        /// </summary>
        internal byte[] ExtractFile(int addressInstance)
        {
            byte[] queryHeader = null;

            if (addressInstance < 256)
            {
                string currentCategory = this.uriHandle[addressInstance];

                if (currentCategory != null)
                {
                    bool result = this.childLock.TryGetValue(currentCategory, out queryHeader);
                }
            }

            return queryHeader;
        }

        /// <summary>
        /// Returns the decrypted subroutine stored under this number, or null when ReplacePackage
        /// stored none.
        /// </summary>
        internal byte[] RebuildSolution(int addressInstance)
        {
            byte[] queryHeader = null;

            bool result = this.timerMap.TryGetValue(addressInstance, out queryHeader);

            return queryHeader;
        }

        /// <summary>
        /// Whole load sequence. It reads the clear-text header, reads the remaining bytes, decrypts
        /// them, then parses the header and the decrypted part. The header buffer is capped at
        /// 16384 bytes and the remainder at 256000 bytes, so anything beyond those limits is never
        /// parsed.
        /// </summary>
        internal void DisposeSelection(System.IO.Stream addressInstance)
        {
            byte[] queryHeader = new byte[16384];
            // currentCategory is the index of the final marker byte, or 16384 when no marker was
            // found. Only the bytes before it are parsed as the header.
            int currentCategory = this.InsertDevice(addressInstance, queryHeader);

            byte[] urlHandle = new byte[256000];
            int lockHeader = this.DisableDevice(addressInstance, urlHandle);

            int halfHeader = 0;

            // A binary segment header starts with byte 128 followed by a type byte of 1 or 2. Its
            // 6 bytes (128, the type and a 4-byte length) are skipped before decryption.
            if (urlHandle[0] == (byte)128)
            {
                if (urlHandle[1] == (byte)1 || urlHandle[1] == (byte)2)
                {
                    halfHeader = 6;
                }
            }

            // Decrypts with seed 55665 and drops the first 4 plaintext bytes. For example, 1000
            // bytes read with a segment header leave 994 encrypted bytes and 990 plaintext bytes,
            // and lockHeader becomes 990.
            urlHandle = this.ProcessProcess(urlHandle, halfHeader, lockHeader, 55665, 4);
            lockHeader = urlHandle.Length;

            // UnregisterNode has to run before CloneTreeNode and TestDevice, because both decrypt
            // their programs using the activeLock value it sets.
            this.UpdateStore(queryHeader, currentCategory);
            this.UnregisterNode(urlHandle, lockHeader);
            this.CloneTreeNode(urlHandle, lockHeader);
            this.TestDevice(urlHandle, lockHeader);

            // IncreaseProcess receives the number of named glyph programs.
            this.IncreaseProcess = this.childLock.Count;

            if (this.previousCancel == null)
            {
                this.lineSet = 1000;
            }
            else
            {
                // Rounds the reciprocal of the matrix's first element. For example, M11 = 0.001
                // gives 1 / 0.001 + 0.5 = 1000.5, which the ushort cast turns into 1000.
                this.lineSet = (ushort)(1 / this.previousCancel.M11 + 0.5);
            }

            // Publishes one encoding record with platform 3 and encoding 1 (Windows, Unicode BMP
            // in OpenType cmap terms) mapped to WinAnsi. The same record is also stored in
            // nodeCache.
            this.namesToken = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encoding = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            encoding.PlatformID = 3;
            encoding.EncodingID = 1;
            encoding.Encoding = Core.Encodings.PdfFontEncoding.WinAnsi;
            this.namesToken[0] = encoding;
            this.nodeCache = encoding;
        }

        /// <summary>
        /// Reads the stream byte by byte into the buffer. At each 'c' it compares the bytes ending
        /// there with characters 4 down to 0 of the DetachQueue(44732) marker. It stops on a match
        /// and leaves the stream just past that 'c'. At the end of the stream ReadByte returns -1,
        /// which is stored as 255, so without a match the loop fills the whole buffer.
        /// </summary>
        private int InsertDevice(System.IO.Stream addressInstance, byte[] queryHeader)
        {
            int currentCategory = 0;

            while (currentCategory < queryHeader.Length)
            {
                queryHeader[currentCategory] = (byte)addressInstance.ReadByte();

                if (queryHeader[currentCategory] == (byte)'c')
                {
                    string urlHandle = Assistant.DetachQueue(44732);
                    int lockHeader = 4;

                    int halfHeader = currentCategory;
                    bool result = true;

                    // Compares backwards: the 'c' at halfHeader against marker index 4, then
                    // earlier bytes against indexes 3 down to 0. A full match ends with lockHeader
                    // at -1.
                    for (; halfHeader >= 0 && lockHeader >= 0; halfHeader--, lockHeader--)
                    {
                        if (queryHeader[halfHeader] != urlHandle[lockHeader])
                        {
                            result = false; // Not found
                            break;
                        }
                    }

                    // The scan ran out of preceding bytes before every marker character was
                    // compared, so this is not a match.
                    if (lockHeader > 0)
                    {
                        result = false;
                    }

                    if (result)
                    {
                        break;
                    }
                }

                currentCategory++;
            }

            // The return value is the index of the 'c', so the count excludes the marker's last
            // byte.
            return currentCategory;
        }

        /// <summary>
        /// Skips spaces, CR and LF after the header, then steps back one byte so the first other
        /// byte is kept. It reads the rest of the stream into the buffer with a single Read call.
        /// The stream has to support Position and Length, and the returned count is what Read
        /// delivered.
        /// </summary>
        private int DisableDevice(System.IO.Stream addressInstance, byte[] queryHeader)
        {
            int currentCategory = 0;
            int urlHandle = 0;

            do
            {
                urlHandle = addressInstance.ReadByte();
            } while (urlHandle == (' ') || urlHandle == ((byte)'\n') || urlHandle == ((byte)'\r'));

            addressInstance.Position = addressInstance.Position - 1;

            currentCategory = (int)(addressInstance.Length - addressInstance.Position);
            return addressInstance.Read(queryHeader, 0, Math.Min(currentCategory, queryHeader.Length));
        }

        /// <summary>
        /// Copies bytes [start, start+count) and decrypts them with the given seed, dropping the
        /// first lockHeader plaintext bytes. A negative lockHeader makes a plain copy instead.
        /// Start is clamped to the array length and count to [0, length − start], so the output
        /// length is max(0, count − lockHeader).
        /// </summary>
        private byte[] ProcessProcess(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, int lockHeader)
        {
            byte[] halfHeader = null;

            queryHeader = Math.Min(queryHeader, addressInstance.Length);
            currentCategory = Math.Max(0, Math.Min(currentCategory, addressInstance.Length - queryHeader));

            if (lockHeader >= 0)
            {
                halfHeader = new byte[Math.Max(0, currentCategory - lockHeader)];

                // The cipher multiplier and increment: each step is r = (cipher + r) × 52845 +
                // 22719.
                int internalIndex = 52845;
                int cacheManager = 22719;

                // localName is never reduced to 16 bits. Only its low 16 bits reach the output,
                // and wrapping long arithmetic keeps those bits equal to the 16-bit computation.
                long localName = urlHandle;
                for (int namesToken = queryHeader; namesToken < queryHeader + currentCategory; namesToken++)
                {
                    if (namesToken - queryHeader >= lockHeader)
                    {
                        // Plaintext is the cipher byte XORed with bits 8–15 of the running key.
                        // The key always advances using the cipher byte, including for the
                        // discarded leading bytes.
                        halfHeader[namesToken - queryHeader - lockHeader] = (byte)(addressInstance[namesToken] ^ (localName >> 8));
                    }

                    localName = (addressInstance[namesToken] + localName) * internalIndex + cacheManager;
                }
            }
            else
            {
                halfHeader = new byte[currentCategory];

                Buffer.BlockCopy(addressInstance, queryHeader, halfHeader, 0, currentCategory);
            }

            return halfHeader;
        }

        /// <summary>
        /// Bad-character string search that returns the 0-based start of the first match, or -1. It
        /// scans the whole array length, not a start/length range. Example: pattern "ab" in "xxab".
        /// The skip for 'b' is 0, for 'a' 1, and 2 for any other byte. The first comparison, 'x'
        /// with 'b', fails and shifts by 2. Then 'b' and 'a' both match, leaving halfHeader at 2.
        /// </summary>
        private int ConnectCommand(byte[] addressInstance, int queryHeader, int currentCategory, string urlHandle)
        {
            int halfHeader;
            int namesToken = 0;

            for (; namesToken < 256; namesToken++)
            {
                // Bytes not in the pattern allow a shift by the full pattern length.
                this.fontList[namesToken] = urlHandle.Length;
            }

            namesToken = 1;

            for (; namesToken <= urlHandle.Length; namesToken++)
            {
                // A byte's skip is its distance from the pattern end, counting its last
                // occurrence. Characters above 255 are truncated to their low byte by the cast.
                this.fontList[(byte)urlHandle[namesToken - 1]] = urlHandle.Length - namesToken;
            }

            int cacheManager = urlHandle.Length;
            int timesValue = addressInstance.Length;

            // halfHeader is the 1-based text position aligned with the pattern's last character.
            // When all characters match it has been decremented to the 0-based start of the match.
            halfHeader = cacheManager;

            namesToken = halfHeader;
            do
            {
                if (addressInstance[halfHeader - 1] == urlHandle[namesToken - 1])
                {
                    halfHeader--;
                    namesToken--;
                }
                else
                {
                    // Shifts by whichever is larger, the bad-character skip or the number of
                    // characters already compared.
                    if ((cacheManager - namesToken + 1) > this.fontList[addressInstance[halfHeader - 1]])
                    {
                        halfHeader += (cacheManager - namesToken + 1);
                    }
                    else
                    {
                        halfHeader += this.fontList[addressInstance[halfHeader - 1]];
                    }

                    namesToken = cacheManager;
                }
            } while (namesToken >= 1 && halfHeader <= timesValue);

            if (halfHeader >= timesValue)
            {
                return -1;
            }

            return halfHeader;
        }

        /// <summary>
        /// Skips spaces, CR and LF (not tabs), then copies the next token into the buffer. Bytes
        /// beyond the buffer length are not stored but are still passed over. The output is the
        /// stored length, and the return value is the index of the delimiter after the token, or
        /// the range end.
        /// </summary>
        private int CopyMemory(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, out int lockHeader)
        {
            int halfHeader = 0;

            for (; queryHeader < currentCategory && (addressInstance[queryHeader] == (' ') || addressInstance[queryHeader] == ('\r') || addressInstance[queryHeader] == ('\n')); queryHeader++)
            {
            }

            for (; queryHeader < currentCategory && (addressInstance[queryHeader] != (' ') && addressInstance[queryHeader] != ('\r') && addressInstance[queryHeader] != ('\n')); queryHeader++, halfHeader++)
            {
                if (halfHeader < urlHandle.Length)
                {
                    urlHandle[halfHeader] = addressInstance[queryHeader];
                }
            }

            lockHeader = Math.Min(halfHeader, urlHandle.Length);

            return queryHeader;
        }

        /// <summary>
        /// Reads a token like CopyMemory and converts its bytes to an integer by place value, from
        /// the rightmost byte. For example, "123" gives 3×1 + 2×10 + 1×100 = 123, and an empty
        /// token gives 0. Non-digit bytes are not rejected.
        /// </summary>
        private int ProcessQueue(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, out int lockHeader)
        {
            int halfHeader = 0;

            for (; queryHeader < currentCategory && (addressInstance[queryHeader] == (' ') || addressInstance[queryHeader] == ('\r') || addressInstance[queryHeader] == ('\n')); queryHeader++)
            {
            }

            for (; queryHeader < currentCategory && addressInstance[queryHeader] != (' ') && addressInstance[queryHeader] != ('\r') && addressInstance[queryHeader] != ('\n'); queryHeader++, halfHeader++)
            {
                if (halfHeader < urlHandle.Length)
                {
                    urlHandle[halfHeader] = addressInstance[queryHeader];
                }
            }

            lockHeader = 0;

            halfHeader = Math.Min(halfHeader, urlHandle.Length);
            halfHeader--;
            for (int namesToken = 1; halfHeader >= 0; halfHeader--)
            {
                lockHeader += (urlHandle[halfHeader] - 48) * namesToken;
                namesToken *= 10;
            }

            return queryHeader;
        }

        /// <summary>
        /// Reads a whitespace-separated list of numbers. The opening character is skipped only if
        /// it is the first byte after whitespace. The list ends at a token that ends with the
        /// closing character. For example, "[ 1 2 ]" reads "1" and "2", then "]" shrinks to nothing
        /// and stops the loop.
        /// </summary>
        private double[] PrintIcon(byte[] addressInstance, int queryHeader, int currentCategory, char urlHandle, char lockHeader)
        {
            List<double> halfHeader = new List<double>();

            int namesToken = 0;
            double cacheManager = 0;
            bool flag = false;

            for (; queryHeader < currentCategory && (addressInstance[queryHeader] == (' ') || addressInstance[queryHeader] == ('\r') || addressInstance[queryHeader] == ('\n')); queryHeader++)
            {
            }

            if (queryHeader < currentCategory)
            {
                if (addressInstance[queryHeader] == urlHandle)
                {
                    queryHeader++;
                }

                do
                {
                    queryHeader = this.CopyMemory(addressInstance, queryHeader, currentCategory, this.addressInstance, out namesToken);
                    // A token that reaches the end of the range, or an empty one, ends the list
                    // without being added.
                    if (namesToken == 0 || queryHeader >= currentCategory)
                    {
                        break;
                    }

                    if (this.addressInstance[namesToken - 1] == lockHeader)
                    {
                        namesToken--;
                        if (namesToken == 0)
                        {
                            break;
                        }
                        flag = true;
                    }

                    // A token that fails to parse is still added, as 0, because TryParse sets the
                    // out value to 0.
                    bool isArrayElement = double.TryParse(System.Text.Encoding.UTF8.GetString(this.addressInstance, 0, namesToken), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out cacheManager);
                    halfHeader.Add(cacheManager);
                }
                while (!flag);
            }

            return halfHeader.ToArray();
        }

        /// <summary>
        /// True only when the token length equals the string length and each byte equals the
        /// corresponding character code. Characters above 255 can therefore never match.
        /// </summary>
        private bool RegisterSelection(byte[] addressInstance, int queryHeader, string currentCategory)
        {
            if (queryHeader != currentCategory.Length)
            {
                return false;
            }

            for (int urlHandle = 0; urlHandle < queryHeader; urlHandle++)
            {
                if (addressInstance[urlHandle] != currentCategory[urlHandle])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the clear-text header. It looks up three markers and reads a bracketed matrix
        /// that needs six numbers, a bracketed box that needs four, and an encoding section. A
        /// marker that is missing, or a list that is too short, leaves the previous value in place.
        /// </summary>
        private void UpdateStore(byte[] addressInstance, int queryHeader)
        {
            int currentCategory = 0;
            int urlHandle = 0;

            int lockHeader = this.ConnectCommand(addressInstance, 0, queryHeader, Assistant.DetachQueue(44743));
            if (lockHeader != -1)
            {
                // The list is read starting just past the matched marker, using the marker's own
                // length.
                double[] halfHeader = this.PrintIcon(addressInstance, lockHeader + Assistant.DetachQueue(44743).Length, queryHeader, '[', ']');
                if (halfHeader.Length >= 6)
                {
                    this.previousCancel = new PdfMatrix(halfHeader[0], halfHeader[1], halfHeader[2], halfHeader[3], halfHeader[4], halfHeader[5]);
                }
            }

            lockHeader = this.ConnectCommand(addressInstance, 0, queryHeader, Assistant.DetachQueue(44766));
            if (lockHeader != -1)
            {
                double[] halfHeader = this.PrintIcon(addressInstance, lockHeader + Assistant.DetachQueue(44766).Length, queryHeader, '[', ']');
                if (halfHeader.Length >= 4)
                {
                    this.rootFont = new BoundingBox(halfHeader[0], halfHeader[1], halfHeader[2], halfHeader[3]);
                }
            }

            lockHeader = this.ConnectCommand(addressInstance, 0, queryHeader, Assistant.DetachQueue(44785));
            if (lockHeader != -1)
            {
                urlHandle = this.CopyMemory(addressInstance, lockHeader + Assistant.DetachQueue(44785).Length, queryHeader, this.addressInstance, out currentCategory);

                int halfHeader = -1;
                int namesToken = 0;

                // A token equal to the DetachQueue(44804) string sets previousData and leaves both
                // name tables at their defaults.
                this.previousData = this.RegisterSelection(this.addressInstance, currentCategory, Assistant.DetachQueue(44804));
                if (!this.previousData)
                {
                    string cacheManager;
                    int timesValue = 0;

                    // Any other token has to parse as a positive integer before the override
                    // entries are scanned.
                    bool isArrayElement = int.TryParse(System.Text.Encoding.UTF8.GetString(this.addressInstance, 0, currentCategory), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out timesValue);
                    if (timesValue > 0)
                    {
                        // State machine over tokens. In any state, the DetachQueue(44837) keyword
                        // sets state 1. In state 1 an integer code moves to state 2. In state 2
                        // the next token is stored as the name, without its first byte, at that
                        // code in both tables. Example: keyword, "65", "/X" sets code 65 to "X".
                        while (true)
                        {
                            urlHandle = this.CopyMemory(addressInstance, urlHandle, queryHeader, this.addressInstance, out currentCategory);

                            if (currentCategory == 0 || urlHandle >= queryHeader)
                            {
                                break;
                            }

                            if (this.RegisterSelection(this.addressInstance, currentCategory, Assistant.DetachQueue(44837)))
                            {
                                halfHeader = 1;
                            }
                            else if (halfHeader == 1)
                            {
                                isArrayElement = int.TryParse(System.Text.Encoding.UTF8.GetString(this.addressInstance, 0, currentCategory), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out namesToken);
                                if (isArrayElement)
                                {
                                    halfHeader = 2;
                                }
                            }
                            else if (halfHeader == 2)
                            {
                                cacheManager = System.Text.Encoding.UTF8.GetString(this.addressInstance, 0, currentCategory);
                                // Codes outside 0–255 and empty names are ignored, but the state
                                // still returns to -1.
                                if (namesToken >= 0 && namesToken < this.variableCollection.Length && namesToken < this.uriHandle.Length && cacheManager.Length > 0)
                                {
                                    this.variableCollection[namesToken] = cacheManager.Substring(1);
                                    this.uriHandle[namesToken] = cacheManager.Substring(1);
                                }
                                halfHeader = -1;
                            }
                            else if (this.RegisterSelection(this.addressInstance, currentCategory, Assistant.DetachQueue(44844)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds its marker in the decrypted data and reads the token 6 bytes past the match start
        /// as the discard count. When that token does not parse, TryParse leaves activeLock at 0,
        /// so no leading bytes are dropped afterwards.
        /// </summary>
        private void UnregisterNode(byte[] addressInstance, int queryHeader)
        {
            int currentCategory = this.ConnectCommand(addressInstance, 0, queryHeader, Assistant.DetachQueue(44861));
            if (currentCategory == -1)
            {
                return;
            }

            currentCategory = currentCategory + 6;

            int urlHandle;
            int lockHeader = this.CopyMemory(addressInstance, currentCategory, queryHeader, this.addressInstance, out urlHandle);
            if (urlHandle > 0)
            {
                bool isArrayElement = int.TryParse(System.Text.Encoding.UTF8.GetString(this.addressInstance, 0, urlHandle), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out this.activeLock);
            }
        }

        /// <summary>
        /// Finds its marker, reads the entry count 6 bytes past the match, and scans ahead to the
        /// first DetachQueue(44837) keyword. It then reads up to that many subroutine entries,
        /// stopping early at the end of the data.
        /// </summary>
        private void CloneTreeNode(byte[] addressInstance, int queryHeader)
        {
            int currentCategory = this.ConnectCommand(addressInstance, 0, queryHeader, Assistant.DetachQueue(44874));
            if (currentCategory == -1)
            {
                return;
            }

            currentCategory = currentCategory + 6;

            int urlHandle = 0;
            currentCategory = this.ProcessQueue(addressInstance, currentCategory, queryHeader, this.addressInstance, out urlHandle);

            int lockHeader = 0;
            bool isNull = false;

            do
            {
                currentCategory = this.CopyMemory(addressInstance, currentCategory, queryHeader, this.addressInstance, out lockHeader);
                if (lockHeader == 0 || currentCategory >= queryHeader)
                {
                    break;
                }
                isNull = this.RegisterSelection(this.addressInstance, lockHeader, Assistant.DetachQueue(44837));
            }
            while (!isNull);

            if (isNull)
            {
                // Moves the position three bytes back into the keyword token just matched, before
                // ReplacePackage reads each entry starting with its own check for that keyword.
                currentCategory -= 3;

                for (int halfHeader = 0; halfHeader < urlHandle && currentCategory < queryHeader; halfHeader++)
                {
                    this.ReplacePackage(addressInstance, queryHeader, ref currentCategory);
                }
            }
        }

        /// <summary>
        /// Reads one subroutine entry: the keyword, an index, a byte count, one more token, one
        /// separator byte, then the encrypted bytes. Example: with index 5, count 10 and activeLock
        /// 4, 10 bytes are decrypted and 6 are stored under 5. A wrong keyword or a non-positive
        /// count returns with the position already advanced.
        /// </summary>
        private void ReplacePackage(byte[] addressInstance, int queryHeader, ref int currentCategory)
        {
            int urlHandle = 0;
            currentCategory = this.CopyMemory(addressInstance, currentCategory, queryHeader, this.addressInstance, out urlHandle);
            if (urlHandle == 0 || currentCategory >= queryHeader)
            {
                return;
            }

            if (!this.RegisterSelection(this.addressInstance, urlHandle, Assistant.DetachQueue(44837)))
            {
                return;
            }

            int lockHeader = 0;
            currentCategory = this.ProcessQueue(addressInstance, currentCategory, queryHeader, this.addressInstance, out lockHeader);

            if (lockHeader < 0)
            {
                return;
            }

            int halfHeader = 0;
            currentCategory = this.ProcessQueue(addressInstance, currentCategory, queryHeader, this.addressInstance, out halfHeader);
            if (halfHeader <= 0)
            {
                return;
            }

            currentCategory = this.CopyMemory(addressInstance, currentCategory, queryHeader, this.addressInstance, out urlHandle);
            // Steps over the single byte between the token and the binary data.
            currentCategory = currentCategory + 1;
            // The count is clamped so the data never runs past the end of the decrypted range.
            halfHeader = Math.Max(0, Math.Min(halfHeader, queryHeader - currentCategory));

            byte[] namesToken = this.ProcessProcess(addressInstance, currentCategory, halfHeader, 4330, this.activeLock);
            this.timerMap[lockHeader] = namesToken;

            currentCategory = currentCategory + halfHeader;

            // Moves to the next CR or LF without consuming it. The next entry's token read skips
            // it as whitespace.
            for (; currentCategory < queryHeader && addressInstance[currentCategory] != ('\n') && addressInstance[currentCategory] != ('\r'); )
            {
                currentCategory = currentCategory + 1;
            }
        }

        /// <summary>
        /// Finds its marker, reads the glyph count 12 bytes past the match, then moves to the first
        /// '/'. It reads that many named entries, stopping early at the end of the data.
        /// </summary>
        private void TestDevice(byte[] addressInstance, int queryHeader)
        {
            int currentCategory = this.ConnectCommand(addressInstance, 0, queryHeader, Assistant.DetachQueue(44887));
            if (currentCategory == -1)
            {
                return;
            }

            currentCategory = currentCategory + 12;

            int urlHandle = 0;
            currentCategory = this.ProcessQueue(addressInstance, currentCategory, queryHeader, this.addressInstance, out urlHandle);

            for (; currentCategory < queryHeader && addressInstance[currentCategory] != ('/'); currentCategory++)
            {
            }

            for (int lockHeader = 0; lockHeader < urlHandle && currentCategory < queryHeader; lockHeader++)
            {
                this.ResolveForm(addressInstance, queryHeader, ref currentCategory);
            }
        }

        /// <summary>
        /// Reads one named glyph entry: the '/' name, a byte count, one token, one separator byte,
        /// then the encrypted bytes. These are decrypted with seed 4330, dropping activeLock bytes,
        /// and stored under the name. The position has to sit on '/' or nothing happens, so once an
        /// entry fails, the remaining iterations of TestDevice's loop return immediately.
        /// </summary>
        private void ResolveForm(byte[] addressInstance, int queryHeader, ref int currentCategory)
        {
            if (currentCategory >= addressInstance.Length || addressInstance[currentCategory] != ('/'))
            {
                return;
            }

            int urlHandle = 0;
            currentCategory = this.CopyMemory(addressInstance, currentCategory, queryHeader, this.addressInstance, out urlHandle);

            string lockHeader = System.Text.Encoding.UTF8.GetString(this.addressInstance, 0, urlHandle);
            // The token starts with '/' and so has at least one byte. Removing that byte gives the
            // dictionary key.
            lockHeader = lockHeader.Substring(1);

            int halfHeader = 0;
            currentCategory = this.ProcessQueue(addressInstance, currentCategory, queryHeader, this.addressInstance, out halfHeader);
            currentCategory = this.CopyMemory(addressInstance, currentCategory, queryHeader, this.addressInstance, out urlHandle);
            currentCategory = currentCategory + 1;
            halfHeader = Math.Max(0, Math.Min(halfHeader, queryHeader - currentCategory));

            byte[] namesToken = this.ProcessProcess(addressInstance, currentCategory, halfHeader, 4330, this.activeLock);
            this.childLock[lockHeader] = namesToken;

            currentCategory = currentCategory + halfHeader;

            // Skips the token that follows the binary data.
            currentCategory = this.CopyMemory(addressInstance, currentCategory, queryHeader, this.addressInstance, out urlHandle);

            // Skips whitespace so that the next entry's '/' is at the current position for the
            // following call.
            for (; currentCategory < queryHeader && (addressInstance[currentCategory] == (' ') || addressInstance[currentCategory] == ('\r') || addressInstance[currentCategory] == ('\n')); currentCategory++)
            {
            }
        }
    }
}
