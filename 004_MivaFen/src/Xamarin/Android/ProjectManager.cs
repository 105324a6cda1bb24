/*
 * Maps integer character codes to text and decodes byte arrays through that map. Callers fill the
 * map with ReduceIcon, and SplitXmlFile looks a code up. CleanMethod and ViewLine both walk a byte
 * array in which a byte below 128 is a whole code and any other byte starts a two-byte big-endian
 * code. Each code is then turned into text through SplitXmlFile. The reverse-lookup and
 * byte-encoding overrides return -1, null or 0 whatever their input.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Xamarin.Android
{
    internal class ProjectManager: StoreScope
    {
        private Dictionary<int, string> nodeCache;
        
        internal ProjectManager() {
            this.nodeCache = new Dictionary<int, string>();
        }
        
        internal override void ReduceIcon(int versionApplyKeys, string dispose) {
            // This is an indexer assignment, so storing a code a second time replaces its earlier
            // string.
            this.nodeCache[versionApplyKeys] = dispose;
        }
        
        internal override int CloneDomain(char versionApplyKeys) {
            return -1;
        }
        
        internal override char[] SplitXmlFile(int versionApplyKeys) {
            string line = "";
            bool aboutPattern = this.nodeCache.TryGetValue(versionApplyKeys, out line);
            // An unmapped code yields an empty array rather than null, so callers can always build
            // a string from the result.
            if (!aboutPattern) {
                return "".ToCharArray();
            }
            return line.ToCharArray();
        }
        
        internal override byte[] UncheckPane(string versionApplyKeys) {
            return null;
        }
        
        internal override int UncheckPane(string versionApplyKeys, byte[] dispose, int invoke) {
            return 0;
        }
        
        internal override string SortResource(byte[] versionApplyKeys, int dispose, int invoke) {
            return null;
        }
        
        internal virtual List<PdfTextGlyph> CleanMethod(byte[] versionApplyKeys) {
            List<PdfTextGlyph> attribute = new List<PdfTextGlyph>();
            for (int removeFileParse = 0; (removeFileParse < versionApplyKeys.Length); removeFileParse = (removeFileParse + 1)) {
                PdfTextGlyph list = new PdfTextGlyph();
                // Example: the bytes {0x41, 0x81, 0x02} give code 65 from the first byte. The next
                // byte, 0x81 = 129, starts a pair that gives 129 * 256 + 2 = 33026.
                if ((versionApplyKeys[removeFileParse] < 128)) {
                    list.PrintDockingPane = versionApplyKeys[removeFileParse];
                    list.Text = new string(this.SplitXmlFile(versionApplyKeys[removeFileParse]));
                }
                else {
                    list.PrintDockingPane = ((versionApplyKeys[removeFileParse] * 256) 
                                + versionApplyKeys[(removeFileParse + 1)]);
                    // FindCommand is set to 2 only for two-byte codes; one-byte glyphs keep the
                    // value a new PdfTextGlyph starts with.
                    list.FindCommand = 2;
                    list.Text = new string(this.SplitXmlFile(list.PrintDockingPane));
                    // This skips the pair's second byte, which the loop increment would otherwise
                    // read again as a code of its own.
                    removeFileParse = (removeFileParse + 1);
                }
                attribute.Add(list);
            }
            return attribute;
        }
        
        internal virtual string ViewLine(byte[] versionApplyKeys) {
            System.Text.StringBuilder on = new System.Text.StringBuilder();
            for (int compatiblePath = 0; (compatiblePath < versionApplyKeys.Length); compatiblePath = (compatiblePath + 1)) {
                if ((versionApplyKeys[compatiblePath] < 128)) {
                    // The byte rule is the same as in CleanMethod, but each code's text is
                    // appended to one string instead of being kept per glyph.
                    StringBuilder input = on.Append(this.SplitXmlFile(versionApplyKeys[compatiblePath]));
                }
                else {
                    on.Append(this.SplitXmlFile(((versionApplyKeys[compatiblePath] * 256) 
                                        + versionApplyKeys[(compatiblePath + 1)])));
                    compatiblePath = (compatiblePath + 1);
                }
            }
            return on.ToString();
        }
    }
}
