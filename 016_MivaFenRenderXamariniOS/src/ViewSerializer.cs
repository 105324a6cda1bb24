using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Content;
using MivaFen.Graphics.ColorSpaces;

#if MAC_OS_X
using TKImage = System.Drawing.Image;
using TKFont = System.Drawing.Font;
using TKColor = System.Drawing.Color;
using TKBitmap = System.Drawing.Bitmap;
using System.Drawing;
using System.Drawing.Text;
#elif IOS
using UIKit;
using TKImage = UIKit.UIImage;
using TKFont = UIKit.UIFont;
using TKColor = UIKit.UIColor;
#elif ANDROID
using Android.Graphics;
using TKImage = Android.Graphics.Bitmap;
using TKFont = Android.Graphics.Typeface;
using TKColor = Android.Graphics.Color;
#elif WINDOWS
using TKFont = System.Drawing.Font;
using TKColor = System.Drawing.Color;
using System.Drawing;
#else
using NetImage = System.Drawing.Image;
using TKFont = System.Drawing.Font;
using TKColor = System.Drawing.Color;
using System.Drawing;
#endif

using Foundation;
using CoreGraphics;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    class ViewSerializer
{
internal double syncObjectCollection;
internal double nodeInitialized;
internal double categoryToken;
internal double userDataEnabled;
internal double optionsInstance;}
}
