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
	/// Represents ISMN barcode.
	/// </summary>
	public class PdfIsmnBarcode : PdfEanBarcode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfIsmnBarcode"/> class.
		/// </summary>
		public PdfIsmnBarcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfIsmnBarcode"/> class.
		/// </summary>
		/// <param name="data">The data string of the barcode.</param>
		public PdfIsmnBarcode(string data) : base(data)
		{
		}

		/// <summary>
		/// Initializes barcode.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			separateCheckDigit = false;
			splitData = true;
			requiredLength = new int[] { 9 };
			groupEncodeCount = 6;
			groupDisplayCount = 6;
		}

		/// <summary>
		/// Gets the data prefix included in barcode text.
		/// </summary>
		protected override string GetDataPrefix()
		{
			return "979";
		}
	}
}
