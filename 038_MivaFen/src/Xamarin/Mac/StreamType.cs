/*
 * Plain field container with no constructor, so a new instance starts with both ints at 0,
 * messageCount at the enum's default value and cancelID null.
 */
using AppKit;
using Foundation;


using MivaFen;
using MivaFen.Display;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

using Xamarin.Mac;

namespace MivaFen.Xamarin.Mac {
    #pragma warning disable 1591

    internal class StreamType {
        
        internal int activeOptions;

        internal int parentFilter;

        internal PdfTextDirection messageCount;

        internal int[] cancelID;

    } // class

    #pragma warning restore 1591

} // namespace MivaFen.Xamarin.Mac
