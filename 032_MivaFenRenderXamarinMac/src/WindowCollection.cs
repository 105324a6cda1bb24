/*
 * Holds two long values and a long array, settable within the assembly, with no logic.
 */
namespace MivaFen.Render.Xamarin.Mac {
    internal class WindowCollection {
        public WindowCollection() {
        }

        internal long SaveMethod { get; set; }

        internal long DisableForm { get; set; }

        internal long[] RebuildNode { get; set; }
    }
}
