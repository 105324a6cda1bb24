/*
 * Builds a single-byte encoding with an identity byte table, so string position i stands for byte
 * i, and also gives it a name from a stored string; one instance is made at type initialization
 * and served through RebuildSelection.
 */
using System.Runtime.CompilerServices;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS {


    ///<exclude/>
    ///
    internal class DialogLoader : TemplateDictionary {
        internal DialogLoader() {
            previousGenerator = PaneToken.SplitClient(621176);
            for (int a = 0; a < propStoreHandle.Length; a++) {
                propStoreHandle[a] = (byte)a;
            }
            this.name = PaneToken.SplitClient(70421);
        }

        private static DialogLoader parentFilter = new DialogLoader();
        internal static DialogLoader RebuildSelection {
            get {
                return parentFilter;
            }
        }
    }
}
