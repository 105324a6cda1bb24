/*
 * Declares three enums with matching leading member names, so equal names carry equal underlying
 * values starting at zero.
 */
using Foundation;
using UIKit;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using CoreGraphics;
using XfaNativeFont = UIKit.UIFont;

namespace MivaFen.Render.Xamarin.iOS 
{
    enum ContextHelper
    {
        messageHandle, idLength, fontPosition, previousCancel
    }

    enum NetworkSite
    {
        /// <summary>
        /// Matches ContextHelper's four members, then adds childWrapper as value 4.
        /// </summary>
        messageHandle, idLength, fontPosition, previousCancel, childWrapper
    }

    enum PartitionTree
    {
        /// <summary>
        /// Stops after fontPosition, with values 0 to 2.
        /// </summary>
        messageHandle, idLength, fontPosition
    }


}
