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
	/// Represents Leitcode barcode.
	/// </summary>
	public class PdfLeitcodeBarcode : PdfCode25InterleavedBarcode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfLeitcodeBarcode"/> class.
		/// </summary>
		public PdfLeitcodeBarcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfLeitcodeBarcode"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		public PdfLeitcodeBarcode(string data) : base(data)
		{
		}

		/// <summary>
		/// Initializes barcode.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			requiredLength = new int[] { 13 };
			showCheckSum = true;
		}

		/// <summary>
		/// Returns checksum symbols of the barcode.
		/// </summary>
		internal protected override char[] GetCheckSumSymbols()
		{
			char[] cs = new char[1];
			int sum = 0;
			int[] polynom = { 4, 9 };
			for (int i = 0; i < data.Length; i++)
			{
				sum += (data[i] - '0') * polynom[i % 2];
			}
			sum = sum % 10;
			sum = (10 - sum) % 10; // inverted modulus 10

			cs[0] = (char)(('0' + sum));

			return cs;
		}

		/// <summary>
		/// Gets the text to display below the barcode.
		/// </summary>
		protected override string GetBarcodeText()
		{
			string baseString = base.GetBarcodeText();

			baseString = baseString.Substring(0, 5) + " " + baseString.Substring(5, 3) + "·" + baseString.Substring(8, 3) + " " + baseString.Substring(11, 2) + "·" + baseString.Substring(13, 1);

			return baseString;
		}
	}
}
