/*
 * Reads a font program from a stream and turns it into byte tables that the AspectOptions base and
 * the lookup methods serve. RegisterProcess reads a clear-text header up to a signature, reads the
 * rest as a body, and deciphers the body with a running-key cipher. It then scans the header for a
 * matrix, a box and a code-to-name mapping. It scans the deciphered body for a skip count, an
 * indexed list of entries and a list of named entries, deciphering each entry a second time. Every
 * tokenizer call reuses the single 1024-byte scratch buffer, so a token's bytes are valid only
 * until the next call. The constructor must fill the two 256-entry name tables before
 * RegisterProcess runs, because the header parsing overwrites slots in them.
 */
namespace SeldaZo {
    using MivaFen.Graphics;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using MivaFen.Core.Encodings;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Graphics.Fonts;
    using MivaFen.Graphics.Fonts.Otf;

    /// <summary>
    /// Holds the parsed state for one stream; create it, call RegisterProcess once, then query it
    /// by code, name or index.
    /// </summary>
    internal class TreeNodeSettings : AspectOptions {
        /// <summary>
        /// Set by UnregisterGroup when the token after the encoding key equals one specific string;
        /// when true, the default name tables are kept and no code mapping is read.
        /// </summary>
        bool captionDisposed;
        /// <summary>
        /// Replaced only when the header holds at least six numbers after the matrix key;
        /// RegisterProcess turns its M11 into childLog.
        /// </summary>
        PdfMatrix lineAvailable = new PdfMatrix();
        /// <summary>
        /// Scratch token buffer shared by every tokenizer call; a token longer than 1024 bytes is
        /// split, with the rest returned by the next call.
        /// </summary>
        byte[] uriInitialized = new byte[1024];
        /// <summary>
        /// Same 256 defaults as log, in a separate array, and overwritten at the same codes;
        /// PrintSolution reads names from this one.
        /// </summary>
        string[] addressLength;
        /// <summary>
        /// Name per character code 0..255, exposed through UncheckTreeNode.
        /// </summary>
        string[] log;
        /// <summary>
        /// Number of leading deciphered bytes dropped from every entry; 4 unless ReduceClient finds
        /// and parses another value.
        /// </summary>
        int previousOutput = 4;
        /// <summary>
        /// Bad-character skip table, rebuilt on every EnableContext call, so two searches must
        /// never run interleaved.
        /// </summary>
        int[] wrapperMap = new int[256];
        /// <summary>
        /// Deciphered entries keyed by the integer index read in QuoteMemory; a repeated index
        /// overwrites the earlier entry.
        /// </summary>
        Dictionary<int, byte[]> parentOutput = new Dictionary<int, byte[]>();
        /// <summary>
        /// Deciphered entries keyed by name, filled by CloseProject; its count becomes RemoveForm.
        /// </summary>
        Dictionary<string, byte[]> managerSet = new Dictionary<string, byte[]>();
        /// <summary>
        /// Holds exactly one record after RegisterProcess and is null before it.
        /// </summary>
        OtfEncodingRecordTable[] nodeCount;

        internal TreeNodeSettings() {
                nameAvailable = ConfigList.generatorDisposed;
                // Both tables must exist before RegisterProcess, since UnregisterGroup writes into
                // them by code.
                UncheckToolbar();
                DisconnectDirectory();
        }

        internal bool EnableSolution {
            get {
                return captionDisposed;
            }
        }

        /// <summary>
        /// Returns the live array, so a caller that changes it changes what this object holds.
        /// </summary>
        internal override string[] UncheckTreeNode {
            get {
                return log;
            }
        }

        /// <summary>
        /// Null until RegisterProcess has run.
        /// </summary>
        internal override OtfEncodingRecordTable[] ExtractStore {
            get {
                return nodeCount;
            }
        }
        
        /// <summary>
        /// Reads up to 24 bytes and reports whether either of two marker strings appears in them.
        /// It decodes the whole 24-byte buffer even when fewer bytes arrived; the unread bytes stay
        /// zero and only add NUL characters, which cannot create a match. The stream is left up to
        /// 24 bytes further on and is not rewound.
        /// </summary>
        internal static bool SortRegistry(System.IO.Stream uriInitialized) {
            byte[] header = new byte[24];
            int bytesRead = uriInitialized.Read(header, 0, header.Length);
            string text = System.Text.Encoding.UTF8.GetString(header, 0, header.Length);

            // The first marker settles the answer on its own; the second is checked only when the
            // first is absent.
            if(text.IndexOf(StubSettings.RegisterTemplate(45803)) == -1) {
                return(text.IndexOf(StubSettings.RegisterTemplate(45824)) != -1);
            }

            return(true);
        }
        
