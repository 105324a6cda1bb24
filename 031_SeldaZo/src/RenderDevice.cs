/*
 * Turns compact byte programs into glyph outlines. SelectionSet.FreePath rebuilds the static
 * reasonPosition table, which maps strings produced by Network.RemoveMethod to integer indices
 * from 0 to 222. ViewEventArgs wraps a SelectionSet, which supplies it with per-code byte programs
 * through BuildIcon and a scale through InsertBitmap. For a code below 256, it replays the
 * program's opcodes onto a caller-supplied ExtensibleGraphicPath between ListTeltanex and
 * InsertServer. It then hands the path a matrix scaling by 1/InsertBitmap and returns a
 * GlyphDefinition holding what QuoteVector yields. Codes with no program give an empty
 * GlyphDefinition, and the path is not touched.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GlyphTypeface = System.Windows.Media.GlyphTypeface;
using Geometry = System.Windows.Media.Geometry;

namespace SeldaZo
{
    partial class SelectionSet : MethodManager
    {
        /// <summary>
        /// Replaces whatever reasonPosition held with a newly built table, so calling it again
        /// discards any entries added since the last call. Many indices are reached by two
        /// different keys, one from the 41xxx/42xxx argument range and one from the lower range,
        /// while some indices have a single key.
        /// </summary>
        private static void FreePath()
        {
            // Indexer initializers assign rather than Add, so a key that appears twice keeps its
            // last value instead of throwing. For example, if every Network.RemoveMethod(33004)
            // call returns the same string, that string is assigned for 95, 97, 109, 111, 112, 117
            // and finally 125, and ends up mapped to 125. Reordering these lines can therefore
            // change lookups.
            reasonPosition = new Dictionary<string, int>
           {
               [Network.RemoveMethod(31891)] = 0, [Network.RemoveMethod(41223)] = 1, [Network.RemoveMethod(31902)] = 1, [Network.RemoveMethod(41228)] = 2, [Network.RemoveMethod(31915)] = 2, [Network.RemoveMethod(41233)] = 3, [Network.RemoveMethod(31932)] = 3, [Network.RemoveMethod(41242)] = 4, [Network.RemoveMethod(31953)] = 4, [Network.RemoveMethod(41247)] = 5, [Network.RemoveMethod(31966)] = 5, [Network.RemoveMethod(41252)] = 6, [Network.RemoveMethod(31981)] = 6, [Network.RemoveMethod(41257)] = 7, [Network.RemoveMethod(32770)] = 7, [Network.RemoveMethod(41266)] = 8, [Network.RemoveMethod(32021)] = 8, [Network.RemoveMethod(41275)] = 9, [Network.RemoveMethod(32040)] = 9, [Network.RemoveMethod(41284)] = 10, [Network.RemoveMethod(32061)] = 10, [Network.RemoveMethod(41291)] = 11, [Network.RemoveMethod(32078)] = 11, [Network.RemoveMethod(41298)] = 12, [Network.RemoveMethod(32087)] = 12, [Network.RemoveMethod(41305)] = 13, [Network.RemoveMethod(32098)] = 13,
               [Network.RemoveMethod(41312)] = 14, [Network.RemoveMethod(32111)] = 14, [Network.RemoveMethod(41319)] = 15, [Network.RemoveMethod(32124)] = 15, [Network.RemoveMethod(41326)] = 16, [Network.RemoveMethod(32135)] = 16, [Network.RemoveMethod(41335)] = 17, [Network.RemoveMethod(32144)] = 17, [Network.RemoveMethod(41342)] = 18, [Network.RemoveMethod(32151)] = 18, [Network.RemoveMethod(41349)] = 19, [Network.RemoveMethod(32158)] = 19, [Network.RemoveMethod(41356)] = 20, [Network.RemoveMethod(32169)] = 20, [Network.RemoveMethod(41363)] = 21, [Network.RemoveMethod(32178)] = 21, [Network.RemoveMethod(41370)] = 22, [Network.RemoveMethod(32187)] = 22, [Network.RemoveMethod(41377)] = 23, [Network.RemoveMethod(32194)] = 23, [Network.RemoveMethod(41384)] = 24, [Network.RemoveMethod(32205)] = 24, [Network.RemoveMethod(41391)] = 25, [Network.RemoveMethod(32216)] = 25,
               [Network.RemoveMethod(41398)] = 26, [Network.RemoveMethod(32225)] = 26, [Network.RemoveMethod(41405)] = 27, [Network.RemoveMethod(32236)] = 27, [Network.RemoveMethod(41412)] = 28, [Network.RemoveMethod(32255)] = 28, [Network.RemoveMethod(41419)] = 29, [Network.RemoveMethod(32264)] = 29, [Network.RemoveMethod(41424)] = 30, [Network.RemoveMethod(32275)] = 30, [Network.RemoveMethod(41429)] = 31, [Network.RemoveMethod(32290)] = 31, [Network.RemoveMethod(41434)] = 32, [Network.RemoveMethod(32307)] = 32, [Network.RemoveMethod(41439)] = 33, [Network.RemoveMethod(32312)] = 33, [Network.RemoveMethod(41446)] = 34, [Network.RemoveMethod(32315)] = 34, [Network.RemoveMethod(41453)] = 35, [Network.RemoveMethod(32318)] = 35, [Network.RemoveMethod(41460)] = 36, [Network.RemoveMethod(32321)] = 36, [Network.RemoveMethod(41467)] = 37, [Network.RemoveMethod(32324)] = 37,
               [Network.RemoveMethod(41474)] = 38, [Network.RemoveMethod(32327)] = 38, [Network.RemoveMethod(41481)] = 39, [Network.RemoveMethod(32330)] = 39, [Network.RemoveMethod(41488)] = 40, [Network.RemoveMethod(166)] = 40, [Network.RemoveMethod(41495)] = 41, [Network.RemoveMethod(32333)] = 41, [Network.RemoveMethod(41502)] = 42, [Network.RemoveMethod(32336)] = 42, [Network.RemoveMethod(41509)] = 43, [Network.RemoveMethod(32339)] = 43, [Network.RemoveMethod(41516)] = 44, [Network.RemoveMethod(32342)] = 44, [Network.RemoveMethod(41523)] = 45, [Network.RemoveMethod(32345)] = 45, [Network.RemoveMethod(41530)] = 46, [Network.RemoveMethod(32348)] = 46, [Network.RemoveMethod(41537)] = 47, [Network.RemoveMethod(32351)] = 47, [Network.RemoveMethod(41544)] = 48, [Network.RemoveMethod(32354)] = 48, [Network.RemoveMethod(41551)] = 49, [Network.RemoveMethod(32357)] = 49,
               [Network.RemoveMethod(41558)] = 50, [Network.RemoveMethod(32360)] = 50, [Network.RemoveMethod(41565)] = 51, [Network.RemoveMethod(32363)] = 51, [Network.RemoveMethod(41572)] = 52, [Network.RemoveMethod(32366)] = 52, [Network.RemoveMethod(41579)] = 53, [Network.RemoveMethod(32369)] = 53, [Network.RemoveMethod(41586)] = 54, [Network.RemoveMethod(163)] = 54, [Network.RemoveMethod(41593)] = 55, [Network.RemoveMethod(32372)] = 55, [Network.RemoveMethod(41600)] = 56, [Network.RemoveMethod(32375)] = 56, [Network.RemoveMethod(41607)] = 57, [Network.RemoveMethod(32378)] = 57, [Network.RemoveMethod(41614)] = 58, [Network.RemoveMethod(32381)] = 58, [Network.RemoveMethod(41621)] = 59, [Network.RemoveMethod(32384)] = 59, [Network.RemoveMethod(41628)] = 60, [Network.RemoveMethod(32407)] = 60, [Network.RemoveMethod(41635)] = 61, [Network.RemoveMethod(32426)] = 61,
               [Network.RemoveMethod(41642)] = 62, [Network.RemoveMethod(32451)] = 62, [Network.RemoveMethod(41649)] = 63, [Network.RemoveMethod(32474)] = 63, [Network.RemoveMethod(41656)] = 64, [Network.RemoveMethod(33192)] = 64, [Network.RemoveMethod(41663)] = 65, [Network.RemoveMethod(32514)] = 65, [Network.RemoveMethod(41670)] = 66, [Network.RemoveMethod(32517)] = 66, [Network.RemoveMethod(41677)] = 67, [Network.RemoveMethod(32520)] = 67, [Network.RemoveMethod(41684)] = 68, [Network.RemoveMethod(30634)] = 68, [Network.RemoveMethod(41691)] = 69, [Network.RemoveMethod(32523)] = 69, [Network.RemoveMethod(41698)] = 70, [Network.RemoveMethod(32526)] = 70, [Network.RemoveMethod(41705)] = 71, [Network.RemoveMethod(31032)] = 71, [Network.RemoveMethod(41712)] = 72, [Network.RemoveMethod(32529)] = 72, [Network.RemoveMethod(41719)] = 73, [Network.RemoveMethod(32532)] = 73,
               [Network.RemoveMethod(41726)] = 74, [Network.RemoveMethod(32535)] = 74, [Network.RemoveMethod(41733)] = 75, [Network.RemoveMethod(32538)] = 75, [Network.RemoveMethod(41740)] = 76, [Network.RemoveMethod(32541)] = 76, [Network.RemoveMethod(41747)] = 77, [Network.RemoveMethod(32544)] = 77, [Network.RemoveMethod(41754)] = 78, [Network.RemoveMethod(32547)] = 78, [Network.RemoveMethod(41761)] = 79, [Network.RemoveMethod(32550)] = 79, [Network.RemoveMethod(41768)] = 80, [Network.RemoveMethod(32553)] = 80, [Network.RemoveMethod(41777)] = 81, [Network.RemoveMethod(32556)] = 81, [Network.RemoveMethod(41784)] = 82, [Network.RemoveMethod(32559)] = 82, [Network.RemoveMethod(41793)] = 83, [Network.RemoveMethod(32562)] = 83, [Network.RemoveMethod(41800)] = 84, [Network.RemoveMethod(32565)] = 84, [Network.RemoveMethod(41807)] = 85, [Network.RemoveMethod(32568)] = 85,
               [Network.RemoveMethod(41814)] = 86, [Network.RemoveMethod(32571)] = 86, [Network.RemoveMethod(41821)] = 87, [Network.RemoveMethod(32574)] = 87, [Network.RemoveMethod(41828)] = 88, [Network.RemoveMethod(32577)] = 88, [Network.RemoveMethod(41835)] = 89, [Network.RemoveMethod(32580)] = 89, [Network.RemoveMethod(41842)] = 90, [Network.RemoveMethod(32583)] = 90, [Network.RemoveMethod(41849)] = 91, [Network.RemoveMethod(32586)] = 91, [Network.RemoveMethod(41856)] = 92, [Network.RemoveMethod(32605)] = 92, [Network.RemoveMethod(41863)] = 93, [Network.RemoveMethod(32612)] = 93, [Network.RemoveMethod(41870)] = 94, [Network.RemoveMethod(32633)] = 94, [Network.RemoveMethod(33004)] = 95, [Network.RemoveMethod(41879)] = 96, [Network.RemoveMethod(38978)] = 96, [Network.RemoveMethod(41886)] = 97, [Network.RemoveMethod(33004)] = 97, [Network.RemoveMethod(41893)] = 98,
               [Network.RemoveMethod(33017)] = 98, [Network.RemoveMethod(41900)] = 99, [Network.RemoveMethod(32725)] = 99, [Network.RemoveMethod(41907)] = 100, [Network.RemoveMethod(33046)] = 100, [Network.RemoveMethod(41914)] = 101, [Network.RemoveMethod(33127)] = 101, [Network.RemoveMethod(41921)] = 102, [Network.RemoveMethod(32924)] = 102, [Network.RemoveMethod(41930)] = 103, [Network.RemoveMethod(32937)] = 103, [Network.RemoveMethod(41937)] = 104, [Network.RemoveMethod(33214)] = 104, [Network.RemoveMethod(41946)] = 105, [Network.RemoveMethod(33144)] = 105, [Network.RemoveMethod(41953)] = 106, [Network.RemoveMethod(34238)] = 106, [Network.RemoveMethod(41960)] = 107, [Network.RemoveMethod(32845)] = 107, [Network.RemoveMethod(41967)] = 108, [Network.RemoveMethod(33446)] = 108, [Network.RemoveMethod(41974)] = 109, [Network.RemoveMethod(33004)] = 109,
               [Network.RemoveMethod(34351)] = 110, [Network.RemoveMethod(33004)] = 111, [Network.RemoveMethod(33004)] = 112, [Network.RemoveMethod(32495)] = 113, [Network.RemoveMethod(32000)] = 114, [Network.RemoveMethod(32793)] = 115, [Network.RemoveMethod(33071)] = 116, [Network.RemoveMethod(33004)] = 117, [Network.RemoveMethod(32911)] = 118, [Network.RemoveMethod(33379)] = 119, [Network.RemoveMethod(33235)] = 120, [Network.RemoveMethod(33599)] = 121, [Network.RemoveMethod(34703)] = 122, [Network.RemoveMethod(32872)] = 123, [Network.RemoveMethod(33524)] = 124, [Network.RemoveMethod(33004)] = 125, [Network.RemoveMethod(34816)] = 126, [Network.RemoveMethod(34332)] = 127, [Network.RemoveMethod(41981)] = 129, [Network.RemoveMethod(32654)] = 129, [Network.RemoveMethod(41990)] = 130, [Network.RemoveMethod(32675)] = 130, [Network.RemoveMethod(41999)] = 131,
               [Network.RemoveMethod(32684)] = 131, [Network.RemoveMethod(42008)] = 132, [Network.RemoveMethod(32753)] = 132, [Network.RemoveMethod(42017)] = 133, [Network.RemoveMethod(32718)] = 133, [Network.RemoveMethod(42026)] = 134, [Network.RemoveMethod(33704)] = 134, [Network.RemoveMethod(42035)] = 135, [Network.RemoveMethod(32738)] = 135, [Network.RemoveMethod(42044)] = 136, [Network.RemoveMethod(33289)] = 136, [Network.RemoveMethod(42053)] = 137, [Network.RemoveMethod(33880)] = 137, [Network.RemoveMethod(42062)] = 138, [Network.RemoveMethod(33397)] = 138, [Network.RemoveMethod(42071)] = 139, [Network.RemoveMethod(32818)] = 139, [Network.RemoveMethod(42080)] = 140, [Network.RemoveMethod(33573)] = 140, [Network.RemoveMethod(42089)] = 141, [Network.RemoveMethod(32098)] = 141, [Network.RemoveMethod(42098)] = 142, [Network.RemoveMethod(33797)] = 142,
               [Network.RemoveMethod(42107)] = 143, [Network.RemoveMethod(33246)] = 143, [Network.RemoveMethod(42116)] = 144, [Network.RemoveMethod(33723)] = 144, [Network.RemoveMethod(42125)] = 145, [Network.RemoveMethod(33640)] = 145, [Network.RemoveMethod(42134)] = 146, [Network.RemoveMethod(33774)] = 146, [Network.RemoveMethod(42143)] = 147, [Network.RemoveMethod(33853)] = 147, [Network.RemoveMethod(42152)] = 148, [Network.RemoveMethod(33203)] = 148, [Network.RemoveMethod(42161)] = 149, [Network.RemoveMethod(33594)] = 149, [Network.RemoveMethod(42170)] = 150, [Network.RemoveMethod(32985)] = 150, [Network.RemoveMethod(42179)] = 151, [Network.RemoveMethod(32956)] = 151, [Network.RemoveMethod(42188)] = 152, [Network.RemoveMethod(33315)] = 152, [Network.RemoveMethod(42197)] = 153, [Network.RemoveMethod(33550)] = 153, [Network.RemoveMethod(42206)] = 154, [Network.RemoveMethod(33451)] = 154,
               [Network.RemoveMethod(42215)] = 155, [Network.RemoveMethod(33098)] = 155, [Network.RemoveMethod(42224)] = 156, [Network.RemoveMethod(33670)] = 156, [Network.RemoveMethod(42233)] = 157, [Network.RemoveMethod(33625)] = 157, [Network.RemoveMethod(42242)] = 158, [Network.RemoveMethod(33747)] = 158, [Network.RemoveMethod(42251)] = 159, [Network.RemoveMethod(33167)] = 159, [Network.RemoveMethod(42260)] = 160, [Network.RemoveMethod(33954)] = 160, [Network.RemoveMethod(42278)] = 161, [Network.RemoveMethod(33912)] = 161, [Network.RemoveMethod(42287)] = 162, [Network.RemoveMethod(33978)] = 162, [Network.RemoveMethod(42296)] = 163, [Network.RemoveMethod(33935)] = 163, [Network.RemoveMethod(42305)] = 164, [Network.RemoveMethod(33967)] = 164, [Network.RemoveMethod(42314)] = 165, [Network.RemoveMethod(33392)] = 165, [Network.RemoveMethod(42323)] = 166,
               [Network.RemoveMethod(33991)] = 166, [Network.RemoveMethod(42332)] = 167, [Network.RemoveMethod(34063)] = 167, [Network.RemoveMethod(42341)] = 168, [Network.RemoveMethod(34008)] = 168, [Network.RemoveMethod(42350)] = 169, [Network.RemoveMethod(34021)] = 169, [Network.RemoveMethod(42359)] = 170, [Network.RemoveMethod(34044)] = 170, [Network.RemoveMethod(42368)] = 171, [Network.RemoveMethod(34131)] = 171, [Network.RemoveMethod(42377)] = 172, [Network.RemoveMethod(34076)] = 172, [Network.RemoveMethod(42386)] = 173, [Network.RemoveMethod(34089)] = 173, [Network.RemoveMethod(42395)] = 174, [Network.RemoveMethod(34112)] = 174, [Network.RemoveMethod(42404)] = 175, [Network.RemoveMethod(33618)] = 175, [Network.RemoveMethod(42413)] = 176, [Network.RemoveMethod(34144)] = 176,
               [Network.RemoveMethod(42422)] = 177, [Network.RemoveMethod(34212)] = 177, [Network.RemoveMethod(42431)] = 178, [Network.RemoveMethod(34157)] = 178, [Network.RemoveMethod(42440)] = 179, [Network.RemoveMethod(34170)] = 179, [Network.RemoveMethod(42449)] = 180, [Network.RemoveMethod(34225)] = 180, [Network.RemoveMethod(42458)] = 181, [Network.RemoveMethod(34193)] = 181, [Network.RemoveMethod(42467)] = 182, [Network.RemoveMethod(33836)] = 182, [Network.RemoveMethod(42476)] = 183, [Network.RemoveMethod(33433)] = 183, [Network.RemoveMethod(42485)] = 184, [Network.RemoveMethod(34306)] = 184, [Network.RemoveMethod(42494)] = 185, [Network.RemoveMethod(34251)] = 185, [Network.RemoveMethod(42503)] = 186, [Network.RemoveMethod(34264)] = 186, [Network.RemoveMethod(42512)] = 187, [Network.RemoveMethod(34287)] = 187,
               [Network.RemoveMethod(42521)] = 188, [Network.RemoveMethod(34319)] = 188, [Network.RemoveMethod(42530)] = 189, [Network.RemoveMethod(33659)] = 189, [Network.RemoveMethod(42539)] = 190, [Network.RemoveMethod(33529)] = 190, [Network.RemoveMethod(42548)] = 191, [Network.RemoveMethod(34419)] = 191, [Network.RemoveMethod(42557)] = 192, [Network.RemoveMethod(34364)] = 192, [Network.RemoveMethod(42566)] = 193, [Network.RemoveMethod(34377)] = 193, [Network.RemoveMethod(42575)] = 194, [Network.RemoveMethod(34443)] = 194, [Network.RemoveMethod(42584)] = 195, [Network.RemoveMethod(34400)] = 195, [Network.RemoveMethod(42593)] = 196, [Network.RemoveMethod(34432)] = 196, [Network.RemoveMethod(42602)] = 197, [Network.RemoveMethod(33476)] = 197, [Network.RemoveMethod(42611)] = 198, [Network.RemoveMethod(34456)] = 198,
               [Network.RemoveMethod(42620)] = 199, [Network.RemoveMethod(34528)] = 199, [Network.RemoveMethod(42629)] = 200, [Network.RemoveMethod(34473)] = 200, [Network.RemoveMethod(42638)] = 201, [Network.RemoveMethod(34486)] = 201, [Network.RemoveMethod(42647)] = 202, [Network.RemoveMethod(34509)] = 202, [Network.RemoveMethod(42656)] = 203, [Network.RemoveMethod(34596)] = 203, [Network.RemoveMethod(42665)] = 204, [Network.RemoveMethod(34541)] = 204, [Network.RemoveMethod(42674)] = 205, [Network.RemoveMethod(34554)] = 205, [Network.RemoveMethod(42683)] = 206, [Network.RemoveMethod(34577)] = 206, [Network.RemoveMethod(33829)] = 207, [Network.RemoveMethod(42692)] = 208, [Network.RemoveMethod(34609)] = 208, [Network.RemoveMethod(42701)] = 209, [Network.RemoveMethod(34677)] = 209, [Network.RemoveMethod(42710)] = 210,
               [Network.RemoveMethod(34622)] = 210, [Network.RemoveMethod(42719)] = 211, [Network.RemoveMethod(34635)] = 211, [Network.RemoveMethod(42728)] = 212, [Network.RemoveMethod(34690)] = 212, [Network.RemoveMethod(42737)] = 213, [Network.RemoveMethod(34658)] = 213, [Network.RemoveMethod(42746)] = 214, [Network.RemoveMethod(33691)] = 214, [Network.RemoveMethod(42755)] = 215, [Network.RemoveMethod(33511)] = 215, [Network.RemoveMethod(42764)] = 216, [Network.RemoveMethod(34771)] = 216, [Network.RemoveMethod(42773)] = 217, [Network.RemoveMethod(34716)] = 217, [Network.RemoveMethod(42782)] = 218, [Network.RemoveMethod(34729)] = 218, [Network.RemoveMethod(42791)] = 219, [Network.RemoveMethod(34752)] = 219, [Network.RemoveMethod(42800)] = 220, [Network.RemoveMethod(34784)] = 220, [Network.RemoveMethod(42809)] = 221,
               [Network.RemoveMethod(33736)] = 221, [Network.RemoveMethod(34797)] = 222
           };
        }
    }

    /// <summary>
    /// Stateless apart from the wrapped SelectionSet: each RemoveMethod call works only on the path
    /// it is given, so one instance can serve many glyphs as long as each call gets a path it may
    /// fill.
    /// </summary>
    class ViewEventArgs
    {


        /// <summary>
        /// Source of both the byte program for a code (BuildIcon) and the divisor used to scale the
        /// finished outline (InsertBitmap).
        /// </summary>
        private readonly SelectionSet activeColor;

        /// <summary>
        /// Stores the set as given; no null check is made here, so a null set only fails later,
        /// when RemoveMethod first reaches BuildIcon.
        /// </summary>
        internal ViewEventArgs(SelectionSet activeColor)
        {
            this.activeColor = activeColor;
        }

        /// <summary>
        /// The int parameter is the glyph code and firstCancel is the path the outline is built
        /// into. The result is either an empty GlyphDefinition or one whose RemoveMethod list has
        /// exactly one entry added from the path.
        /// </summary>
        internal GlyphDefinition RemoveMethod(int activeColor, ExtensibleGraphicPath firstCancel)
        {
            // Created up front so every early exit returns the same shape of object: a definition
            // with nothing added to its list, never null.
            GlyphDefinition result = new GlyphDefinition();

            // Only codes of 256 or more are rejected here; any lower value, including a negative
            // one, is passed on to BuildIcon.
            if (activeColor >= 256)
            {
                return result;
            }

            // The program is a flat byte stream of opcodes and big-endian operands, decoded by
            // QuoteTeltanex.
            byte[] glyphs = this.activeColor.BuildIcon(activeColor);

            // A missing program is treated like an out-of-range code: an empty definition, with no
            // path calls made.
            if (glyphs == null)
            {
                return result;
            }

            // An empty program also returns before ListTeltanex, so the path is never opened for a
            // code with no data.
            if (glyphs.Length == 0)
            {
                return result;
            }

            // The path calls run in this order: ListTeltanex, then all commands, then InsertServer.
            // Every command is issued between those two calls.
            firstCancel.ListTeltanex();
            // Stops at the first unknown opcode or truncated operand, but InsertServer is still
            // called next, so a partly decoded program yields a closed outline made of the
            // commands read so far.
            QuoteTeltanex(glyphs, firstCancel);
            firstCancel.InsertServer();

            // Scales both axes by 1/InsertBitmap with no shear and no offset. For example, with
            // InsertBitmap 1000, a decoded coordinate of 500 ends up as 0.5. The 1.0 literal keeps
            // the division in floating point even if InsertBitmap is an integer.
            global::MivaFen.Graphics.PdfMatrix matrix = new global::MivaFen.Graphics.PdfMatrix(1.0 / this.activeColor.InsertBitmap, 0, 0, 1.0 / this.activeColor.InsertBitmap, 0, 0);
            // Given after InsertServer and before QuoteVector, so the matrix is in place by the
            // time the finished path is collected.
            firstCancel.RemoveVector(matrix);

            // QuoteVector is read only once the outline and matrix are complete; adding it earlier
            // would capture an unfinished path.
            result.RemoveMethod.Add(firstCancel.QuoteVector());

            return result;
        }

        /// <summary>
        /// Walks the byte array from the start, issuing one path call per record. Four opcodes are
        /// known: 0x6d and 0x6c each take two coordinates, 0x63 takes six, and 0x68 takes none. Any
        /// other byte ends the walk.
        /// </summary>
        void QuoteTeltanex(byte[] activeColor, ExtensibleGraphicPath firstCancel)
        {
            // Read position in the program, which always points at an opcode byte at the top of
            // the loop.
            int j = 0;

            // Each case advances j by exactly its record length (1, 5 or 13 bytes), so a
            // well-formed program ends with j equal to Length and the loop exits normally.
            while (j < activeColor.Length)
            {
                // The opcode is the first byte of every record; its operands follow right after it
                // as big-endian 16-bit pairs.
                switch (activeColor[j])
                {
                    // Two-coordinate record handed to DisableVector: 1 opcode byte plus 4 operand
                    // bytes.
                    case 0x6d:

                        // Needs bytes j through j+4. For example, with Length 7 and j 3, 3+5 = 8 >
                        // 7, so the incomplete record is dropped and decoding stops instead of
                        // reading past the end.
                        if (j + 5 > activeColor.Length)
                        {
                            return;
                        }

                        // High byte times 256 plus low byte, then the cast to short makes it
                        // signed. For example, bytes 0x01,0x2C give 300, while 0xFF,0x38 give
                        // 65336, which the cast turns into -200.
                        double szall1X = (short)((activeColor[(j + 1)] * 256) + activeColor[(j + 2)]);
                        double szall1Y = (short)((activeColor[(j + 3)] * 256) + activeColor[(j + 4)]);

                        // Coordinates are passed in unscaled program units; the 1/InsertBitmap
                        // scaling is applied through the matrix later, in RemoveMethod.
                        firstCancel.DisableVector(szall1X, szall1Y);
                        // Moves past the opcode and both 2-byte operands to the next opcode.
                        j += 5;
                        break;
                    // Same layout and bounds rule as 0x6d, but the point goes to ToggleDrive
                    // instead.
                    case 0x6c:

                        // Same 5-byte requirement as the record above; a short tail ends decoding
                        // silently.
                        if (j + 5 > activeColor.Length)
                        {
                            return;
                        }

                        double szall2X = (short)((activeColor[(j + 1)] * 256) + activeColor[(j + 2)]);
                        double szall2Y = (short)((activeColor[(j + 3)] * 256) + activeColor[(j + 4)]);

                        // Receives the same signed, unscaled values as DisableVector does.
                        firstCancel.ToggleDrive(szall2X, szall2Y);
                        j += 5;
                        break;
                    // Three points, six signed 16-bit values, 13 bytes in all including the
                    // opcode.
                    case 0x63:

                        // Requires bytes j through j+12. For example, with Length 20 and j 8, 8+13
                        // = 21 > 20, so decoding stops and none of the six values are read.
                        if (j + 13 > activeColor.Length)
                        {
                            return;
                        }

                        // Operand pairs sit at offsets 1–2, 3–4, 5–6, 7–8, 9–10 and 11–12 from the
                        // opcode, read in X,Y order for each point.
                        double szall3X = (short)((activeColor[(j + 1)] * 256) + activeColor[(j + 2)]);
                        double szall3Y = (short)((activeColor[(j + 3)] * 256) + activeColor[(j + 4)]);
                        double szall4X = (short)((activeColor[(j + 5)] * 256) + activeColor[(j + 6)]);
                        double szall4Y = (short)((activeColor[(j + 7)] * 256) + activeColor[(j + 8)]);
                        double szall5X = (short)((activeColor[(j + 9)] * 256) + activeColor[(j + 10)]);
                        double szall5Y = (short)((activeColor[(j + 11)] * 256) + activeColor[(j + 12)]);

                        // The six values are passed in the order they appear in the stream, as
                        // three X,Y points.
                        firstCancel.BatchBuildFunction(szall3X, szall3Y, szall4X, szall4Y, szall5X, szall5Y);
                        // Skips the opcode and all twelve operand bytes.
                        j += 13;
                        break;
                    // A single-byte record with no operands.
                    case 0x68:

                        // No bounds check is needed, because the loop condition already guarantees
                        // the opcode byte exists and nothing else is read.
                        firstCancel.DetachVector();
                        j++;
                        break;
                    // Any other byte, including padding or a zero byte, ends decoding without
                    // error; commands already issued stay on the path.
                    default:

                        return;
                }
            }
        }
    }
}
