/*
 * Decodes byte strings that mix one- and two-byte character codes. A byte below 0x80 stands for
 * itself. A lead byte in 0x81–0x84, 0x87–0x9F or 0xE0–0xEA joins the next byte into a 16-bit code
 * that is looked up in the static filterAvailable table. A byte in 0xA1–0xDF indexes
 * parentAddress. ConnectDeployment returns one glyph per decoded code, keeping the raw code, while
 * InsertWindow returns only the text; both skip codes they cannot map.
 */
using System.Text;
using MivaFen.Content;

using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS {
    partial class ServerEventArgs : AddinSettings {
        /// <summary>
        /// Indexed by the byte minus 0xA1, so it needs at least 63 entries to cover 0xA1 to 0xDF.
        /// </summary>
        private int [] parentAddress;

        /// <summary>
        /// Shared by every instance; maps a two-byte code (lead * 256 + trail) to a UTF-16 value.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, int> filterAvailable;

        internal override System.Collections.Generic.List<PdfTextGlyph> ConnectDeployment(byte[] data) {
            System.Collections.Generic.List<PdfTextGlyph> glyphs = new System.Collections.Generic.List<PdfTextGlyph>();
            {
                PdfTextGlyph glyph;
                int i = 0;
                for(; i < data.Length; i ++) {
                    glyph = null;
                    // A single-byte glyph keeps the byte as both its code and its character.
                    if (data[i] < 0x80) {
                        glyph = new PdfTextGlyph();
                        glyph.BuildPage = data[i];
                        glyph.Text = ((char)data[i]).ToString();
                    } else {
                        // Example: lead 0x88 with trail 0x9F gives code 0x889F = 34975, looked up
                        // in filterAvailable. A lead byte as the last byte produces no glyph.
                        if (i + 1 < data.Length && (data[i] >= 0x81 && data[i] <= 0x84 || data[i] >= 0x87 && data[i] <= 0x9f || data[i] >= 0xe0 && data[i] <= 0xea)) {
                            glyph = new PdfTextGlyph();
                            glyph.BuildPage = data[i] * 256 + data[i + 1];
                            // Two-byte glyphs set ReplaceFile to 2; single-byte glyphs leave it at
                            // its default.
                            glyph.ReplaceFile = 2;

                            int code;
                            if (filterAvailable.TryGetValue(glyph.BuildPage, out code)) {
                                glyph.Text = ((char)code).ToString();
                            } else {
                                // An unknown two-byte code drops the glyph, but both bytes are
                                // still consumed.
                                glyph = null;
                            }
                            i ++;
                        } else if (data[i] >= 0xa1 && data[i] <= 0xdf) {
                            glyph = new PdfTextGlyph();
                            glyph.BuildPage = data[i];
                            // Example: byte 0xA1 reads parentAddress[0].
                            glyph.Text = ((char)parentAddress[data[i] - 0xa1]).ToString();
                        }
                    }

                    // Bytes 0x80, 0x85, 0x86, 0xA0 and 0xEB–0xFF leave glyph null and are dropped
                    // without output.
                    if (glyph != null) {
                        glyphs.Add(glyph);
                    }
                }
            }
            return glyphs;
        }

        /// <summary>
        /// Uses the same rules as ConnectDeployment but produces only text; for example, bytes 41
        /// A1 give "A" followed by parentAddress[0].
        /// </summary>
        internal override string InsertWindow(byte[] data) {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < data.Length; i ++) {
                if (data[i] < 0x80) {
                    builder.Append((char)data[i]);
                } else {
                    if (i + 1 < data.Length && (data[i] >= 0x81 && data[i] <= 0x84 || data[i] >= 0x87 && data[i] <= 0x9f || data[i] >= 0xe0 && data[i] <= 0xea)) {
                        int code;
                        if (filterAvailable.TryGetValue(data[i] * 256 + data[i + 1], out code)) {
                            builder.Append((char)code);
                        }
                        // Skips the trail byte even when the pair has no mapping.
                        i ++;
                    } else if (data[i] >= 0xa1 && data[i] <= 0xdf) {
                        builder.Append((char)parentAddress[data[i] - 0xa1]);
                    }
                }
            }
            return builder.ToString();
        }
    }
}