        /// <summary>
        /// Builds the default code-to-name table: every slot gets one shared default, and then each
        /// listed code gets its own string.
        /// </summary>
        void UncheckToolbar() {
            log = new string[256];

            // The default fill makes every code without its own entry below return the same name
            // instead of null.
            for(int i = 0; i < log.Length; i++) {
                log[i] = StubSettings.RegisterTemplate(31876);
            }
            // Each entry is indexed by the character's code, so all of these land in 0..255 and
            // fit the 256-slot array.
            log[(int)' '] = StubSettings.RegisterTemplate(31891);
            log[(int)'!'] = StubSettings.RegisterTemplate(31902);
            log[(int)'"'] = StubSettings.RegisterTemplate(31915);
            log[(int)'#'] = StubSettings.RegisterTemplate(31932);
            log[(int)'$'] = StubSettings.RegisterTemplate(31953);
            log[(int)'%'] = StubSettings.RegisterTemplate(31966);
            log[(int)'&'] = StubSettings.RegisterTemplate(31981);
            log[(int)'\''] = StubSettings.RegisterTemplate(32000);
            log[(int)'('] = StubSettings.RegisterTemplate(32021);
            log[(int)')'] = StubSettings.RegisterTemplate(32040);
            log[(int)'*'] = StubSettings.RegisterTemplate(32061);
            log[(int)'+'] = StubSettings.RegisterTemplate(32078);
            log[(int)','] = StubSettings.RegisterTemplate(32087);
            log[(int)'-'] = StubSettings.RegisterTemplate(32098);
            log[(int)'.'] = StubSettings.RegisterTemplate(32111);
            log[(int)'/'] = StubSettings.RegisterTemplate(32124);
            log[(int)'0'] = StubSettings.RegisterTemplate(32135);
            log[(int)'1'] = StubSettings.RegisterTemplate(32144);
            log[(int)'2'] = StubSettings.RegisterTemplate(32151);
            log[(int)'3'] = StubSettings.RegisterTemplate(32158);
            log[(int)'4'] = StubSettings.RegisterTemplate(32169);
            log[(int)'5'] = StubSettings.RegisterTemplate(32178);
            log[(int)'6'] = StubSettings.RegisterTemplate(32187);
            log[(int)'7'] = StubSettings.RegisterTemplate(32194);
            log[(int)'8'] = StubSettings.RegisterTemplate(32205);
            log[(int)'9'] = StubSettings.RegisterTemplate(32216);
            log[(int)':'] = StubSettings.RegisterTemplate(32225);
            log[(int)';'] = StubSettings.RegisterTemplate(32236);
            log[(int)'<'] = StubSettings.RegisterTemplate(32255);
            log[(int)'='] = StubSettings.RegisterTemplate(32264);
            log[(int)'>'] = StubSettings.RegisterTemplate(32275);
            log[(int)'?'] = StubSettings.RegisterTemplate(32290);
            log[(int)'@'] = StubSettings.RegisterTemplate(32307);
            log[(int)'A'] = StubSettings.RegisterTemplate(32312);
            log[(int)'B'] = StubSettings.RegisterTemplate(32315);
            log[(int)'C'] = StubSettings.RegisterTemplate(32318);
            log[(int)'D'] = StubSettings.RegisterTemplate(32321);
            log[(int)'E'] = StubSettings.RegisterTemplate(32324);
            log[(int)'F'] = StubSettings.RegisterTemplate(32327);
            log[(int)'G'] = StubSettings.RegisterTemplate(32330);
            log[(int)'H'] = StubSettings.RegisterTemplate(166);
            log[(int)'I'] = StubSettings.RegisterTemplate(32333);
            log[(int)'J'] = StubSettings.RegisterTemplate(32336);
            log[(int)'K'] = StubSettings.RegisterTemplate(32339);
            log[(int)'L'] = StubSettings.RegisterTemplate(32342);
            log[(int)'M'] = StubSettings.RegisterTemplate(32345);
            log[(int)'N'] = StubSettings.RegisterTemplate(32348);
            log[(int)'O'] = StubSettings.RegisterTemplate(32351);
            log[(int)'P'] = StubSettings.RegisterTemplate(32354);
            log[(int)'Q'] = StubSettings.RegisterTemplate(32357);
            log[(int)'R'] = StubSettings.RegisterTemplate(32360);
            log[(int)'S'] = StubSettings.RegisterTemplate(32363);
            log[(int)'T'] = StubSettings.RegisterTemplate(32366);
            log[(int)'U'] = StubSettings.RegisterTemplate(32369);
            log[(int)'V'] = StubSettings.RegisterTemplate(163);
            log[(int)'W'] = StubSettings.RegisterTemplate(32372);
            log[(int)'X'] = StubSettings.RegisterTemplate(32375);
            log[(int)'Y'] = StubSettings.RegisterTemplate(32378);
            log[(int)'Z'] = StubSettings.RegisterTemplate(32381);
            log[(int)'['] = StubSettings.RegisterTemplate(32384);
            log[(int)'\\'] = StubSettings.RegisterTemplate(32407);
            log[(int)']'] = StubSettings.RegisterTemplate(32426);
            log[(int)'^'] = StubSettings.RegisterTemplate(32451);
            log[(int)'_'] = StubSettings.RegisterTemplate(32474);
            log[(int)'`'] = StubSettings.RegisterTemplate(32495);
            log[(int)'a'] = StubSettings.RegisterTemplate(32514);
            log[(int)'b'] = StubSettings.RegisterTemplate(32517);
            log[(int)'c'] = StubSettings.RegisterTemplate(32520);
            log[(int)'d'] = StubSettings.RegisterTemplate(30634);
            log[(int)'e'] = StubSettings.RegisterTemplate(32523);
            log[(int)'f'] = StubSettings.RegisterTemplate(32526);
            log[(int)'g'] = StubSettings.RegisterTemplate(31032);
            log[(int)'h'] = StubSettings.RegisterTemplate(32529);
            log[(int)'i'] = StubSettings.RegisterTemplate(32532);
            log[(int)'j'] = StubSettings.RegisterTemplate(32535);
            log[(int)'k'] = StubSettings.RegisterTemplate(32538);
            log[(int)'l'] = StubSettings.RegisterTemplate(32541);
            log[(int)'m'] = StubSettings.RegisterTemplate(32544);
            log[(int)'n'] = StubSettings.RegisterTemplate(32547);
            log[(int)'o'] = StubSettings.RegisterTemplate(32550);
            log[(int)'p'] = StubSettings.RegisterTemplate(32553);
            log[(int)'q'] = StubSettings.RegisterTemplate(32556);
            log[(int)'r'] = StubSettings.RegisterTemplate(32559);
            log[(int)'s'] = StubSettings.RegisterTemplate(32562);
            log[(int)'t'] = StubSettings.RegisterTemplate(32565);
            log[(int)'u'] = StubSettings.RegisterTemplate(32568);
            log[(int)'v'] = StubSettings.RegisterTemplate(32571);
            log[(int)'w'] = StubSettings.RegisterTemplate(32574);
            log[(int)'x'] = StubSettings.RegisterTemplate(32577);
            log[(int)'y'] = StubSettings.RegisterTemplate(32580);
            log[(int)'z'] = StubSettings.RegisterTemplate(32583);
            log[(int)'{'] = StubSettings.RegisterTemplate(32586);
            log[(int)'|'] = StubSettings.RegisterTemplate(32605);
            log[(int)'}'] = StubSettings.RegisterTemplate(32612);
            log[(int)'~'] = StubSettings.RegisterTemplate(32633);
            log[(int)'¡'] = StubSettings.RegisterTemplate(32654);
            log[(int)'¢'] = StubSettings.RegisterTemplate(32675);
            log[(int)'£'] = StubSettings.RegisterTemplate(32684);
            log[(int)'¤'] = StubSettings.RegisterTemplate(32701);
            log[(int)'¥'] = StubSettings.RegisterTemplate(32718);
            log[(int)'¦'] = StubSettings.RegisterTemplate(32725);
            log[(int)'§'] = StubSettings.RegisterTemplate(32738);
            log[(int)'¨'] = StubSettings.RegisterTemplate(45853);
            log[(int)'©'] = StubSettings.RegisterTemplate(32770);
            log[(int)'ª'] = StubSettings.RegisterTemplate(32793);
            log[(int)'«'] = StubSettings.RegisterTemplate(32818);
            log[(int)'¬'] = StubSettings.RegisterTemplate(32845);
            log[(int)'\u00ad'] = StubSettings.RegisterTemplate(32872);
            log[(int)'®'] = StubSettings.RegisterTemplate(32901);
            log[(int)'¯'] = StubSettings.RegisterTemplate(32906);
            log[(int)'±'] = StubSettings.RegisterTemplate(32911);
            log[(int)'²'] = StubSettings.RegisterTemplate(32924);
            log[(int)'³'] = StubSettings.RegisterTemplate(32937);
            log[(int)'´'] = StubSettings.RegisterTemplate(32956);
            log[(int)'¶'] = StubSettings.RegisterTemplate(32985);
            log[(int)'·'] = StubSettings.RegisterTemplate(33004);
            log[(int)'¸'] = StubSettings.RegisterTemplate(33017);
            log[(int)'¹'] = StubSettings.RegisterTemplate(33046);
            log[(int)'º'] = StubSettings.RegisterTemplate(33071);
            log[(int)'»'] = StubSettings.RegisterTemplate(33098);
            log[(int)'¼'] = StubSettings.RegisterTemplate(33127);
            log[(int)'½'] = StubSettings.RegisterTemplate(33144);
            log[(int)'¿'] = StubSettings.RegisterTemplate(33167);
            log[(int)'Á'] = StubSettings.RegisterTemplate(33192);
            log[(int)'Â'] = StubSettings.RegisterTemplate(33203);
            log[(int)'Ã'] = StubSettings.RegisterTemplate(33214);
            log[(int)'Ä'] = StubSettings.RegisterTemplate(33235);
            log[(int)'Å'] = StubSettings.RegisterTemplate(33246);
            log[(int)'Æ'] = StubSettings.RegisterTemplate(33259);
            log[(int)'Ç'] = StubSettings.RegisterTemplate(33270);
            log[(int)'È'] = StubSettings.RegisterTemplate(33289);
            log[(int)'Ê'] = StubSettings.RegisterTemplate(33306);
            log[(int)'Ë'] = StubSettings.RegisterTemplate(33315);
            log[(int)'Í'] = StubSettings.RegisterTemplate(33330);
            log[(int)'Î'] = StubSettings.RegisterTemplate(33355);
            log[(int)'Ï'] = StubSettings.RegisterTemplate(33368);
            log[(int)'Ð'] = StubSettings.RegisterTemplate(33379);
            log[(int)'á'] = StubSettings.RegisterTemplate(33392);
            log[(int)'ã'] = StubSettings.RegisterTemplate(33397);
            log[(int)'è'] = StubSettings.RegisterTemplate(33420);
            log[(int)'é'] = StubSettings.RegisterTemplate(33433);
            log[(int)'ê'] = StubSettings.RegisterTemplate(33446);
            log[(int)'ë'] = StubSettings.RegisterTemplate(33451);
            log[(int)'ñ'] = StubSettings.RegisterTemplate(33476);
            log[(int)'õ'] = StubSettings.RegisterTemplate(33481);
            log[(int)'ø'] = StubSettings.RegisterTemplate(33498);
            log[(int)'ù'] = StubSettings.RegisterTemplate(33511);
            log[(int)'ú'] = StubSettings.RegisterTemplate(33524);
            log[(int)'û'] = StubSettings.RegisterTemplate(33529);
        }

