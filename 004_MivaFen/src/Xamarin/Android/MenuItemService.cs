/*
 * Turns a byte run into text with a mixed single- and double-byte scheme. Bytes below 128 stand
 * for themselves, and bytes 161 to 223 are looked up in the per-instance messageHandle array. A
 * byte in 129–132, 135–159 or 224–234 starts a pair whose combined code is looked up in the shared
 * rootCancel table. Any other byte is skipped. CleanMethod returns one glyph per decoded character
 * with its code, and ViewLine applies the same rules to build a plain string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
namespace MivaFen.Xamarin.Android
{ 
    /// <summary>
    /// Represent a pdf text running related information
    /// </summary>
    internal partial class MenuItemService : ProjectManager
    {
        /// <summary>
        /// Indexed by byte value minus 161, so byte 177 reads entry 16.
        /// </summary>
        private int[] messageHandle;
        /// <summary>
        /// Keyed by lead byte times 256 plus trail byte. A pair with no entry makes the indexer
        /// throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<int, int> rootCancel;


        /// <summary>
        /// Convert the provided running value to a list of text glyph.
        /// </summary>
        /// <param name="versionCache"> Text running value to convert.</param>
        /// <returns>Converted text glyph list.</returns>
        internal override List<MivaFen.Content.PdfTextGlyph> CleanMethod(byte[] versionCache)
        {
            List<MivaFen.Content.PdfTextGlyph> a = new List<MivaFen.Content.PdfTextGlyph>();
            {
                MivaFen.Content.PdfTextGlyph b;
                int c = 0;
                for (; c < versionCache.Length; c++)
                {
                    b = null;
                    if (versionCache[c] < 128)
                    {
                        b = new MivaFen.Content.PdfTextGlyph();
                        b.PrintDockingPane = versionCache[c];
                        b.Text = ((char)versionCache[c]).ToString();
                    }
                    else if ((versionCache[c] >= 129 && versionCache[c] <= 132) ||
                             (versionCache[c] >= 135 && versionCache[c] <= 159) ||
                             (versionCache[c] >= 224 && versionCache[c] <= 234))
                    {
                        b = new MivaFen.Content.PdfTextGlyph();
                        // Combines the pair into one code; for example, lead 136 and trail 159
                        // give 34975. The glyph is marked as two bytes wide, and the extra
                        // increment skips the trail byte.
                        b.PrintDockingPane = versionCache[c] * 256 + versionCache[c + 1];
                        b.FindCommand = 2;
                        b.Text = ((char)rootCancel[b.PrintDockingPane]).ToString();
                        ++c;
                    }
                    else if ((versionCache[c] >= 161) && (versionCache[c] <= 223))
                    {
                        b = new MivaFen.Content.PdfTextGlyph();
                        b.PrintDockingPane = versionCache[c];
                        b.Text = ((char)messageHandle[versionCache[c] - 161]).ToString();
                    }

                    // Bytes 128, 133, 134, 160 and 235–255 leave b null and produce no glyph.
                    if (b != null)
                    {
                        a.Add(b);
                    }
                }
            }
            return a;
        }

        /// <summary>
        /// Get a string representation of the provided text running value.
        /// </summary>
        /// <param name="versionCache">Text running value to print.</param>
        /// <returns>Text content.</returns>
        internal override string ViewLine(byte[] versionCache)
        {
            System.Text.StringBuilder a = new System.Text.StringBuilder();
            for (int b = 0; b < versionCache.Length; b++)
            {
                if (versionCache[b] < 128)
                {
                    a.Append((char)versionCache[b]);
                }
                else if ((versionCache[b] >= 129 && versionCache[b] <= 132) ||
                         (versionCache[b] >= 135 && versionCache[b] <= 159) ||
                         (versionCache[b] >= 224 && versionCache[b] <= 234))
                {
                    // Unlike CleanMethod, no codes are kept, so one-byte and two-byte characters
                    // look alike in the result.
                    a.Append((char)rootCancel[versionCache[b] * 256 + versionCache[b + 1]]);
                    ++b;
                }
                else if ((versionCache[b] >= 161) && (versionCache[b] <= 223))
                {
                    a.Append((char)messageHandle[versionCache[b] - 161]);
                }
            }

            return a.ToString();
        }
    }
}
