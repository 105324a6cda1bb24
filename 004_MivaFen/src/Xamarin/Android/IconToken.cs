/*
 * A character-code map whose entries can expand to several Unicode characters. Single-character
 * mappings go to the base map, and longer ones are kept in toUnicodeCodes, which is checked first
 * on lookup.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android {
    class IconToken : BookmarkStack {
        internal IconToken() {
            toUnicodeCodes = new Dictionary<int, char[]>();
            name = QueueTree.EditDockingPane(621669);
        }

        Dictionary<int, char[]> toUnicodeCodes;

        internal override void FreeDomain(int code, string unicode) {
            if(unicode.Length == 1) {
                base.FreeDomain(code, unicode);
            } else {
                // A later mapping for the same code replaces the earlier one.
                toUnicodeCodes[code] = unicode.ToCharArray();
            }
        }

        internal override char[] BatchBuildPane(int code) {
            if(toUnicodeCodes.ContainsKey(code)) {
                return toUnicodeCodes[code];
            }
            return base.BatchBuildPane(code);
        }
    }
}