        /// <summary>
        /// Builds addressLength with exactly the entries of log, so the two start identical but
        /// stay separate arrays.
        /// </summary>
        void DisconnectDirectory() {
            addressLength = new string[256];

            for(int i = 0; i < addressLength.Length; i++) {
                addressLength[i] = StubSettings.RegisterTemplate(31876);
            }
            addressLength[(int)' '] = StubSettings.RegisterTemplate(31891);
            addressLength[(int)'!'] = StubSettings.RegisterTemplate(31902);
            addressLength[(int)'"'] = StubSettings.RegisterTemplate(31915);
            addressLength[(int)'#'] = StubSettings.RegisterTemplate(31932);
            addressLength[(int)'$'] = StubSettings.RegisterTemplate(31953);
            addressLength[(int)'%'] = StubSettings.RegisterTemplate(31966);
            addressLength[(int)'&'] = StubSettings.RegisterTemplate(31981);
            addressLength[(int)'\''] = StubSettings.RegisterTemplate(32000);
            addressLength[(int)'('] = StubSettings.RegisterTemplate(32021);
            addressLength[(int)')'] = StubSettings.RegisterTemplate(32040);
            addressLength[(int)'*'] = StubSettings.RegisterTemplate(32061);
            addressLength[(int)'+'] = StubSettings.RegisterTemplate(32078);
            addressLength[(int)','] = StubSettings.RegisterTemplate(32087);
            addressLength[(int)'-'] = StubSettings.RegisterTemplate(32098);
            addressLength[(int)'.'] = StubSettings.RegisterTemplate(32111);
            addressLength[(int)'/'] = StubSettings.RegisterTemplate(32124);
            addressLength[(int)'0'] = StubSettings.RegisterTemplate(32135);
            addressLength[(int)'1'] = StubSettings.RegisterTemplate(32144);
            addressLength[(int)'2'] = StubSettings.RegisterTemplate(32151);
            addressLength[(int)'3'] = StubSettings.RegisterTemplate(32158);
            addressLength[(int)'4'] = StubSettings.RegisterTemplate(32169);
            addressLength[(int)'5'] = StubSettings.RegisterTemplate(32178);
            addressLength[(int)'6'] = StubSettings.RegisterTemplate(32187);
            addressLength[(int)'7'] = StubSettings.RegisterTemplate(32194);
            addressLength[(int)'8'] = StubSettings.RegisterTemplate(32205);
            addressLength[(int)'9'] = StubSettings.RegisterTemplate(32216);
            addressLength[(int)':'] = StubSettings.RegisterTemplate(32225);
            addressLength[(int)';'] = StubSettings.RegisterTemplate(32236);
            addressLength[(int)'<'] = StubSettings.RegisterTemplate(32255);
            addressLength[(int)'='] = StubSettings.RegisterTemplate(32264);
            addressLength[(int)'>'] = StubSettings.RegisterTemplate(32275);
            addressLength[(int)'?'] = StubSettings.RegisterTemplate(32290);
            addressLength[(int)'@'] = StubSettings.RegisterTemplate(32307);
            addressLength[(int)'A'] = StubSettings.RegisterTemplate(32312);
            addressLength[(int)'B'] = StubSettings.RegisterTemplate(32315);
            addressLength[(int)'C'] = StubSettings.RegisterTemplate(32318);
            addressLength[(int)'D'] = StubSettings.RegisterTemplate(32321);
            addressLength[(int)'E'] = StubSettings.RegisterTemplate(32324);
            addressLength[(int)'F'] = StubSettings.RegisterTemplate(32327);
            addressLength[(int)'G'] = StubSettings.RegisterTemplate(32330);
            addressLength[(int)'H'] = StubSettings.RegisterTemplate(166);
            addressLength[(int)'I'] = StubSettings.RegisterTemplate(32333);
            addressLength[(int)'J'] = StubSettings.RegisterTemplate(32336);
            addressLength[(int)'K'] = StubSettings.RegisterTemplate(32339);
            addressLength[(int)'L'] = StubSettings.RegisterTemplate(32342);
            addressLength[(int)'M'] = StubSettings.RegisterTemplate(32345);
            addressLength[(int)'N'] = StubSettings.RegisterTemplate(32348);
            addressLength[(int)'O'] = StubSettings.RegisterTemplate(32351);
            addressLength[(int)'P'] = StubSettings.RegisterTemplate(32354);
            addressLength[(int)'Q'] = StubSettings.RegisterTemplate(32357);
            addressLength[(int)'R'] = StubSettings.RegisterTemplate(32360);
            addressLength[(int)'S'] = StubSettings.RegisterTemplate(32363);
            addressLength[(int)'T'] = StubSettings.RegisterTemplate(32366);
            addressLength[(int)'U'] = StubSettings.RegisterTemplate(32369);
            addressLength[(int)'V'] = StubSettings.RegisterTemplate(163);
            addressLength[(int)'W'] = StubSettings.RegisterTemplate(32372);
            addressLength[(int)'X'] = StubSettings.RegisterTemplate(32375);
            addressLength[(int)'Y'] = StubSettings.RegisterTemplate(32378);
            addressLength[(int)'Z'] = StubSettings.RegisterTemplate(32381);
            addressLength[(int)'['] = StubSettings.RegisterTemplate(32384);
            addressLength[(int)'\\'] = StubSettings.RegisterTemplate(32407);
            addressLength[(int)']'] = StubSettings.RegisterTemplate(32426);
            addressLength[(int)'^'] = StubSettings.RegisterTemplate(32451);
            addressLength[(int)'_'] = StubSettings.RegisterTemplate(32474);
            addressLength[(int)'`'] = StubSettings.RegisterTemplate(32495);
            addressLength[(int)'a'] = StubSettings.RegisterTemplate(32514);
            addressLength[(int)'b'] = StubSettings.RegisterTemplate(32517);
            addressLength[(int)'c'] = StubSettings.RegisterTemplate(32520);
            addressLength[(int)'d'] = StubSettings.RegisterTemplate(30634);
            addressLength[(int)'e'] = StubSettings.RegisterTemplate(32523);
            addressLength[(int)'f'] = StubSettings.RegisterTemplate(32526);
            addressLength[(int)'g'] = StubSettings.RegisterTemplate(31032);
            addressLength[(int)'h'] = StubSettings.RegisterTemplate(32529);
            addressLength[(int)'i'] = StubSettings.RegisterTemplate(32532);
            addressLength[(int)'j'] = StubSettings.RegisterTemplate(32535);
            addressLength[(int)'k'] = StubSettings.RegisterTemplate(32538);
            addressLength[(int)'l'] = StubSettings.RegisterTemplate(32541);
            addressLength[(int)'m'] = StubSettings.RegisterTemplate(32544);
            addressLength[(int)'n'] = StubSettings.RegisterTemplate(32547);
            addressLength[(int)'o'] = StubSettings.RegisterTemplate(32550);
            addressLength[(int)'p'] = StubSettings.RegisterTemplate(32553);
            addressLength[(int)'q'] = StubSettings.RegisterTemplate(32556);
            addressLength[(int)'r'] = StubSettings.RegisterTemplate(32559);
            addressLength[(int)'s'] = StubSettings.RegisterTemplate(32562);
            addressLength[(int)'t'] = StubSettings.RegisterTemplate(32565);
            addressLength[(int)'u'] = StubSettings.RegisterTemplate(32568);
            addressLength[(int)'v'] = StubSettings.RegisterTemplate(32571);
            addressLength[(int)'w'] = StubSettings.RegisterTemplate(32574);
            addressLength[(int)'x'] = StubSettings.RegisterTemplate(32577);
            addressLength[(int)'y'] = StubSettings.RegisterTemplate(32580);
            addressLength[(int)'z'] = StubSettings.RegisterTemplate(32583);
            addressLength[(int)'{'] = StubSettings.RegisterTemplate(32586);
            addressLength[(int)'|'] = StubSettings.RegisterTemplate(32605);
            addressLength[(int)'}'] = StubSettings.RegisterTemplate(32612);
            addressLength[(int)'~'] = StubSettings.RegisterTemplate(32633);
            addressLength[(int)'¡'] = StubSettings.RegisterTemplate(32654);
            addressLength[(int)'¢'] = StubSettings.RegisterTemplate(32675);
            addressLength[(int)'£'] = StubSettings.RegisterTemplate(32684);
            addressLength[(int)'¤'] = StubSettings.RegisterTemplate(32701);
            addressLength[(int)'¥'] = StubSettings.RegisterTemplate(32718);
            addressLength[(int)'¦'] = StubSettings.RegisterTemplate(32725);
            addressLength[(int)'§'] = StubSettings.RegisterTemplate(32738);
            addressLength[(int)'¨'] = StubSettings.RegisterTemplate(45853);
            addressLength[(int)'©'] = StubSettings.RegisterTemplate(32770);
            addressLength[(int)'ª'] = StubSettings.RegisterTemplate(32793);
            addressLength[(int)'«'] = StubSettings.RegisterTemplate(32818);
            addressLength[(int)'¬'] = StubSettings.RegisterTemplate(32845);
            addressLength[(int)'\u00ad'] = StubSettings.RegisterTemplate(32872);
            addressLength[(int)'®'] = StubSettings.RegisterTemplate(32901);
            addressLength[(int)'¯'] = StubSettings.RegisterTemplate(32906);
            addressLength[(int)'±'] = StubSettings.RegisterTemplate(32911);
            addressLength[(int)'²'] = StubSettings.RegisterTemplate(32924);
            addressLength[(int)'³'] = StubSettings.RegisterTemplate(32937);
            addressLength[(int)'´'] = StubSettings.RegisterTemplate(32956);
            addressLength[(int)'¶'] = StubSettings.RegisterTemplate(32985);
            addressLength[(int)'·'] = StubSettings.RegisterTemplate(33004);
            addressLength[(int)'¸'] = StubSettings.RegisterTemplate(33017);
            addressLength[(int)'¹'] = StubSettings.RegisterTemplate(33046);
            addressLength[(int)'º'] = StubSettings.RegisterTemplate(33071);
            addressLength[(int)'»'] = StubSettings.RegisterTemplate(33098);
            addressLength[(int)'¼'] = StubSettings.RegisterTemplate(33127);
            addressLength[(int)'½'] = StubSettings.RegisterTemplate(33144);
            addressLength[(int)'¿'] = StubSettings.RegisterTemplate(33167);
            addressLength[(int)'Á'] = StubSettings.RegisterTemplate(33192);
            addressLength[(int)'Â'] = StubSettings.RegisterTemplate(33203);
            addressLength[(int)'Ã'] = StubSettings.RegisterTemplate(33214);
            addressLength[(int)'Ä'] = StubSettings.RegisterTemplate(33235);
            addressLength[(int)'Å'] = StubSettings.RegisterTemplate(33246);
            addressLength[(int)'Æ'] = StubSettings.RegisterTemplate(33259);
            addressLength[(int)'Ç'] = StubSettings.RegisterTemplate(33270);
            addressLength[(int)'È'] = StubSettings.RegisterTemplate(33289);
            addressLength[(int)'Ê'] = StubSettings.RegisterTemplate(33306);
            addressLength[(int)'Ë'] = StubSettings.RegisterTemplate(33315);
            addressLength[(int)'Í'] = StubSettings.RegisterTemplate(33330);
            addressLength[(int)'Î'] = StubSettings.RegisterTemplate(33355);
            addressLength[(int)'Ï'] = StubSettings.RegisterTemplate(33368);
            addressLength[(int)'Ð'] = StubSettings.RegisterTemplate(33379);
            addressLength[(int)'á'] = StubSettings.RegisterTemplate(33392);
            addressLength[(int)'ã'] = StubSettings.RegisterTemplate(33397);
            addressLength[(int)'è'] = StubSettings.RegisterTemplate(33420);
            addressLength[(int)'é'] = StubSettings.RegisterTemplate(33433);
            addressLength[(int)'ê'] = StubSettings.RegisterTemplate(33446);
            addressLength[(int)'ë'] = StubSettings.RegisterTemplate(33451);
            addressLength[(int)'ñ'] = StubSettings.RegisterTemplate(33476);
            addressLength[(int)'õ'] = StubSettings.RegisterTemplate(33481);
            addressLength[(int)'ø'] = StubSettings.RegisterTemplate(33498);
            addressLength[(int)'ù'] = StubSettings.RegisterTemplate(33511);
            addressLength[(int)'ú'] = StubSettings.RegisterTemplate(33524);
            addressLength[(int)'û'] = StubSettings.RegisterTemplate(33529);
        }

