/*
 * Subclass of StreamService that only passes its three constructor arguments to the base
 * constructor.
 */
using NSObject = Foundation.NSObject;
using UIKit;
using CoreGraphics;

namespace MivaFen.Xamarin.iOS {
    internal class BitmapStream : StreamService
    {
        internal BitmapStream(int nodeInitialized, int nextData, byte childId)
            : base(nodeInitialized, nextData, childId)
        {

        }
    }
}
