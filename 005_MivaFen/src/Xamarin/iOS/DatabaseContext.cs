/*
 * Decodes bytes into text one code at a time: bytes below 128 stand for themselves, bytes 129–132,
 * 135–159 and 224–234 open a two-byte code looked up in nextPropStore, and bytes 161–223 are
 * looked up in wrapper. BatchBuildReference keeps one PdfTextGlyph per code along with its numeric
 * value, while EditVector applies the same rules but only joins the characters.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Xamarin.iOS
{
    ///<exclude/>
    ///
    internal partial class DatabaseContext : MenuOptions {
        /// <summary>
        /// Indexed by byte minus 161, so byte 161 reads slot 0 and byte 223 reads slot 62.
        /// </summary>
        private int[] wrapper;
        private static Dictionary<int, int> nextPropStore;
        internal override List<PdfTextGlyph> BatchBuildReference(byte[] sessionCount) {
            List<PdfTextGlyph> a = new List<PdfTextGlyph>();
            {
                PdfTextGlyph b;
                int c = 0;
                for (; c < sessionCount.Length; c++) {
                    b = null;
                    if (sessionCount[c] < 128) {
                        b = new PdfTextGlyph();
                        b.BatchBuildAction = sessionCount[c];
                        b.Text = ((char)sessionCount[c]).ToString();
                    } else if ((sessionCount[c] >= 129 && sessionCount[c] <= 132) || (sessionCount[c] >= 135 && sessionCount[c] <= 159) || (sessionCount[c] >= 224 && sessionCount[c] <= 234)) {
                        b = new PdfTextGlyph();
                        // Example: bytes 129 then 64 give 129 * 256 + 64 = 33088; a lead byte
                        // needs a byte after it, and the pair must be a key in nextPropStore.
                        b.BatchBuildAction = sessionCount[c] * 256 + sessionCount[c + 1];
                        b.FindClient = 2;
                        b.Text = ((char)nextPropStore[b.BatchBuildAction]).ToString();
                        // Skips the trail byte so it is not read again as a code of its own.
                        c++;
                    } else if (sessionCount[c] >= 161 && sessionCount[c] <= 223) {
                        b = new PdfTextGlyph();
                        b.BatchBuildAction = sessionCount[c];
                        b.Text = ((char)wrapper[(sessionCount[c] - 161)]).ToString();
                    }
                    // Bytes 128, 133, 134, 160 and 235–255 match no branch and yield no glyph.
                    if (b != null) {
                        a.Add(b);
                    }
                }
            }
            return a;
        }
        internal override string EditVector(byte[] sessionCount) {
            System.Text.StringBuilder a = new System.Text.StringBuilder();
            for (int b = 0; b < sessionCount.Length; b++) {
                if (sessionCount[b] < 128) {
                    a.Append((char)sessionCount[b]);
                } else if ((sessionCount[b] >= 129 && sessionCount[b] <= 132) || (sessionCount[b] >= 135 && sessionCount[b] <= 159) || (sessionCount[b] >= 224 && sessionCount[b] <= 234)) {
                    a.Append((char)nextPropStore[sessionCount[b] * 256 + sessionCount[b + 1]]);
                    b++;
                } else if (sessionCount[b] >= 161 && sessionCount[b] <= 223) {
                    a.Append((char)wrapper[sessionCount[b] - 161]);
                }
            }
            return a.ToString();
        }
    }


}