        /// <summary>
        /// Returns the code unchanged, so codes are used directly as indexes.
        /// </summary>
        internal override int ExitAction(int uriInitialized) {
            return uriInitialized;
        }

        /// <summary>
        /// Delegates to a new ConnectionSettings built on this object; the double argument is not
        /// passed on.
        /// </summary>
        protected override GlyphDefinition RegisterStream(int uriInitialized, double generatorDisposed, ExtensibleGraphicPath childVersion) {
            ConnectionSettings converter = new ConnectionSettings(this);
            return converter.ClearView(uriInitialized, childVersion);
        }
        
        /// <summary>
        /// Linear search of managerPosition for an exact string match; the first match wins. When
        /// nothing matches, the result is 0, which cannot be told apart from a match at index 0.
        /// </summary>
        internal override int RegisterMethod(string uriInitialized) {
            int index = 0;

            for(int i = 0; i < managerPosition.Length; i++)
            {
                if (managerPosition[i] == uriInitialized)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Maps a code to a name through managerPosition and then to bytes through managerSet. The
        /// result is null for codes outside 0..255, for codes with no name and for names with no
        /// stored entry. This assumes managerPosition has at least 256 slots.
        /// </summary>
        internal byte[] AttachPartition(int uriInitialized) {
            byte[] data = null;

            if(uriInitialized >= 0 && uriInitialized < 256) {
                string name = managerPosition[uriInitialized];

                if(name != null) {
                    bool found = managerSet.TryGetValue(name, out data);
                }
            }

            return data;
        }

        /// <summary>
        /// Same as AttachPartition but takes the name from addressLength, so a code mapping parsed
        /// from the header applies here.
        /// </summary>
        internal byte[] PrintSolution(int uriInitialized) {
            byte[] data = null;

            if(uriInitialized >= 0 && uriInitialized < 256) {
                string name = addressLength[uriInitialized];

                if(name != null) {
                    bool found = managerSet.TryGetValue(name, out data);
                }
            }

            return data;
        }

        /// <summary>
        /// Returns null when no entry was stored under that index.
        /// </summary>
        internal byte[] InsertPartition(int uriInitialized) {

            byte[] data = null;

            parentOutput.TryGetValue(uriInitialized, out data);

            return data;
        }

        /// <summary>
        /// The steps must run in this order: the header is read first, the body from wherever the
        /// stream is left, then the body is deciphered before any body scan. ReduceClient must run
        /// before EditStream and RebuildDirectory, because both use previousOutput when deciphering
        /// entries.
        /// </summary>
        internal void RegisterProcess(System.IO.Stream uriInitialized) {
            // Header buffer of 16 KiB; TestGroup stops earlier when it meets the signature.
            byte[] header = new byte[16 * 1024];
            int headerLength = TestGroup(uriInitialized, header);
            // The body is capped at 256,000 bytes; anything beyond that is not read.
            byte[] body = new byte[256 * 1000];
            int bodyLength = DisableMenu(uriInitialized, body);

            int offset = 0;

            // A body that starts with byte 128 followed by 1 or 2 has a six-byte prefix, and
            // deciphering starts after it.
            if (body[0] == 128)
            {
                if (body[1] == 1 || body[1] == 2)
                {
                    offset = 6;
                }
            }

            // Deciphers with start key 55665 and drops the first four plain bytes. For example, a
            // bodyLength of 1000 gives a 996-byte result.
            body = InsertPackage(body, offset, bodyLength, 55665, 4);
            // From here on, the body scans work on the deciphered copy and its own length.
            bodyLength = body.Length;
            UnregisterGroup(header, headerLength);
            ReduceClient(body, bodyLength);
            EditStream(body, bodyLength);
            RebuildDirectory(body, bodyLength);

            // Number of distinct names stored by RebuildDirectory.
            RemoveForm = managerSet.Count;

            if (lineAvailable == null) {
                childLog = 1000;
            }
            else {
                // Rounds the reciprocal of M11. For example, M11 = 0.001 gives 1/0.001 + 0.5 =
                // 1000.5, which is cast to 1000.
                childLog = (ushort)((1 / lineAvailable.M11) + 0.5);
            }

            // One record with platform 3 and encoding 1, marked Unicode, is both the record list
            // and categoryInstance.
            nodeCount = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
            encodingRecord.PlatformID = 3;
            encodingRecord.EncodingID = 1;
            encodingRecord.Encoding = PdfFontEncoding.Unicode;
            nodeCount[0] = encodingRecord;
            categoryInstance = encodingRecord;
        }

        /// <summary>
        /// Reads one byte at a time, so the stream stops right after the signature and DisableMenu
        /// can continue from there. It also stops at end of stream or when the buffer is full, and
        /// returns the index at which it stopped.
        /// </summary>
        int TestGroup(System.IO.Stream uriInitialized, byte[] generatorDisposed) {
            int i = 0;

            while (i < generatorDisposed.Length) 
            {
                int value = uriInitialized.ReadByte();

                if (value == -1)
                {
                    break;
                }

                generatorDisposed[i] = (byte)value;

                // Only byte 99 can end the signature, so the backward comparison runs only then;
                // it matches signature characters 4 down to 0 against the last bytes read, so the
                // signature needs at least five characters.
                if (generatorDisposed[i] == 99)
                {
                    string signature = StubSettings.RegisterTemplate(45872);
                    int si = 4;
                    int gi2 = i;
                    bool isSignature = true;
                    for(; gi2 >= 0 && si >= 0; gi2--, si--)
                    {
                        if (generatorDisposed[gi2] != signature[si])
                        {
                            isSignature = false;
                            break;
                        }
                    }
                    // The match is rejected when the comparison ran out of buffer before checking
                    // all five characters.
                    if(si > 0)
                    {
                        isSignature = false;
                    }

                    // The byte that completed the signature is not counted, because the loop
                    // leaves before i++.
                    if (isSignature)
                    {
                        break;
                    }
                }
                i++;
            }

            return i;
        }

        /// <summary>
        /// Skips spaces, CR and LF between header and body, then reads the remaining stream into
        /// the buffer. The stream must support Position and Length. The result is the count
        /// returned by a single Read, which can be less than requested.
        /// </summary>
        int DisableMenu(System.IO.Stream uriInitialized, byte[] generatorDisposed) {
            while (true) 
            {
                int tmpByte = uriInitialized.ReadByte();

                if (tmpByte == ' ' || tmpByte == '\r' || tmpByte == '\n')
                {
                    continue;
                }
                else
                {
                    break;
                }
            }

            // Steps back one byte so the first non-whitespace byte, already consumed by ReadByte,
            // is read into the buffer.
            uriInitialized.Position -= 1;
            int n = (int)(uriInitialized.Length - uriInitialized.Position);

            return uriInitialized.Read(generatorDisposed, 0, Math.Min(n, generatorDisposed.Length));
        }

        /// <summary>
        /// Deciphers childVersion bytes starting at generatorDisposed, using start key
        /// previousCaption, and drops the first activeSession plain bytes. A negative activeSession
        /// copies the bytes without deciphering.
        /// </summary>
        byte[] InsertPackage(byte[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, int activeSession) {
            byte[] resultData = null;

            // Clamps the length to the bytes available after the start and never below 0.
            childVersion = Math.Max(0, Math.Min(childVersion, uriInitialized.Length - generatorDisposed));

            if (activeSession >= 0)
            {
                // For example, a length of 10 with 4 dropped bytes gives a 6-byte result; if fewer
                // bytes exist than are dropped, the result is empty.
                resultData = new byte[Math.Max(0, childVersion - activeSession)];


                const int c1 = 52845;
                const int c2 = 22719;

                // The key is a long and is never masked; wrapping in unchecked arithmetic keeps
                // its low 16 bits the same as 16-bit arithmetic would, because addition and
                // multiplication agree modulo 65536.
                long key = previousCaption;

                for (int i = generatorDisposed; i < generatorDisposed + childVersion; i++)
                {

                    // Dropped bytes are still deciphered for the key update, so later output
                    // depends on them.
                    if (i - generatorDisposed >= activeSession)
                    {
                        // The shift binds tighter than the XOR, so each plain byte is the cipher
                        // byte XOR the key's second-lowest byte. For example, start key 55665
                        // gives 55665 >> 8 = 217 for the first byte.
                        resultData[i - generatorDisposed - activeSession] = (byte)(uriInitialized[i] ^ key >> 8);

                    }

                    // The key advances from the cipher byte, not the plain byte, so every position
                    // depends on all earlier cipher bytes.
                    key = (uriInitialized[i] + key) * c1 + c2;
                }
            }
            else
            {
                resultData = new byte[childVersion];
                if (childVersion > 0)
                {
                    Buffer.BlockCopy(uriInitialized, generatorDisposed, resultData, 0, childVersion);
                }
            }



            return resultData;
        }

        /// <summary>
        /// Finds the first occurrence of the string's characters in the byte array and returns its
        /// start index, or -1. It skips ahead using a bad-character table. The start and length
        /// arguments are not consulted; the search always spans the whole array, and every pattern
        /// character must be below 256 to index the table.
        /// </summary>
        int EnableContext(byte[] uriInitialized, int generatorDisposed, int childVersion, string previousCaption) {
            if (previousCaption.Length == 0 || previousCaption.Length > uriInitialized.Length)
            {
                return -1;
            }

            // Bytes absent from the pattern allow a shift of the full pattern length.
            for (int i = 0; i < 256; i++)
            {
                wrapperMap[i] = previousCaption.Length;
            }

            // A character at 1-based position i gets shift length - i, so the last character maps
            // to 0 and the latest occurrence of a repeated character wins.
            for (int i = 1; i <= previousCaption.Length; i++)
            {
                wrapperMap[previousCaption[i - 1]] = (previousCaption.Length - i);
            }

            // k and l are 1-based ends of the window and of the pattern; the comparison runs right
            // to left.
            int i1 = previousCaption.Length;
            int j = uriInitialized.Length;
            int k = i1;
            int l = k;
            do
            {
                // When l reaches 0, the whole pattern matched, and k is then the 0-based start.
                // For example, "ab" at bytes 0..1 ends with k = 0.
                if (uriInitialized[k - 1] == previousCaption[l - 1])
                {
                    k--;
                    l--;
                }
                else
                {
                    // The shift is the larger of the table value and the count of characters
                    // already matched plus one, so the window always moves forward.
                    if (i1 - l + 1 > wrapperMap[uriInitialized[k - 1]])
                        k += i1 - l + 1;
                    else
                        k += wrapperMap[uriInitialized[k - 1]];

                    // Comparison restarts from the pattern's last character at the new window.
                    l = i1;
                }
            } while (l >= 1 && k <= j);
            // A k at or past the array end means no match was found.
            if (k >= j)
                return -1;
            return k;
        }

        /// <summary>
        /// Tokenizer: skips spaces, CR and LF, then copies the following bytes up to the next such
        /// byte into the buffer. It returns the position after the token and the token length,
        /// which is 0 at end of range. Tabs count as token bytes.
        /// </summary>
        int PublishImage(byte[] uriInitialized, int generatorDisposed, int childVersion, byte[] previousCaption, out int activeSession) {
            int j = 0;

            while(generatorDisposed < childVersion && (uriInitialized[generatorDisposed] == ' ' || uriInitialized[generatorDisposed] == '\r' || uriInitialized[generatorDisposed] == '\n'))
                generatorDisposed++;

            // Copying stops when the buffer is full, leaving the rest of a long token for the next
            // call.
            while (generatorDisposed < childVersion && j < previousCaption.Length && uriInitialized[generatorDisposed] != ' ' && uriInitialized[generatorDisposed] != '\r' && uriInitialized[generatorDisposed] != '\n')
            {
                previousCaption[j] = uriInitialized[generatorDisposed];

                generatorDisposed++;
                j++;
            }

            activeSession = j;

            return generatorDisposed;
        }

        /// <summary>
        /// Reads a token like PublishImage and converts its bytes to a decimal number without
        /// validation. An empty token yields 0, and non-digit bytes add arbitrary amounts; for
        /// example, "-5" yields 5 + (45 - 48) * 10 = -25.
        /// </summary>
        int SortToolbox(byte[] uriInitialized, int generatorDisposed, int childVersion, byte[] previousCaption, out int activeSession) {
            int j = 0;

            while (generatorDisposed < childVersion && (uriInitialized[generatorDisposed] == ' ' || uriInitialized[generatorDisposed] == '\r' || uriInitialized[generatorDisposed] == '\n'))
            {
                if (generatorDisposed >= childVersion)
                {
                    break;
                }

                generatorDisposed++;
            }

            while (generatorDisposed < childVersion && j < previousCaption.Length && uriInitialized[generatorDisposed] != ' ' && uriInitialized[generatorDisposed] != '\r' && uriInitialized[generatorDisposed] != '\n')
            {
                previousCaption[j] = uriInitialized[generatorDisposed];

                generatorDisposed++;
                j++;
            }

            activeSession = 0;
            // j now points at the last digit; the loop walks backwards, multiplying the place
            // value by 10. For example, "123" gives 3 + 20 + 100.
            j--;

            int multip = 1;

            for (; j >= 0; j--)
            {
                activeSession += (previousCaption[j] - 48) * multip;
                multip *= 10;
            }


            return generatorDisposed;
        }

        /// <summary>
        /// Reads numbers enclosed by the opener previousCaption and the closer activeSession, or by
        /// '{' and '}'. Each value is parsed with the invariant culture. For example, "[0.001 0 0
        /// 0.001 0 0]" yields six values, the last one taken from the token "0]". Without an
        /// opener, parsing starts at the first token anyway.
        /// </summary>
        double[] BatchBuildSymbol(byte[] uriInitialized, int generatorDisposed, int childVersion, char previousCaption, char activeSession) {
            List<double> result = new List<double>();

            int count = 0;
            double value = 0;

            //Skip whitespace...
            bool foundLast = false;

            for (; generatorDisposed < childVersion && (uriInitialized[generatorDisposed] == ' ' || uriInitialized[generatorDisposed] == '\r' || uriInitialized[generatorDisposed] == '\n'); generatorDisposed++);

            if (generatorDisposed < childVersion)
            {
                if (uriInitialized[generatorDisposed] == previousCaption)
                {
                    generatorDisposed++;
                }
                else if (uriInitialized[generatorDisposed] == '{')
                {
                    // A brace opener switches the expected closer, whatever was passed in.
                    activeSession = '}';
                    generatorDisposed++;
                }

                do
                {

                    generatorDisposed = PublishImage(uriInitialized, generatorDisposed, childVersion, this.uriInitialized, out count);

                    // An empty token, or one that ends at the range limit, stops the list without
                    // being added.
                    if (count == 0 || generatorDisposed >= childVersion)
                    {
                        break;
                    }

                    // The closer can be glued to a number, so the token is cut at it, and that
                    // token becomes the last one parsed.
                    int close = Array.IndexOf(this.uriInitialized, (byte)activeSession, 0, count);
                    if (close >= 0)
                    {
                        count = close;
                        // A closer standing alone as its own token ends the list without adding a
                        // value.
                        if (count == 0)
                        {
                            break;
                        }

                        foundLast = true;
                    }

                    // A token that fails to parse still adds 0, since TryParse sets value to 0 on
                    // failure.
                    bool parsed = double.TryParse(Encoding.UTF8.GetString(this.uriInitialized, 0, count), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

                    result.Add(value);
                } while (!foundLast);
            }

            return result.ToArray();
        }

        /// <summary>
        /// True only when the first generatorDisposed bytes equal the string's characters exactly
        /// and the lengths match; bytes are compared with chars by numeric value.
        /// </summary>
        bool InsertReference(byte[] uriInitialized, int generatorDisposed, string childVersion) {
            if(generatorDisposed != childVersion.Length) {
                return false;
            }

            for(int i = 0; i < generatorDisposed; i++) {
                if(uriInitialized[i] != childVersion[i]) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Scans the clear-text header for three keys. Each search restarts at the header's start,
        /// so they can be found in any order.
        /// </summary>
        void UnregisterGroup(byte[] uriInitialized, int generatorDisposed) {
            int count = 0;
            int gi = 0;

            gi = EnableContext(uriInitialized, 0, generatorDisposed, StubSettings.RegisterTemplate(45883));
            if(gi != -1) {
                // Values are read just past the key; fewer than six leave lineAvailable unchanged.
                double[] matrixValues = BatchBuildSymbol(uriInitialized, gi + StubSettings.RegisterTemplate(45883).Length, generatorDisposed, '[', ']');

                if(matrixValues.Length >= 6) {
                    lineAvailable = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
                }
            }

			gi = EnableContext(uriInitialized, 0, generatorDisposed, StubSettings.RegisterTemplate(45906));
			if (gi != -1) {
                double[] boxValues = BatchBuildSymbol(uriInitialized, gi + StubSettings.RegisterTemplate(45906).Length, generatorDisposed, '[', ']');

                if(boxValues.Length >= 4) {
                    // Needs at least four values; extra values are ignored.
                    firstVersion = new BoundingBox(boxValues[0], boxValues[1], boxValues[2], boxValues[3]);
                }
            }

			gi = EnableContext(uriInitialized, 0, generatorDisposed, StubSettings.RegisterTemplate(45925));
			if (gi != -1) {
                gi = gi + StubSettings.RegisterTemplate(45925).Length;

                // The token after the encoding key is either a fixed string, which keeps the
                // defaults, or a number.
                gi = PublishImage(uriInitialized, gi, generatorDisposed, this.uriInitialized, out count);

                int state = -1;
                int code = 0;

                captionDisposed = InsertReference(this.uriInitialized, count, StubSettings.RegisterTemplate(45944));

                if(!captionDisposed) {
                    int n = 0;

                    bool parsed = int.TryParse(Encoding.UTF8.GetString(this.uriInitialized, 0, count), NumberStyles.Float, CultureInfo.InvariantCulture, out n);

                    // The number is only a gate: any positive value starts the scan, and it does
                    // not limit how many codes are read.
                    if(n > 0) {
                        while(true) {
                            gi = PublishImage(uriInitialized, gi, generatorDisposed, this.uriInitialized, out count);
                            if(count == 0 || gi >= generatorDisposed) {
                                break;
                            }

                            // A marker token always restarts a triple: the marker, then a code,
                            // then a name. This check comes before the state checks, so a marker
                            // also resets an unfinished triple.
                            if(InsertReference(this.uriInitialized, count, StubSettings.RegisterTemplate(45977))) {
                                state = 1;
                            }
                            else if(state == 1) {
                                // If the code does not parse, state stays 1 and the next token is
                                // tried as the code.
                                parsed = int.TryParse(Encoding.UTF8.GetString(this.uriInitialized, 0, count), NumberStyles.Float, CultureInfo.InvariantCulture, out code);

                                if(parsed) {
                                    state = 2;
                                }
                            }
                            else if(state == 2) {
                                // The name token loses its first character before storage; for
                                // example, a five-character token stores its last four.
                                string res = Encoding.UTF8.GetString(this.uriInitialized, 0, count);

                                // Codes outside 0..255 are dropped silently, but the triple still
                                // completes.
                                if(code >= 0 && code < log.Length && code < addressLength.Length) {
                                    log[code] = res.Substring(1);
                                    addressLength[code] = res.Substring(1);
                                }

                                state = -1;
                            }
                            else if(InsertReference(this.uriInitialized, count, StubSettings.RegisterTemplate(45984))) {
                                // This end token is checked only between triples; it ends the
                                // scan, as does an empty token or reaching the header end.
                                break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Sets previousOutput from the token after a key in the deciphered body. A token that
        /// fails to parse sets it to 0, because TryParse writes 0 on failure; a missing key or
        /// token keeps 4.
        /// </summary>
        void ReduceClient(byte[] uriInitialized, int generatorDisposed) {
            int gi = EnableContext(uriInitialized, 0, generatorDisposed, StubSettings.RegisterTemplate(46001));

            if(gi == -1) {
                return;
            }

            // Advances a fixed six bytes from the start of the match, not by the searched string's
            // length.
            gi = gi + 6;

            int count = 0;

            gi = PublishImage(uriInitialized, gi, generatorDisposed, this.uriInitialized, out count);

            if(count > 0) {
                int.TryParse(Encoding.UTF8.GetString(this.uriInitialized, 0, count), NumberStyles.Float, CultureInfo.InvariantCulture, out previousOutput);
            }
        }

        void EditStream(byte[] uriInitialized, int generatorDisposed) {
            // Reads the indexed entry list: a count, then up to that many entries, each starting
            // with the marker token.
            int gi = EnableContext(uriInitialized, 0, generatorDisposed, StubSettings.RegisterTemplate(46014));

            if(gi == -1) {
                return;
            }

            // Fixed six-byte advance from the match start, as in ReduceClient.
            gi = gi + 6;

            int count = 0;
            gi = SortToolbox(uriInitialized, gi, generatorDisposed, this.uriInitialized, out count);

            int offsetSize = 0;
            bool strikeThrough = false;

            // Skips tokens until the first marker; if none appears before the data ends, no
            // entries are read.
            do {
                gi = PublishImage(uriInitialized, gi, generatorDisposed, this.uriInitialized, out offsetSize);

                if(offsetSize == 0 || gi >= generatorDisposed) {
                    break;
                }

                strikeThrough = InsertReference(this.uriInitialized, offsetSize, StubSettings.RegisterTemplate(45977));
            } while(!strikeThrough);

            if(strikeThrough) {
                // Steps back three bytes so QuoteMemory reads the marker again as its first token;
                // this relies on the marker being three bytes long.
                gi = gi - 3;

                // The count bounds the number of reads even if fewer entries exist, since each
                // failed read leaves the position past one token.
                for(int i = 0; i < count && gi < generatorDisposed; i++) {
                    QuoteMemory(uriInitialized, generatorDisposed, ref gi);
                }
            }
        }

        /// <summary>
        /// Reads one indexed entry: the marker, an index, a length, one more token, a single
        /// separator byte, then length bytes of binary data. It advances the shared position to the
        /// end of that line.
        /// </summary>
        void QuoteMemory(byte[] uriInitialized, int generatorDisposed, ref int childVersion) {
            int gi = 0;

            childVersion = PublishImage(uriInitialized, childVersion, generatorDisposed, this.uriInitialized, out gi);

            if(gi == 0 || childVersion >= generatorDisposed) {
                return;
            }

            // Without the marker, it returns with the position already past the token it read.
            if(!InsertReference(this.uriInitialized, gi, StubSettings.RegisterTemplate(45977))) {
                return;
            }


            int g = 0;

            childVersion = SortToolbox(uriInitialized, childVersion, generatorDisposed, this.uriInitialized, out g);

            if(g >= 0) {
                int gidIntValue = 0;

                // An entry whose length is 0 or negative is skipped without storing anything.
                childVersion = SortToolbox(uriInitialized, childVersion, generatorDisposed, this.uriInitialized, out gidIntValue);

                if(gidIntValue > 0) {
                    // The token between the length and the data is read only to move past it.
                    childVersion = PublishImage(uriInitialized, childVersion, generatorDisposed, this.uriInitialized, out gi);
                    // Exactly one separator byte sits before the binary data, which is why the
                    // data is taken by length and not tokenized.
                    childVersion = childVersion + 1;

                    // Second decipher with start key 4330, dropping previousOutput bytes; for
                    // example, a length of 20 with the default 4 stores 16 bytes.
                    byte[] glyphDefinition = InsertPackage(uriInitialized, childVersion, gidIntValue, 4330, previousOutput);

                    // A repeated index replaces the earlier entry.
                    parentOutput[g] = glyphDefinition;

                    childVersion = childVersion + gidIntValue;

                    // Moves to the next CR or LF so the following entry starts on a fresh line.
                    while(childVersion < generatorDisposed && uriInitialized[childVersion] != '\n' && uriInitialized[childVersion] != '\r') {
                        childVersion++;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the named entry list: a count, then up to that many entries, each starting with a
        /// '/' byte.
        /// </summary>
        void RebuildDirectory(byte[] uriInitialized, int generatorDisposed) {
            int gi = EnableContext(uriInitialized, 0, generatorDisposed, StubSettings.RegisterTemplate(46027));

            if(gi == -1) {
                return;
            }

            // Advances a fixed twelve bytes from the match start before reading the count.
            gi = gi + 12;



            int count = 0;

            gi = SortToolbox(uriInitialized, gi, generatorDisposed, this.uriInitialized, out count);

            // Moves to the first '/' so CloseProject starts on an entry.
            for(; gi < generatorDisposed && uriInitialized[gi] != '/'; gi++);

            // Once CloseProject stops off a '/', every remaining iteration returns at once without
            // moving.
            for(int i = 0; i < count && gi < generatorDisposed; i++) {
                CloseProject(uriInitialized, generatorDisposed, ref gi);
            }
        }

        /// <summary>
        /// Reads one named entry and stores it in managerSet, leaving the position on the next
        /// entry's first byte. It returns early when the position is out of range or not on a '/'.
        /// </summary>
        void CloseProject(byte[] uriInitialized, int generatorDisposed, ref int childVersion) {
            if(childVersion < 0 || childVersion >= uriInitialized.Length) {
                return;
            }

            if(uriInitialized[childVersion] != '/') {
                return;
            }

            int count = 0;

            childVersion = PublishImage(uriInitialized, childVersion, generatorDisposed, this.uriInitialized, out count);

            string glyphName = Encoding.UTF8.GetString(this.uriInitialized, 0, count);

            // Drops the leading '/' so names are stored without it.
            glyphName = glyphName.Substring(1);

            int glyphDefinitionLength = 0;

            childVersion = SortToolbox(uriInitialized, childVersion, generatorDisposed, this.uriInitialized, out glyphDefinitionLength);

            // A negative length stores nothing; a length of 0 stores an empty array.
            if(glyphDefinitionLength < 0) {
                return;
            }

            // The token between the length and the data is read only to move past it, and the
            // single separator byte after it is skipped next.
            childVersion = PublishImage(uriInitialized, childVersion, generatorDisposed, this.uriInitialized, out count);

            childVersion = childVersion + 1;

            // Deciphered like indexed entries; a length past the data end is clamped by
            // InsertPackage.
            byte[] glyphDefinition = InsertPackage(uriInitialized, childVersion, glyphDefinitionLength, 4330, previousOutput);

            // A repeated name replaces the earlier entry, so RemoveForm counts distinct names.
            managerSet[glyphName] = glyphDefinition;

            childVersion = childVersion + glyphDefinitionLength;

            // Skip white space...
            childVersion = PublishImage(uriInitialized, childVersion, generatorDisposed, this.uriInitialized, out count);
            // The token read just before this loop, which follows the data, is discarded; the loop
            // then skips whitespace so the next call starts on the next '/' byte.
            while (childVersion < generatorDisposed && (uriInitialized[childVersion] == ' ' || uriInitialized[childVersion] == '\r' || uriInitialized[childVersion] == '\n'))
            {
                childVersion++;
            }
        }
    }
}
