/*
 * Loads a font program made of a plain-text header followed by an encrypted data block, and serves
 * per-character byte data from it. UncheckTextFile drives the load: ProcessStream copies the
 * header up to a marker word, and ReadBlock takes the rest. The five-argument ProcessValue
 * decrypts that rest, and ProcessToken, ProcessStag, the two-argument ProcessValue and
 * ProcessStatus then fill the matrix, bounding box, name tables and the two entry dictionaries.
 * Every word reader writes into the shared encodings buffer and every search rebuilds the shared
 * path table, so parsing calls must not overlap on one instance. The constructor fills the name
 * tables with defaults, and header data only overwrites single codes. CheckAspect, RegisterPane
 * and FreeDialog just read the dictionaries built during the load, and DisposeFunction hands this
 * instance to a new StoreSerializer for each glyph.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac {
    /// <summary>
    /// Parses a font program that holds encrypted glyph data.
    /// </summary>
    internal class StoreInvoker : DockingPaneAttribute {
        /// <summary>
        /// Set only by ProcessToken. It is true when the word after the encoding token equals the
        /// predefined name string, and in that case no per-code names are read from the header.
        /// </summary>
        private bool isrecovery;
        /// <summary>
        /// Font matrix. ProcessToken replaces it only when at least six numbers follow the matrix
        /// token, and its M11 sets timerHandle at the end of UncheckTextFile.
        /// </summary>
        private PdfMatrix index;
        /// <summary>
        /// Scratch buffer of 1024 bytes that every word reader writes into. A word's content is
        /// valid only until the next read, so callers turn it into a string or number straight
        /// away.
        /// </summary>
        private byte[] encodings;
        /// <summary>
        /// Second 256-entry name table. Encoder fills it and ProcessToken updates it alongside
        /// destinations, and CheckAspect looks names up here.
        /// </summary>
        private String[] queues;
        /// <summary>
        /// Name table exposed through Join. FileAsset fills it with the same defaults as queues,
        /// and ProcessToken overwrites it per code.
        /// </summary>
        private String[] destinations;
        /// <summary>
        /// Count of leading bytes dropped from each decrypted entry. It is 4 unless ProcessStag
        /// reads another value, and it is passed as the last argument of the decrypting
        /// ProcessValue, where a negative value stores entries without decryption.
        /// </summary>
        private Int32 list;
        /// <summary>
        /// Skip table for ProcessAttribute, indexed by byte value. It is rebuilt on every search,
        /// so it only holds the shifts of the last pattern searched.
        /// </summary>
        private Int32[] path;
        /// <summary>
        /// Decrypted entries keyed by the integer index read in ProcessDataPos. A repeated index
        /// keeps the later entry.
        /// </summary>
        private Dictionary<Int32, byte[]> elements;
        /// <summary>
        /// Decrypted entries keyed by the name read in ProcessPos, without its leading slash. A
        /// repeated name keeps the later entry, and the final count becomes DetachPath.
        /// </summary>
        private Dictionary<String, byte[]> pendings;
        /// <summary>
        /// Single-record table built at the end of UncheckTextFile. It is null until then.
        /// </summary>
        private OtfEncodingRecordTable[] documentss;

        /// <summary>
        /// Initializes a new instance of the StoreInvoker class.
        /// </summary>
        internal StoreInvoker() {
            // Starting matrix, used when the header has no usable matrix. ProcessToken replaces it
            // only when six values are found.
            this.index = new PdfMatrix();
            this.encodings = new Byte[1024];
            // One slot per byte value, matching the byte-indexed lookups in ProcessAttribute.
            this.path = new Int32[256];
            // Default skip count for decrypted entries. It is kept when the data block has no
            // token for ProcessStag to read.
            this.list = 4;
            // Both dictionaries start empty. UncheckTextFile fills them, and lookups made before
            // that return null.
            this.elements = new Dictionary<Int32, byte[]>();
            this.pendings = new Dictionary<String, byte[]>();

            childVariable = ClientQueue.windowID;
            // Both name tables are filled before any font is parsed, so ProcessToken can overwrite
            // single codes while unset codes keep their defaults.
            FileAsset();
            Encoder();
        }

        /// <summary>
        /// Gets a value indicating whether the encoding entry named the predefined encoding.
        /// </summary>
        internal Boolean UpdateEmulator {
            // Meaningful only after UncheckTextFile has run. It is false before then and when the
            // header gives an explicit per-code list.
            get { return isrecovery; }
        }

        internal override String[] Join {
            // Returns the live array, so changes a caller makes are seen by this instance.
            get { return this.destinations;  }
        }

        /// <summary>
        /// Gets array of OtfEncodingRecordTable that represents OpenType font cmap table.
        /// </summary>
        internal override OtfEncodingRecordTable[] JoinDisk {
            // Null until UncheckTextFile has run; afterwards it holds exactly one record.
            get { return this.documentss; }
        }

        /// <summary>
        /// Checks whether the stream starts with a supported font header.
        /// </summary>
        /// <param name="stream">Stream that contains the font program.</param>
        /// <returns>True if the header is recognized otherwise false.</returns>
        internal static Boolean FindBitmap(Stream stream) {
            // Only the first 24 bytes are examined, so either marker must begin within them.
            Byte[] cmapBuffer = new Byte[24];
            // The stream is left advanced by the bytes read, up to 24.
            Int32 cmapInstance = stream.Read(cmapBuffer, 0, cmapBuffer.Length);
            // The whole buffer is decoded even when fewer bytes arrived. The unfilled tail stays
            // zero bytes.
            String cmapID = Encoding.UTF8.GetString(cmapBuffer, 0, cmapBuffer.Length);
            // Either of two header strings is accepted. The second one is checked only when the
            // first is absent.
            if (cmapID.IndexOf(AssemblyDesigner.QuoteXmlFile(44663)) == -1) {
                return cmapID.IndexOf(AssemblyDesigner.QuoteXmlFile(44684)) != -1;
            }
            return true;
        }

        /// <summary>
        /// Initializes the default character name table.
        /// </summary>
        private void FileAsset() {
            // Each call allocates a new table, so calling this again discards names taken from a
            // parsed header.
            this.destinations = new String[256];

            // Every code first gets the same default name, so the codes not assigned below keep
            // it: 0–31, 127–160 and the gaps above 175.
            for (Int32 i = 0; i < this.destinations.Length; i++) {
                this.destinations[i] = AssemblyDesigner.QuoteXmlFile(30907);
            }
            
            // From here, codes 32–126 get individual names. The ids are read through
            // AssemblyDesigner and are not interpreted in this class.
            this.destinations[32] = AssemblyDesigner.QuoteXmlFile(30922);
            this.destinations[33] = AssemblyDesigner.QuoteXmlFile(30933);
            this.destinations[34] = AssemblyDesigner.QuoteXmlFile(30946);
            this.destinations[35] = AssemblyDesigner.QuoteXmlFile(30963);
            this.destinations[36] = AssemblyDesigner.QuoteXmlFile(30984);
            this.destinations[37] = AssemblyDesigner.QuoteXmlFile(30997);
            this.destinations[38] = AssemblyDesigner.QuoteXmlFile(31012);
            this.destinations[39] = AssemblyDesigner.QuoteXmlFile(31031);
            this.destinations[40] = AssemblyDesigner.QuoteXmlFile(31052);
            this.destinations[41] = AssemblyDesigner.QuoteXmlFile(31071);
            this.destinations[42] = AssemblyDesigner.QuoteXmlFile(31092);
            this.destinations[43] = AssemblyDesigner.QuoteXmlFile(31109);
            this.destinations[44] = AssemblyDesigner.QuoteXmlFile(31118);
            this.destinations[45] = AssemblyDesigner.QuoteXmlFile(31129);
            this.destinations[46] = AssemblyDesigner.QuoteXmlFile(31142);
            this.destinations[47] = AssemblyDesigner.QuoteXmlFile(31155);
            this.destinations[48] = AssemblyDesigner.QuoteXmlFile(31166);
            this.destinations[49] = AssemblyDesigner.QuoteXmlFile(31175);
            this.destinations[50] = AssemblyDesigner.QuoteXmlFile(31182);
            this.destinations[51] = AssemblyDesigner.QuoteXmlFile(31189);
            this.destinations[52] = AssemblyDesigner.QuoteXmlFile(31200);
            this.destinations[53] = AssemblyDesigner.QuoteXmlFile(31209);
            this.destinations[54] = AssemblyDesigner.QuoteXmlFile(31218);
            this.destinations[55] = AssemblyDesigner.QuoteXmlFile(31225);
            this.destinations[56] = AssemblyDesigner.QuoteXmlFile(31236);
            this.destinations[57] = AssemblyDesigner.QuoteXmlFile(31247);
            this.destinations[58] = AssemblyDesigner.QuoteXmlFile(31256);
            this.destinations[59] = AssemblyDesigner.QuoteXmlFile(31267);
            this.destinations[60] = AssemblyDesigner.QuoteXmlFile(31286);
            this.destinations[61] = AssemblyDesigner.QuoteXmlFile(31295);
            this.destinations[62] = AssemblyDesigner.QuoteXmlFile(31306);
            this.destinations[63] = AssemblyDesigner.QuoteXmlFile(31321);
            this.destinations[64] = AssemblyDesigner.QuoteXmlFile(31338);
            this.destinations[65] = AssemblyDesigner.QuoteXmlFile(31343);
            this.destinations[66] = AssemblyDesigner.QuoteXmlFile(31346);
            this.destinations[67] = AssemblyDesigner.QuoteXmlFile(31349);
            this.destinations[68] = AssemblyDesigner.QuoteXmlFile(31352);
            this.destinations[69] = AssemblyDesigner.QuoteXmlFile(31355);
            this.destinations[70] = AssemblyDesigner.QuoteXmlFile(31358);
            this.destinations[71] = AssemblyDesigner.QuoteXmlFile(31361);
            this.destinations[72] = AssemblyDesigner.QuoteXmlFile(166);
            this.destinations[73] = AssemblyDesigner.QuoteXmlFile(31364);
            this.destinations[74] = AssemblyDesigner.QuoteXmlFile(31367);
            this.destinations[75] = AssemblyDesigner.QuoteXmlFile(31370);
            this.destinations[76] = AssemblyDesigner.QuoteXmlFile(31373);
            this.destinations[77] = AssemblyDesigner.QuoteXmlFile(31376);
            this.destinations[78] = AssemblyDesigner.QuoteXmlFile(31379);
            this.destinations[79] = AssemblyDesigner.QuoteXmlFile(31382);
            this.destinations[80] = AssemblyDesigner.QuoteXmlFile(31385);
            this.destinations[81] = AssemblyDesigner.QuoteXmlFile(31388);
            this.destinations[82] = AssemblyDesigner.QuoteXmlFile(31391);
            this.destinations[83] = AssemblyDesigner.QuoteXmlFile(31394);
            this.destinations[84] = AssemblyDesigner.QuoteXmlFile(31397);
            this.destinations[85] = AssemblyDesigner.QuoteXmlFile(31400);
            this.destinations[86] = AssemblyDesigner.QuoteXmlFile(163);
            this.destinations[87] = AssemblyDesigner.QuoteXmlFile(31403);
            this.destinations[88] = AssemblyDesigner.QuoteXmlFile(31406);
            this.destinations[89] = AssemblyDesigner.QuoteXmlFile(31409);
            this.destinations[90] = AssemblyDesigner.QuoteXmlFile(31412);
            this.destinations[91] = AssemblyDesigner.QuoteXmlFile(31415);
            this.destinations[92] = AssemblyDesigner.QuoteXmlFile(31438);
            this.destinations[93] = AssemblyDesigner.QuoteXmlFile(31457);
            this.destinations[94] = AssemblyDesigner.QuoteXmlFile(31482);
            this.destinations[95] = AssemblyDesigner.QuoteXmlFile(31505);
            this.destinations[96] = AssemblyDesigner.QuoteXmlFile(31526);
            this.destinations[97] = AssemblyDesigner.QuoteXmlFile(31545);
            this.destinations[98] = AssemblyDesigner.QuoteXmlFile(31548);
            this.destinations[99] = AssemblyDesigner.QuoteXmlFile(31551);
            this.destinations[100] = AssemblyDesigner.QuoteXmlFile(31554);
            this.destinations[101] = AssemblyDesigner.QuoteXmlFile(31557);
            this.destinations[102] = AssemblyDesigner.QuoteXmlFile(31560);
            this.destinations[103] = AssemblyDesigner.QuoteXmlFile(31563);
            this.destinations[104] = AssemblyDesigner.QuoteXmlFile(31566);
            this.destinations[105] = AssemblyDesigner.QuoteXmlFile(31569);
            this.destinations[106] = AssemblyDesigner.QuoteXmlFile(31572);
            this.destinations[107] = AssemblyDesigner.QuoteXmlFile(31575);
            this.destinations[108] = AssemblyDesigner.QuoteXmlFile(31578);
            this.destinations[109] = AssemblyDesigner.QuoteXmlFile(31581);
            this.destinations[110] = AssemblyDesigner.QuoteXmlFile(31584);
            this.destinations[111] = AssemblyDesigner.QuoteXmlFile(31587);
            this.destinations[112] = AssemblyDesigner.QuoteXmlFile(31590);
            this.destinations[113] = AssemblyDesigner.QuoteXmlFile(31593);
            this.destinations[114] = AssemblyDesigner.QuoteXmlFile(31596);
            this.destinations[115] = AssemblyDesigner.QuoteXmlFile(31599);
            this.destinations[116] = AssemblyDesigner.QuoteXmlFile(31602);
            this.destinations[117] = AssemblyDesigner.QuoteXmlFile(31605);
            this.destinations[118] = AssemblyDesigner.QuoteXmlFile(31608);
            this.destinations[119] = AssemblyDesigner.QuoteXmlFile(31611);
            this.destinations[120] = AssemblyDesigner.QuoteXmlFile(31614);
            this.destinations[121] = AssemblyDesigner.QuoteXmlFile(31617);
            this.destinations[122] = AssemblyDesigner.QuoteXmlFile(31620);
            this.destinations[123] = AssemblyDesigner.QuoteXmlFile(31623);
            this.destinations[124] = AssemblyDesigner.QuoteXmlFile(31642);
            this.destinations[125] = AssemblyDesigner.QuoteXmlFile(31649);
            this.destinations[126] = AssemblyDesigner.QuoteXmlFile(31670);
            // Codes from 161 upward are set sparsely, and any code not listed keeps the default
            // from the loop.
            this.destinations[161] = AssemblyDesigner.QuoteXmlFile(31691);
            this.destinations[162] = AssemblyDesigner.QuoteXmlFile(31712);
            this.destinations[163] = AssemblyDesigner.QuoteXmlFile(31721);
            this.destinations[164] = AssemblyDesigner.QuoteXmlFile(31738);
            this.destinations[165] = AssemblyDesigner.QuoteXmlFile(31755);
            this.destinations[166] = AssemblyDesigner.QuoteXmlFile(31762);
            this.destinations[167] = AssemblyDesigner.QuoteXmlFile(31775);
            this.destinations[168] = AssemblyDesigner.QuoteXmlFile(44713);
            this.destinations[169] = AssemblyDesigner.QuoteXmlFile(31807);
            this.destinations[170] = AssemblyDesigner.QuoteXmlFile(31830);
            this.destinations[171] = AssemblyDesigner.QuoteXmlFile(31855);
            this.destinations[172] = AssemblyDesigner.QuoteXmlFile(31882);
            this.destinations[173] = AssemblyDesigner.QuoteXmlFile(31909);
            this.destinations[174] = AssemblyDesigner.QuoteXmlFile(31938);
            this.destinations[175] = AssemblyDesigner.QuoteXmlFile(31943);
            this.destinations[177] = AssemblyDesigner.QuoteXmlFile(31948);
            this.destinations[178] = AssemblyDesigner.QuoteXmlFile(31961);
            this.destinations[179] = AssemblyDesigner.QuoteXmlFile(31974);
            this.destinations[180] = AssemblyDesigner.QuoteXmlFile(31993);
            this.destinations[182] = AssemblyDesigner.QuoteXmlFile(32022);
            this.destinations[183] = AssemblyDesigner.QuoteXmlFile(32041);
            this.destinations[184] = AssemblyDesigner.QuoteXmlFile(32054);
            this.destinations[185] = AssemblyDesigner.QuoteXmlFile(32083);
            this.destinations[186] = AssemblyDesigner.QuoteXmlFile(32108);
            this.destinations[187] = AssemblyDesigner.QuoteXmlFile(32135);
            this.destinations[188] = AssemblyDesigner.QuoteXmlFile(32164);
            this.destinations[189] = AssemblyDesigner.QuoteXmlFile(32181);
            this.destinations[191] = AssemblyDesigner.QuoteXmlFile(32204);
            this.destinations[193] = AssemblyDesigner.QuoteXmlFile(32229);
            this.destinations[194] = AssemblyDesigner.QuoteXmlFile(32240);
            this.destinations[195] = AssemblyDesigner.QuoteXmlFile(32251);
            this.destinations[196] = AssemblyDesigner.QuoteXmlFile(32272);
            this.destinations[197] = AssemblyDesigner.QuoteXmlFile(32283);
            this.destinations[198] = AssemblyDesigner.QuoteXmlFile(32296);
            this.destinations[199] = AssemblyDesigner.QuoteXmlFile(32307);
            this.destinations[200] = AssemblyDesigner.QuoteXmlFile(32326);
            this.destinations[202] = AssemblyDesigner.QuoteXmlFile(32343);
            this.destinations[203] = AssemblyDesigner.QuoteXmlFile(32352);
            this.destinations[205] = AssemblyDesigner.QuoteXmlFile(32367);
            this.destinations[206] = AssemblyDesigner.QuoteXmlFile(32392);
            this.destinations[207] = AssemblyDesigner.QuoteXmlFile(32405);
            this.destinations[208] = AssemblyDesigner.QuoteXmlFile(32416);
            this.destinations[225] = AssemblyDesigner.QuoteXmlFile(32429);
            this.destinations[227] = AssemblyDesigner.QuoteXmlFile(32434);
            this.destinations[232] = AssemblyDesigner.QuoteXmlFile(32457);
            this.destinations[233] = AssemblyDesigner.QuoteXmlFile(32470);
            this.destinations[234] = AssemblyDesigner.QuoteXmlFile(32483);
            this.destinations[235] = AssemblyDesigner.QuoteXmlFile(32488);
            this.destinations[241] = AssemblyDesigner.QuoteXmlFile(32513);
            this.destinations[245] = AssemblyDesigner.QuoteXmlFile(32518);
            this.destinations[248] = AssemblyDesigner.QuoteXmlFile(32535);
            this.destinations[249] = AssemblyDesigner.QuoteXmlFile(32548);
            this.destinations[250] = AssemblyDesigner.QuoteXmlFile(32561);
            this.destinations[251] = AssemblyDesigner.QuoteXmlFile(32566);
        }

        private void Encoder() {
            // Builds a second table with exactly the same content as FileAsset. queues and
            // destinations therefore start equal, but a caller writing through the Join array
            // changes only destinations.
            this.queues = new String[256];

            // Same default fill as in FileAsset. Changing the defaults in one method means
            // changing them in the other to keep the two tables in step.
            for (Int32 i = 0; i < this.queues.Length; i++) {
                this.queues[i] = AssemblyDesigner.QuoteXmlFile(30907);
            }

            this.queues[32] = AssemblyDesigner.QuoteXmlFile(30922);
            this.queues[33] = AssemblyDesigner.QuoteXmlFile(30933);
            this.queues[34] = AssemblyDesigner.QuoteXmlFile(30946);
            this.queues[35] = AssemblyDesigner.QuoteXmlFile(30963);
            this.queues[36] = AssemblyDesigner.QuoteXmlFile(30984);
            this.queues[37] = AssemblyDesigner.QuoteXmlFile(30997);
            this.queues[38] = AssemblyDesigner.QuoteXmlFile(31012);
            this.queues[39] = AssemblyDesigner.QuoteXmlFile(31031);
            this.queues[40] = AssemblyDesigner.QuoteXmlFile(31052);
            this.queues[41] = AssemblyDesigner.QuoteXmlFile(31071);
            this.queues[42] = AssemblyDesigner.QuoteXmlFile(31092);
            this.queues[43] = AssemblyDesigner.QuoteXmlFile(31109);
            this.queues[44] = AssemblyDesigner.QuoteXmlFile(31118);
            this.queues[45] = AssemblyDesigner.QuoteXmlFile(31129);
            this.queues[46] = AssemblyDesigner.QuoteXmlFile(31142);
            this.queues[47] = AssemblyDesigner.QuoteXmlFile(31155);
            this.queues[48] = AssemblyDesigner.QuoteXmlFile(31166);
            this.queues[49] = AssemblyDesigner.QuoteXmlFile(31175);
            this.queues[50] = AssemblyDesigner.QuoteXmlFile(31182);
            this.queues[51] = AssemblyDesigner.QuoteXmlFile(31189);
            this.queues[52] = AssemblyDesigner.QuoteXmlFile(31200);
            this.queues[53] = AssemblyDesigner.QuoteXmlFile(31209);
            this.queues[54] = AssemblyDesigner.QuoteXmlFile(31218);
            this.queues[55] = AssemblyDesigner.QuoteXmlFile(31225);
            this.queues[56] = AssemblyDesigner.QuoteXmlFile(31236);
            this.queues[57] = AssemblyDesigner.QuoteXmlFile(31247);
            this.queues[58] = AssemblyDesigner.QuoteXmlFile(31256);
            this.queues[59] = AssemblyDesigner.QuoteXmlFile(31267);
            this.queues[60] = AssemblyDesigner.QuoteXmlFile(31286);
            this.queues[61] = AssemblyDesigner.QuoteXmlFile(31295);
            this.queues[62] = AssemblyDesigner.QuoteXmlFile(31306);
            this.queues[63] = AssemblyDesigner.QuoteXmlFile(31321);
            this.queues[64] = AssemblyDesigner.QuoteXmlFile(31338);
            this.queues[65] = AssemblyDesigner.QuoteXmlFile(31343);
            this.queues[66] = AssemblyDesigner.QuoteXmlFile(31346);
            this.queues[67] = AssemblyDesigner.QuoteXmlFile(31349);
            this.queues[68] = AssemblyDesigner.QuoteXmlFile(31352);
            this.queues[69] = AssemblyDesigner.QuoteXmlFile(31355);
            this.queues[70] = AssemblyDesigner.QuoteXmlFile(31358);
            this.queues[71] = AssemblyDesigner.QuoteXmlFile(31361);
            this.queues[72] = AssemblyDesigner.QuoteXmlFile(166);
            this.queues[73] = AssemblyDesigner.QuoteXmlFile(31364);
            this.queues[74] = AssemblyDesigner.QuoteXmlFile(31367);
            this.queues[75] = AssemblyDesigner.QuoteXmlFile(31370);
            this.queues[76] = AssemblyDesigner.QuoteXmlFile(31373);
            this.queues[77] = AssemblyDesigner.QuoteXmlFile(31376);
            this.queues[78] = AssemblyDesigner.QuoteXmlFile(31379);
            this.queues[79] = AssemblyDesigner.QuoteXmlFile(31382);
            this.queues[80] = AssemblyDesigner.QuoteXmlFile(31385);
            this.queues[81] = AssemblyDesigner.QuoteXmlFile(31388);
            this.queues[82] = AssemblyDesigner.QuoteXmlFile(31391);
            this.queues[83] = AssemblyDesigner.QuoteXmlFile(31394);
            this.queues[84] = AssemblyDesigner.QuoteXmlFile(31397);
            this.queues[85] = AssemblyDesigner.QuoteXmlFile(31400);
            this.queues[86] = AssemblyDesigner.QuoteXmlFile(163);
            this.queues[87] = AssemblyDesigner.QuoteXmlFile(31403);
            this.queues[88] = AssemblyDesigner.QuoteXmlFile(31406);
            this.queues[89] = AssemblyDesigner.QuoteXmlFile(31409);
            this.queues[90] = AssemblyDesigner.QuoteXmlFile(31412);
            this.queues[91] = AssemblyDesigner.QuoteXmlFile(31415);
            this.queues[92] = AssemblyDesigner.QuoteXmlFile(31438);
            this.queues[93] = AssemblyDesigner.QuoteXmlFile(31457);
            this.queues[94] = AssemblyDesigner.QuoteXmlFile(31482);
            this.queues[95] = AssemblyDesigner.QuoteXmlFile(31505);
            this.queues[96] = AssemblyDesigner.QuoteXmlFile(31526);
            this.queues[97] = AssemblyDesigner.QuoteXmlFile(31545);
            this.queues[98] = AssemblyDesigner.QuoteXmlFile(31548);
            this.queues[99] = AssemblyDesigner.QuoteXmlFile(31551);
            this.queues[100] = AssemblyDesigner.QuoteXmlFile(31554);
            this.queues[101] = AssemblyDesigner.QuoteXmlFile(31557);
            this.queues[102] = AssemblyDesigner.QuoteXmlFile(31560);
            this.queues[103] = AssemblyDesigner.QuoteXmlFile(31563);
            this.queues[104] = AssemblyDesigner.QuoteXmlFile(31566);
            this.queues[105] = AssemblyDesigner.QuoteXmlFile(31569);
            this.queues[106] = AssemblyDesigner.QuoteXmlFile(31572);
            this.queues[107] = AssemblyDesigner.QuoteXmlFile(31575);
            this.queues[108] = AssemblyDesigner.QuoteXmlFile(31578);
            this.queues[109] = AssemblyDesigner.QuoteXmlFile(31581);
            this.queues[110] = AssemblyDesigner.QuoteXmlFile(31584);
            this.queues[111] = AssemblyDesigner.QuoteXmlFile(31587);
            this.queues[112] = AssemblyDesigner.QuoteXmlFile(31590);
            this.queues[113] = AssemblyDesigner.QuoteXmlFile(31593);
            this.queues[114] = AssemblyDesigner.QuoteXmlFile(31596);
            this.queues[115] = AssemblyDesigner.QuoteXmlFile(31599);
            this.queues[116] = AssemblyDesigner.QuoteXmlFile(31602);
            this.queues[117] = AssemblyDesigner.QuoteXmlFile(31605);
            this.queues[118] = AssemblyDesigner.QuoteXmlFile(31608);
            this.queues[119] = AssemblyDesigner.QuoteXmlFile(31611);
            this.queues[120] = AssemblyDesigner.QuoteXmlFile(31614);
            this.queues[121] = AssemblyDesigner.QuoteXmlFile(31617);
            this.queues[122] = AssemblyDesigner.QuoteXmlFile(31620);
            this.queues[123] = AssemblyDesigner.QuoteXmlFile(31623);
            this.queues[124] = AssemblyDesigner.QuoteXmlFile(31642);
            this.queues[125] = AssemblyDesigner.QuoteXmlFile(31649);
            this.queues[126] = AssemblyDesigner.QuoteXmlFile(31670);
            this.queues[161] = AssemblyDesigner.QuoteXmlFile(31691);
            this.queues[162] = AssemblyDesigner.QuoteXmlFile(31712);
            this.queues[163] = AssemblyDesigner.QuoteXmlFile(31721);
            this.queues[164] = AssemblyDesigner.QuoteXmlFile(31738);
            this.queues[165] = AssemblyDesigner.QuoteXmlFile(31755);
            this.queues[166] = AssemblyDesigner.QuoteXmlFile(31762);
            this.queues[167] = AssemblyDesigner.QuoteXmlFile(31775);
            this.queues[168] = AssemblyDesigner.QuoteXmlFile(44713);
            this.queues[169] = AssemblyDesigner.QuoteXmlFile(31807);
            this.queues[170] = AssemblyDesigner.QuoteXmlFile(31830);
            this.queues[171] = AssemblyDesigner.QuoteXmlFile(31855);
            this.queues[172] = AssemblyDesigner.QuoteXmlFile(31882);
            this.queues[173] = AssemblyDesigner.QuoteXmlFile(31909);
            this.queues[174] = AssemblyDesigner.QuoteXmlFile(31938);
            this.queues[175] = AssemblyDesigner.QuoteXmlFile(31943);
            this.queues[177] = AssemblyDesigner.QuoteXmlFile(31948);
            this.queues[178] = AssemblyDesigner.QuoteXmlFile(31961);
            this.queues[179] = AssemblyDesigner.QuoteXmlFile(31974);
            this.queues[180] = AssemblyDesigner.QuoteXmlFile(31993);
            this.queues[182] = AssemblyDesigner.QuoteXmlFile(32022);
            this.queues[183] = AssemblyDesigner.QuoteXmlFile(32041);
            this.queues[184] = AssemblyDesigner.QuoteXmlFile(32054);
            this.queues[185] = AssemblyDesigner.QuoteXmlFile(32083);
            this.queues[186] = AssemblyDesigner.QuoteXmlFile(32108);
            this.queues[187] = AssemblyDesigner.QuoteXmlFile(32135);
            this.queues[188] = AssemblyDesigner.QuoteXmlFile(32164);
            this.queues[189] = AssemblyDesigner.QuoteXmlFile(32181);
            this.queues[191] = AssemblyDesigner.QuoteXmlFile(32204);
            this.queues[193] = AssemblyDesigner.QuoteXmlFile(32229);
            this.queues[194] = AssemblyDesigner.QuoteXmlFile(32240);
            this.queues[195] = AssemblyDesigner.QuoteXmlFile(32251);
            this.queues[196] = AssemblyDesigner.QuoteXmlFile(32272);
            this.queues[197] = AssemblyDesigner.QuoteXmlFile(32283);
            this.queues[198] = AssemblyDesigner.QuoteXmlFile(32296);
            this.queues[199] = AssemblyDesigner.QuoteXmlFile(32307);
            this.queues[200] = AssemblyDesigner.QuoteXmlFile(32326);
            this.queues[202] = AssemblyDesigner.QuoteXmlFile(32343);
            this.queues[203] = AssemblyDesigner.QuoteXmlFile(32352);
            this.queues[205] = AssemblyDesigner.QuoteXmlFile(32367);
            this.queues[206] = AssemblyDesigner.QuoteXmlFile(32392);
            this.queues[207] = AssemblyDesigner.QuoteXmlFile(32405);
            this.queues[208] = AssemblyDesigner.QuoteXmlFile(32416);
            this.queues[225] = AssemblyDesigner.QuoteXmlFile(32429);
            this.queues[227] = AssemblyDesigner.QuoteXmlFile(32434);
            this.queues[232] = AssemblyDesigner.QuoteXmlFile(32457);
            this.queues[233] = AssemblyDesigner.QuoteXmlFile(32470);
            this.queues[234] = AssemblyDesigner.QuoteXmlFile(32483);
            this.queues[235] = AssemblyDesigner.QuoteXmlFile(32488);
            this.queues[241] = AssemblyDesigner.QuoteXmlFile(32513);
            this.queues[245] = AssemblyDesigner.QuoteXmlFile(32518);
            this.queues[248] = AssemblyDesigner.QuoteXmlFile(32535);
            this.queues[249] = AssemblyDesigner.QuoteXmlFile(32548);
            this.queues[250] = AssemblyDesigner.QuoteXmlFile(32561);
            this.queues[251] = AssemblyDesigner.QuoteXmlFile(32566);
        }

        /// <summary>
        /// Maps a character code to itself.
        /// </summary>
        /// <param name="code">Character code.</param>
        /// <returns>The same character code.</returns>
        internal override Int32 DisposeTextFile(Int32 code) {
            // Character codes are used unchanged as glyph keys; no remapping happens here.
            return code;
        }

        /// <summary>
        /// Builds the glyph definition for the specified character code.
        /// </summary>
        /// <param name="code">Character code.</param>
        /// <param name="size">Font size.</param>
        /// <param name="graphicPath">Path that receives the glyph outline.</param>
        /// <returns>Glyph definition.</returns>
        protected override GlyphDefinition DisposeFunction(Int32 code, Double size, ExtensibleGraphicPath graphicPath) {
            // A new serializer is created on each call and is given this instance. Its
            // dictionaries and tables are the ones UncheckTextFile filled.
            StoreSerializer serializer = new StoreSerializer(this);
            return serializer.TestActivator(code, graphicPath);
        }

        /// <summary>
        /// Gets character code by character name.
        /// </summary>
        /// <param name="name">Character name.</param>
        /// <returns>Character code.</returns>
        internal override Int32 SaveNode(String name) {
            // Zero is the result both for the name at index 0 and for a name that is not present,
            // so callers cannot tell these two cases apart.
            Int32 value = 0;
            
            // Linear search over the inherited lockAvailable table using string equality. When a
            // name occurs twice, the first matching index wins.
            for (Int32 i = 0; i < lockAvailable.Length; i++) {
                if (lockAvailable[i] == name) {
                    value = i;
                    break;
                }
            }

            return value;
        }

        /// <summary>
        /// Retrieves glyph data for specified character code.
        /// </summary>
        /// <param name="code">Character code.</param>
        /// <returns>Glyph data.</returns>
        internal Byte[] RegisterPane(Int32 code) {
            // Stays null when the code is 256 or more, when the table has no name for the code, or
            // when no entry was loaded under that name.
            Byte[] auxilaryData = null;

            if (code < 256) {
                // Names come from the inherited lockAvailable table here, unlike CheckAspect,
                // which uses queues.
                String name = lockAvailable[code];
                if (name != null) {
                    // TryGetValue leaves auxilaryData null on a miss, and that null is what is
                    // returned.
                    this.pendings.TryGetValue(name, out auxilaryData);
                }
            }
            
            return auxilaryData;
        }

        /// <summary>
        /// Retrieves glyph data for specified character code using the font's own name table.
        /// </summary>
        /// <param name="code">Character code.</param>
        /// <returns>Glyph data.</returns>
        internal Byte[] CheckAspect(Int32 code) {
            Byte[] auxilaryData = null;

            if (code < 256) {
                // queues is the table ProcessToken fills from the font header, so this finds
                // entries by the font's own code-to-name mapping.
                String nameS = queues[code];
                if (nameS != null) {
                    this.pendings.TryGetValue(nameS, out auxilaryData);
                }
            }

            return auxilaryData;
        }

        /// <summary>
        /// Retrieves subroutine data for specified index.
        /// </summary>
        /// <param name="code">Subroutine index.</param>
        /// <returns>Subroutine data.</returns>
        internal Byte[] FreeDialog(Int32 code) {
            Byte[] auxilaryData = null;

            // Keyed by the index read in ProcessDataPos. An unknown index gives null.
            this.elements.TryGetValue(code, out auxilaryData);
            
            return auxilaryData;
        }

        /// <summary>
        /// Parses the font program and initializes glyph tables.
        /// </summary>
        /// <param name="stream">Stream containing the font program.</param>
        internal void UncheckTextFile(Stream stream) {
            // The header is copied byte by byte into this 16384-byte buffer until the marker word
            // is found.
            Byte[] header = new Byte[16384];

            // Must run first, because it leaves the stream positioned just after the marker, where
            // ReadBlock starts.
            Int32 iEnd = ProcessStream(stream, header);

            // At most 256000 bytes after the header are read, in a single call.
            Byte[] databuffer = new Byte[256000];
            Int32 databufferLen = ReadBlock(stream, databuffer);

            Int32 dataStartPos = 0;

            // When the data starts with 0x80 followed by 0x01 or 0x02, the first six bytes are not
            // decrypted, and decryption starts after them.
            if (databuffer[0] == 0x80) {
                if ((databuffer[1] == 0x01) || (databuffer[1] == 0x02)) {
                    dataStartPos = 6;
                }
            }

            // Decrypts with key 55665 and drops the first 4 decrypted bytes. For 4 or more bytes
            // the result is databufferLen - 4 long, which matches the next line.
            databuffer = ProcessValue(databuffer, dataStartPos, databufferLen, 55665, 4);
            databufferLen = databufferLen - 4;

            // ProcessToken reads only the plain header. ProcessStag must come before the two entry
            // readers, because it sets this.list, which they pass to decryption.
            ProcessToken(header, iEnd);
            ProcessStag(databuffer, databufferLen);
            ProcessValue(databuffer, databufferLen);
            ProcessStatus(databuffer, databufferLen);

            // Number of named entries loaded, taken after ProcessStatus has filled pendings.
            DetachPath = this.pendings.Count;

            if (this.index != null) {
                // Rounds the reciprocal of M11 to the nearest whole number. M11 = 0.001 gives 1000
                // + 0.5 = 1000.5, truncated to 1000; M11 = 0.002 gives 500.
                timerHandle = (UInt16)(1.0 / this.index.M11 + 0.5);
            }
            else {
                timerHandle = 1000;
            }

            // Only one encoding record is created. It is also stored in categoryPosition, so both
            // refer to the same object.
            this.documentss = new OtfEncodingRecordTable[1];

            OtfEncodingRecordTable record = new OtfEncodingRecordTable();
            record.PlatformID = 3;          //Windows
            record.EncodingID = 1;          //UcsUnicode
            record.Encoding = PdfFontEncoding.Undefined;

            this.documentss[0] = record;
            categoryPosition = record;
        }

        /// <summary>
        /// Reads bytes in stream until the marker token.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        /// <param name="buffer">Buffer that receives the bytes.</param>
        /// <returns>Position of the last byte of the marker token.</returns>
        private Int32 ProcessStream(Stream stream, Byte[] buffer) {
            // Index of the byte just read. The returned value is the position of the marker's last
            // byte, which equals the header length minus one.
            Int32 iEnd = 0;

            while (true) {
                // Each byte is stored before it is tested, so the marker ends up inside the
                // buffer.
                buffer[iEnd] = (Byte)stream.ReadByte();

                // Only a byte equal to 'c' can end the marker, so the backward comparison runs
                // only when that byte arrives.
                if (buffer[iEnd] == 'c') {
                    String token = AssemblyDesigner.QuoteXmlFile(44732);
                    // The comparison covers token characters 4 down to 0. The last five bytes read
                    // are therefore matched against the first five characters of the token.
                    Int32 firstBufferPos = 4;
                    Int32 pos = iEnd;

                    Boolean isBegin = true;
                    // Walks backwards from the current byte. When the buffer holds fewer bytes
                    // than characters still to compare, pos runs below zero first.
                    while ((pos >= 0) && (firstBufferPos >= 0)) {
                        if (buffer[pos] != token[firstBufferPos]) {
                            isBegin = false;
                            break;
                        }
                        pos--;
                        firstBufferPos--;
                    }

                    // After a full five-character match firstBufferPos is -1. A value above zero
                    // means the buffer began too early for the comparison to finish, and this
                    // counts as no match.
                    if (firstBufferPos > 0) {
                        isBegin = false;
                    }

                    // On a match the loop ends with iEnd at the 'c', and no byte after it has been
                    // consumed.
                    if (isBegin == true) {
                        break;
                    }
                }

                iEnd++;
            }

            return iEnd;
        }

        /// <summary>
        /// Skips whitespace and reads the remaining stream data.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="buffer">Buffer contains stream data.</param>
        /// <returns>Bytes read from stream.</returns>
        private Int32 ReadBlock(Stream stream, Byte[] buffer) {
            // Whitespace here is only space, CR and LF. ReadByte's -1 at the end of the stream
            // also stops the loop.
            Int32 b = stream.ReadByte();
            while ((b == 32) || (b == 13) || (b == 10)) {
                b = stream.ReadByte();
            }

            // Steps back over the first non-whitespace byte so that it is included in the data.
            // This needs a seekable stream.
            stream.Position = stream.Position - 1;
            // Remaining stream length, capped by the buffer size on the next line.
            Int32 dataLength = (Int32)(stream.Length - stream.Position);
            // A single Read call. The count it returns, which may be lower than requested, is what
            // the caller uses as the data length.
            return stream.Read(buffer, 0, Math.Min(dataLength, buffer.Length));
        }

        /// <summary>
        /// Decrypts bytes within array.
        /// </summary>
        /// <param name="input">Source array.</param>
        /// <param name="start">Index of the first element.</param>
        /// <param name="length">Count of elements.</param>
        /// <param name="key">Decryption key.</param>
        /// <param name="firstBufferPosRead">Count of leading bytes to skip; negative copies without decryption.</param>
        /// <returns>Bytes within subarray.</returns>
        private Byte[] ProcessValue(Byte[] input, Int32 start, Int32 length, Int32 key, Int32 firstBufferPosRead) {
            Byte[] buffer = null;

            // A non-negative skip count selects decryption; a negative one only copies the range.
            if (firstBufferPosRead >= 0) {
                // The output leaves out the skipped bytes. Length 10 with 4 skipped gives 6 bytes,
                // and length 3 with 4 skipped gives an empty array.
                buffer = new Byte[Math.Max(length - firstBufferPosRead, 0)];

                Int32 c1 = 52845;
                Int32 c2 = 22719;

                // r is a 64-bit running state seeded by the key. Only bits 8–15 are ever read, and
                // addition and multiplication preserve the low 16 bits. The output therefore
                // matches a 16-bit register even when the 64-bit value wraps in the default
                // unchecked context.
                Int64 r = key;

                for (Int32 i = start; i < start + length; i++) {
                    // The first firstBufferPosRead bytes still advance r but produce no output.
                    if (i - start >= firstBufferPosRead) {
                        // Shift binds tighter than XOR, so each byte is XORed with r >> 8 and
                        // truncated to its low eight bits. With key 55665 (0xD971), the first byte
                        // is XORed with 0xD9.
                        buffer[i - start - firstBufferPosRead] = (Byte)((UInt64)input[i] ^ (UInt64)r >> 8);
                    }
                    // The state advances with the encrypted input byte, not the decrypted one, so
                    // every output byte depends on all earlier input bytes.
                    r = (input[i] + r) * c1 + c2;
                }
            }
            else {
                // Plain copy of the requested range, including any bytes that decryption would
                // have skipped.
                buffer = new Byte[length];
                Buffer.BlockCopy(input, start, buffer, 0, length);
            }

            return buffer;
        }

        /// <summary>
        /// Finds subsequence of array (Boyer-Moore string search).
        /// </summary>
        /// <param name="buf">Array.</param>
        /// <param name="start">Starting position.</param>
        /// <param name="bufLen">Array length.</param>
        /// <param name="pattern">Array to search.</param>
        /// <returns>Index of the first element of the found sequence.</returns>
        private Int32 ProcessAttribute(Byte[] buf, Int32 start, Int32 bufLen, String pattern) {
            Int32 i;

            // Bad-character table: every byte value not in the pattern gets a shift of the full
            // pattern length.
            for (Int32 j = 0; j < 256; j++) {
                this.path[j] = pattern.Length;
            }

            // Later occurrences overwrite earlier ones, so each pattern byte maps to its distance
            // from the pattern's last character. For pattern "abc" this gives a→2, b→1, c→0.
            for (Int32 j = 1; j <= pattern.Length; j++) {
                this.path[pattern[j - 1]] = pattern.Length - j;
            }

            Int32 pLen = pattern.Length;
            Int32 bLen = buf.Length;

            // i is one past the buffer byte being compared, so buf[i - 1] is tested against
            // pattern[pLen - 1], working right to left.
            i = pLen;
            do {
                // On a match both indexes step left. When pLen reaches 0, i is the index of the
                // match's first byte.
                if ((buf[i - 1] == pattern[pLen - 1])) {
                    --i;
                    --pLen;
                }
                else {
                    // After a mismatch the window shifts by the larger of two values: the
                    // matched-suffix length plus one, or the table entry. Comparison then restarts
                    // from the pattern's last character. Trace for buffer "xxabc" and pattern
                    // "abc": i = 3 compares 'a' with 'c' and shifts by 2 to i = 5, then c, b and a
                    // match, ending with i = 2.
                    if (pattern.Length - pLen + 1 > this.path[buf[i - 1]]) {
                        i = i + pattern.Length - pLen + 1;
                    }
                    else {
                        i = i + this.path[buf[i - 1]];
                    }
                    pLen = pattern.Length;
                }
            } while ((pLen >= 1) && (i <= bLen));

            // Returns -1 when i reached bLen without a full match; otherwise returns the match's
            // first index.
            return i >= bLen ? -1 : i;
        }

        /// <summary>
        /// Skips whitespace and reads the next word.
        /// </summary>
        /// <param name="buf">Array.</param>
        /// <param name="pos">Starting position.</param>
        /// <param name="bufLen">Array length.</param>
        /// <param name="word">Read data.</param>
        /// <param name="length">Read data length.</param>
        /// <returns>First whitespace position after the word.</returns>
        private Int32 RestoreFormat(Byte[] buf, Int32 pos, Int32 bufLen, Byte[] word, out Int32 length) {
            // Words end at space, CR or LF only, so tabs and all other bytes count as part of a
            // word.
            Int32 iword = 0;
            while ((pos < bufLen) && ((buf[pos] == 32) || (buf[pos] == 13) || (buf[pos] == 10))) {
                pos++;
            }

            // Copies into the caller's buffer and stops at the first whitespace byte or at bufLen.
            while ((pos < bufLen) && (buf[pos] != 32) && (buf[pos] != 13) && (buf[pos] != 10)) {
                word[iword] = buf[pos];
                pos++;
                iword++;
            }

            // Zero when only whitespace remained, which the callers use to detect the end of the
            // data.
            length = iword;

            // The returned position is on the whitespace after the word, or at bufLen, so the next
            // call begins by skipping it.
            return pos;
        }

        /// <summary>
        /// Skips whitespace and reads the next word as a decimal number.
        /// </summary>
        /// <param name="buf">Array.</param>
        /// <param name="pos">Starting position.</param>
        /// <param name="bufLen">Array length.</param>
        /// <param name="value">Read data.</param>
        /// <param name="number">Read number.</param>
        /// <returns>First whitespace position after the word.</returns>
        private Int32 FetchValue(Byte[] buf, Int32 pos, Int32 bufLen, Byte[] value, out Int32 number) {
            // Uses the same whitespace set as RestoreFormat.
            while (((buf[pos] == 32) || (buf[pos] == 13) || (buf[pos] == 10)) && (pos < bufLen)) {
                pos++;
            }

            Int32 firstWordLen = 0;
            while ((buf[pos] != 32) && (buf[pos] != 13) && (buf[pos] != 10) && (pos < bufLen)) {
                value[firstWordLen] = buf[pos];
                pos++;
                firstWordLen++;
            }

            number = 0;
            // Walks the digits from last to first with place weights 1, 10, 100. For example,
            // "123" gives 3·1 + 2·10 + 1·100 = 123.
            Int32 length = firstWordLen - 1;

            Int32 len = 1;
            while (length >= 0) {
                // Each byte contributes its value minus 48 ('0'), so only plain decimal digits
                // give a meaningful number. An empty word gives 0.
                number = number + (value[length] - 48) * len;
                length--;
                len = len * 10;
            }

            // As in RestoreFormat, the returned position is just after the word.
            return pos;
        }

        /// <summary>
        /// Reads space separated double values.
        /// </summary>
        /// <param name="buf">Array.</param>
        /// <param name="pos">Starting position.</param>
        /// <param name="bufLen">Array length.</param>
        /// <param name="begin">Begin token.</param>
        /// <param name="end">End token.</param>
        /// <returns>Read values.</returns>
        private Double[] GetValues(Byte[] buf, Int32 pos, Int32 bufLen, Char begin, Char end) {
            Int32 firstWordBufLen = 0;

            List<Double> values = new List<Double>();

            Double value = 0.0;

            Boolean end_of_part = false;
            while (((buf[pos] == 32) || (buf[pos] == 13) || (buf[pos] == 10)) && (pos < bufLen)) {
                pos++;
            }

            // If only whitespace remains, an empty array is returned.
            if (pos < bufLen) {
                // The opening character is optional, so the first value can start right after
                // whitespace.
                if (buf[pos] == begin) {
                    pos++;
                }

                do {
                    pos = RestoreFormat(buf, pos, bufLen, this.encodings, out firstWordBufLen);
                    // An empty word, or a word ending at bufLen, ends the list, and such a final
                    // word is not added.
                    if ((firstWordBufLen == 0) || (pos >= bufLen)) {
                        break;
                    }

                    // A word ending with the closing character marks the last value, and a word
                    // that is only the closing character adds nothing. For "[1 2 3]" the words are
                    // "1", "2" and "3]", giving {1, 2, 3}.
                    if (this.encodings[firstWordBufLen - 1] == end) {
                        firstWordBufLen--;
                        if (firstWordBufLen == 0) {
                            break;
                        }
                        end_of_part = true;
                    }

                    // TryParse leaves 0 on failure, so an unparseable word adds 0.0 and keeps its
                    // place in the list. The invariant culture makes '.' the decimal point
                    // whatever the system locale.
                    Double.TryParse(Encoding.UTF8.GetString(this.encodings, 0, firstWordBufLen), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                    values.Add(value);
                } while (!end_of_part);
            }

            return values.ToArray();
        }

        /// <summary>
        /// Compares two arrays.
        /// </summary>
        /// <param name="buffer">First array.</param>
        /// <param name="count">First array item count.</param>
        /// <param name="stringToCompare">Second array.</param>
        /// <returns>True of arrays are equal otherwise false.</returns>
        private Boolean CompareBuffers(Byte[] buffer, Int32 count, String stringToCompare) {
            // Lengths must match exactly, so neither a prefix nor a longer word counts as equal.
            if (count != stringToCompare.Length) {
                return false;
            }

            for (Int32 i = 0; i < count; i++) {
                // Compares each byte with the character's UTF-16 value, so only characters below
                // 256 can match.
                if (buffer[i] != stringToCompare[i]) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Processes the font header: matrix, bounding box and encoding.
        /// </summary>
        /// <param name="buf">Array.</param>
        /// <param name="bufLen">Array item count.</param>
        private void ProcessToken(Byte[] buf, Int32 bufLen) {
            Int32 pos = 0;
            Int32 len = 0;

            // Each of the three tokens is searched from the start of the header independently, so
            // their order in the header does not matter.
            Int32 upos = ProcessAttribute(buf, 0, bufLen, AssemblyDesigner.QuoteXmlFile(44743));

            if (upos != -1) {
                // Values are read starting right after the token, which is skipped by adding the
                // token's length.
                Double[] matrix = GetValues(buf, upos + AssemblyDesigner.QuoteXmlFile(44743).Length, bufLen, '[', ']');
                // Fewer than six numbers leave the earlier matrix in place.
                if (matrix.Length >= 6) {
                    this.index = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                }
            }

            upos = ProcessAttribute(buf, 0, bufLen, AssemblyDesigner.QuoteXmlFile(44766));

            if (upos != -1) {
                Double[] matrix = GetValues(buf, upos + AssemblyDesigner.QuoteXmlFile(44766).Length, bufLen, '[', ']');
                // Fewer than four numbers leave the bounding box unchanged.
                if (matrix.Length >= 4) {
                    generatorInitialized = new BoundingBox(matrix[0], matrix[1], matrix[2], matrix[3]);
                }
            }

            upos = ProcessAttribute(buf, 0, bufLen, AssemblyDesigner.QuoteXmlFile(44785));
            if (upos != -1) {
                // The word after the encoding token is either the predefined name or a count.
                pos = RestoreFormat(buf, upos + AssemblyDesigner.QuoteXmlFile(44785).Length, bufLen, this.encodings, out len);

                Int32 exist = 0;
                Int32 code = 0;
                // When the word equals the predefined name, isrecovery is set and the default name
                // tables stay as they are.
                this.isrecovery = CompareBuffers(this.encodings, len, AssemblyDesigner.QuoteXmlFile(44804));
                if (!this.isrecovery) {
                    Int32 end;
                    // The count is parsed only to decide whether to read entries; it does not
                    // limit how many are read. A failed parse gives 0, and the loop is skipped.
                    Int32.TryParse(Encoding.UTF8.GetString(this.encodings, 0, len), NumberStyles.Float, CultureInfo.InvariantCulture, out end);

                    if (end > 0) {
                        // State machine over words. exist 0 waits for the entry word, 1 expects a
                        // code, 2 expects a name, and -1 follows a stored entry. The loop ends at
                        // the stop word or at the end of the header.
                        while (true) {
                            pos = RestoreFormat(buf, pos, bufLen, this.encodings, out len);
                            if ((len == 0) || (pos >= bufLen)) {
                                break;
                            }

                            // The entry word restarts an entry from any state, so entries can
                            // follow one another directly.
                            if (CompareBuffers(this.encodings, len, AssemblyDesigner.QuoteXmlFile(44837))) {
                                exist = 1;
                            }
                            else {
                                if (exist == 1) {
                                    // A code that fails to parse keeps exist at 1, so the next
                                    // word is tried as the code.
                                    if (Int32.TryParse(Encoding.UTF8.GetString(this.encodings, 0, len), NumberStyles.Float, CultureInfo.InvariantCulture, out code)) {
                                        exist = 2;
                                    }
                                }
                                else {
                                    if (exist == 2) {
                                        String name = Encoding.UTF8.GetString(this.encodings, 0, len);
                                        // Codes outside 0–255 and empty names are dropped, but the
                                        // state still moves on to -1.
                                        if ((code >= 0) && (code < this.destinations.Length) && (code < this.queues.Length) && (name.Length > 0)) {
                                            // The name's first character is dropped, and both
                                            // tables get the same value. Trace: the entry word,
                                            // then "65", then a name word set destinations[65] and
                                            // queues[65] to that name without its first character.
                                            this.destinations[code] = name.Substring(1);

                                            this.queues[code] = name.Substring(1);
                                        }

                                        exist = -1;
                                    }
                                    else {
                                        // The stop word is recognised only in states 0 and -1, so
                                        // it cannot end the loop between a code and its name.
                                        if (CompareBuffers(this.encodings, len, AssemblyDesigner.QuoteXmlFile(44844))) {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the count of leading bytes skipped when decrypting glyph data.
        /// </summary>
        /// <param name="buf">Array.</param>
        /// <param name="bufLen">Array item count.</param>
        private void ProcessStag(Byte[] buf, Int32 bufLen) {
            Int32 len = 0;

            // Searched for in the decrypted data, not in the header.
            Int32 upos = ProcessAttribute(buf, 0, bufLen, AssemblyDesigner.QuoteXmlFile(44861));

            if (upos == -1) {
                return;
            }

            // Moves six bytes past the match start. The next word read skips whitespace, so this
            // offset has to reach at least the end of the token.
            upos = upos + 6;

            RestoreFormat(buf, upos, bufLen, this.encodings, out len);

            // Int32.TryParse writes into this.list even on failure, setting it to 0, which then
            // means no bytes are skipped.
            if (len > 0) {
                Int32.TryParse(Encoding.UTF8.GetString(this.encodings, 0, len), NumberStyles.Float, CultureInfo.InvariantCulture, out this.list);
            }
        }

        /// <summary>
        /// Reads the indexed subroutine entries.
        /// </summary>
        /// <param name="buf">Array.</param>
        /// <param name="bufLen">Array item count.</param>
        private void ProcessValue(Byte[] buf, Int32 bufLen) {
            Int32 firstWordBufLen = 0;

            // Searched for in the decrypted data.
            Int32 upos = ProcessAttribute(buf, 0, bufLen, AssemblyDesigner.QuoteXmlFile(44874));

            if (upos == -1) {
                return;
            }

            // Same fixed six-byte step as in ProcessStag.
            upos = upos + 6;

            Int32 pos, count = 0;

            // The first number after the token is the count of entries to read.
            pos = FetchValue(buf, upos, bufLen, this.encodings, out count);

            Boolean flag = false;
            // Skips words until the first entry word. If none is found before the end of the data,
            // no entries are read.
            do {
                pos = RestoreFormat(buf, pos, bufLen, this.encodings, out firstWordBufLen);
                if ((firstWordBufLen == 0) || (pos >= bufLen)) {
                    break;
                }

                flag = CompareBuffers(this.encodings, firstWordBufLen, AssemblyDesigner.QuoteXmlFile(44837));

            } while (!flag);

            if (flag == true) {
                // Steps back three bytes from just after the matched word so that ProcessDataPos
                // reads it again. The 3 has to equal that word's length.
                pos = pos - 3;
                // Stops after count calls or at the end of the data. ProcessDataPos sets pos to
                // bufLen when it needs to stop early.
                for (Int32 i = 0; (i < count) && (pos < bufLen); i++) {
                    ProcessDataPos(buf, bufLen, ref pos);
                }
            }
        }

        /// <summary>
        /// Processes single subroutine entry.
        /// </summary>
        /// <param name="buf">Array.</param>
        /// <param name="bufLen">Array item count.</param>
        /// <param name="pos">Starting position.</param>
        private void ProcessDataPos(Byte[] buf, Int32 bufLen, ref Int32 pos) {
            Int32 firstWordBufLen = 0;

            // The word read here is consumed even when it is not the entry word, so a mismatch
            // advances the caller's loop by one word.
            pos = RestoreFormat(buf, pos, bufLen, this.encodings, out firstWordBufLen);
            if ((firstWordBufLen == 0) || (pos >= bufLen)) {
                return;
            }

            if (!CompareBuffers(this.encodings, firstWordBufLen, AssemblyDesigner.QuoteXmlFile(44837))) {
                return;
            }

            Int32 firstCode = 0;

            // Index under which the entry is stored; its byte count follows it.
            pos = FetchValue(buf, pos, bufLen, this.encodings, out firstCode);
            if (firstCode >= 0) {
                Int32 count = 0;

                pos = FetchValue(buf, pos, bufLen, this.encodings, out count);

                if (count > 0) {
                    // Skips the word between the count and the bytes.
                    pos = RestoreFormat(buf, pos, bufLen, this.encodings, out firstWordBufLen);

                    // Skips exactly one separator byte, and the encrypted bytes start right after
                    // it, so any further whitespace would be treated as data.
                    pos = pos + 1;
                    // A count larger than the bytes remaining moves pos to bufLen, which ends all
                    // further reads.
                    if (count > bufLen - pos) {
                        pos = bufLen;
                        return;
                    }

                    // Decrypts with key 4330 and drops this.list leading bytes. For example, 20
                    // bytes with list = 4 give 16 stored bytes.
                    Byte[] firstWordBuff = ProcessValue(buf, pos, count, 4330, this.list);

                    // Indexer assignment, so a repeated index replaces the earlier entry.
                    this.elements[firstCode] = firstWordBuff;

                    pos = pos + count;

                    // Skips the rest of the line so that the next call starts at the next entry.
                    while ((pos < bufLen) && (buf[pos] != 0x0a) && (buf[pos] != 0x0d)) {
                        pos++;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the named glyph entries.
        /// </summary>
        /// <param name="buf">Array.</param>
        /// <param name="bufLen">Array length.</param>
        private void ProcessStatus(Byte[] buf, Int32 bufLen) {
            // Searched for in the decrypted data; the named entries are located from this token.
            Int32 upos = ProcessAttribute(buf, 0, bufLen, AssemblyDesigner.QuoteXmlFile(44887));

            if (upos == -1) {
                return;
            }

            // Moves 12 bytes past the match start. As with the six-byte steps, this offset has to
            // reach at least the end of the token.
            upos = upos + 12;

            Int32 pos, count = 0;

            // The count read here caps how many named entries are processed.
            pos = FetchValue(buf, upos, bufLen, this.encodings, out count);

            // Positions pos on the first '/', which ProcessPos requires at the start of each
            // entry.
            while ((pos < bufLen) && (buf[pos] != '/')) {
                pos++;
            }

            // Stops after count entries or when pos reaches bufLen.
            for (Int32 i = 0; (i < count) && (pos < bufLen); i++) {
                ProcessPos(buf, bufLen, ref pos);
            }
        }

        /// <summary>
        /// Processes single named glyph entry.
        /// </summary>
        /// <param name="buf">Array.</param>
        /// <param name="bufLen">Array length.</param>
        /// <param name="pos">Starting position.</param>
        private void ProcessPos(Byte[] buf, Int32 bufLen, ref Int32 pos) {
            // An entry that does not start with '/' is left unread and pos is not moved, so every
            // remaining iteration of the caller returns here too.
            if (pos >= buf.Length || buf[pos] != '/') {
                return;
            }

            Int32 characterBufLen = 0;

            // Reads the whole name word, slash included, into the shared buffer.
            pos = RestoreFormat(buf, pos, bufLen, this.encodings, out characterBufLen);

            String characterName = Encoding.UTF8.GetString(this.encodings, 0, characterBufLen);
            // Removes the '/', so keys in pendings are bare names, the form CheckAspect and
            // RegisterPane look up.
            characterName = characterName.Substring(1);

            Int32 count = 0;

            // Byte count of the entry's data.
            pos = FetchValue(buf, pos, bufLen, this.encodings, out count);

            // Skips the word between the count and the data, then exactly one separator byte.
            pos = RestoreFormat(buf, pos, bufLen, this.encodings, out characterBufLen);
            pos = pos + 1;

            // A negative or oversized count moves pos to bufLen, which ends reading of all
            // remaining entries.
            if ((count < 0) || (count > bufLen - pos)) {
                pos = bufLen;
                return;
            }

            // Same decryption as in ProcessDataPos: key 4330, with this.list leading bytes
            // dropped.
            Byte[] firstdataBuf = ProcessValue(buf, pos, count, 4330, this.list);

            // A repeated name replaces the earlier entry.
            this.pendings[characterName] = firstdataBuf;

            pos = pos + count;

            // Skips the word that follows the data bytes.
            pos = RestoreFormat(buf, pos, bufLen, this.encodings, out characterBufLen);

            // Leaves pos on the next non-whitespace byte, which ProcessPos expects to be the '/'
            // of the next entry.
            while ((pos < bufLen) && ((buf[pos] == 32) || (buf[pos] == 13) || (buf[pos] == 10))) {
                pos++;
            }
        }
    }
}
