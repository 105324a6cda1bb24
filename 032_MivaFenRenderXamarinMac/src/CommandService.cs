/*
 * Reads a font program from a stream and turns it into lookup tables for glyph rendering.
 * ExitTextFile is the entry point: it reads a plain-text header up to a marker, then reads and
 * decrypts the rest of the body. It then parses the header for a matrix, a bounding box and
 * code-to-name entries, and the body for a skip count, a numbered table of byte blocks and a
 * name-keyed table of byte blocks. All the parsers share the activeOptions token buffer and the
 * uriHandle search table, and linePosition must be set before the byte blocks are decrypted. After
 * loading, DisposeFile, BuildConfig and ReplaceSelection serve the stored blocks, and InsertSymbol
 * hands glyph building to TemplateScope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Foundation;
using AppKit;
using System.IO;
using System.Globalization;

namespace MivaFen.Render.Xamarin.Mac
{
    class CommandService : AddinCollection
    {
        /// <summary>
        /// Set by SortLine when the token after the third header marker equals a fixed marker
        /// string; exposed through BatchBuildAssembly.
        /// </summary>
        private bool       pathToken;
        /// <summary>
        /// Starts as a default matrix and is replaced by SortLine when the header holds at least
        /// six numbers; ExitTextFile derives nextFont from its M11.
        /// </summary>
        private MivaFen.Graphics.PdfMatrix generatorSet;
        /// <summary>
        /// Shared scratch buffer of 1024 bytes that every tokenizer writes into, so each token must
        /// be decoded before the next tokenizer call overwrites it.
        /// </summary>
        private byte[]           activeOptions;
        /// <summary>
        /// Second 256-entry code-to-name table; OpenAddin fills it with the same defaults as
        /// currentNames, and SortLine writes both tables at the same index.
        /// </summary>
        private string[]        urlCount;
        /// <summary>
        /// 256-entry code-to-name table returned by SearchClient; entries never set explicitly keep
        /// the default string from OpenPackage.
        /// </summary>
        private string[]        currentNames;
        /// <summary>
        /// Number of leading decrypted bytes dropped from each stored block; it stays 4 unless
        /// SelectDomain finds its marker.
        /// </summary>
        private int          linePosition;
        /// <summary>
        /// Skip table for the search in ConnectComponent, indexed by byte value; it is rebuilt on
        /// every call, so two searches cannot share it.
        /// </summary>
        private int[]           uriHandle;

        /// <summary>
        /// Decrypted blocks keyed by the integer index read in QuotePartition; a repeated index
        /// overwrites the earlier block.
        /// </summary>
        private Dictionary<int, byte[]> outputInstance;
        /// <summary>
        /// Decrypted blocks keyed by the name read in QuoteToolbox; its count becomes OrderPackage
        /// after loading.
        /// </summary>
        private Dictionary<string, byte[]> reasonDisposed;

        /// <summary>
        /// Holds the single encoding record built at the end of ExitTextFile; it stays null until
        /// ExitTextFile runs.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] uriCount;

        /// <summary>
        /// Allocates the scratch buffers and fills both name tables with defaults, so lookups work
        /// even before any font is loaded.
        /// </summary>
        internal CommandService()
        {
            generatorSet = new MivaFen.Graphics.PdfMatrix();
            activeOptions = new byte[1024];
            uriHandle = new int[256];
            // Default used when the body has no SelectDomain marker; UncheckToolbar drops this
            // many bytes from the front of each block.
            linePosition = 4;

            outputInstance = new Dictionary<int, byte[]>();
            reasonDisposed = new Dictionary<string, byte[]>();

            handlerPosition = ResourceType.parentFilter; 

            // Both tables must exist before ExitTextFile, because SortLine writes into them by
            // code.
            OpenPackage();
            OpenAddin();
        }

        /// <summary>
        /// Exposes pathToken; it is meaningful only after ExitTextFile has parsed the header.
        /// </summary>
        internal Boolean BatchBuildAssembly
        {
            get
            {
                return pathToken;
            }
        }


        /// <summary>
        /// Returns the live array rather than a copy, so callers see SortLine's later updates.
        /// </summary>
        internal override string[] SearchClient
        {

            get
            {
                return currentNames;
            }
        }

        /// <summary>
        /// Returns null until ExitTextFile has run.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] NavigateDevice
        {

            get
            {
                return uriCount;
            }
        }



        #region IsMacFont

        /// <summary>
        /// Reads up to 24 bytes and returns true if the decoded text contains either of two marker
        /// strings. The stream is left advanced by the bytes read, so a caller must rewind it
        /// before parsing. The whole 24-byte buffer is decoded whatever the read count, and unread
        /// bytes stay zero.
        /// </summary>
        static internal Boolean NavigateDrive(System.IO.Stream activeOptions)
        {
            Byte[] StoreVisual = new Byte[24];
            int Offset = activeOptions.Read(StoreVisual, 0, StoreVisual.Length);
            String StoreStack = System.Text.Encoding.UTF8.GetString(StoreVisual, 0, StoreVisual.Length);

            if (StoreStack.IndexOf(PathSite.ClearVector(44663)) == -1 && StoreStack.IndexOf(PathSite.ClearVector(44684)) == -1)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region IMac


        /// <summary>
        /// Builds currentNames with every code set to one default string, then assigns specific
        /// strings to codes 32 to 126 and to selected codes between 161 and 251. Codes not listed,
        /// such as 127 to 160, 176 and 181, keep the default.
        /// </summary>
        void OpenPackage()
        {
            currentNames = new string[256];

            for (int i = 0; i < currentNames.Length; ++i)
            {
                currentNames[i] = PathSite.ClearVector(30907);
            }

            currentNames[32] = PathSite.ClearVector(30922); currentNames[33] = PathSite.ClearVector(30933); currentNames[34] = PathSite.ClearVector(30946); currentNames[35] = PathSite.ClearVector(30963); currentNames[36] = PathSite.ClearVector(30984); currentNames[37] = PathSite.ClearVector(30997); currentNames[38] = PathSite.ClearVector(31012); currentNames[39] = PathSite.ClearVector(31031); currentNames[40] = PathSite.ClearVector(31052); currentNames[41] = PathSite.ClearVector(31071); currentNames[42] = PathSite.ClearVector(31092); currentNames[43] = PathSite.ClearVector(31109);
            currentNames[44] = PathSite.ClearVector(31118); currentNames[45] = PathSite.ClearVector(31129); currentNames[46] = PathSite.ClearVector(31142); currentNames[47] = PathSite.ClearVector(31155); currentNames[48] = PathSite.ClearVector(31166); currentNames[49] = PathSite.ClearVector(31175); currentNames[50] = PathSite.ClearVector(31182); currentNames[51] = PathSite.ClearVector(31189); currentNames[52] = PathSite.ClearVector(31200); currentNames[53] = PathSite.ClearVector(31209); currentNames[54] = PathSite.ClearVector(31218); currentNames[55] = PathSite.ClearVector(31225);
            currentNames[56] = PathSite.ClearVector(31236); currentNames[57] = PathSite.ClearVector(31247); currentNames[58] = PathSite.ClearVector(31256); currentNames[59] = PathSite.ClearVector(31267); currentNames[60] = PathSite.ClearVector(31286); currentNames[61] = PathSite.ClearVector(31295); currentNames[62] = PathSite.ClearVector(31306); currentNames[63] = PathSite.ClearVector(31321); currentNames[64] = PathSite.ClearVector(31338); currentNames[65] = PathSite.ClearVector(31343); currentNames[66] = PathSite.ClearVector(31346); currentNames[67] = PathSite.ClearVector(31349);
            currentNames[68] = PathSite.ClearVector(31352); currentNames[69] = PathSite.ClearVector(31355); currentNames[70] = PathSite.ClearVector(31358); currentNames[71] = PathSite.ClearVector(31361); currentNames[72] = PathSite.ClearVector(166); currentNames[73] = PathSite.ClearVector(31364); currentNames[74] = PathSite.ClearVector(31367); currentNames[75] = PathSite.ClearVector(31370); currentNames[76] = PathSite.ClearVector(31373); currentNames[77] = PathSite.ClearVector(31376); currentNames[78] = PathSite.ClearVector(31379); currentNames[79] = PathSite.ClearVector(31382);
            currentNames[80] = PathSite.ClearVector(31385); currentNames[81] = PathSite.ClearVector(31388); currentNames[82] = PathSite.ClearVector(31391); currentNames[83] = PathSite.ClearVector(31394); currentNames[84] = PathSite.ClearVector(31397); currentNames[85] = PathSite.ClearVector(31400); currentNames[86] = PathSite.ClearVector(163); currentNames[87] = PathSite.ClearVector(31403); currentNames[88] = PathSite.ClearVector(31406); currentNames[89] = PathSite.ClearVector(31409); currentNames[90] = PathSite.ClearVector(31412); currentNames[91] = PathSite.ClearVector(31415);
            currentNames[92] = PathSite.ClearVector(31438); currentNames[93] = PathSite.ClearVector(31457); currentNames[94] = PathSite.ClearVector(31482); currentNames[95] = PathSite.ClearVector(31505); currentNames[96] = PathSite.ClearVector(31526); currentNames[97] = PathSite.ClearVector(31545); currentNames[98] = PathSite.ClearVector(31548); currentNames[99] = PathSite.ClearVector(31551); currentNames[100] = PathSite.ClearVector(31554); currentNames[101] = PathSite.ClearVector(31557); currentNames[102] = PathSite.ClearVector(31560); currentNames[103] = PathSite.ClearVector(31563);
            currentNames[104] = PathSite.ClearVector(31566); currentNames[105] = PathSite.ClearVector(31569); currentNames[106] = PathSite.ClearVector(31572); currentNames[107] = PathSite.ClearVector(31575); currentNames[108] = PathSite.ClearVector(31578); currentNames[109] = PathSite.ClearVector(31581); currentNames[110] = PathSite.ClearVector(31584); currentNames[111] = PathSite.ClearVector(31587); currentNames[112] = PathSite.ClearVector(31590); currentNames[113] = PathSite.ClearVector(31593); currentNames[114] = PathSite.ClearVector(31596); currentNames[115] = PathSite.ClearVector(31599);
            currentNames[116] = PathSite.ClearVector(31602); currentNames[117] = PathSite.ClearVector(31605); currentNames[118] = PathSite.ClearVector(31608); currentNames[119] = PathSite.ClearVector(31611); currentNames[120] = PathSite.ClearVector(31614); currentNames[121] = PathSite.ClearVector(31617); currentNames[122] = PathSite.ClearVector(31620); currentNames[123] = PathSite.ClearVector(31623); currentNames[124] = PathSite.ClearVector(31642); currentNames[125] = PathSite.ClearVector(31649); currentNames[126] = PathSite.ClearVector(31670);
            currentNames[161] = PathSite.ClearVector(31691); currentNames[162] = PathSite.ClearVector(31712); currentNames[163] = PathSite.ClearVector(31721); currentNames[164] = PathSite.ClearVector(31738); currentNames[165] = PathSite.ClearVector(31755); currentNames[166] = PathSite.ClearVector(31762); currentNames[167] = PathSite.ClearVector(31775); currentNames[168] = PathSite.ClearVector(44713); currentNames[169] = PathSite.ClearVector(31807); currentNames[170] = PathSite.ClearVector(31830); currentNames[171] = PathSite.ClearVector(31855);
            currentNames[172] = PathSite.ClearVector(31882); currentNames[173] = PathSite.ClearVector(31909); currentNames[174] = PathSite.ClearVector(31938); currentNames[175] = PathSite.ClearVector(31943); currentNames[177] = PathSite.ClearVector(31948); currentNames[178] = PathSite.ClearVector(31961); currentNames[179] = PathSite.ClearVector(31974); currentNames[180] = PathSite.ClearVector(31993);
            currentNames[182] = PathSite.ClearVector(32022); currentNames[183] = PathSite.ClearVector(32041); currentNames[184] = PathSite.ClearVector(32054); currentNames[185] = PathSite.ClearVector(32083); currentNames[186] = PathSite.ClearVector(32108); currentNames[187] = PathSite.ClearVector(32135); currentNames[188] = PathSite.ClearVector(32164); currentNames[189] = PathSite.ClearVector(32181);
            currentNames[191] = PathSite.ClearVector(32204);
            currentNames[193] = PathSite.ClearVector(32229); currentNames[194] = PathSite.ClearVector(32240); currentNames[195] = PathSite.ClearVector(32251); currentNames[196] = PathSite.ClearVector(32272); currentNames[197] = PathSite.ClearVector(32283); currentNames[198] = PathSite.ClearVector(32296); currentNames[199] = PathSite.ClearVector(32307); currentNames[200] = PathSite.ClearVector(32326);
            currentNames[202] = PathSite.ClearVector(32343); currentNames[203] = PathSite.ClearVector(32352);
            currentNames[205] = PathSite.ClearVector(32367); currentNames[206] = PathSite.ClearVector(32392); currentNames[207] = PathSite.ClearVector(32405); currentNames[208] = PathSite.ClearVector(32416);
            currentNames[225] = PathSite.ClearVector(32429); currentNames[227] = PathSite.ClearVector(32434);
            currentNames[232] = PathSite.ClearVector(32457); currentNames[233] = PathSite.ClearVector(32470); currentNames[234] = PathSite.ClearVector(32483); currentNames[235] = PathSite.ClearVector(32488);
            currentNames[241] = PathSite.ClearVector(32513);
            currentNames[245] = PathSite.ClearVector(32518);
            currentNames[248] = PathSite.ClearVector(32535); currentNames[249] = PathSite.ClearVector(32548); currentNames[250] = PathSite.ClearVector(32561); currentNames[251] = PathSite.ClearVector(32566);
        }

        /// <summary>
        /// Builds urlCount with exactly the same defaults and assignments as OpenPackage; the two
        /// tables are kept apart so that each can be looked up on its own.
        /// </summary>
        void OpenAddin()
        {
            urlCount = new string[256];

            for (int i = 0; i < urlCount.Length; ++i)
            {
                urlCount[i] = PathSite.ClearVector(30907);
            }

            urlCount[32] = PathSite.ClearVector(30922); urlCount[33] = PathSite.ClearVector(30933); urlCount[34] = PathSite.ClearVector(30946); urlCount[35] = PathSite.ClearVector(30963); urlCount[36] = PathSite.ClearVector(30984); urlCount[37] = PathSite.ClearVector(30997); urlCount[38] = PathSite.ClearVector(31012); urlCount[39] = PathSite.ClearVector(31031); urlCount[40] = PathSite.ClearVector(31052); urlCount[41] = PathSite.ClearVector(31071); urlCount[42] = PathSite.ClearVector(31092); urlCount[43] = PathSite.ClearVector(31109);
            urlCount[44] = PathSite.ClearVector(31118); urlCount[45] = PathSite.ClearVector(31129); urlCount[46] = PathSite.ClearVector(31142); urlCount[47] = PathSite.ClearVector(31155); urlCount[48] = PathSite.ClearVector(31166); urlCount[49] = PathSite.ClearVector(31175); urlCount[50] = PathSite.ClearVector(31182); urlCount[51] = PathSite.ClearVector(31189); urlCount[52] = PathSite.ClearVector(31200); urlCount[53] = PathSite.ClearVector(31209); urlCount[54] = PathSite.ClearVector(31218); urlCount[55] = PathSite.ClearVector(31225);
            urlCount[56] = PathSite.ClearVector(31236); urlCount[57] = PathSite.ClearVector(31247); urlCount[58] = PathSite.ClearVector(31256); urlCount[59] = PathSite.ClearVector(31267); urlCount[60] = PathSite.ClearVector(31286); urlCount[61] = PathSite.ClearVector(31295); urlCount[62] = PathSite.ClearVector(31306); urlCount[63] = PathSite.ClearVector(31321); urlCount[64] = PathSite.ClearVector(31338); urlCount[65] = PathSite.ClearVector(31343); urlCount[66] = PathSite.ClearVector(31346); urlCount[67] = PathSite.ClearVector(31349);
            urlCount[68] = PathSite.ClearVector(31352); urlCount[69] = PathSite.ClearVector(31355); urlCount[70] = PathSite.ClearVector(31358); urlCount[71] = PathSite.ClearVector(31361); urlCount[72] = PathSite.ClearVector(166); urlCount[73] = PathSite.ClearVector(31364); urlCount[74] = PathSite.ClearVector(31367); urlCount[75] = PathSite.ClearVector(31370); urlCount[76] = PathSite.ClearVector(31373); urlCount[77] = PathSite.ClearVector(31376); urlCount[78] = PathSite.ClearVector(31379); urlCount[79] = PathSite.ClearVector(31382);
            urlCount[80] = PathSite.ClearVector(31385); urlCount[81] = PathSite.ClearVector(31388); urlCount[82] = PathSite.ClearVector(31391); urlCount[83] = PathSite.ClearVector(31394); urlCount[84] = PathSite.ClearVector(31397); urlCount[85] = PathSite.ClearVector(31400); urlCount[86] = PathSite.ClearVector(163); urlCount[87] = PathSite.ClearVector(31403); urlCount[88] = PathSite.ClearVector(31406); urlCount[89] = PathSite.ClearVector(31409); urlCount[90] = PathSite.ClearVector(31412); urlCount[91] = PathSite.ClearVector(31415);
            urlCount[92] = PathSite.ClearVector(31438); urlCount[93] = PathSite.ClearVector(31457); urlCount[94] = PathSite.ClearVector(31482); urlCount[95] = PathSite.ClearVector(31505); urlCount[96] = PathSite.ClearVector(31526); urlCount[97] = PathSite.ClearVector(31545); urlCount[98] = PathSite.ClearVector(31548); urlCount[99] = PathSite.ClearVector(31551); urlCount[100] = PathSite.ClearVector(31554); urlCount[101] = PathSite.ClearVector(31557); urlCount[102] = PathSite.ClearVector(31560); urlCount[103] = PathSite.ClearVector(31563);
            urlCount[104] = PathSite.ClearVector(31566); urlCount[105] = PathSite.ClearVector(31569); urlCount[106] = PathSite.ClearVector(31572); urlCount[107] = PathSite.ClearVector(31575); urlCount[108] = PathSite.ClearVector(31578); urlCount[109] = PathSite.ClearVector(31581); urlCount[110] = PathSite.ClearVector(31584); urlCount[111] = PathSite.ClearVector(31587); urlCount[112] = PathSite.ClearVector(31590); urlCount[113] = PathSite.ClearVector(31593); urlCount[114] = PathSite.ClearVector(31596); urlCount[115] = PathSite.ClearVector(31599);
            urlCount[116] = PathSite.ClearVector(31602); urlCount[117] = PathSite.ClearVector(31605); urlCount[118] = PathSite.ClearVector(31608); urlCount[119] = PathSite.ClearVector(31611); urlCount[120] = PathSite.ClearVector(31614); urlCount[121] = PathSite.ClearVector(31617); urlCount[122] = PathSite.ClearVector(31620); urlCount[123] = PathSite.ClearVector(31623); urlCount[124] = PathSite.ClearVector(31642); urlCount[125] = PathSite.ClearVector(31649); urlCount[126] = PathSite.ClearVector(31670);
            urlCount[161] = PathSite.ClearVector(31691); urlCount[162] = PathSite.ClearVector(31712); urlCount[163] = PathSite.ClearVector(31721); urlCount[164] = PathSite.ClearVector(31738); urlCount[165] = PathSite.ClearVector(31755); urlCount[166] = PathSite.ClearVector(31762); urlCount[167] = PathSite.ClearVector(31775); urlCount[168] = PathSite.ClearVector(44713); urlCount[169] = PathSite.ClearVector(31807); urlCount[170] = PathSite.ClearVector(31830); urlCount[171] = PathSite.ClearVector(31855);
            urlCount[172] = PathSite.ClearVector(31882); urlCount[173] = PathSite.ClearVector(31909); urlCount[174] = PathSite.ClearVector(31938); urlCount[175] = PathSite.ClearVector(31943); urlCount[177] = PathSite.ClearVector(31948); urlCount[178] = PathSite.ClearVector(31961); urlCount[179] = PathSite.ClearVector(31974); urlCount[180] = PathSite.ClearVector(31993);
            urlCount[182] = PathSite.ClearVector(32022); urlCount[183] = PathSite.ClearVector(32041); urlCount[184] = PathSite.ClearVector(32054); urlCount[185] = PathSite.ClearVector(32083); urlCount[186] = PathSite.ClearVector(32108); urlCount[187] = PathSite.ClearVector(32135); urlCount[188] = PathSite.ClearVector(32164); urlCount[189] = PathSite.ClearVector(32181);
            urlCount[191] = PathSite.ClearVector(32204);
            urlCount[193] = PathSite.ClearVector(32229); urlCount[194] = PathSite.ClearVector(32240); urlCount[195] = PathSite.ClearVector(32251); urlCount[196] = PathSite.ClearVector(32272); urlCount[197] = PathSite.ClearVector(32283); urlCount[198] = PathSite.ClearVector(32296); urlCount[199] = PathSite.ClearVector(32307); urlCount[200] = PathSite.ClearVector(32326);
            urlCount[202] = PathSite.ClearVector(32343); urlCount[203] = PathSite.ClearVector(32352);
            urlCount[205] = PathSite.ClearVector(32367); urlCount[206] = PathSite.ClearVector(32392); urlCount[207] = PathSite.ClearVector(32405); urlCount[208] = PathSite.ClearVector(32416);
            urlCount[225] = PathSite.ClearVector(32429); urlCount[227] = PathSite.ClearVector(32434);
            urlCount[232] = PathSite.ClearVector(32457); urlCount[233] = PathSite.ClearVector(32470); urlCount[234] = PathSite.ClearVector(32483); urlCount[235] = PathSite.ClearVector(32488);
            urlCount[241] = PathSite.ClearVector(32513);
            urlCount[245] = PathSite.ClearVector(32518);
            urlCount[248] = PathSite.ClearVector(32535); urlCount[249] = PathSite.ClearVector(32548); urlCount[250] = PathSite.ClearVector(32561); urlCount[251] = PathSite.ClearVector(32566);
        }

        /// <summary>
        /// Identity mapping: the code passed in is returned unchanged.
        /// </summary>
        internal override int ReduceMenu (int StubDetach)
        {
            return (StubDetach);
        }


        #endregion

        #region MacFont

        /// <summary>
        /// Creates a new TemplateScope bound to this service for each call and returns its glyph
        /// for the given code and path.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition InsertSymbol(int StubDetach, double GroupRender, MivaFen.Rendering.Core.ExtensibleGraphicPath StubCSS)
		{
            TemplateScope Gestion = new TemplateScope(this);

            return Gestion.NavigateGroup(StubDetach, StubCSS);
        }
		

        /// <summary>
        /// Linear search of idDisposed for an exact name match, returning the first matching index.
        /// A name that is not found also returns 0, the same as a match at index 0.
        /// </summary>
        internal override int ToggleStub(string StubDetach)
        {
            int result = 0;

            for (int i = 0; i < idDisposed.Length; ++i)
            {
                if (idDisposed[i] == StubDetach)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Maps a code to a name through idDisposed and then fetches that name's block from
        /// reasonDisposed. It returns null when the code is 256 or more, when the slot is null, or
        /// when no block was stored under the name.
        /// </summary>
        internal byte[] DisposeFile(int Offset)
        {
            byte[] bytes = null;

            if(Offset < 256)
            {
                string name = idDisposed[Offset];

                if(name != null)
                {
                    reasonDisposed.TryGetValue(name, out bytes);
                }
            }

            return bytes;
        }

        /// <summary>
        /// Same lookup as DisposeFile, but it maps the code through urlCount instead of idDisposed.
        /// </summary>
        internal byte[] BuildConfig(int Offset)
        {
            byte[] bytes = null;

            if (Offset < 256)
            {
                String name = urlCount[Offset];

                if (name != null)
                {
                    reasonDisposed.TryGetValue(name, out bytes);
                }
            }

            return bytes;
        }

        /// <summary>
        /// Returns the block that QuotePartition stored under this index, or null if there is none.
        /// </summary>
        internal byte[] ReplaceSelection(int Offset)
        {
            byte[] Stream = null;

            outputInstance.TryGetValue(Offset, out Stream);

            return Stream;
        }

        #endregion

        #region IFont



        /// <summary>
        /// Loads a whole font from the stream in a fixed order: plain-text header, then encrypted
        /// body, then decryption, then the four parsers. SelectDomain must run before SortTreeNode
        /// and GenerateXmlFile, because they decrypt their blocks with the linePosition it sets.
        /// </summary>
        internal void ExitTextFile(System.IO.Stream StubNotified)
        {
            Byte[] Stream = new Byte[16384];

            int bytesReaded = CopyReference(StubNotified, Stream);

            Byte[] ParseStack = new Byte[256000];

            int ParseReaded = ViewSelection(StubNotified, ParseStack);
            int PeekToken = 0;

            // A body that starts with byte 128 followed by 1 or 2 carries a six-byte header, which
            // is skipped by starting decryption at offset 6.
            if (ParseStack[0] == 128)
            {
                if (ParseStack[1] == 1 || ParseStack[1] == 2)
                {
                    PeekToken = 6;
                }
            }

            // Decrypts the body with seed 55665 and drops its first four plain bytes, so the
            // returned array is four bytes shorter than the count.
            ParseStack = UncheckToolbar(ParseStack, PeekToken, ParseReaded, 55665, 4);

            // Keeps the length in step with the four bytes dropped by UncheckToolbar.
            ParseReaded -= 4;

            // Header fields come from the plain-text part, so SortLine gets Stream rather than the
            // decrypted body.
            SortLine(Stream, bytesReaded);
            SelectDomain(ParseStack, ParseReaded);
            SortTreeNode(ParseStack, ParseReaded);
            GenerateXmlFile(ParseStack, ParseReaded);

            // The glyph count is simply the number of name-keyed blocks stored by GenerateXmlFile.
            OrderPackage = reasonDisposed.Count; 

            if (generatorSet == null)
            {
                nextFont = 1000;
            }
            else
            {
                // Rounds the reciprocal of the matrix x-scale; for example, M11 = 0.001 gives
                // 1/0.001 + 0.5 = 1000.5, which becomes 1000 as a ushort.
                nextFont = (ushort)(1d / generatorSet.M11 + 0.5);
            }

            // A single encoding record with platform 3 and encoding 1 is published both through
            // NavigateDevice and through pathLength.
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable record = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            record.PlatformID = 3;
            record.EncodingID = 1;
            record.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.UnicodeBmp;

            uriCount = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] { record };

            pathLength = record;
        }

        /// <summary>
        /// Copies bytes one at a time into the buffer until the byte just read is 'c' and the five
        /// bytes ending there match a five-character marker. It returns the index of that final
        /// byte, which is the number of bytes before it. The marker must appear within the buffer's
        /// size.
        /// </summary>
        private int CopyReference(System.IO.Stream Footer, byte[] Offset)
        {	
            int mark = 0;

            while (true)
            {
                Offset[mark] = (byte)Footer.ReadByte();

                // The full five-byte comparison runs only when the newest byte is 'c', which keeps
                // the per-byte cost low.
                if (Offset[mark] == 'c')
                {
                    string parsedText = PathSite.ClearVector(44732);

                    int StackDetach = 4;
                    int i = mark;
                    bool TextReceived = true;

                    // Walks backwards from the newest byte, comparing each byte with the marker
                    // from its last character to its first.
                    for (; i >= 0 && StackDetach >= 0; --i, --StackDetach)
                    {
                        if (Offset[i] != parsedText[StackDetach])
                        {
                            TextReceived = false;
                            break;
                        }
                    }

                    // A comparison cut short by the start of the buffer leaves StackDetach above
                    // zero, and that does not count as a match.
                    if (StackDetach > 0)
                    {
                        TextReceived = false;
                    }

                    if (TextReceived)
                    {
                        break;
                    }
                }

                ++mark;
            }

            return mark;
        }

        /// <summary>
        /// Skips spaces, LF and CR after the header, then reads as much of the rest of the stream
        /// as fits in the buffer. It returns the count that Stream.Read reports, which can be less
        /// than requested.
        /// </summary>
        private int ViewSelection(System.IO.Stream Footer, byte[] Offset)
        {
            int PointUp;

            for (PointUp = Footer.ReadByte(); PointUp == 32 || PointUp == 10 || PointUp == 13;
                PointUp = Footer.ReadByte());

            // Steps back so that the first non-whitespace byte, already taken by ReadByte, is read
            // again into the buffer.
            Footer.Position -= 1;

            Int64 length = Footer.Length - Footer.Position;

            return Footer.Read(Offset, 0, (int)System.Math.Min(length, Offset.Length));
        }

        /// <summary>
        /// Decrypts count bytes starting at SourceOffset using a running key seeded with
        /// SlotDetach, and drops the first clientInstance plain bytes. With a negative
        /// clientInstance it copies the bytes unchanged. Each plain byte is the cipher byte XOR
        /// bits 8 to 15 of the key. The key then becomes (cipher + key) * 52845 + 22719. With seed
        /// 55665, for example, the first key byte is 55665 &gt;&gt; 8 = 217.
        /// </summary>
        private Byte[] UncheckToolbar(Byte[] Offset, int SourceOffset, int count, int SlotDetach, int clientInstance)
        {
            Byte[] result = null;

            if (clientInstance >= 0)
            {
                // Clamped at zero, so a block shorter than the drop count gives an empty array
                // instead of failing.
                result = new Byte[System.Math.Max(count - clientInstance, 0)];

                int MergeStub = 52845;
                int ParseFunc = 22719;
                UInt64 token = (UInt64)SlotDetach;

                // Dropped bytes still advance the key, because the key update uses every cipher
                // byte whether or not it is kept.
                for (int i = SourceOffset; i < SourceOffset + count; ++i)
                {
                    if (i - SourceOffset >= clientInstance)
                    {
                        result[i - SourceOffset - clientInstance] = (Byte)(Offset[i] ^ (token >> 8));
                    }

                    // The low 16 bits of this product depend only on the low 16 bits of the
                    // inputs, so the 64-bit key gives the same output bytes as 16-bit wraparound.
                    token = ((UInt64)Offset[i] + token) * (UInt64)MergeStub + (UInt64)ParseFunc;
                }
            }
            else
            {
                // Plain copy used when a negative drop count is passed.
                result = new Byte[count];
                System.Buffer.BlockCopy(Offset, SourceOffset, result, 0, count);
            }

            return result;
        }

        #endregion

        #region IFont

        /// <summary>
        /// Finds the first occurrence of the pattern string in the whole byte array using a
        /// Horspool-style skip table, and returns its start index or -1. The SourceOffset and count
        /// arguments do not limit the scan.
        /// </summary>
        private int ConnectComponent(byte[] ChatOutput, int SourceOffset, int count, string Offset)
        {
            int index;
            int chatCount = 0;

            // Bytes absent from the pattern skip by the full pattern length.
            for (; chatCount < 256; ++chatCount)
            {
                uriHandle[chatCount] = Offset.Length;
            }

            chatCount = 1;

            // Each pattern character maps to its distance from the end of the pattern, with the
            // last character mapped to 0. For the pattern "ab", 'a' maps to 1 and 'b' to 0.
            while (chatCount <= Offset.Length)
            {
                uriHandle[(int)Offset[chatCount - 1]] = Offset.Length - chatCount;
                chatCount = chatCount + 1;
            }

            int i = Offset.Length;
            int l = ChatOutput.Length;

            index = i;
            chatCount = index;

            // Compares from the end of the pattern backwards; when chatCount reaches 0, index has
            // moved back to the start of the match.
            do
            {
                if (ChatOutput[index - 1] == Offset[chatCount - 1])
                {
                    index -= 1;
                    chatCount -= 1;
                }
                else
                {
                    // Shifts by the larger of the matched length plus one and the table value, so
                    // the window always moves forward by at least one.
                    if (i - chatCount + 1 > uriHandle[(int)ChatOutput[index - 1]])
                    {
                        index += (i - chatCount + 1);
                    }
                    else
                    {
                        index += uriHandle[(int)ChatOutput[index - 1]];
                    }

                    chatCount = i;
                }
            } while (chatCount >= 1 && index <= l);

            // The window has run past the end of the array, so there is no match.
            if (index >= l)
            {
                return -1;
            }

            return index;
        }

        /// <summary>
        /// Reads the next token: it skips spaces, CR and LF (but not tabs), then copies the
        /// following non-whitespace run into the buffer. It returns the position just after the
        /// token and gives its length through clientInstance, which is 0 at the end of the data.
        /// </summary>
        private int ConnectProcess(Byte[] ChatOutput, int SourceOffset, int count, byte[] Offset, out int clientInstance)
        {
            int ClientPosition = 0;

            // The bounds check comes before the array access, so reaching count stops the loop
            // without reading past it.
            while (SourceOffset < count && (ChatOutput[SourceOffset] == ' ' || ChatOutput[SourceOffset] == '\r' || ChatOutput[SourceOffset] == '\n'))
            {
                SourceOffset += 1;
            }

            while (SourceOffset < count && (ChatOutput[SourceOffset] != ' ' && ChatOutput[SourceOffset] != '\r' && ChatOutput[SourceOffset] != '\n'))
            {
                Offset[ClientPosition] = ChatOutput[SourceOffset];
                SourceOffset += 1;
                ClientPosition += 1;
            }

            clientInstance = ClientPosition;
            return SourceOffset;
        }

        /// <summary>
        /// Reads the next token like ConnectProcess and then turns it into a decimal integer. The
        /// position check comes after the array access in both loops, so the byte at count is read
        /// before the loop stops.
        /// </summary>
        int OpenFunction(byte[] ChatOutput, int SourceOffset, int count, byte[] Offset, out int clientInstance)
        {
            int ClientPosition = 0;

            while ((ChatOutput[SourceOffset] == ' ' || ChatOutput[SourceOffset] == '\r' || ChatOutput[SourceOffset] == '\n') && SourceOffset < count)
            {
                SourceOffset += 1;
            }

            while (ChatOutput[SourceOffset] != ' ' && ChatOutput[SourceOffset] != '\r' && ChatOutput[SourceOffset] != '\n' && SourceOffset < count)
            {
                Offset[ClientPosition] = ChatOutput[SourceOffset];
                SourceOffset += 1;
                ClientPosition += 1;
            }

            clientInstance = 0;
            ClientPosition -= 1;
            int multiplier = 1;

            // Adds each byte minus '0', weighted by its place from the right; for example, "123"
            // gives 3*1 + 2*10 + 1*100 = 123. There is no handling of a sign or of non-digits.
            for (; ClientPosition >= 0; --ClientPosition)
            {
                clientInstance += (Offset[ClientPosition] - '0') * multiplier;
                multiplier *= 10;
            }

            return SourceOffset;
        }

        /// <summary>
        /// Parses a list of numbers between the open and close characters, one whitespace-separated
        /// token at a time, and returns them in order. For example, "[0.001 0 0 0.001 0 0]" yields
        /// six values, because the final token "0]" is cut at the close character.
        /// </summary>
        private double[] DisableDeployment(byte[] ChatOutput, int SourceOffset, int count, char Offset, char clientInstance)
        {
            var ClientPosition = new List<double>();
            int ActiveRow = 0;
            double DocumentIdentity = 0;

            for (;
                (ChatOutput[SourceOffset] == ' ' || ChatOutput[SourceOffset] == '\r' || ChatOutput[SourceOffset] == '\n') &&
                SourceOffset < count; ++SourceOffset) ;

            if (SourceOffset < count)
            {
                bool OverloadExtension = false;

                // A list that opens with a brace where a bracket was asked for is read with brace
                // delimiters instead.
                if (Offset == '[' && ChatOutput[SourceOffset] == '{')
                {
                    Offset = '{';
                    clientInstance = '}';
                }

                // Skips the opening delimiter only when it is there, so a list written without one
                // still parses.
                if (ChatOutput[SourceOffset] == Offset)
                {
                    SourceOffset += 1;
                }

                do
                {
                    SourceOffset = ConnectProcess(ChatOutput, SourceOffset, count, activeOptions, out ActiveRow);

                    if (ActiveRow == 0 || SourceOffset >= count)
                    {
                        break;
                    }

                    // A close character inside the token ends the list after this value; if the
                    // token is only the close character, nothing is added.
                    int close = Array.IndexOf(activeOptions, (byte)clientInstance, 0, ActiveRow);
                    if (close >= 0)
                    {
                        ActiveRow = close;

                        if (ActiveRow == 0)
                        {
                            break;
                        }

                        OverloadExtension = true;
                    }

                    // The number is parsed with the invariant culture, so a dot is always the
                    // decimal separator; a token that fails to parse is added as 0, because
                    // TryParse sets the value to 0 on failure.
                    bool NetProcess = double.TryParse(System.Text.Encoding.UTF8.GetString(activeOptions, 0, ActiveRow), NumberStyles.Float, CultureInfo.InvariantCulture, out DocumentIdentity);
                    ClientPosition.Add(DocumentIdentity);
                }
                while (!OverloadExtension);
            }

            return ClientPosition.ToArray();
        }


        /// <summary>
        /// Checks that the first SourceOffset bytes equal the string character by character, and
        /// that the lengths match exactly.
        /// </summary>
        private bool DetachStore(Byte[] ChatOutput, int SourceOffset, String count)
        {
            if (SourceOffset != count.Length)
            {
                return false;
            }

            for (int i = 0; i < SourceOffset; ++i)
            {
                if (ChatOutput[i] != count[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the plain-text header in three independent steps. Each step searches the whole
        /// header for its own marker and is skipped if the marker is absent, so the order of the
        /// fields in the file does not matter.
        /// </summary>
        void SortLine(byte[] ChatOutput, int SourceOffset)
        {
            int count = 0;
            int Offset = 0;
            // The numbers after this marker become the matrix, but only when there are at least
            // six of them; otherwise the default matrix stays.
            int medNotifyFunc = ConnectComponent(ChatOutput, 0, SourceOffset, PathSite.ClearVector(44743));

            if (medNotifyFunc != -1)
            {
                double[] FactorLock = DisableDeployment(ChatOutput, medNotifyFunc + PathSite.ClearVector(44743).Length, SourceOffset, '[', ']');

                if (FactorLock.Length >= 6)
                {
                    generatorSet = new MivaFen.Graphics.PdfMatrix(FactorLock[0], FactorLock[1], FactorLock[2], FactorLock[3], FactorLock[4], FactorLock[5]);
                }
            }

            medNotifyFunc = ConnectComponent(ChatOutput, 0, SourceOffset, PathSite.ClearVector(44766));

            if (medNotifyFunc != -1)
            {
                double[] PlusCSS = DisableDeployment(ChatOutput, medNotifyFunc + PathSite.ClearVector(44766).Length, SourceOffset, '[', ']');

                if (PlusCSS.Length >= 4)
                {
                    activeLock = new MivaFen.Rendering.Core.BoundingBox(PlusCSS[0], PlusCSS[1], PlusCSS[2], PlusCSS[3]);
                }
            }

            // The token after this marker either matches a fixed string, which sets pathToken and
            // skips the entry loop, or is an entry count.
            medNotifyFunc = ConnectComponent(ChatOutput, 0, SourceOffset, PathSite.ClearVector(44785));

            if (medNotifyFunc != -1)
            {
                Offset = ConnectProcess(ChatOutput, medNotifyFunc + PathSite.ClearVector(44785).Length, SourceOffset, activeOptions, out count);

                int state = -1;
                int FormEnd = 0;

                // When the token matches, no code-to-name entries are read and both tables keep
                // their defaults.
                pathToken = DetachStore(activeOptions, count, PathSite.ClearVector(44804));

                if (!pathToken)
                {
                    int StackOutput = 0;
                    int.TryParse(System.Text.Encoding.UTF8.GetString(activeOptions, 0, count), NumberStyles.Float, CultureInfo.InvariantCulture, out StackOutput);

                    if (StackOutput > 0)
                    {
                        // State machine over tokens: a marker token moves to state 1, an integer
                        // moves to state 2 as the code, and the next token is the name, after
                        // which the state returns to -1. A second marker, or the end of the
                        // header, stops the loop.
                        do
                        {
                            Offset = ConnectProcess(ChatOutput, Offset, SourceOffset, activeOptions, out count);

                            if (count == 0 || Offset >= SourceOffset)
                            {
                                break;
                            }

                            // The marker is checked before the state, so the marker token restarts
                            // an entry even in the middle of one.
                            if (DetachStore(activeOptions, count, PathSite.ClearVector(44837)))
                            {
                                state = 1;
                            }
                            else if (state == 1)
                            {
                                if (Int32.TryParse(System.Text.Encoding.UTF8.GetString(activeOptions, 0, count), NumberStyles.Float,
                                    CultureInfo.InvariantCulture, out FormEnd))
                                {
                                    state = 2;
                                }
                            }
                            else if (state == 2)
                            {
                                String StackName = System.Text.Encoding.UTF8.GetString(this.activeOptions, 0, count);

                                // Codes outside 0 to 255 are ignored. The first character of the
                                // name is dropped, so a token such as /X stores X at that code in
                                // both tables.
                                if (FormEnd >= 0 && FormEnd < currentNames.Length && FormEnd < urlCount.Length)
                                {
                                    currentNames[FormEnd] = StackName.Substring(1);
                                    urlCount[FormEnd] = StackName.Substring(1);
                                }

                                state = -1;
                            }
                            else if (DetachStore(activeOptions, count, PathSite.ClearVector(44844)))
                            {
                                break;
                            }
                        } while (true);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the integer after this marker into linePosition, which sets how many leading bytes
        /// are dropped from each later decrypted block.
        /// </summary>
        private void SelectDomain(Byte[] ChatOutput, int SourceOffset)
        {
            int medNotifyFunc = ConnectComponent(ChatOutput, 0, SourceOffset, PathSite.ClearVector(44861));

            if (medNotifyFunc == -1)
            {
                return;
            }

            // Moves exactly six bytes past the start of the match, not by the marker's length,
            // before reading the value.
            medNotifyFunc += 6;

            int count = 0;
            int Offset = ConnectProcess(ChatOutput, medNotifyFunc, SourceOffset, activeOptions, out count);

            if (count > 0)
            {
                // A token that fails to parse sets linePosition to 0, because TryParse always
                // assigns its output, so blocks are then stored without dropping any bytes.
                int.TryParse(System.Text.Encoding.UTF8.GetString(activeOptions, 0, count), NumberStyles.Float, CultureInfo.InvariantCulture, out linePosition);
            }
        }

        /// <summary>
        /// Reads the entry count after this marker, scans forward to the first entry marker token,
        /// and then calls QuotePartition once per entry, sharing one running position.
        /// </summary>
        private void SortTreeNode(Byte[] ChatOutput, int SourceOffset)
        {
            int medNotifyFunc = ConnectComponent(ChatOutput, 0, SourceOffset, PathSite.ClearVector(44874));

            if (medNotifyFunc == -1)
            {
                return;
            }

            // Skips a fixed six bytes past the match start, in the same way as SelectDomain.
            medNotifyFunc += 6;

            int StackUpload = 0;

            medNotifyFunc = OpenFunction(ChatOutput, medNotifyFunc, SourceOffset, activeOptions, out StackUpload);

            int count = 0;
            bool OverloadExtension = false;

            do
            {
                medNotifyFunc = ConnectProcess(ChatOutput, medNotifyFunc, SourceOffset, activeOptions, out count);

                if (count == 0 || medNotifyFunc >= SourceOffset)
                {
                    break;
                }

                // Stops at the first token equal to the entry marker; if none is found before the
                // end, no entries are read.
                OverloadExtension = DetachStore(this.activeOptions, count, PathSite.ClearVector(44837));
            }
            while (!OverloadExtension);

            if (OverloadExtension)
            {
                // Steps back so that the first QuotePartition call reads the marker token again;
                // this only matches when that token is three bytes long.
                medNotifyFunc -= 3;

                for (int i = 0; i < StackUpload; ++i)
                {
                    QuotePartition(ChatOutput, SourceOffset, ref medNotifyFunc);
                }
            }
        }

        /// <summary>
        /// Reads one entry: the marker token, an integer index, an integer length, one more token,
        /// a single separator byte, and then the length in raw bytes. It decrypts those bytes into
        /// outputInstance under the index. If any check fails it returns early, leaving the
        /// position wherever reading stopped.
        /// </summary>
        private void QuotePartition(Byte[] ChatOutput, int SourceOffset, ref int count)
        {
            int PluginType = 0;

            count = ConnectProcess(ChatOutput, count, SourceOffset, activeOptions, out PluginType);

            if (PluginType == 0 || count >= SourceOffset)
            {
                return;
            }

            // Without the leading marker the entry is not read, and later calls carry on from the
            // token just consumed.
            if (!DetachStore(activeOptions, PluginType, PathSite.ClearVector(44837)))
            {
                return;
            }

            int windowEnd = 0;

            count = OpenFunction(ChatOutput, count, SourceOffset, activeOptions, out windowEnd);

            if (windowEnd >= 0)
            {
                int medEnd = 0;

                count = OpenFunction(ChatOutput, count, SourceOffset, activeOptions, out medEnd);

                if (medEnd > 0)
                {
                    count = ConnectProcess(ChatOutput, count, SourceOffset, activeOptions, out PluginType);
                    // Skips the single byte that separates the token from the raw data.
                    count = count + 1;

                    // The data must fit inside both the valid count and the array; for example,
                    // with count at 100 and a limit of 110, a length of 11 is rejected and 10 is
                    // accepted.
                    if (count > SourceOffset || count > ChatOutput.Length || medEnd > System.Math.Min(SourceOffset, ChatOutput.Length) - count)
                    {
                        return;
                    }

                    // Seed 4330 with a drop of linePosition; with the default of 4, a 20-byte
                    // block is stored as 16 bytes.
                    Byte[] suffixFolder = UncheckToolbar(ChatOutput, count, medEnd, 4330, linePosition);

                    outputInstance[windowEnd] = suffixFolder;

                    count = count + medEnd;

                    // Skips the rest of the line so that the next entry's marker starts the next
                    // token.
                    while (count < SourceOffset && count < ChatOutput.Length && ChatOutput[count] != '\n' && ChatOutput[count] != '\r')
                    {
                        count = count + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Reads a count after this marker, moves to the first '/' byte, and then calls
        /// QuoteToolbox once per named entry, all sharing one running position.
        /// </summary>
        private void GenerateXmlFile(byte[] ChatOutput, int SourceOffset)
        {
            int medNotifyFunc = ConnectComponent(ChatOutput, 0, SourceOffset, PathSite.ClearVector(44887));

            if (medNotifyFunc == -1)
            {
                return;
            }

            // Skips a fixed twelve bytes past the match start before reading the count.
            medNotifyFunc += 12;

            int StackUpload = 0;

            medNotifyFunc = OpenFunction(ChatOutput, medNotifyFunc, SourceOffset, activeOptions, out StackUpload);

            // Each named entry begins with '/', so the scan stops on the first entry; the byte is
            // read before the bounds check.
            for (; ChatOutput[medNotifyFunc] != '/' && medNotifyFunc < SourceOffset; ++medNotifyFunc) ;

            for (int i = 0; i < StackUpload; ++i)
            {
                QuoteToolbox(ChatOutput, SourceOffset, ref medNotifyFunc);
            }
        }

        /// <summary>
        /// Reads one named entry: a name token starting with '/', an integer length, one more
        /// token, a single separator byte, and then the raw bytes. It decrypts those bytes into
        /// reasonDisposed under the name, and a repeated name overwrites the earlier entry.
        /// </summary>
        private void QuoteToolbox(byte[] ChatOutput, int SourceOffset, ref int count)
        {
            // If the position is not on '/', it returns without moving, so every remaining call in
            // GenerateXmlFile's loop also returns here.
            if (count >= ChatOutput.Length || ChatOutput[count] != '/')
            {
                return;
            }

            int PluginType = 0;

            count = ConnectProcess(ChatOutput, count, SourceOffset, activeOptions, out PluginType);

            string ActiveRow = System.Text.Encoding.UTF8.GetString(activeOptions, 0, PluginType);
            // Drops the leading '/' so that names are stored without it, matching the way SortLine
            // stores code names.
            ActiveRow = ActiveRow.Substring(1);

            int fileEnd = 0;

            count = OpenFunction(ChatOutput, count, SourceOffset, activeOptions, out fileEnd);

            count = ConnectProcess(ChatOutput, count, SourceOffset, activeOptions, out PluginType);
            // Skips the single separator byte before the raw data, in the same way as
            // QuotePartition.
            count = count + 1;

            // Rejects a negative length or a block that runs past the valid count or the array,
            // leaving the dictionary unchanged.
            if (fileEnd < 0 || count > SourceOffset || count > ChatOutput.Length || fileEnd > System.Math.Min(SourceOffset, ChatOutput.Length) - count)
            {
                return;
            }

            Byte[] suffixFolder = UncheckToolbar(ChatOutput, count, fileEnd, 4330, linePosition);
            
            reasonDisposed[ActiveRow] = suffixFolder;
            
            count = count + fileEnd;

            // Consumes the token after the data and then skips whitespace, so the next call starts
            // on the next entry's '/'.
            count = ConnectProcess(ChatOutput, count, SourceOffset, activeOptions, out PluginType);

            while (count < SourceOffset && count < ChatOutput.Length && (ChatOutput[count] == ' ' || ChatOutput[count] == '\r' || ChatOutput[count] == '\n'))
            {
                count = count + 1;
            }
        }
        #endregion
    }
}
