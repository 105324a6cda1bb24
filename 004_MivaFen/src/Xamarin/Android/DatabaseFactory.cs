/*
 * Decodes a byte string into a list of text glyphs, each carrying its character code and the
 * Unicode text for that code, using a TemplateScope built once in the constructor. A single
 * instance is created on first access through EnableSymbol and then reused.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Xamarin.Android {
    class DatabaseFactory : AssistantTree {
        internal DatabaseFactory() {
            inputEncoding = TemplateScope.HideTextFile(QueueTree.EditDockingPane(618623));
        }

        static DatabaseFactory macRomanEncoding;
        TemplateScope inputEncoding;

        internal static DatabaseFactory EnableSymbol {
            get {
                // The instance is built on first access and every later call returns that same
                // object.
                if(macRomanEncoding == null) {
                    macRomanEncoding = new DatabaseFactory();
                }
                return macRomanEncoding;
            }
        }

        internal override List<PdfTextGlyph> InsertStub(byte[] bytes) {
            List<PdfTextGlyph> results = new List<PdfTextGlyph>();
            for(int i = 0; i < bytes.Length; ++i) {
                int byteCount;
                // byteCount reports how many bytes the code took, so codes wider than one byte can
                // be decoded.
                int charCode = inputEncoding.BatchBuildPane(bytes, i, out byteCount);
                int unicodeCode = inputEncoding.RemoveDrive(charCode);
                PdfTextGlyph glyph = new PdfTextGlyph();
                glyph.ViewServer = charCode;
                // A code with no Unicode mapping (-1) still produces a glyph, but with empty text,
                // so the glyph count still matches the decoded codes.
                glyph.Text = unicodeCode != -1 ? ((char)unicodeCode).ToString() : "";
                results.Add(glyph);
                // Skips the remaining bytes of a multi-byte code: with byteCount 2 at i = 0, i
                // becomes 1 and the loop's ++i moves on to 2.
                i += byteCount - 1;
            }
            return results;
        }
    }
}
