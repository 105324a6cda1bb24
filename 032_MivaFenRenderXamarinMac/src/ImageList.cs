/*
 * Holds an offset and length pair of ushort values together with an ActivityFactory and a ushort
 * code, each read and written through a property. PrintServer gives the end position, offset plus
 * length, and BuildActivity compares two instances by offset.
 */
namespace MivaFen.Render.Xamarin.Mac {
    internal class ImageList {
        private ushort offset;
        private ushort length;
        private ActivityFactory factory;
        private ushort code;
        internal ImageList() {
        }
        internal ImageList(ushort offset, ushort length, ActivityFactory factory, ushort code) {
            this.offset = offset;
            this.length = length;
            this.factory = factory;
            this.code = code;
        }
        internal ushort PrintDockingPane {
            get {
                return offset;
            }
            set {
                offset = value;
            }
        }
        internal ushort ChangeNode {
            get {
                return length;
            }
            set {
                length = value;
            }
        }
        internal ushort PrintServer {
            get {
                // The sum is cast back to ushort, so it wraps past 65535: offset 65000 with length
                // 1000 gives 464.
                return (ushort)(offset + length);
            }
        }
        internal ActivityFactory ConnectActivity {
            get {
                return factory;
            }
            set {
                factory = value;
            }
        }
        internal ushort ProcessLine {
            get {
                return code;
            }
            set {
                code = value;
            }
        }
        internal static int BuildActivity(ImageList first, ImageList second) {
            // Returns a negative, zero or positive result as first's offset is below, equal to or
            // above second's, so it can serve as a sort comparison; a difference of two ushort
            // values always fits in an int.
            return first.PrintDockingPane - second.PrintDockingPane;
        }
    }
}
