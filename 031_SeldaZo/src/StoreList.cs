/*
 * Reads a font program from a stream: a plain-text header part, then an encrypted part that is
 * decrypted and scanned for integer-keyed and name-keyed binary blocks. FindLine drives the work:
 * SaveAssistant and CloseFile split the stream, ChangeResource decrypts, and GenerateWindow,
 * PrintMenuItem, AllocateActivity and PrintAspect each locate a key string with the CloseSolution
 * search and read tokens after it. The token readers share one 1024-byte scratch buffer. The two
 * 256-entry code-to-name tables are filled with defaults in the constructor and may be overwritten
 * from the header. Lookups such as Select, PrintPane and UncheckForm return data only after
 * FindLine has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using System.Windows;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;

namespace SeldaZo
{
    #region StoreList

    internal class StoreList : RegistryHelper
    {
        #region Fields

        /// <summary>
        /// Set by GenerateWindow when the token after the third header key equals string 45944; in
        /// that case no per-code names are read from the header.
        /// </summary>
        private bool windowCount;

        /// <summary>
        /// Starts as a default PdfMatrix and is replaced only when the header yields at least six
        /// numbers; FindLine derives lockPosition from its M11.
        /// </summary>
        private MivaFen.Graphics.PdfMatrix namesInstance;

        /// <summary>
        /// Shared 1024-byte scratch buffer that every token reader copies into, so a token's bytes
        /// are valid only until the next read; longer tokens are cut to 1024 bytes.
        /// </summary>
        private byte[] rootUserData;

        /// <summary>
        /// Code-to-name table read by Select; kept in step with messageLength because
        /// GenerateWindow writes both at the same index.
        /// </summary>
        private string[] logPosition;

        /// <summary>
        /// Code-to-name table exposed through JoinMenu; built by EnableStore with the same contents
        /// as logPosition.
        /// </summary>
        private string[] messageLength;

        /// <summary>
        /// Number of leading decrypted bytes dropped from each binary block; 4 unless PrintMenuItem
        /// reads another value from the decrypted data.
        /// </summary>
        private int windowDisposed;

        /// <summary>
        /// Shift table for CloseSolution, indexed by byte value; it is rebuilt on every search, so
        /// searches must not overlap.
        /// </summary>
        private int[] childOutput;

        /// <summary>
        /// Decrypted blocks keyed by the integer code read in ProcessStream; a repeated code
        /// replaces the earlier block.
        /// </summary>
        private Dictionary<int, byte[]> currentLog;

        /// <summary>
        /// Decrypted blocks keyed by name, filled by PublishAssembly; a repeated name replaces the
        /// earlier block, and the entry count becomes NavigateLine.
        /// </summary>
        private Dictionary<string, byte[]> childUri;

        /// <summary>
        /// Single-entry record table created at the end of FindLine; it stays null until then.
        /// </summary>
        private OtfEncodingRecordTable[] pathCollection;

        #endregion
        
        #region Constructors
        
        /// <summary>
        /// Allocates the scratch buffers and sets the default drop count of 4, then fills both
        /// code-to-name tables so they hold defaults before FindLine can overwrite entries from the
        /// header.
        /// </summary>
        internal StoreList()
        {
            namesInstance = new MivaFen.Graphics.PdfMatrix();
            rootUserData = new byte[1024];
            childOutput = new int[256];
            windowDisposed = 4;
            currentLog = new Dictionary<int, byte[]>();
            childUri = new Dictionary<string, byte[]>();

            firstContainer = OutlineInfo.nodeCount;

            // EnableStore and CloseCondition build separate arrays, so later writes in
            // GenerateWindow must update both to keep them equal.
            EnableStore();
            CloseCondition();
        }
        
        #endregion

        #region Properties
        
        /// <summary>
        /// True only after FindLine has read the header and matched string 45944; false before.
        /// </summary>
        internal bool FindControl
        {
            get { return windowCount; }
        }

        internal override string[] JoinMenu
        {
            get { return messageLength; }
        }

        /// <summary>
        /// Null until FindLine has run.
        /// </summary>
        internal override OtfEncodingRecordTable[] ChangeLine
        {
            get { return pathCollection; }
        }

        #endregion
        
        #region Methods
        
        /// <summary>
        /// Reads up to 24 bytes and reports whether either of two marker strings appears in their
        /// UTF-8 text. The stream is left advanced by the bytes read, so a caller that goes on
        /// parsing must reset its position.
        /// </summary>
        internal static bool QuoteControl(Stream rootUserData)
        {
            byte[] buffer = new byte[24];
            rootUserData.Read(buffer, 0, buffer.Length);
            string s = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            if (s.IndexOf(AspectStack.SelectPage(45803)) == -1)
            {
                return s.IndexOf(AspectStack.SelectPage(45824)) != -1;
            }
            return true;
        }

        /// <summary>
        /// Fills messageLength with one default string for every code 0 to 255, then replaces
        /// selected codes from 32 to 251; codes with no explicit line, such as 0 to 31, 127 to 160
        /// and the gaps above 175, keep the default.
        /// </summary>
        private void EnableStore()
        {
            messageLength = new string[256];
        
            for (int i = 0; i < messageLength.Length; i++)
            {
                messageLength[i] = AspectStack.SelectPage(31876);
            }

            messageLength[32] = AspectStack.SelectPage(31891);
            messageLength[33] = AspectStack.SelectPage(31902);
            messageLength[34] = AspectStack.SelectPage(31915);
            messageLength[35] = AspectStack.SelectPage(31932);
            messageLength[36] = AspectStack.SelectPage(31953);
            messageLength[37] = AspectStack.SelectPage(31966);
            messageLength[38] = AspectStack.SelectPage(31981);
            messageLength[39] = AspectStack.SelectPage(32000);
            messageLength[40] = AspectStack.SelectPage(32021);
            messageLength[41] = AspectStack.SelectPage(32040);
            messageLength[42] = AspectStack.SelectPage(32061);
            messageLength[43] = AspectStack.SelectPage(32078);
            messageLength[44] = AspectStack.SelectPage(32087);
            messageLength[45] = AspectStack.SelectPage(32098);
            messageLength[46] = AspectStack.SelectPage(32111);
            messageLength[47] = AspectStack.SelectPage(32124);
            messageLength[48] = AspectStack.SelectPage(32135);
            messageLength[49] = AspectStack.SelectPage(32144);
            messageLength[50] = AspectStack.SelectPage(32151);
            messageLength[51] = AspectStack.SelectPage(32158);
            messageLength[52] = AspectStack.SelectPage(32169);
            messageLength[53] = AspectStack.SelectPage(32178);
            messageLength[54] = AspectStack.SelectPage(32187);
            messageLength[55] = AspectStack.SelectPage(32194);
            messageLength[56] = AspectStack.SelectPage(32205);
            messageLength[57] = AspectStack.SelectPage(32216);
            messageLength[58] = AspectStack.SelectPage(32225);
            messageLength[59] = AspectStack.SelectPage(32236);
            messageLength[60] = AspectStack.SelectPage(32255);
            messageLength[61] = AspectStack.SelectPage(32264);
            messageLength[62] = AspectStack.SelectPage(32275);
            messageLength[63] = AspectStack.SelectPage(32290);
            messageLength[64] = AspectStack.SelectPage(32307);
            messageLength[65] = AspectStack.SelectPage(32312);
            messageLength[66] = AspectStack.SelectPage(32315);
            messageLength[67] = AspectStack.SelectPage(32318);
            messageLength[68] = AspectStack.SelectPage(32321);
            messageLength[69] = AspectStack.SelectPage(32324);
            messageLength[70] = AspectStack.SelectPage(32327);
            messageLength[71] = AspectStack.SelectPage(32330);
            messageLength[72] = AspectStack.SelectPage(166);
            messageLength[73] = AspectStack.SelectPage(32333);
            messageLength[74] = AspectStack.SelectPage(32336);
            messageLength[75] = AspectStack.SelectPage(32339);
            messageLength[76] = AspectStack.SelectPage(32342);
            messageLength[77] = AspectStack.SelectPage(32345);
            messageLength[78] = AspectStack.SelectPage(32348);
            messageLength[79] = AspectStack.SelectPage(32351);
            messageLength[80] = AspectStack.SelectPage(32354);
            messageLength[81] = AspectStack.SelectPage(32357);
            messageLength[82] = AspectStack.SelectPage(32360);
            messageLength[83] = AspectStack.SelectPage(32363);
            messageLength[84] = AspectStack.SelectPage(32366);
            messageLength[85] = AspectStack.SelectPage(32369);
            messageLength[86] = AspectStack.SelectPage(163);
            messageLength[87] = AspectStack.SelectPage(32372);
            messageLength[88] = AspectStack.SelectPage(32375);
            messageLength[89] = AspectStack.SelectPage(32378);
            messageLength[90] = AspectStack.SelectPage(32381);
            messageLength[91] = AspectStack.SelectPage(32384);
            messageLength[92] = AspectStack.SelectPage(32407);
            messageLength[93] = AspectStack.SelectPage(32426);
            messageLength[94] = AspectStack.SelectPage(32451);
            messageLength[95] = AspectStack.SelectPage(32474);
            messageLength[96] = AspectStack.SelectPage(32495);
            messageLength[97] = AspectStack.SelectPage(32514);
            messageLength[98] = AspectStack.SelectPage(32517);
            messageLength[99] = AspectStack.SelectPage(32520);
            messageLength[100] = AspectStack.SelectPage(30634);
            messageLength[101] = AspectStack.SelectPage(32523);
            messageLength[102] = AspectStack.SelectPage(32526);
            messageLength[103] = AspectStack.SelectPage(31032);
            messageLength[104] = AspectStack.SelectPage(32529);
            messageLength[105] = AspectStack.SelectPage(32532);
            messageLength[106] = AspectStack.SelectPage(32535);
            messageLength[107] = AspectStack.SelectPage(32538);
            messageLength[108] = AspectStack.SelectPage(32541);
            messageLength[109] = AspectStack.SelectPage(32544);
            messageLength[110] = AspectStack.SelectPage(32547);
            messageLength[111] = AspectStack.SelectPage(32550);
            messageLength[112] = AspectStack.SelectPage(32553);
            messageLength[113] = AspectStack.SelectPage(32556);
            messageLength[114] = AspectStack.SelectPage(32559);
            messageLength[115] = AspectStack.SelectPage(32562);
            messageLength[116] = AspectStack.SelectPage(32565);
            messageLength[117] = AspectStack.SelectPage(32568);
            messageLength[118] = AspectStack.SelectPage(32571);
            messageLength[119] = AspectStack.SelectPage(32574);
            messageLength[120] = AspectStack.SelectPage(32577);
            messageLength[121] = AspectStack.SelectPage(32580);
            messageLength[122] = AspectStack.SelectPage(32583);
            messageLength[123] = AspectStack.SelectPage(32586);
            messageLength[124] = AspectStack.SelectPage(32605);
            messageLength[125] = AspectStack.SelectPage(32612);
            messageLength[126] = AspectStack.SelectPage(32633);
            messageLength[161] = AspectStack.SelectPage(32654);
            messageLength[162] = AspectStack.SelectPage(32675);
            messageLength[163] = AspectStack.SelectPage(32684);
            messageLength[164] = AspectStack.SelectPage(32701);
            messageLength[165] = AspectStack.SelectPage(32718);
            messageLength[166] = AspectStack.SelectPage(32725);
            messageLength[167] = AspectStack.SelectPage(32738);
            messageLength[168] = AspectStack.SelectPage(45853);
            messageLength[169] = AspectStack.SelectPage(32770);
            messageLength[170] = AspectStack.SelectPage(32793);
            messageLength[171] = AspectStack.SelectPage(32818);
            messageLength[172] = AspectStack.SelectPage(32845);
            messageLength[173] = AspectStack.SelectPage(32872);
            messageLength[174] = AspectStack.SelectPage(32901);
            messageLength[175] = AspectStack.SelectPage(32906);
            messageLength[177] = AspectStack.SelectPage(32911);
            messageLength[178] = AspectStack.SelectPage(32924);
            messageLength[179] = AspectStack.SelectPage(32937);
            messageLength[180] = AspectStack.SelectPage(32956);
            messageLength[182] = AspectStack.SelectPage(32985);
            messageLength[183] = AspectStack.SelectPage(33004);
            messageLength[184] = AspectStack.SelectPage(33017);
            messageLength[185] = AspectStack.SelectPage(33046);
            messageLength[186] = AspectStack.SelectPage(33071);
            messageLength[187] = AspectStack.SelectPage(33098);
            messageLength[188] = AspectStack.SelectPage(33127);
            messageLength[189] = AspectStack.SelectPage(33144);
            messageLength[191] = AspectStack.SelectPage(33167);
            messageLength[193] = AspectStack.SelectPage(33192);
            messageLength[194] = AspectStack.SelectPage(33203);
            messageLength[195] = AspectStack.SelectPage(33214);
            messageLength[196] = AspectStack.SelectPage(33235);
            messageLength[197] = AspectStack.SelectPage(33246);
            messageLength[198] = AspectStack.SelectPage(33259);
            messageLength[199] = AspectStack.SelectPage(33270);
            messageLength[200] = AspectStack.SelectPage(33289);
            messageLength[202] = AspectStack.SelectPage(33306);
            messageLength[203] = AspectStack.SelectPage(33315);
            messageLength[205] = AspectStack.SelectPage(33330);
            messageLength[206] = AspectStack.SelectPage(33355);
            messageLength[207] = AspectStack.SelectPage(33368);
            messageLength[208] = AspectStack.SelectPage(33379);
            messageLength[225] = AspectStack.SelectPage(33392);
            messageLength[227] = AspectStack.SelectPage(33397);
            messageLength[232] = AspectStack.SelectPage(33420);
            messageLength[233] = AspectStack.SelectPage(33433);
            messageLength[234] = AspectStack.SelectPage(33446);
            messageLength[235] = AspectStack.SelectPage(33451);
            messageLength[241] = AspectStack.SelectPage(33476);
            messageLength[245] = AspectStack.SelectPage(33481);
            messageLength[248] = AspectStack.SelectPage(33498);
            messageLength[249] = AspectStack.SelectPage(33511);
            messageLength[250] = AspectStack.SelectPage(33524);
            messageLength[251] = AspectStack.SelectPage(33529);
        }

        /// <summary>
        /// Builds logPosition with exactly the same entries as EnableStore builds for
        /// messageLength, as a separate array.
        /// </summary>
        private void CloseCondition()
        {
            logPosition = new string[256];
            
            for (int i = 0; i < logPosition.Length; i++)
            {
                logPosition[i] = AspectStack.SelectPage(31876);
            }

            logPosition[32] = AspectStack.SelectPage(31891);
            logPosition[33] = AspectStack.SelectPage(31902);
            logPosition[34] = AspectStack.SelectPage(31915);
            logPosition[35] = AspectStack.SelectPage(31932);
            logPosition[36] = AspectStack.SelectPage(31953);
            logPosition[37] = AspectStack.SelectPage(31966);
            logPosition[38] = AspectStack.SelectPage(31981);
            logPosition[39] = AspectStack.SelectPage(32000);
            logPosition[40] = AspectStack.SelectPage(32021);
            logPosition[41] = AspectStack.SelectPage(32040);
            logPosition[42] = AspectStack.SelectPage(32061);
            logPosition[43] = AspectStack.SelectPage(32078);
            logPosition[44] = AspectStack.SelectPage(32087);
            logPosition[45] = AspectStack.SelectPage(32098);
            logPosition[46] = AspectStack.SelectPage(32111);
            logPosition[47] = AspectStack.SelectPage(32124);
            logPosition[48] = AspectStack.SelectPage(32135);
            logPosition[49] = AspectStack.SelectPage(32144);
            logPosition[50] = AspectStack.SelectPage(32151);
            logPosition[51] = AspectStack.SelectPage(32158);
            logPosition[52] = AspectStack.SelectPage(32169);
            logPosition[53] = AspectStack.SelectPage(32178);
            logPosition[54] = AspectStack.SelectPage(32187);
            logPosition[55] = AspectStack.SelectPage(32194);
            logPosition[56] = AspectStack.SelectPage(32205);
            logPosition[57] = AspectStack.SelectPage(32216);
            logPosition[58] = AspectStack.SelectPage(32225);
            logPosition[59] = AspectStack.SelectPage(32236);
            logPosition[60] = AspectStack.SelectPage(32255);
            logPosition[61] = AspectStack.SelectPage(32264);
            logPosition[62] = AspectStack.SelectPage(32275);
            logPosition[63] = AspectStack.SelectPage(32290);
            logPosition[64] = AspectStack.SelectPage(32307);
            logPosition[65] = AspectStack.SelectPage(32312);
            logPosition[66] = AspectStack.SelectPage(32315);
            logPosition[67] = AspectStack.SelectPage(32318);
            logPosition[68] = AspectStack.SelectPage(32321);
            logPosition[69] = AspectStack.SelectPage(32324);
            logPosition[70] = AspectStack.SelectPage(32327);
            logPosition[71] = AspectStack.SelectPage(32330);
            logPosition[72] = AspectStack.SelectPage(166);
            logPosition[73] = AspectStack.SelectPage(32333);
            logPosition[74] = AspectStack.SelectPage(32336);
            logPosition[75] = AspectStack.SelectPage(32339);
            logPosition[76] = AspectStack.SelectPage(32342);
            logPosition[77] = AspectStack.SelectPage(32345);
            logPosition[78] = AspectStack.SelectPage(32348);
            logPosition[79] = AspectStack.SelectPage(32351);
            logPosition[80] = AspectStack.SelectPage(32354);
            logPosition[81] = AspectStack.SelectPage(32357);
            logPosition[82] = AspectStack.SelectPage(32360);
            logPosition[83] = AspectStack.SelectPage(32363);
            logPosition[84] = AspectStack.SelectPage(32366);
            logPosition[85] = AspectStack.SelectPage(32369);
            logPosition[86] = AspectStack.SelectPage(163);
            logPosition[87] = AspectStack.SelectPage(32372);
            logPosition[88] = AspectStack.SelectPage(32375);
            logPosition[89] = AspectStack.SelectPage(32378);
            logPosition[90] = AspectStack.SelectPage(32381);
            logPosition[91] = AspectStack.SelectPage(32384);
            logPosition[92] = AspectStack.SelectPage(32407);
            logPosition[93] = AspectStack.SelectPage(32426);
            logPosition[94] = AspectStack.SelectPage(32451);
            logPosition[95] = AspectStack.SelectPage(32474);
            logPosition[96] = AspectStack.SelectPage(32495);
            logPosition[97] = AspectStack.SelectPage(32514);
            logPosition[98] = AspectStack.SelectPage(32517);
            logPosition[99] = AspectStack.SelectPage(32520);
            logPosition[100] = AspectStack.SelectPage(30634);
            logPosition[101] = AspectStack.SelectPage(32523);
            logPosition[102] = AspectStack.SelectPage(32526);
            logPosition[103] = AspectStack.SelectPage(31032);
            logPosition[104] = AspectStack.SelectPage(32529);
            logPosition[105] = AspectStack.SelectPage(32532);
            logPosition[106] = AspectStack.SelectPage(32535);
            logPosition[107] = AspectStack.SelectPage(32538);
            logPosition[108] = AspectStack.SelectPage(32541);
            logPosition[109] = AspectStack.SelectPage(32544);
            logPosition[110] = AspectStack.SelectPage(32547);
            logPosition[111] = AspectStack.SelectPage(32550);
            logPosition[112] = AspectStack.SelectPage(32553);
            logPosition[113] = AspectStack.SelectPage(32556);
            logPosition[114] = AspectStack.SelectPage(32559);
            logPosition[115] = AspectStack.SelectPage(32562);
            logPosition[116] = AspectStack.SelectPage(32565);
            logPosition[117] = AspectStack.SelectPage(32568);
            logPosition[118] = AspectStack.SelectPage(32571);
            logPosition[119] = AspectStack.SelectPage(32574);
            logPosition[120] = AspectStack.SelectPage(32577);
            logPosition[121] = AspectStack.SelectPage(32580);
            logPosition[122] = AspectStack.SelectPage(32583);
            logPosition[123] = AspectStack.SelectPage(32586);
            logPosition[124] = AspectStack.SelectPage(32605);
            logPosition[125] = AspectStack.SelectPage(32612);
            logPosition[126] = AspectStack.SelectPage(32633);
            logPosition[161] = AspectStack.SelectPage(32654);
            logPosition[162] = AspectStack.SelectPage(32675);
            logPosition[163] = AspectStack.SelectPage(32684);
            logPosition[164] = AspectStack.SelectPage(32701);
            logPosition[165] = AspectStack.SelectPage(32718);
            logPosition[166] = AspectStack.SelectPage(32725);
            logPosition[167] = AspectStack.SelectPage(32738);
            logPosition[168] = AspectStack.SelectPage(45853);
            logPosition[169] = AspectStack.SelectPage(32770);
            logPosition[170] = AspectStack.SelectPage(32793);
            logPosition[171] = AspectStack.SelectPage(32818);
            logPosition[172] = AspectStack.SelectPage(32845);
            logPosition[173] = AspectStack.SelectPage(32872);
            logPosition[174] = AspectStack.SelectPage(32901);
            logPosition[175] = AspectStack.SelectPage(32906);
            logPosition[177] = AspectStack.SelectPage(32911);
            logPosition[178] = AspectStack.SelectPage(32924);
            logPosition[179] = AspectStack.SelectPage(32937);
            logPosition[180] = AspectStack.SelectPage(32956);
            logPosition[182] = AspectStack.SelectPage(32985);
            logPosition[183] = AspectStack.SelectPage(33004);
            logPosition[184] = AspectStack.SelectPage(33017);
            logPosition[185] = AspectStack.SelectPage(33046);
            logPosition[186] = AspectStack.SelectPage(33071);
            logPosition[187] = AspectStack.SelectPage(33098);
            logPosition[188] = AspectStack.SelectPage(33127);
            logPosition[189] = AspectStack.SelectPage(33144);
            logPosition[191] = AspectStack.SelectPage(33167);
            logPosition[193] = AspectStack.SelectPage(33192);
            logPosition[194] = AspectStack.SelectPage(33203);
            logPosition[195] = AspectStack.SelectPage(33214);
            logPosition[196] = AspectStack.SelectPage(33235);
            logPosition[197] = AspectStack.SelectPage(33246);
            logPosition[198] = AspectStack.SelectPage(33259);
            logPosition[199] = AspectStack.SelectPage(33270);
            logPosition[200] = AspectStack.SelectPage(33289);
            logPosition[202] = AspectStack.SelectPage(33306);
            logPosition[203] = AspectStack.SelectPage(33315);
            logPosition[205] = AspectStack.SelectPage(33330);
            logPosition[206] = AspectStack.SelectPage(33355);
            logPosition[207] = AspectStack.SelectPage(33368);
            logPosition[208] = AspectStack.SelectPage(33379);
            logPosition[225] = AspectStack.SelectPage(33392);
            logPosition[227] = AspectStack.SelectPage(33397);
            logPosition[232] = AspectStack.SelectPage(33420);
            logPosition[233] = AspectStack.SelectPage(33433);
            logPosition[234] = AspectStack.SelectPage(33446);
            logPosition[235] = AspectStack.SelectPage(33451);
            logPosition[241] = AspectStack.SelectPage(33476);
            logPosition[245] = AspectStack.SelectPage(33481);
            logPosition[248] = AspectStack.SelectPage(33498);
            logPosition[249] = AspectStack.SelectPage(33511);
            logPosition[250] = AspectStack.SelectPage(33524);
            logPosition[251] = AspectStack.SelectPage(33529);
        }

        /// <summary>
        /// Maps a code to itself; no translation table is applied.
        /// </summary>
        internal override int DisableAspect(int rootUserData)
        {
            return rootUserData;
        }
        
        /// <summary>
        /// Glyph construction is handed to a Selection built around this instance, so the Selection
        /// can use this object's parsed tables.
        /// </summary>
        protected override GlyphDefinition ExtractAddin(int rootUserData, double nodeCount, ExtensibleGraphicPath lastCaption)
        {
            Selection glyphBuilder = new Selection(this);
            return glyphBuilder.IncreasePackage(rootUserData, lastCaption);
        }

        /// <summary>
        /// Linear search of the inherited childPropStore for an exact string match, returning the
        /// first matching index. When nothing matches it also returns 0, so a miss cannot be told
        /// apart from a match at index 0.
        /// </summary>
        internal override int AddNetwork(string rootUserData)
        {
            int namespaceIndex = 0;
            for (int i = 0; i < childPropStore.Length; i++)
            {
                if (childPropStore[i] == rootUserData)
                {
                    namespaceIndex = i;
                    break;
                }
            }
            return namespaceIndex;
        }

        /// <summary>
        /// Returns the block stored under the name that childPropStore holds at this index. Null
        /// comes back when the index is outside 0 to 255, past childPropStore, the slot is null, or
        /// no block has that name.
        /// </summary>
        internal byte[] PrintPane(int rootUserData)
        {
            byte[] result = null;
            if (rootUserData >= 0 && rootUserData < 256 && rootUserData < childPropStore.Length)
            {
                string valueCache = childPropStore[rootUserData];

                if (valueCache != null)
                {
                    bool found = childUri.TryGetValue(valueCache, out result);
                }
            }
            return result;
        }

        /// <summary>
        /// Same lookup as PrintPane but takes the name from logPosition, so header-supplied names
        /// are honoured; null on an out-of-range index or an unknown name.
        /// </summary>
        internal byte[] Select(int rootUserData)
        {
            byte[] result = null;
            if (rootUserData >= 0 && rootUserData < 256)
            {
                string valueCache = logPosition[rootUserData];

                if (valueCache != null)
                {
                    childUri.TryGetValue(valueCache, out result);
                }
            }
            return result;
        }

        /// <summary>
        /// Null when no block was stored for this code in ProcessStream.
        /// </summary>
        internal byte[] UncheckForm(int rootUserData)
        {
            byte[] result = null;
            bool found = currentLog.TryGetValue(rootUserData, out result);
            return result;
        }

        /// <summary>
        /// The order is fixed: the header is read first because SaveAssistant stops at its marker
        /// and leaves the stream there for CloseFile. PrintMenuItem must precede AllocateActivity
        /// and PrintAspect, since it sets windowDisposed, which both use when decrypting blocks.
        /// </summary>
        internal void FindLine(Stream rootUserData)
        {
            //parse metrics
            byte[] tableBuffer = new byte[16384];
            // Stores header bytes up to the marker found by SaveAssistant; at most 16384 bytes.
            int tableBufferLength = SaveAssistant(rootUserData, tableBuffer);

            byte[] table = new byte[256000];
            // Everything after the header, up to 256000 bytes, is read in one call.
            int tableLength = CloseFile(rootUserData, table);

            //skip possible header
            int offset = 0;
            // A leading byte 128 followed by 1 or 2 marks a six-byte segment header, which is
            // skipped before decrypting.
            if (table[0] == 128)
            {
                if (table[1] == 1 || table[1] == 2)
                {
                    offset = 6;
                }
            }

            // Decrypts with key 55665 and drops the first 4 output bytes. For example, 1000 bytes
            // read give a 996-byte result.
            table = ChangeResource(table, offset, tableLength, 55665, 4);

            // The usable length is the read count minus the 4 dropped bytes, capped at the
            // decrypted array's size; for 1000 bytes read this is 996.
            int bufferLength = Math.Min(tableLength - 4, table.Length);

            GenerateWindow(tableBuffer, tableBufferLength);
            PrintMenuItem(table, bufferLength);
            AllocateActivity(table, bufferLength);
            PrintAspect(table, bufferLength);

            NavigateLine = childUri.Count;


            if (namesInstance == null)
            {
                lockPosition = 1000;
            }
            else
            {
                // Rounds the reciprocal of the matrix's M11 to the nearest integer; for example,
                // M11 = 0.001 gives 1000.5, stored as 1000.
                lockPosition = (ushort)(1 / namesInstance.M11 + 0.5);
            }

            //generate dummy cmap for Windows symbol font
            pathCollection = new OtfEncodingRecordTable[1];
            // Platform 3, encoding 1, with the Windows encoding; the same object is stored both in
            // pathCollection and in logList.
            OtfEncodingRecordTable symbolEncoding = new OtfEncodingRecordTable();
            symbolEncoding.PlatformID = 3;
            symbolEncoding.EncodingID = 1;
            symbolEncoding.Encoding = PdfFontEncoding.Windows;

            pathCollection[0] = symbolEncoding;
            logList = symbolEncoding;
        }

        /// <summary>
        /// Copies bytes one at a time until the buffer is full, the stream ends, or the five bytes
        /// ending at the current one match string 45872. The comparison only starts when the
        /// current byte is 99. On a match the loop breaks before counting that byte, so the
        /// returned length stops just before the marker's last byte, and the stream is left right
        /// after it.
        /// </summary>
        private int SaveAssistant(Stream rootUserData, byte[] nodeCount)
        {
            int result = 0;

            while (result < nodeCount.Length)
            {
                int value = rootUserData.ReadByte();
                if (value == -1)
                {
                    break;
                }
                nodeCount[result] = (byte)value;
                if (nodeCount[result] == 99)
                {
                    string tagname = AspectStack.SelectPage(45872);
                    int i = 4;
                    int j = result;
                    bool match = true;
                    // Compares backwards: tagname[4] against the newest byte, down to tagname[0]
                    // against the byte four places earlier.
                    for (; j >= 0 && i >= 0; j--, i--)
                    {
                        if (nodeCount[j] != tagname[i])
                        {
                            match = false;
                            break;
                        }
                    }
                    // i still above zero means the buffer start was reached before enough bytes
                    // were compared, so no match.
                    if (i > 0)
                    {
                        match = false;
                    }

                    if (match)
                    {
                        break;
                    }
                }
                result++;
            }

            return result;
        }

        /// <summary>
        /// Needs a seekable stream, because it reads Position and Length and moves Position back.
        /// </summary>
        private int CloseFile(Stream rootUserData, byte[] nodeCount)
        {
            int result;

            result = rootUserData.ReadByte();
            // Skips spaces, line feeds and carriage returns; tabs are not skipped.
            while (result == ' ' || result == '\n' || result == '\r')
            {
                result = rootUserData.ReadByte();
            }
            // Steps back one byte so the first non-whitespace byte is included in the read.
            rootUserData.Position = rootUserData.Position - 1;

            int dataLength = (int)(rootUserData.Length - rootUserData.Position);

            // A single Read call, so the count returned is what the stream delivered, which can be
            // fewer bytes than requested.
            return rootUserData.Read(nodeCount, 0, Math.Min(dataLength, nodeCount.Length));
        }

        /// <summary>
        /// Decrypts lastCaption bytes starting at nodeCount with starting key lastFilter and drops
        /// the first previousManager output bytes; a negative drop count copies the bytes
        /// unchanged. Offset and length are first clamped to the array, so a block running past the
        /// end comes back shorter.
        /// </summary>
        private byte[] ChangeResource(byte[] rootUserData, int nodeCount, int lastCaption, int lastFilter, int previousManager)
        {
            byte[] result = null;

            nodeCount = Math.Max(0, Math.Min(nodeCount, rootUserData.Length));
            lastCaption = Math.Max(0, Math.Min(lastCaption, rootUserData.Length - nodeCount));

            if (previousManager >= 0)
            {
                // Example: 50 input bytes with a drop count of 4 give a 46-byte result; a drop
                // count above the length gives an empty array.
                result = new byte[Math.Max(0, lastCaption - previousManager)];
                int c1 = 52845;
                int c2 = 22719;
                long r = lastFilter;
                // Dropped bytes still pass through the key update, so the key is correct when
                // output starts.
                for (int i = nodeCount; i < nodeCount + lastCaption; i++)
                {
                    if (i - nodeCount >= previousManager)
                    {
                        result[i - nodeCount - previousManager] = (byte)(rootUserData[i] ^ (r >> 8));
                    }
                    // r is never reduced to 16 bits, but only bits 8 to 15 of r are used, and
                    // those depend only on the low 16 bits of earlier values. Wrapping of the long
                    // in the default unchecked context also leaves them unchanged, so output
                    // matches a 16-bit key.
                    r = ((rootUserData[i] + r) * c1 + c2);
                }
            }
            else
            {
                result = new byte[lastCaption];
                Buffer.BlockCopy(rootUserData, nodeCount, result, 0, lastCaption);
            }
            return result;
        }

        /// <summary>
        /// Finds the first occurrence of the pattern string and returns its start index, or -1. It
        /// compares from the pattern's end backwards and on a mismatch shifts by a table value for
        /// the data byte. n1 is the full array length, so the whole buffer is scanned, including
        /// bytes past the filled count.
        /// </summary>
        private int CloseSolution(byte[] rootUserData, int nodeCount, int lastCaption, string lastFilter)
        {
            int n;

            int i = 0;

            for (; i < 256; i++)
            {
                // Bytes absent from the pattern shift by the full pattern length.
                childOutput[i] = lastFilter.Length;
            }

            i = 1;

            while (i <= lastFilter.Length)
            {
                // Each pattern byte gets its distance from the end, with later occurrences
                // overwriting earlier ones. For "abc" this gives a=2, b=1, c=0, and every other
                // byte 3.
                childOutput[lastFilter[i - 1]] = lastFilter.Length - i;
                i++;
            }

            int m = lastFilter.Length;
            int n1 = rootUserData.Length;
            n = m;
            i = n;

            do
            {
                if (rootUserData[n - 1] == lastFilter[i - 1])
                {
                    n--;
                    i--;
                }
                else
                {
                    // The shift is at least m - i + 1, never below 1, so a table entry of 0 for
                    // the pattern's last byte cannot stall the loop.
                    if ((m - i + 1) > childOutput[rootUserData[n - 1]])
                    {
                        n += m - i + 1;
                    }
                    else
                    {
                        n += childOutput[rootUserData[n - 1]];
                    }

                    i = m;
                }
            }
            while (i >= 1 && (n <= n1));

            // After a full match n is the start index. Example: searching "abc" in "xxabc" shifts
            // n from 3 to 5, matches back to n = 2, and returns 2.
            if (n >= n1)
            {
                return -1;
            }
            
            return n;
        }

        /// <summary>
        /// Skips leading spaces, CRs and LFs, then consumes one token up to the next such byte and
        /// copies at most lastFilter.Length bytes of it. A longer token is still consumed in full,
        /// but the reported length is capped at the buffer size. The returned value is the position
        /// just after the token.
        /// </summary>
        private int EnableDatabase(byte[] rootUserData, int nodeCount, int lastCaption, byte[] lastFilter, out int previousManager)
        {
            int i = 0;

            for (; nodeCount < lastCaption && (rootUserData[nodeCount] == ' ' || rootUserData[nodeCount] == '\r' || rootUserData[nodeCount] == '\n'); nodeCount++)
            {
            }

            for (; nodeCount < lastCaption && rootUserData[nodeCount] != ' ' && rootUserData[nodeCount] != '\r' && rootUserData[nodeCount] != '\n'; nodeCount++, i++)
            {
                if (i < lastFilter.Length)
                {
                    lastFilter[i] = rootUserData[nodeCount];
                }
            }

            previousManager = Math.Min(i, lastFilter.Length);

            return nodeCount;
        }

        /// <summary>
        /// Reads the next token like EnableDatabase, then converts its bytes to a decimal integer.
        /// Copying stops at the buffer size, so a longer token is only partly consumed.
        /// </summary>
        private int RebuildView(byte[] rootUserData, int nodeCount, int lastCaption, byte[] lastFilter, out int previousManager)
        {
            int result = 0;

            for (; nodeCount < lastCaption && (rootUserData[nodeCount] == ' ' || rootUserData[nodeCount] == '\r' || rootUserData[nodeCount] == '\n'); nodeCount++)
            {
            }

            for (; nodeCount < lastCaption && result < lastFilter.Length && rootUserData[nodeCount] != ' ' && rootUserData[nodeCount] != '\r' && rootUserData[nodeCount] != '\n'; nodeCount++, result++)
            {
                lastFilter[result] = rootUserData[nodeCount];
            }

            previousManager = 0;
            result--;
            int m = 1;
            for (; result >= 0; result--)
            {
                // Each byte minus 48 is weighted by a power of ten from the right: "123" gives 3 +
                // 20 + 100 = 123. Signs are not handled, and an empty token gives 0.
                previousManager = previousManager + ((lastFilter[result] - 48) * m);
                m *= 10;
            }

            return nodeCount;
        }

        /// <summary>
        /// Reads a list of numbers bracketed by lastFilter and previousManager, such as "[0.001 0 0
        /// 0.001 0 0]", which yields six values. An opening character is skipped only if it is the
        /// first non-whitespace byte.
        /// </summary>
        private double[] ReplaceSelection(byte[] rootUserData, int nodeCount, int lastCaption, char lastFilter, char previousManager)
        {
            List<double> result = new List<double>();

            int tokenLength = 0;

            double operand = 0;

            bool end = false;

            for (; nodeCount < lastCaption && (rootUserData[nodeCount] == ' ' || rootUserData[nodeCount] == '\r' || rootUserData[nodeCount] == '\n'); nodeCount++)
            {
            }

            if (nodeCount < lastCaption)
            {
                if (rootUserData[nodeCount] == lastFilter)
                {
                    nodeCount++;
                }

                do
                {
                    nodeCount = EnableDatabase(rootUserData, nodeCount, lastCaption, this.rootUserData, out tokenLength);
                    // An empty token ends the list, and so does a token that reaches lastCaption;
                    // such a final token is not added.
                    if (tokenLength == 0 || nodeCount >= lastCaption)
                    {
                        break;
                    }

                    // A closing character attached to a number, as in "0]", is trimmed and ends
                    // the loop after that number is added. A lone closing token trims to empty and
                    // stops at once.
                    if (this.rootUserData[tokenLength - 1] == previousManager)
                    {
                        tokenLength--;
                        if (tokenLength == 0)
                        {
                            break;
                        }

                        end = true;
                    }

                    // A token that fails to parse adds 0, because TryParse sets operand to 0 on
                    // failure.
                    double.TryParse(Encoding.UTF8.GetString(this.rootUserData, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out operand);

                    result.Add(operand);
                }
                while (!end);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Compares the first nodeCount buffer bytes with the string's characters; lengths must be
        /// equal.
        /// </summary>
        private bool SortDomain(byte[] rootUserData, int nodeCount, string lastCaption)
        {
            if (nodeCount != lastCaption.Length)
            {
                return false;
            }

            for (int i = 0; i < nodeCount; i++)
            {
                if (rootUserData[i] != lastCaption[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads three optional entries from the header, each found by its own key string. The
        /// first supplies six matrix numbers and the second four bounding-box numbers; either is
        /// ignored if too few numbers follow. The third either matches string 45944, which sets
        /// windowCount, or starts a list of code and name pairs.
        /// </summary>
        private void GenerateWindow(byte[] rootUserData, int nodeCount)
        {
            int tokenLength = 0;

            int offset = 0;

            int position = CloseSolution(rootUserData, 0, nodeCount, AspectStack.SelectPage(45883));

            if (position != -1)
            {
                double[] operands = ReplaceSelection(rootUserData, position + AspectStack.SelectPage(45883).Length, nodeCount, '[', ']');
                if (operands.Length >= 6)
                {
                    namesInstance = new MivaFen.Graphics.PdfMatrix(operands[0], operands[1], operands[2], operands[3], operands[4], operands[5]);
                }
            }

            position = CloseSolution(rootUserData, 0, nodeCount, AspectStack.SelectPage(45906));

            if (position != -1)
            {
                double[] operands = ReplaceSelection(rootUserData, position + AspectStack.SelectPage(45906).Length, nodeCount, '[', ']');
                if (operands.Length >= 4)
                {
                    rootCategory = new BoundingBox(operands[0], operands[1], operands[2], operands[3]);
                }
            }

            position = CloseSolution(rootUserData, 0, nodeCount, AspectStack.SelectPage(45925));

            if (position != -1)
            {
                offset = EnableDatabase(rootUserData, position + AspectStack.SelectPage(45925).Length, nodeCount, this.rootUserData, out tokenLength);

                int codeState = -1;
                int code = 0;

                windowCount = SortDomain(this.rootUserData, tokenLength, AspectStack.SelectPage(45944));

                if (!windowCount)
                {
                    int len = 0;
                    // The parsed count only decides whether the list is scanned; the loop itself
                    // ends on an empty token, the end of the header, or string 45984.
                    int.TryParse(Encoding.UTF8.GetString(this.rootUserData, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out len);

                    if (len > 0)
                    {
                        while (true)
                        {
                            offset = EnableDatabase(rootUserData, offset, nodeCount, this.rootUserData, out tokenLength);
                            if (tokenLength == 0 || offset >= nodeCount)
                            {
                                break;
                            }

                            // States: a token equal to string 45977 sets state 1, a parsed integer
                            // then moves to state 2, and the next token is taken as the name. If
                            // the code fails to parse, the state stays 1 and the next token is
                            // tried as a code.
                            if (SortDomain(this.rootUserData, tokenLength, AspectStack.SelectPage(45977)))
                            {
                                codeState = 1;
                            }
                            else if (codeState == 1) // code
                            {
                                if (int.TryParse(Encoding.UTF8.GetString(this.rootUserData, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out code))
                                {
                                    codeState = 2;
                                }
                            }
                            else if (codeState == 2) //name
                            {
                                if (code >= 0 && code < messageLength.Length && code < logPosition.Length)
                                {
                                    string name = Encoding.UTF8.GetString(this.rootUserData, 0, tokenLength);
                                    // The first character of the name token is dropped, and both
                                    // tables receive the same name so that JoinMenu and Select
                                    // agree.
                                    messageLength[code] = name.Substring(1);
                                    logPosition[code] = name.Substring(1);
                                }
                                codeState = -1;
                            }
                            else if (SortDomain(this.rootUserData, tokenLength, AspectStack.SelectPage(45984)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets windowDisposed from the token that follows key string 46001, skipping 6 bytes past
        /// the match start. If the key is absent or the token is empty, the default stays; a token
        /// that fails to parse sets it to 0, since TryParse writes 0 on failure.
        /// </summary>
        private void PrintMenuItem(byte[] rootUserData, int nodeCount)
        {
            int position = CloseSolution(rootUserData, 0, nodeCount, AspectStack.SelectPage(46001));
            if (position == -1)
            {
                return;
            }

            position += 6;
            int tokenLength = 0;
            position = EnableDatabase(rootUserData, position, nodeCount, this.rootUserData, out tokenLength);

            if (tokenLength > 0)
            {
                int.TryParse(Encoding.UTF8.GetString(this.rootUserData, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out windowDisposed);
            }
        }

        /// <summary>
        /// Finds key string 46014, reads an entry count 6 bytes past it, then scans forward to the
        /// first token equal to string 45977 and reads up to that many entries with ProcessStream.
        /// </summary>
        private void AllocateActivity(byte[] rootUserData, int nodeCount)
        {
            int position = CloseSolution(rootUserData, 0, nodeCount, AspectStack.SelectPage(46014));
            if (position == -1)
            {
                return;
            }

            position += 6;
            int tokenLength = 0;

            position = RebuildView(rootUserData, position, nodeCount, this.rootUserData, out tokenLength);

            int code = 0;

            bool found = false;

            do
            {
                position = EnableDatabase(rootUserData, position, nodeCount, this.rootUserData, out code);
                if (code == 0 || position >= nodeCount)
                {
                    break;
                }

                found = SortDomain(this.rootUserData, code, AspectStack.SelectPage(45977));
            }
            while (!found);

            if (found)
            {
                // Steps back three bytes into the token just matched, so that the first
                // ProcessStream call, which returns early unless its first token equals that same
                // string, can read it again.
                position -= 3;
                for (int i = 0; i < tokenLength && position < nodeCount; i++)
                {
                    // Each iteration counts as an entry even if ProcessStream returns early, so
                    // malformed entries reduce the number of blocks stored.
                    ProcessStream(rootUserData, nodeCount, ref position);
                }
            }
        }

        /// <summary>
        /// Reads one entry: the marker token, an integer code, a byte length and one more token. It
        /// then skips a single separator byte and decrypts the following bytes with key 4330,
        /// storing them under the code. The position is passed by reference and advances even when
        /// the entry is rejected.
        /// </summary>
        private void ProcessStream(byte[] rootUserData, int nodeCount, ref int lastCaption)
        {
            int tokenLength = 0;

            lastCaption = EnableDatabase(rootUserData, lastCaption, nodeCount, this.rootUserData, out tokenLength);
            if (tokenLength == 0 || lastCaption >= nodeCount)
            {
                return;
            }

            if (!SortDomain(this.rootUserData, tokenLength, AspectStack.SelectPage(45977)))
            {
                return;
            }

            int code = 0;
            lastCaption = RebuildView(rootUserData, lastCaption, nodeCount, this.rootUserData, out code);
            // RebuildView gives a negative code only when the token holds non-digit bytes.
            if (code >= 0)
            {
                int length = 0;
                lastCaption = RebuildView(rootUserData, lastCaption, nodeCount, this.rootUserData, out length);
                if (length > 0)
                {
                    lastCaption = EnableDatabase(rootUserData, lastCaption, nodeCount, this.rootUserData, out tokenLength);

                    lastCaption = lastCaption + 1;

                    byte[] glyphdata = ChangeResource(rootUserData, lastCaption, length, 4330, windowDisposed);

                    currentLog[code] = glyphdata;

                    // The advance equals the block length whenever the drop count fits inside it.
                    // For example, length 50 and drop 4 give 46 + 4 = 50; a drop of 60 gives 0 +
                    // 50 = 50.
                    lastCaption = lastCaption + glyphdata.Length + Math.Min(Math.Max(windowDisposed, 0), length);

                    // Skips the rest of the line so the next entry's marker token is read from the
                    // following line.
                    for (; lastCaption < nodeCount && rootUserData[lastCaption] != '\n' && rootUserData[lastCaption] != '\r'; lastCaption++)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Finds key string 46027, reads an entry count 12 bytes past the match start, moves to the
        /// first '/', then reads that many name-keyed blocks.
        /// </summary>
        private void PrintAspect(byte[] rootUserData, int nodeCount)
        {
            int position = CloseSolution(rootUserData, 0, nodeCount, AspectStack.SelectPage(46027));
            if (position == -1)
            {
                return;
            }
            position += 12;
            int metricsCount = 0;
            position = RebuildView(rootUserData, position, nodeCount, this.rootUserData, out metricsCount);

            for (; position < nodeCount && rootUserData[position] != '/'; position++)
            {
            }

            for (int i = 0; i < metricsCount && position < nodeCount; i++)
            {
                // The loop also stops at the end of the data; after a malformed entry, later calls
                // return at once and add nothing.
                PublishAssembly(rootUserData, nodeCount, ref position);
            }
        }

        /// <summary>
        /// Reads one entry made of a '/' name, a byte length and a following token, then one
        /// separator byte and the encrypted block. The block is decrypted with key 4330, dropping
        /// windowDisposed bytes, and stored under the name without its leading '/'. If the current
        /// byte is not '/', it returns without moving, so the caller's remaining iterations do
        /// nothing.
        /// </summary>
        private void PublishAssembly(byte[] rootUserData, int nodeCount, ref int lastCaption)
        {
            if (lastCaption >= rootUserData.Length)
            {
                return;
            }

            if (rootUserData[lastCaption] != '/')
            {
                return;
            }

            int tokenLength = 0;
            lastCaption = EnableDatabase(rootUserData, lastCaption, nodeCount, this.rootUserData, out tokenLength);
            if (tokenLength == 0)
            {
                return;
            }

            string name = Encoding.UTF8.GetString(this.rootUserData, 0, tokenLength);
            name = name.Substring(1);

            int length = 0;
            lastCaption = RebuildView(rootUserData, lastCaption, nodeCount, this.rootUserData, out length);

            lastCaption = EnableDatabase(rootUserData, lastCaption, nodeCount, this.rootUserData, out tokenLength);

            lastCaption = lastCaption + 1;

            // Length is clamped inside ChangeResource, so a negative or oversized length gives a
            // short or empty block.
            byte[] glyphdata = ChangeResource(rootUserData, lastCaption, length, 4330, windowDisposed);

            childUri[name] = glyphdata;

            // Moves past the whole encrypted block, including the dropped bytes, as in
            // ProcessStream.
            lastCaption = lastCaption + glyphdata.Length + Math.Min(Math.Max(windowDisposed, 0), Math.Max(length, 0));

            // skip any space,\n,\r after binary data
            lastCaption = EnableDatabase(rootUserData, lastCaption, nodeCount, this.rootUserData, out tokenLength);
            for (; lastCaption < nodeCount && (rootUserData[lastCaption] == ' ' || rootUserData[lastCaption] == '\r' || rootUserData[lastCaption] == '\n'); lastCaption++)
            {
            }
        }
        #endregion
    }

    #endregion StoreList
}
