/*
 * Loads a font program from a stream and turns it into lookup tables for glyph building.
 * RemoveIcon drives the load: it reads a clear-text header up to a marker, reads the rest of the
 * stream, strips an optional six-byte prefix and deciphers the rest with a running-key XOR. It
 * then runs the header parser and three parsers over the deciphered bytes. Those parsers share one
 * 1024-byte token buffer and the helpers RegisterDevice, ViewAddin and ClearAction, and they store
 * results in fields that the lookup methods read. OpenWindow must run before EnableAspect and
 * ReplacePath, because it sets the byte count they drop from each stored block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds two 256-entry code-to-name tables, a name-keyed store and an integer-keyed store of
    /// deciphered byte blocks, and values taken from the header. The stores stay empty and the
    /// tables keep their defaults until RemoveIcon has run.
    /// </summary>
    internal class WindowEventArgs : QueueCollection
    {
        /// <summary>
        /// Set by DisposeGroup to whether the header token after the UnregisterIcon(44785) marker
        /// equals the UnregisterIcon(44804) string; read through ReduceDrive.
        /// </summary>
        bool managerInitialized;
        /// <summary>
        /// Six-number matrix from the header. It starts as a default PdfMatrix and is replaced only
        /// when the header array holds at least six values; RemoveIcon derives fontDisposed from
        /// its M11.
        /// </summary>
        PdfMatrix windowSet;
        /// <summary>
        /// Scratch buffer that every token reader writes into. A token longer than 1024 bytes is
        /// cut to its first 1024 bytes, and each read overwrites the previous token.
        /// </summary>
        byte[] lockHeader;
        /// <summary>
        /// Code-to-name table read by NavigateForm. It gets the same defaults as userDataDisposed,
        /// and DisposeGroup overwrites both tables together.
        /// </summary>
        string[] logInitialized;
        /// <summary>
        /// Code-to-name table exposed through NavigatePackage.
        /// </summary>
        string[] userDataDisposed;
        /// <summary>
        /// Number of leading bytes dropped from each deciphered block in RemoveDatabase and
        /// SortComponent. It is 4 unless OpenWindow finds its marker.
        /// </summary>
        int lastFont;
        /// <summary>
        /// Skip table for ClearAction, with one slot per byte value. It is rebuilt on every search,
        /// so two searches must not run at the same time on one instance.
        /// </summary>
        int[] currentColor;
        /// <summary>
        /// Deciphered blocks keyed by the integer index that RemoveDatabase reads; a repeated index
        /// keeps the last block.
        /// </summary>
        Dictionary<int, byte[]> parentCategory;
        /// <summary>
        /// Deciphered blocks keyed by the names that SortComponent reads. InsertLine and
        /// NavigateForm reach them through a code-to-name table.
        /// </summary>
        Dictionary<string, byte[]> addressHandle;
        /// <summary>
        /// Encoding record array that RemoveIcon builds; it is null before that.
        /// </summary>
        OtfEncodingRecordTable[] nextManager;

        /// <summary>
        /// Allocates the buffers and fills both name tables before any stream is loaded. On an
        /// instance that has not loaded a stream, NavigateForm and UpdateProcess find no blocks and
        /// return null.
        /// </summary>
        internal WindowEventArgs()
        {
            windowSet = new PdfMatrix();
            lockHeader = new byte[1024];
            currentColor = new int[256];
            lastFont = 4;
            parentCategory = new Dictionary<int, byte[]>();
            addressHandle = new Dictionary<string, byte[]>();

            nameDisposed = ClientResolver.lastVariable;

            FreeBookmark();
            AllocateToolbox();
        }

        /// <summary>
        /// True only after a load whose header token matched the marker that DisposeGroup checks.
        /// In that case the code-to-name tables keep their defaults.
        /// </summary>
        internal bool ReduceDrive { get { return managerInitialized; } }

        internal override string[] NavigatePackage { get { return userDataDisposed; } }

        internal override OtfEncodingRecordTable[] UncheckPartition { get { return nextManager; } }

        /// <summary>
        /// Peeks at the first 24 bytes and reports whether their UTF-8 text contains either of two
        /// marker strings. A single Read may return fewer bytes, and the unfilled part of the
        /// buffer stays zero. The stream is left advanced by the bytes read.
        /// </summary>
        internal static bool ListConfig(Stream lockHeader)
        {
            byte[] databaseManager = new byte[24];
            lockHeader.Read(databaseManager, 0, databaseManager.Length);
            string normalized10 = Encoding.UTF8.GetString(databaseManager, 0, databaseManager.Length);
            if (normalized10.IndexOf(ClientSettings.UnregisterIcon(44663)) != -1)
            {
                return true;
            }
            if (normalized10.IndexOf(ClientSettings.UnregisterIcon(44684)) != -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Puts the UnregisterIcon(30907) string in every slot of userDataDisposed, then sets codes
        /// 32 through 126 and a selection of codes from 161 to 251. Codes that are not listed, such
        /// as 0–31, 127–160, 176 and 181, keep the fill value.
        /// </summary>
        void FreeBookmark()
        {
            userDataDisposed = new string[256];
            for (int index = 0; index < userDataDisposed.Length; index++)
            {
                userDataDisposed[index] = ClientSettings.UnregisterIcon(30907);
            }
            userDataDisposed[32] = ClientSettings.UnregisterIcon(30922);
            userDataDisposed[33] = ClientSettings.UnregisterIcon(30933);
            userDataDisposed[34] = ClientSettings.UnregisterIcon(30946);
            userDataDisposed[35] = ClientSettings.UnregisterIcon(30963);
            userDataDisposed[36] = ClientSettings.UnregisterIcon(30984);
            userDataDisposed[37] = ClientSettings.UnregisterIcon(30997);
            userDataDisposed[38] = ClientSettings.UnregisterIcon(31012);
            userDataDisposed[39] = ClientSettings.UnregisterIcon(31031);
            userDataDisposed[40] = ClientSettings.UnregisterIcon(31052);
            userDataDisposed[41] = ClientSettings.UnregisterIcon(31071);
            userDataDisposed[42] = ClientSettings.UnregisterIcon(31092);
            userDataDisposed[43] = ClientSettings.UnregisterIcon(31109);
            userDataDisposed[44] = ClientSettings.UnregisterIcon(31118);
            userDataDisposed[45] = ClientSettings.UnregisterIcon(31129);
            userDataDisposed[46] = ClientSettings.UnregisterIcon(31142);
            userDataDisposed[47] = ClientSettings.UnregisterIcon(31155);
            userDataDisposed[48] = ClientSettings.UnregisterIcon(31166);
            userDataDisposed[49] = ClientSettings.UnregisterIcon(31175);
            userDataDisposed[50] = ClientSettings.UnregisterIcon(31182);
            userDataDisposed[51] = ClientSettings.UnregisterIcon(31189);
            userDataDisposed[52] = ClientSettings.UnregisterIcon(31200);
            userDataDisposed[53] = ClientSettings.UnregisterIcon(31209);
            userDataDisposed[54] = ClientSettings.UnregisterIcon(31218);
            userDataDisposed[55] = ClientSettings.UnregisterIcon(31225);
            userDataDisposed[56] = ClientSettings.UnregisterIcon(31236);
            userDataDisposed[57] = ClientSettings.UnregisterIcon(31247);
            userDataDisposed[58] = ClientSettings.UnregisterIcon(31256);
            userDataDisposed[59] = ClientSettings.UnregisterIcon(31267);
            userDataDisposed[60] = ClientSettings.UnregisterIcon(31286);
            userDataDisposed[61] = ClientSettings.UnregisterIcon(31295);
            userDataDisposed[62] = ClientSettings.UnregisterIcon(31306);
            userDataDisposed[63] = ClientSettings.UnregisterIcon(31321);
            userDataDisposed[64] = ClientSettings.UnregisterIcon(31338);
            userDataDisposed[65] = ClientSettings.UnregisterIcon(31343);
            userDataDisposed[66] = ClientSettings.UnregisterIcon(31346);
            userDataDisposed[67] = ClientSettings.UnregisterIcon(31349);
            userDataDisposed[68] = ClientSettings.UnregisterIcon(31352);
            userDataDisposed[69] = ClientSettings.UnregisterIcon(31355);
            userDataDisposed[70] = ClientSettings.UnregisterIcon(31358);
            userDataDisposed[71] = ClientSettings.UnregisterIcon(31361);
            userDataDisposed[72] = ClientSettings.UnregisterIcon(166);
            userDataDisposed[73] = ClientSettings.UnregisterIcon(31364);
            userDataDisposed[74] = ClientSettings.UnregisterIcon(31367);
            userDataDisposed[75] = ClientSettings.UnregisterIcon(31370);
            userDataDisposed[76] = ClientSettings.UnregisterIcon(31373);
            userDataDisposed[77] = ClientSettings.UnregisterIcon(31376);
            userDataDisposed[78] = ClientSettings.UnregisterIcon(31379);
            userDataDisposed[79] = ClientSettings.UnregisterIcon(31382);
            userDataDisposed[80] = ClientSettings.UnregisterIcon(31385);
            userDataDisposed[81] = ClientSettings.UnregisterIcon(31388);
            userDataDisposed[82] = ClientSettings.UnregisterIcon(31391);
            userDataDisposed[83] = ClientSettings.UnregisterIcon(31394);
            userDataDisposed[84] = ClientSettings.UnregisterIcon(31397);
            userDataDisposed[85] = ClientSettings.UnregisterIcon(31400);
            userDataDisposed[86] = ClientSettings.UnregisterIcon(163);
            userDataDisposed[87] = ClientSettings.UnregisterIcon(31403);
            userDataDisposed[88] = ClientSettings.UnregisterIcon(31406);
            userDataDisposed[89] = ClientSettings.UnregisterIcon(31409);
            userDataDisposed[90] = ClientSettings.UnregisterIcon(31412);
            userDataDisposed[91] = ClientSettings.UnregisterIcon(31415);
            userDataDisposed[92] = ClientSettings.UnregisterIcon(31438);
            userDataDisposed[93] = ClientSettings.UnregisterIcon(31457);
            userDataDisposed[94] = ClientSettings.UnregisterIcon(31482);
            userDataDisposed[95] = ClientSettings.UnregisterIcon(31505);
            userDataDisposed[96] = ClientSettings.UnregisterIcon(31526);
            userDataDisposed[97] = ClientSettings.UnregisterIcon(31545);
            userDataDisposed[98] = ClientSettings.UnregisterIcon(31548);
            userDataDisposed[99] = ClientSettings.UnregisterIcon(31551);
            userDataDisposed[100] = ClientSettings.UnregisterIcon(31554);
            userDataDisposed[101] = ClientSettings.UnregisterIcon(31557);
            userDataDisposed[102] = ClientSettings.UnregisterIcon(31560);
            userDataDisposed[103] = ClientSettings.UnregisterIcon(31563);
            userDataDisposed[104] = ClientSettings.UnregisterIcon(31566);
            userDataDisposed[105] = ClientSettings.UnregisterIcon(31569);
            userDataDisposed[106] = ClientSettings.UnregisterIcon(31572);
            userDataDisposed[107] = ClientSettings.UnregisterIcon(31575);
            userDataDisposed[108] = ClientSettings.UnregisterIcon(31578);
            userDataDisposed[109] = ClientSettings.UnregisterIcon(31581);
            userDataDisposed[110] = ClientSettings.UnregisterIcon(31584);
            userDataDisposed[111] = ClientSettings.UnregisterIcon(31587);
            userDataDisposed[112] = ClientSettings.UnregisterIcon(31590);
            userDataDisposed[113] = ClientSettings.UnregisterIcon(31593);
            userDataDisposed[114] = ClientSettings.UnregisterIcon(31596);
            userDataDisposed[115] = ClientSettings.UnregisterIcon(31599);
            userDataDisposed[116] = ClientSettings.UnregisterIcon(31602);
            userDataDisposed[117] = ClientSettings.UnregisterIcon(31605);
            userDataDisposed[118] = ClientSettings.UnregisterIcon(31608);
            userDataDisposed[119] = ClientSettings.UnregisterIcon(31611);
            userDataDisposed[120] = ClientSettings.UnregisterIcon(31614);
            userDataDisposed[121] = ClientSettings.UnregisterIcon(31617);
            userDataDisposed[122] = ClientSettings.UnregisterIcon(31620);
            userDataDisposed[123] = ClientSettings.UnregisterIcon(31623);
            userDataDisposed[124] = ClientSettings.UnregisterIcon(31642);
            userDataDisposed[125] = ClientSettings.UnregisterIcon(31649);
            userDataDisposed[126] = ClientSettings.UnregisterIcon(31670);
            userDataDisposed[161] = ClientSettings.UnregisterIcon(31691);
            userDataDisposed[162] = ClientSettings.UnregisterIcon(31712);
            userDataDisposed[163] = ClientSettings.UnregisterIcon(31721);
            userDataDisposed[164] = ClientSettings.UnregisterIcon(31738);
            userDataDisposed[165] = ClientSettings.UnregisterIcon(31755);
            userDataDisposed[166] = ClientSettings.UnregisterIcon(31762);
            userDataDisposed[167] = ClientSettings.UnregisterIcon(31775);
            userDataDisposed[168] = ClientSettings.UnregisterIcon(44713);
            userDataDisposed[169] = ClientSettings.UnregisterIcon(31807);
            userDataDisposed[170] = ClientSettings.UnregisterIcon(31830);
            userDataDisposed[171] = ClientSettings.UnregisterIcon(31855);
            userDataDisposed[172] = ClientSettings.UnregisterIcon(31882);
            userDataDisposed[173] = ClientSettings.UnregisterIcon(31909);
            userDataDisposed[174] = ClientSettings.UnregisterIcon(31938);
            userDataDisposed[175] = ClientSettings.UnregisterIcon(31943);
            userDataDisposed[177] = ClientSettings.UnregisterIcon(31948);
            userDataDisposed[178] = ClientSettings.UnregisterIcon(31961);
            userDataDisposed[179] = ClientSettings.UnregisterIcon(31974);
            userDataDisposed[180] = ClientSettings.UnregisterIcon(31993);
            userDataDisposed[182] = ClientSettings.UnregisterIcon(32022);
            userDataDisposed[183] = ClientSettings.UnregisterIcon(32041);
            userDataDisposed[184] = ClientSettings.UnregisterIcon(32054);
            userDataDisposed[185] = ClientSettings.UnregisterIcon(32083);
            userDataDisposed[186] = ClientSettings.UnregisterIcon(32108);
            userDataDisposed[187] = ClientSettings.UnregisterIcon(32135);
            userDataDisposed[188] = ClientSettings.UnregisterIcon(32164);
            userDataDisposed[189] = ClientSettings.UnregisterIcon(32181);
            userDataDisposed[191] = ClientSettings.UnregisterIcon(32204);
            userDataDisposed[193] = ClientSettings.UnregisterIcon(32229);
            userDataDisposed[194] = ClientSettings.UnregisterIcon(32240);
            userDataDisposed[195] = ClientSettings.UnregisterIcon(32251);
            userDataDisposed[196] = ClientSettings.UnregisterIcon(32272);
            userDataDisposed[197] = ClientSettings.UnregisterIcon(32283);
            userDataDisposed[198] = ClientSettings.UnregisterIcon(32296);
            userDataDisposed[199] = ClientSettings.UnregisterIcon(32307);
            userDataDisposed[200] = ClientSettings.UnregisterIcon(32326);
            userDataDisposed[202] = ClientSettings.UnregisterIcon(32343);
            userDataDisposed[203] = ClientSettings.UnregisterIcon(32352);
            userDataDisposed[205] = ClientSettings.UnregisterIcon(32367);
            userDataDisposed[206] = ClientSettings.UnregisterIcon(32392);
            userDataDisposed[207] = ClientSettings.UnregisterIcon(32405);
            userDataDisposed[208] = ClientSettings.UnregisterIcon(32416);
            userDataDisposed[225] = ClientSettings.UnregisterIcon(32429);
            userDataDisposed[227] = ClientSettings.UnregisterIcon(32434);
            userDataDisposed[232] = ClientSettings.UnregisterIcon(32457);
            userDataDisposed[233] = ClientSettings.UnregisterIcon(32470);
            userDataDisposed[234] = ClientSettings.UnregisterIcon(32483);
            userDataDisposed[235] = ClientSettings.UnregisterIcon(32488);
            userDataDisposed[241] = ClientSettings.UnregisterIcon(32513);
            userDataDisposed[245] = ClientSettings.UnregisterIcon(32518);
            userDataDisposed[248] = ClientSettings.UnregisterIcon(32535);
            userDataDisposed[249] = ClientSettings.UnregisterIcon(32548);
            userDataDisposed[250] = ClientSettings.UnregisterIcon(32561);
            userDataDisposed[251] = ClientSettings.UnregisterIcon(32566);
        }

        /// <summary>
        /// Builds logInitialized with the same assignments as FreeBookmark, as a separate array.
        /// DisposeGroup later writes any override into both arrays, so lookups through either table
        /// see the same names.
        /// </summary>
        void AllocateToolbox()
        {
            logInitialized = new string[256];
            for (int index = 0; index < logInitialized.Length; index++)
            {
                logInitialized[index] = ClientSettings.UnregisterIcon(30907);
            }
            logInitialized[32] = ClientSettings.UnregisterIcon(30922);
            logInitialized[33] = ClientSettings.UnregisterIcon(30933);
            logInitialized[34] = ClientSettings.UnregisterIcon(30946);
            logInitialized[35] = ClientSettings.UnregisterIcon(30963);
            logInitialized[36] = ClientSettings.UnregisterIcon(30984);
            logInitialized[37] = ClientSettings.UnregisterIcon(30997);
            logInitialized[38] = ClientSettings.UnregisterIcon(31012);
            logInitialized[39] = ClientSettings.UnregisterIcon(31031);
            logInitialized[40] = ClientSettings.UnregisterIcon(31052);
            logInitialized[41] = ClientSettings.UnregisterIcon(31071);
            logInitialized[42] = ClientSettings.UnregisterIcon(31092);
            logInitialized[43] = ClientSettings.UnregisterIcon(31109);
            logInitialized[44] = ClientSettings.UnregisterIcon(31118);
            logInitialized[45] = ClientSettings.UnregisterIcon(31129);
            logInitialized[46] = ClientSettings.UnregisterIcon(31142);
            logInitialized[47] = ClientSettings.UnregisterIcon(31155);
            logInitialized[48] = ClientSettings.UnregisterIcon(31166);
            logInitialized[49] = ClientSettings.UnregisterIcon(31175);
            logInitialized[50] = ClientSettings.UnregisterIcon(31182);
            logInitialized[51] = ClientSettings.UnregisterIcon(31189);
            logInitialized[52] = ClientSettings.UnregisterIcon(31200);
            logInitialized[53] = ClientSettings.UnregisterIcon(31209);
            logInitialized[54] = ClientSettings.UnregisterIcon(31218);
            logInitialized[55] = ClientSettings.UnregisterIcon(31225);
            logInitialized[56] = ClientSettings.UnregisterIcon(31236);
            logInitialized[57] = ClientSettings.UnregisterIcon(31247);
            logInitialized[58] = ClientSettings.UnregisterIcon(31256);
            logInitialized[59] = ClientSettings.UnregisterIcon(31267);
            logInitialized[60] = ClientSettings.UnregisterIcon(31286);
            logInitialized[61] = ClientSettings.UnregisterIcon(31295);
            logInitialized[62] = ClientSettings.UnregisterIcon(31306);
            logInitialized[63] = ClientSettings.UnregisterIcon(31321);
            logInitialized[64] = ClientSettings.UnregisterIcon(31338);
            logInitialized[65] = ClientSettings.UnregisterIcon(31343);
            logInitialized[66] = ClientSettings.UnregisterIcon(31346);
            logInitialized[67] = ClientSettings.UnregisterIcon(31349);
            logInitialized[68] = ClientSettings.UnregisterIcon(31352);
            logInitialized[69] = ClientSettings.UnregisterIcon(31355);
            logInitialized[70] = ClientSettings.UnregisterIcon(31358);
            logInitialized[71] = ClientSettings.UnregisterIcon(31361);
            logInitialized[72] = ClientSettings.UnregisterIcon(166);
            logInitialized[73] = ClientSettings.UnregisterIcon(31364);
            logInitialized[74] = ClientSettings.UnregisterIcon(31367);
            logInitialized[75] = ClientSettings.UnregisterIcon(31370);
            logInitialized[76] = ClientSettings.UnregisterIcon(31373);
            logInitialized[77] = ClientSettings.UnregisterIcon(31376);
            logInitialized[78] = ClientSettings.UnregisterIcon(31379);
            logInitialized[79] = ClientSettings.UnregisterIcon(31382);
            logInitialized[80] = ClientSettings.UnregisterIcon(31385);
            logInitialized[81] = ClientSettings.UnregisterIcon(31388);
            logInitialized[82] = ClientSettings.UnregisterIcon(31391);
            logInitialized[83] = ClientSettings.UnregisterIcon(31394);
            logInitialized[84] = ClientSettings.UnregisterIcon(31397);
            logInitialized[85] = ClientSettings.UnregisterIcon(31400);
            logInitialized[86] = ClientSettings.UnregisterIcon(163);
            logInitialized[87] = ClientSettings.UnregisterIcon(31403);
            logInitialized[88] = ClientSettings.UnregisterIcon(31406);
            logInitialized[89] = ClientSettings.UnregisterIcon(31409);
            logInitialized[90] = ClientSettings.UnregisterIcon(31412);
            logInitialized[91] = ClientSettings.UnregisterIcon(31415);
            logInitialized[92] = ClientSettings.UnregisterIcon(31438);
            logInitialized[93] = ClientSettings.UnregisterIcon(31457);
            logInitialized[94] = ClientSettings.UnregisterIcon(31482);
            logInitialized[95] = ClientSettings.UnregisterIcon(31505);
            logInitialized[96] = ClientSettings.UnregisterIcon(31526);
            logInitialized[97] = ClientSettings.UnregisterIcon(31545);
            logInitialized[98] = ClientSettings.UnregisterIcon(31548);
            logInitialized[99] = ClientSettings.UnregisterIcon(31551);
            logInitialized[100] = ClientSettings.UnregisterIcon(31554);
            logInitialized[101] = ClientSettings.UnregisterIcon(31557);
            logInitialized[102] = ClientSettings.UnregisterIcon(31560);
            logInitialized[103] = ClientSettings.UnregisterIcon(31563);
            logInitialized[104] = ClientSettings.UnregisterIcon(31566);
            logInitialized[105] = ClientSettings.UnregisterIcon(31569);
            logInitialized[106] = ClientSettings.UnregisterIcon(31572);
            logInitialized[107] = ClientSettings.UnregisterIcon(31575);
            logInitialized[108] = ClientSettings.UnregisterIcon(31578);
            logInitialized[109] = ClientSettings.UnregisterIcon(31581);
            logInitialized[110] = ClientSettings.UnregisterIcon(31584);
            logInitialized[111] = ClientSettings.UnregisterIcon(31587);
            logInitialized[112] = ClientSettings.UnregisterIcon(31590);
            logInitialized[113] = ClientSettings.UnregisterIcon(31593);
            logInitialized[114] = ClientSettings.UnregisterIcon(31596);
            logInitialized[115] = ClientSettings.UnregisterIcon(31599);
            logInitialized[116] = ClientSettings.UnregisterIcon(31602);
            logInitialized[117] = ClientSettings.UnregisterIcon(31605);
            logInitialized[118] = ClientSettings.UnregisterIcon(31608);
            logInitialized[119] = ClientSettings.UnregisterIcon(31611);
            logInitialized[120] = ClientSettings.UnregisterIcon(31614);
            logInitialized[121] = ClientSettings.UnregisterIcon(31617);
            logInitialized[122] = ClientSettings.UnregisterIcon(31620);
            logInitialized[123] = ClientSettings.UnregisterIcon(31623);
            logInitialized[124] = ClientSettings.UnregisterIcon(31642);
            logInitialized[125] = ClientSettings.UnregisterIcon(31649);
            logInitialized[126] = ClientSettings.UnregisterIcon(31670);
            logInitialized[161] = ClientSettings.UnregisterIcon(31691);
            logInitialized[162] = ClientSettings.UnregisterIcon(31712);
            logInitialized[163] = ClientSettings.UnregisterIcon(31721);
            logInitialized[164] = ClientSettings.UnregisterIcon(31738);
            logInitialized[165] = ClientSettings.UnregisterIcon(31755);
            logInitialized[166] = ClientSettings.UnregisterIcon(31762);
            logInitialized[167] = ClientSettings.UnregisterIcon(31775);
            logInitialized[168] = ClientSettings.UnregisterIcon(44713);
            logInitialized[169] = ClientSettings.UnregisterIcon(31807);
            logInitialized[170] = ClientSettings.UnregisterIcon(31830);
            logInitialized[171] = ClientSettings.UnregisterIcon(31855);
            logInitialized[172] = ClientSettings.UnregisterIcon(31882);
            logInitialized[173] = ClientSettings.UnregisterIcon(31909);
            logInitialized[174] = ClientSettings.UnregisterIcon(31938);
            logInitialized[175] = ClientSettings.UnregisterIcon(31943);
            logInitialized[177] = ClientSettings.UnregisterIcon(31948);
            logInitialized[178] = ClientSettings.UnregisterIcon(31961);
            logInitialized[179] = ClientSettings.UnregisterIcon(31974);
            logInitialized[180] = ClientSettings.UnregisterIcon(31993);
            logInitialized[182] = ClientSettings.UnregisterIcon(32022);
            logInitialized[183] = ClientSettings.UnregisterIcon(32041);
            logInitialized[184] = ClientSettings.UnregisterIcon(32054);
            logInitialized[185] = ClientSettings.UnregisterIcon(32083);
            logInitialized[186] = ClientSettings.UnregisterIcon(32108);
            logInitialized[187] = ClientSettings.UnregisterIcon(32135);
            logInitialized[188] = ClientSettings.UnregisterIcon(32164);
            logInitialized[189] = ClientSettings.UnregisterIcon(32181);
            logInitialized[191] = ClientSettings.UnregisterIcon(32204);
            logInitialized[193] = ClientSettings.UnregisterIcon(32229);
            logInitialized[194] = ClientSettings.UnregisterIcon(32240);
            logInitialized[195] = ClientSettings.UnregisterIcon(32251);
            logInitialized[196] = ClientSettings.UnregisterIcon(32272);
            logInitialized[197] = ClientSettings.UnregisterIcon(32283);
            logInitialized[198] = ClientSettings.UnregisterIcon(32296);
            logInitialized[199] = ClientSettings.UnregisterIcon(32307);
            logInitialized[200] = ClientSettings.UnregisterIcon(32326);
            logInitialized[202] = ClientSettings.UnregisterIcon(32343);
            logInitialized[203] = ClientSettings.UnregisterIcon(32352);
            logInitialized[205] = ClientSettings.UnregisterIcon(32367);
            logInitialized[206] = ClientSettings.UnregisterIcon(32392);
            logInitialized[207] = ClientSettings.UnregisterIcon(32405);
            logInitialized[208] = ClientSettings.UnregisterIcon(32416);
            logInitialized[225] = ClientSettings.UnregisterIcon(32429);
            logInitialized[227] = ClientSettings.UnregisterIcon(32434);
            logInitialized[232] = ClientSettings.UnregisterIcon(32457);
            logInitialized[233] = ClientSettings.UnregisterIcon(32470);
            logInitialized[234] = ClientSettings.UnregisterIcon(32483);
            logInitialized[235] = ClientSettings.UnregisterIcon(32488);
            logInitialized[241] = ClientSettings.UnregisterIcon(32513);
            logInitialized[245] = ClientSettings.UnregisterIcon(32518);
            logInitialized[248] = ClientSettings.UnregisterIcon(32535);
            logInitialized[249] = ClientSettings.UnregisterIcon(32548);
            logInitialized[250] = ClientSettings.UnregisterIcon(32561);
            logInitialized[251] = ClientSettings.UnregisterIcon(32566);
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        internal override int QuoteOptions(int lockHeader)
        {
            return lockHeader;
        }

        /// <summary>
        /// Builds a new ToolboxSet bound to this instance on every call and lets it produce the
        /// glyph for the code and path. No ToolboxSet is kept between calls.
        /// </summary>
        protected override GlyphDefinition SelectPage(int lockHeader, double lastVariable, ExtensibleGraphicPath activeSession)
        {
            ToolboxSet databaseManager = new ToolboxSet(this);

            GlyphDefinition normalized11 = databaseManager.ReplaceWindow(lockHeader, activeSession);

            return normalized11;
        }

        /// <summary>
        /// Searches versionSet in order for an exact string match and returns the first matching
        /// index. An absent name gives 0, the same result as a match at index 0, so the result
        /// alone cannot tell the two apart.
        /// </summary>
        internal override int DisposeBuilder(string lockHeader)
        {
            int normalized12 = 0;

            for (int index = 0; index < versionSet.Length; index++)
            {
                if (versionSet[index] == lockHeader)
                {
                    normalized12 = index;
                    break;
                }
            }

            return normalized12;
        }

        /// <summary>
        /// Maps a code below 256 to a name through versionSet, then to that name's block in
        /// addressHandle. An out-of-range code, a null name or a name with no block gives null.
        /// </summary>
        internal byte[] InsertLine(int lockHeader)
        {
            byte[] serviceData = null;

            if (lockHeader >= 0 && lockHeader < 256)
            {
                string normalized10 = versionSet[lockHeader];
                if (normalized10 != null)
                {
                    addressHandle.TryGetValue(normalized10, out serviceData);
                }
            }

            return serviceData;
        }

        /// <summary>
        /// Same lookup as InsertLine, but through logInitialized, whose entries the header can
        /// override.
        /// </summary>
        internal byte[] NavigateForm(int lockHeader)
        {
            byte[] serviceData = null;

            if (lockHeader >= 0 && lockHeader < 256)
            {
                string normalized10 = logInitialized[lockHeader];
                if (normalized10 != null)
                {
                    addressHandle.TryGetValue(normalized10, out serviceData);
                }
            }

            return serviceData;
        }

        /// <summary>
        /// Returns the block that RemoveDatabase stored under this integer index, or null if there
        /// is none.
        /// </summary>
        internal byte[] UpdateProcess(int lockHeader)
        {
            byte[] serviceData = null;
            parentCategory.TryGetValue(lockHeader, out serviceData);

            return serviceData;
        }

        /// <summary>
        /// Loads a font from the stream and fills every table. The stream must support Position and
        /// Length, because PublishServer seeks backwards and sizes its read from them. A second
        /// call adds to the block stores and overwrites duplicate keys without clearing them first.
        /// </summary>
        internal void RemoveIcon(Stream lockHeader)
        {
            // Reads the clear-text header into a 16384-byte buffer. remainingBatch is where the
            // header marker was found, or the number of bytes read if the marker never appears.
            byte[] databaseManager = new byte[16384];
            int remainingBatch = UpdateResource(lockHeader, databaseManager);

            // Reads up to 256000 of the remaining bytes; a longer remainder is cut at that size.
            byte[] normalized11 = new byte[256000];
            int restoreWindow = PublishServer(lockHeader, normalized11);

            int replaceWindow = 0;
            // A block that starts with byte 128 followed by 1 or 2 carries a six-byte prefix,
            // which is skipped before deciphering.
            if (normalized11[0] == 128 && (normalized11[1] == 1 || normalized11[1] == 2))
            {
                replaceWindow = 6;
            }

            // Deciphers with seed 55665 and drops the first 4 output bytes. For 1000 input bytes
            // and no prefix, the result has 996 bytes.
            normalized11 = BatchBuildEmulator(normalized11, replaceWindow, restoreWindow, 55665, 4);
            restoreWindow = normalized11.Length;

            // Parses the header first, then runs OpenWindow, which sets lastFont before
            // EnableAspect and ReplacePath use it to trim their blocks.
            DisposeGroup(databaseManager, remainingBatch);
            OpenWindow(normalized11, restoreWindow);
            EnableAspect(normalized11, restoreWindow);
            ReplacePath(normalized11, restoreWindow);
            // Counts the name-keyed blocks after ReplacePath has filled them.
            AttachProcess = addressHandle.Count;

            if ((object)windowSet == null)
            {
                fontDisposed = 1000;
            }
            else
            {
                // Rounds 1/M11 to the nearest integer. M11 = 0.001 gives 1000.5, stored as 1000;
                // M11 = 0.0005 gives 2000.5, stored as 2000.
                fontDisposed = (ushort)(1.0 / windowSet.M11 + 0.5);
            }

            // Publishes one encoding record with platform 3 and encoding 1, the Windows Unicode
            // pair in OpenType cmap terms, and also makes it the current record.
            nextManager = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable keepInputHandler = new OtfEncodingRecordTable();
            keepInputHandler.PlatformID = 3;
            keepInputHandler.EncodingID = 1;
            keepInputHandler.Encoding = PdfFontEncoding.UnicodeWen;
            nextManager[0] = keepInputHandler;
            messageCollection = keepInputHandler;
        }

        /// <summary>
        /// Copies stream bytes one at a time until the buffer is full, the stream ends, or a 'c'
        /// completes a match with the UnregisterIcon(44732) string. On a match, the returned count
        /// is the index of that final 'c', so the count covers only the bytes before it, while the
        /// stream is left just past it.
        /// </summary>
        int UpdateResource(Stream lockHeader, byte[] lastVariable)
        {
            int packetManager = 0;
            while (packetManager < lastVariable.Length)
            {
                int nextByte = lockHeader.ReadByte();
                if (nextByte == -1)
                {
                    break;
                }

                lastVariable[packetManager] = (byte)nextByte;

                if (lastVariable[packetManager] == 'c')
                {
                    // The marker is compared backwards from its fifth character, so only its first
                    // five characters are checked.
                    string databaseManager = ClientSettings.UnregisterIcon(44732);
                    int composeMessage = 4;

                    int remainingBatch = packetManager;
                    bool batchTotal = true;
                    for (; remainingBatch >= 0 && composeMessage >= 0; remainingBatch--, composeMessage--)
                    {
                        if (lastVariable[remainingBatch] != databaseManager[composeMessage])
                        {
                            batchTotal = false;
                            break;
                        }
                    }

                    // If the start of the buffer was reached with two or more marker characters
                    // still uncompared, the candidate is rejected.
                    if (composeMessage > 0)
                    {
                        batchTotal = false;
                    }

                    if (batchTotal)
                    {
                        break;
                    }
                }

                packetManager++;
            }

            return packetManager;
        }

        /// <summary>
        /// Skips space, CR and LF bytes, steps back one byte so the first other byte is included,
        /// and reads the rest of the stream into the buffer, up to the buffer's length. Returns the
        /// number of bytes actually read, which a single Read call can leave below the remaining
        /// length.
        /// </summary>
        int PublishServer(Stream lockHeader, byte[] lastVariable)
        {
            int invocationKey = lockHeader.ReadByte();

            while (invocationKey == 32 || invocationKey == 10 || invocationKey == 13)
            {
                invocationKey = lockHeader.ReadByte();
            }

            // Undoes the one-byte read-ahead of the loop above, which needs a seekable stream. If
            // the stream ended during the skip, this step leaves the last byte to be read again.
            lockHeader.Position -= 1;
            int enableAspect = (int)(lockHeader.Length - lockHeader.Position);

            int deregisterPlugin = lockHeader.Read(lastVariable, 0, Math.Min(enableAspect, lastVariable.Length));

            return deregisterPlugin;
        }

        /// <summary>
        /// Deciphers count bytes of the array from a start offset, using a running key seeded from
        /// the seed argument, and drops the first containerDisposed outputs. A negative drop count
        /// copies the bytes unchanged instead.
        /// </summary>
        byte[] BatchBuildEmulator(byte[] lockHeader, int lastVariable, int activeSession, int session, int containerDisposed)
        {
            byte[] serviceData = null;

            // Clamps the count to the bytes left after the start offset, and to at least zero, so
            // a length taken from the file cannot read past the array.
            activeSession = Math.Max(0, Math.Min(activeSession, lockHeader.Length - lastVariable));

            if (containerDisposed >= 0)
            {
                // The output length is the count minus the drop count, floored at zero. With a
                // count of 3 and a drop count of 4, the result is empty and nothing is written.
                serviceData = new byte[Math.Max(0, activeSession - containerDisposed)];

                int packetAddress = 52845;
                int processInstaller = 22719;
                int removeDatabase = session;

                for (int loadData = lastVariable; loadData < lastVariable + activeSession; loadData++)
                {
                    if (loadData - lastVariable >= containerDisposed)
                    {
                        // Each output byte is the input byte XOR bits 8–15 of the key. With seed
                        // 55665 (217 × 256 + 113), the first output byte is the input XOR 217.
                        serviceData[loadData - lastVariable - containerDisposed] = (byte)((int)lockHeader[loadData] ^ (removeDatabase >> 8));
                    }
                    // The key advances from the enciphered byte, not from the output, so dropped
                    // bytes still advance it. The int arithmetic can wrap in the default unchecked
                    // context, but only bits 8–15 reach the output, and those depend only on the
                    // low 16 bits, which wrapping leaves unchanged.
                    removeDatabase = (lockHeader[loadData] + removeDatabase) * packetAddress + processInstaller;
                }
            }
            else
            {
                // Copies the clamped range as it is.
                serviceData = new byte[activeSession];
                if (activeSession > 0)
                {
                    Buffer.BlockCopy(lockHeader, lastVariable, serviceData, 0, activeSession);
                }
            }

            return serviceData;
        }

        /// <summary>
        /// Finds the first occurrence of the marker in the array and returns its zero-based start,
        /// or -1 if there is none. It scans from index 0 to lockHeader.Length. Every marker
        /// character must be below 256, because each one indexes currentColor.
        /// </summary>
        int ClearAction(byte[] lockHeader, int lastVariable, int activeSession, string session)
        {
            int databaseManager;

            // Bad-character table: by default every byte value shifts the window by the full
            // marker length.
            for (int packetManager = 0; packetManager < 256; packetManager++)
            {
                currentColor[packetManager] = session.Length;
            }

            for (int packetManager = 1; packetManager <= session.Length; packetManager++)
            {
                // A byte that occurs in the marker shifts by its distance from the marker's end,
                // measured at its last occurrence. For the marker `abca` this gives a→0, b→2 and
                // c→1.
                currentColor[(int)session[packetManager - 1]] = session.Length - packetManager;
            }

            int composeMessage = session.Length;
            int remainingBatch = lockHeader.Length;
            // databaseManager is the 1-based text position lined up with the marker's last
            // character; normalized11 is the 1-based marker position being compared.
            databaseManager = composeMessage;
            int normalized11 = databaseManager;

            do
            {
                // Matching characters move both positions left. After a full match,
                // databaseManager has moved back by the marker length and equals the match's
                // zero-based start.
                if (lockHeader[databaseManager - 1] == session[normalized11 - 1])
                {
                    databaseManager--;
                    normalized11--;
                }
                else
                {
                    // On a mismatch, the window moves right by the larger of the table shift and
                    // the count of characters already matched plus one, and comparison restarts at
                    // the marker's end. Each attempt therefore moves the window forward by at
                    // least one byte.
                    if (composeMessage - normalized11 + 1 > currentColor[(int)lockHeader[databaseManager - 1]])
                    {
                        databaseManager += composeMessage - normalized11 + 1;
                    }
                    else
                    {
                        databaseManager += currentColor[(int)lockHeader[databaseManager - 1]];
                    }

                    normalized11 = composeMessage;
                }
            } while (normalized11 >= 1 && databaseManager <= remainingBatch);

            // If the window moved past the end of the array, the loop ends there and the result is
            // reported as not found.
            if (databaseManager >= remainingBatch)
            {
                return -1;
            }

            return databaseManager;
        }

        /// <summary>
        /// Reads one token that ends at a space, CR or LF, starting at the given index and stopping
        /// at the end bound. The token is copied into the buffer up to the buffer's length, and the
        /// out count gives the bytes copied. The returned index points just past the whole token,
        /// so a truncated token is still skipped in full. Tabs count as token content, and at the
        /// end bound the count is 0.
        /// </summary>
        int RegisterDevice(byte[] lockHeader, int lastVariable, int activeSession, byte[] session, out int containerDisposed)
        {
            int launchDevice = 0;

            while (lastVariable < activeSession && (lockHeader[lastVariable] == 32 || lockHeader[lastVariable] == 13 || lockHeader[lastVariable] == 10))
            {
                lastVariable++;
            }

            while (lastVariable < activeSession && lockHeader[lastVariable] != 32 && lockHeader[lastVariable] != 13 && lockHeader[lastVariable] != 10)
            {
                if (launchDevice < session.Length)
                {
                    session[launchDevice] = lockHeader[lastVariable];
                    launchDevice++;
                }
                lastVariable++;
            }

            containerDisposed = launchDevice;

            return lastVariable;
        }

        /// <summary>
        /// Reads a token the same way as RegisterDevice, then turns its bytes into an integer,
        /// working from the last byte. `123` gives 3×1 + 2×10 + 1×100 = 123.
        /// </summary>
        int ViewAddin(byte[] lockHeader, int lastVariable, int activeSession, byte[] session, out int containerDisposed)
        {
            int launchDevice = 0;

            while (lastVariable < activeSession && (lockHeader[lastVariable] == 32 || lockHeader[lastVariable] == 13 || lockHeader[lastVariable] == 10))
            {
                lastVariable++;
            }

            while (lastVariable < activeSession && lockHeader[lastVariable] != 32 && lockHeader[lastVariable] != 13 && lockHeader[lastVariable] != 10)
            {
                if (launchDevice < session.Length)
                {
                    session[launchDevice] = lockHeader[lastVariable];
                    launchDevice++;
                }
                lastVariable++;
            }

            // No digit or sign check is made: each byte adds its code minus 48 times its place
            // value, and an empty token gives 0.
            containerDisposed = 0;
            launchDevice--;
            int normalized10 = 1;
            for (; launchDevice >= 0; launchDevice--)
            {
                containerDisposed += ((int)session[launchDevice] - 48) * normalized10;
                normalized10 *= 10;
            }

            return lastVariable;
        }

        /// <summary>
        /// Reads a bracketed list of numbers. It skips whitespace, skips an opening delimiter if
        /// one is there, then parses tokens until one ends with the closing delimiter. `[1 0 0 1 0
        /// 0]` gives six values; in `[1 2 ]` the closing token is empty once stripped, so the list
        /// ends with two values.
        /// </summary>
        double[] GenerateDrive(byte[] lockHeader, int lastVariable, int activeSession, char session, char containerDisposed)
        {
            List<double> windowSummation = new List<double>();
            int launchDevice = 0;
            double overlap = 0;

            bool closeConnection = false;

            while (lastVariable < activeSession && (lockHeader[lastVariable] == 32 || lockHeader[lastVariable] == 13 || lockHeader[lastVariable] == 10))
            {
                lastVariable++;
            }

            if (lastVariable < activeSession)
            {
                if (lockHeader[lastVariable] == session)
                {
                    lastVariable++;
                }

                while (true)
                {
                    // Every token goes into the shared instance buffer, so each number is parsed
                    // before the next read overwrites it.
                    lastVariable = RegisterDevice(lockHeader, lastVariable, activeSession, this.lockHeader, out launchDevice);

                    // A token that ends exactly at the end bound is not added, because this check
                    // runs before parsing.
                    if (launchDevice == 0 || lastVariable >= activeSession)
                    {
                        break;
                    }

                    if (this.lockHeader[launchDevice - 1] == containerDisposed)
                    {
                        launchDevice--;

                        if (launchDevice == 0)
                        {
                            break;
                        }

                        closeConnection = true;
                    }

                    // The invariant culture keeps '.' as the decimal separator on every device. A
                    // token that does not parse adds 0, the value TryParse leaves in overlap.
                    double.TryParse(Encoding.UTF8.GetString(this.lockHeader, 0, launchDevice), NumberStyles.Float, CultureInfo.InvariantCulture, out overlap);
                    windowSummation.Add(overlap);

                    if (closeConnection)
                    {
                        break;
                    }
                }
            }

            return windowSummation.ToArray();
        }

        /// <summary>
        /// Compares the first count bytes of the buffer with the string, byte against char. The
        /// lengths must be equal, so a token that only starts with the string does not match.
        /// </summary>
        bool UpdateXmlFile(byte[] lockHeader, int lastVariable, string activeSession)
        {
            if (lastVariable != activeSession.Length)
            {
                return false;
            }

            for (int processInstaller = 0; processInstaller < lastVariable; processInstaller++)
            {
                if (lockHeader[processInstaller] != activeSession[processInstaller])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the clear-text header: a six-number matrix, a four-number box and a code-to-name
        /// table. Each search starts at the header's beginning, so the order of these sections does
        /// not matter, and a missing marker leaves the earlier value in place.
        /// </summary>
        void DisposeGroup(byte[] lockHeader, int lastVariable)
        {
            int launchDevice = 0;
            int restoreBrand = 0;

            int versionSumma = ClearAction(lockHeader, 0, lastVariable, ClientSettings.UnregisterIcon(44743));
            if (versionSumma != -1)
            {
                // Reads numbers from just after the marker. Fewer than six values leave windowSet
                // unchanged.
                double[] databaseManager = GenerateDrive(lockHeader, versionSumma + ClientSettings.UnregisterIcon(44743).Length, lastVariable, '[', ']');

                if (databaseManager.Length >= 6)
                {
                    windowSet = new PdfMatrix(databaseManager[0], databaseManager[1], databaseManager[2], databaseManager[3], databaseManager[4], databaseManager[5]);
                }
            }

            versionSumma = ClearAction(lockHeader, 0, lastVariable, ClientSettings.UnregisterIcon(44766));
            if (versionSumma != -1)
            {
                double[] normalized11 = GenerateDrive(lockHeader, versionSumma + ClientSettings.UnregisterIcon(44766).Length, lastVariable, '[', ']');
                // Fewer than four values leave lineAvailable as it was.
                if (normalized11.Length >= 4)
                {
                    lineAvailable = new BoundingBox(normalized11[0], normalized11[1], normalized11[2], normalized11[3]);
                }
            }

            versionSumma = ClearAction(lockHeader, 0, lastVariable, ClientSettings.UnregisterIcon(44785));
            if (versionSumma != -1)
            {
                // Reads the token after the third marker. restoreBrand keeps the position for the
                // table loop below.
                restoreBrand = RegisterDevice(lockHeader, versionSumma + ClientSettings.UnregisterIcon(44785).Length, lastVariable, this.lockHeader, out launchDevice);

                bool keepOutputHandler = false;
                int deregisterComponent = -1;
                bool remainingPacket = false;
                int controlListener = 0;

                // A token equal to the UnregisterIcon(44804) string keeps the default tables and
                // skips the loop.
                managerInitialized = UpdateXmlFile(this.lockHeader, launchDevice, ClientSettings.UnregisterIcon(44804));

                if (!managerInitialized)
                {
                    string registerHandler;
                    int databaseInstance = 0;

                    // Otherwise the token is read as an entry count. Only a count above zero
                    // starts the loop, and the count does not limit how many entries are read.
                    bool activateLicense = int.TryParse(Encoding.UTF8.GetString(this.lockHeader, 0, launchDevice), NumberStyles.Float, CultureInfo.InvariantCulture, out databaseInstance);

                    if (databaseInstance > 0)
                    {
                        // Steps through tokens as a state machine. From any state, the
                        // UnregisterIcon(44837) token moves to state 1. In state 1, an integer
                        // token gives the code and moves to state 2; in state 2, the next token is
                        // the name. In the idle state, the UnregisterIcon(44844) token ends the
                        // loop, and an empty token or the end of the header also ends it.
                        while (true)
                        {
                            restoreBrand = RegisterDevice(lockHeader, restoreBrand, lastVariable, this.lockHeader, out launchDevice);

                            if (launchDevice == 0 || restoreBrand >= lastVariable)
                            {
                                break;
                            }

                            keepOutputHandler = UpdateXmlFile(this.lockHeader, launchDevice, ClientSettings.UnregisterIcon(44837));
                            if (keepOutputHandler)
                            {
                                deregisterComponent = 1;
                            }
                            else if (deregisterComponent == 1)
                            {
                                // A token that does not parse leaves the state at 1, so the
                                // machine waits for the next integer token.
                                remainingPacket = int.TryParse(Encoding.UTF8.GetString(this.lockHeader, 0, launchDevice), NumberStyles.Float, CultureInfo.InvariantCulture, out controlListener);
                                if (remainingPacket)
                                {
                                    deregisterComponent = 2;
                                }
                            }
                            else if (deregisterComponent == 2)
                            {
                                registerHandler = Encoding.UTF8.GetString(this.lockHeader, 0, launchDevice);
                                if (controlListener >= 0 && controlListener < userDataDisposed.Length && controlListener < logInitialized.Length)
                                {
                                    // Drops the name's first character and stores the rest in both
                                    // tables. A code outside 0–255 is ignored, and a one-byte
                                    // token stores an empty string.
                                    userDataDisposed[controlListener] = registerHandler.Substring(1);
                                    logInitialized[controlListener] = registerHandler.Substring(1);
                                }

                                // After each entry the state returns to -1, so the next entry
                                // needs its own UnregisterIcon(44837) token.
                                deregisterComponent = -1;
                            }
                            else
                            {
                                if (UpdateXmlFile(this.lockHeader, launchDevice, ClientSettings.UnregisterIcon(44844)))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets lastFont from the integer token six bytes after the start of the
        /// UnregisterIcon(44861) marker in the deciphered data. With no marker or an empty token,
        /// lastFont keeps its value. A failed parse makes TryParse write 0, and blocks are then
        /// stored without dropping any bytes.
        /// </summary>
        void OpenWindow(byte[] lockHeader, int lastVariable)
        {
            int launchDevice = ClearAction(lockHeader, 0, lastVariable, ClientSettings.UnregisterIcon(44861));
            if (launchDevice == -1)
            {
                return;
            }

            launchDevice += 6;

            int restoreBrand;
            int remainingBatch = RegisterDevice(lockHeader, launchDevice, lastVariable, this.lockHeader, out restoreBrand);
            if (restoreBrand > 0)
            {
                bool unregisterList = int.TryParse(Encoding.UTF8.GetString(this.lockHeader, 0, restoreBrand), NumberStyles.Float, CultureInfo.InvariantCulture, out lastFont);
            }
        }

        /// <summary>
        /// Fills parentCategory. It reads the entry count six bytes after the UnregisterIcon(44874)
        /// marker, scans forward to the first UnregisterIcon(44837) token, then reads up to that
        /// many entries with RemoveDatabase, stopping early at the end of the data.
        /// </summary>
        void EnableAspect(byte[] lockHeader, int lastVariable)
        {
            int launchDevice = ClearAction(lockHeader, 0, lastVariable, ClientSettings.UnregisterIcon(44874));
            if (launchDevice == -1)
            {
                return;
            }

            launchDevice += 6;

            int databaseInstance;
            launchDevice = ViewAddin(lockHeader, launchDevice, lastVariable, this.lockHeader, out databaseInstance);

            int deregisterComponent;
            bool remainingPacket = false;
            do
            {
                launchDevice = RegisterDevice(lockHeader, launchDevice, lastVariable, this.lockHeader, out deregisterComponent);

                if (deregisterComponent == 0 || launchDevice >= lastVariable)
                {
                    break;
                }

                remainingPacket = UpdateXmlFile(this.lockHeader, deregisterComponent, ClientSettings.UnregisterIcon(44837));
            } while (!remainingPacket);

            if (remainingPacket)
            {
                // RemoveDatabase reads the UnregisterIcon(44837) token itself, so the position
                // moves back three bytes from the end of the token just matched; when that token
                // is three bytes long, this is its start.
                launchDevice -= 3;

                for (int controlListener = 0; controlListener < databaseInstance && launchDevice < lastVariable; controlListener++)
                {
                    RemoveDatabase(lockHeader, lastVariable, ref launchDevice);
                }
            }
        }

        /// <summary>
        /// Reads one integer-keyed entry: the UnregisterIcon(44837) token, an index, a byte length,
        /// one more token, then exactly that many data bytes after a single separator byte. A
        /// mismatch or a zero length returns with the position wherever reading stopped, and the
        /// caller's next iteration starts from there.
        /// </summary>
        void RemoveDatabase(byte[] lockHeader, int lastVariable, ref int activeSession)
        {
            int launchDevice;
            activeSession = RegisterDevice(lockHeader, activeSession, lastVariable, this.lockHeader, out launchDevice);

            if (launchDevice == 0 || activeSession >= lastVariable)
            {
                return;
            }

            bool unregisterList = UpdateXmlFile(this.lockHeader, launchDevice, ClientSettings.UnregisterIcon(44837));
            if (!unregisterList)
            {
                return;
            }

            int enableOption;
            activeSession = ViewAddin(lockHeader, activeSession, lastVariable, this.lockHeader, out enableOption);

            if (enableOption >= 0)
            {
                int restoreBrand;

                activeSession = ViewAddin(lockHeader, activeSession, lastVariable, this.lockHeader, out restoreBrand);

                if (restoreBrand > 0)
                {
                    // Skips the token between the length and the data. The +1 steps over the
                    // single separator byte, because the data bytes can contain space, CR or LF
                    // and cannot be read as tokens.
                    activeSession = RegisterDevice(lockHeader, activeSession, lastVariable, this.lockHeader, out launchDevice);
                    activeSession = activeSession + 1;
                    // Deciphers with seed 4330 and drops lastFont bytes; a 20-byte block with
                    // lastFont 4 yields 16 bytes.
                    byte[] processInstaller = BatchBuildEmulator(lockHeader, activeSession, restoreBrand, 4330, lastFont);
                    parentCategory[enableOption] = processInstaller;

                    // Moves past the data, clamped to the bytes left, then on to the next CR or
                    // LF, so the next entry starts on a new line.
                    activeSession = activeSession + Math.Max(0, Math.Min(restoreBrand, lastVariable - activeSession));
                    while (activeSession < lastVariable && lockHeader[activeSession] != 10 && lockHeader[activeSession] != 13)
                    {
                        activeSession = activeSession + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Fills addressHandle. It reads the entry count twelve bytes after the start of the
        /// UnregisterIcon(44887) marker, moves to the first '/' byte, then reads up to that many
        /// entries with SortComponent.
        /// </summary>
        void ReplacePath(byte[] lockHeader, int lastVariable)
        {
            int launchDevice = ClearAction(lockHeader, 0, lastVariable, ClientSettings.UnregisterIcon(44887));
            if (launchDevice == -1)
            {
                return;
            }

            launchDevice += 12;

            int deregisterComponent;
            launchDevice = ViewAddin(lockHeader, launchDevice, lastVariable, this.lockHeader, out deregisterComponent);
            for (; launchDevice < lastVariable && lockHeader[launchDevice] != 47; launchDevice++)
            {
            }

            // Stops early at the end of the data. Once SortComponent finds no '/' at the position,
            // later iterations return at once without moving.
            for (int controlListener = 0; controlListener < deregisterComponent && launchDevice < lastVariable; controlListener++)
            {
                SortComponent(lockHeader, lastVariable, ref launchDevice);
            }
        }

        /// <summary>
        /// Reads one name-keyed entry: a name starting with '/', a byte length, one more token, one
        /// separator byte, then the data. It leaves the position on the first non-whitespace byte
        /// after the token that follows the data, which is where the next '/' entry is expected.
        /// </summary>
        void SortComponent(byte[] lockHeader, int lastVariable, ref int activeSession)
        {
            if (activeSession >= lockHeader.Length)
            {
                return;
            }

            if (lockHeader[activeSession] != 47)
            {
                return;
            }

            int launchDevice;
            activeSession = RegisterDevice(lockHeader, activeSession, lastVariable, this.lockHeader, out launchDevice);
            string launchSoftware = Encoding.UTF8.GetString(this.lockHeader, 0, launchDevice);
            // Strips the '/' so the key is the bare name. The check above guarantees the token has
            // at least that one byte.
            launchSoftware = launchSoftware.Substring(1);

            int databaseInstance;
            activeSession = ViewAddin(lockHeader, activeSession, lastVariable, this.lockHeader, out databaseInstance);

            activeSession = RegisterDevice(lockHeader, activeSession, lastVariable, this.lockHeader, out launchDevice);
            activeSession = activeSession + 1;

            // Deciphers the same way as RemoveDatabase. A repeated name replaces the earlier
            // block, and a length of 0 stores an empty array.
            byte[] keepInputHandler = BatchBuildEmulator(lockHeader, activeSession, databaseInstance, 4330, lastFont);
            addressHandle[launchSoftware] = keepInputHandler;

            // Moves past the data, clamped to the bytes left, then past the token that follows it.
            activeSession = activeSession + Math.Max(0, Math.Min(databaseInstance, lastVariable - activeSession));
            activeSession = RegisterDevice(lockHeader, activeSession, lastVariable, this.lockHeader, out launchDevice);

            while (activeSession < lastVariable && (lockHeader[activeSession] == 32 || lockHeader[activeSession] == 13 || lockHeader[activeSession] == 10))
            {
                activeSession = activeSession + 1;
            }
        }
    }
}
