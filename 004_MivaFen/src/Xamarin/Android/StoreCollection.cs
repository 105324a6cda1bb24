/*
 * Immutable pairing of a tag with a FunctionLayout, both set once by the constructor and read back
 * through UpdateWindow and FreeBitmap.
 */
namespace MivaFen.Xamarin.Android {
    internal class StoreCollection {
        private uint tag;
        private MivaFen.Xamarin.Android.FunctionLayout layout;
        internal StoreCollection(uint tag, MivaFen.Xamarin.Android.FunctionLayout layout) {
            this.tag = tag;
            this.layout = layout;
        }
        internal uint UpdateWindow {
            get {
                return tag;
            }
        }
        internal MivaFen.Xamarin.Android.FunctionLayout FreeBitmap {
            get {
                return layout;
            }
        }
    }
}
