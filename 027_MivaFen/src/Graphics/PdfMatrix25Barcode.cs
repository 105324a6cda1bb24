using MivaFen.Mono;

#if (WindowsWPF || WindowsMetro)
using System.Windows;
using System.Windows.Media;
#elif Framework3 || AndroidOS || iOS
using System.Drawing;
#endif

#if (MONODROID || IOS)
using PdfPoint = System.Drawing.PointF;
using PdfSize = System.Drawing.SizeF;
using PdfVector = System.Drawing.PointF;
using PdfRectangle = System.Drawing.RectangleF;
#elif iOS
using CGPoint = global::MonoTouch.CoreGraphics.CGPoint;
using CGSize  = global::MonoTouch.CoreGraphics.CGSize;
using CGRect = global::MonoTouch.CoreGraphics.CGRect;
using PdfPoint = global::MonoTouch.CoreGraphics.CGPoint;
using PdfSize  = global::MonoTouch.CoreGraphics.CGSize;
using PdfVector = global::MonoTouch.CoreGraphics.CGPoint;
using PdfRectangle = global::MonoTouch.CoreGraphics.CGRect;
#elif Framework3
using PdfPoint = System.Drawing.Point;
using PdfSize = System.Drawing.Size;
using PdfVector = System.Drawing.Point;
using PdfRectangle = System.Drawing.Rectangle;
#else
using PdfPoint = System.Windows.Point;
using PdfSize = System.Windows.Size;
using PdfVector = System.Windows.Vector;
using PdfRectangle = System.Windows.Rect;
#endif

#if !AndroidOS
namespace MivaFen.Graphics
#else
namespace rootPackage.Graphics
#endif
{
	/// <summary>
	/// Represents Matrix 2 of 5 barcode.
	/// </summary>
	public class PdfMatrix25Barcode : PdfCode25Barcode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfMatrix25Barcode"/> class.
		/// </summary>
		public PdfMatrix25Barcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfMatrix25Barcode"/> class.
		/// </summary>
		/// <param name="data">The data of the barcode.</param>
		public PdfMatrix25Barcode(string data) : base(data)
		{
		}

		/// <summary>
		/// Initializes barcode.
		/// </summary>
		protected override void Initialize()
		{
			startSymbol = stopSymbol = (char)byte.MaxValue;
			allowedSymbols = "0123456789";

			wideToNarrowRatio = 2d;

			currentOptions['0'] = new EditorSettings('0', 0, new byte[] { 1, 1, 2, 2, 1 });
			currentOptions['1'] = new EditorSettings('1', 1, new byte[] { 2, 1, 1, 1, 2 });
			currentOptions['2'] = new EditorSettings('2', 2, new byte[] { 1, 2, 1, 1, 2 });
			currentOptions['3'] = new EditorSettings('3', 3, new byte[] { 2, 2, 1, 1, 1 });
			currentOptions['4'] = new EditorSettings('4', 4, new byte[] { 1, 1, 2, 1, 2 });
			currentOptions['5'] = new EditorSettings('5', 5, new byte[] { 2, 1, 2, 1, 1 });
			currentOptions['6'] = new EditorSettings('6', 6, new byte[] { 1, 2, 2, 1, 1 });
			currentOptions['7'] = new EditorSettings('7', 7, new byte[] { 1, 1, 1, 2, 2 });
			currentOptions['8'] = new EditorSettings('8', 8, new byte[] { 2, 1, 1, 2, 1 });
			currentOptions['9'] = new EditorSettings('9', 9, new byte[] { 1, 2, 1, 2, 1 });
			currentOptions['ÿ'] = new EditorSettings('ÿ', 0, new byte[] { 2, 1, 1, 1, 1 });
		}
	}
}
