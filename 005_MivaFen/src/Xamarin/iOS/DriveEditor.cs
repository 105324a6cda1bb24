/*
 * Extends DialogLoader so that a code can map to a multi-character string: single characters are
 * spliced into the base character string, longer strings go to childLine, and ResolveReference
 * checks childLine first.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS {
    ///<exclude/>
    ///
    internal class DriveEditor : DialogLoader {
        private Dictionary<int, char[]> childLine;
        internal DriveEditor() {
            childLine = new Dictionary<int, char[]>();
            this.name = PaneToken.SplitClient(621690);
        }

        /// <summary>
        /// Splicing a longer string into previousGenerator would shift every later position away
        /// from its byte, so such strings are kept aside instead.
        /// </summary>
        internal override void EnableAction(int sessionCount, string activePath) {
            if (activePath.Length == 1) {
                base.EnableAction(sessionCount, activePath);
            } else {
                childLine[sessionCount] = activePath.ToCharArray();
            }
        }

        internal override char[] ResolveReference(int sessionCount) {
            if (childLine.ContainsKey(sessionCount)) {
                return childLine[sessionCount];
            }
            return base.ResolveReference(sessionCount);
        }
    }
}
