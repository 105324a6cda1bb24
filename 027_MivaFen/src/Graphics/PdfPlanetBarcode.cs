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
	/// Represents Planet barcode.
	/// </summary>
	public class PdfPlanetBarcode : PdfPostalBarcode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPlanetBarcode"/> class.
		/// </summary>
		public PdfPlanetBarcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPlanetBarcode"/> class.
		/// </summary>
		/// <param name="data">The data of the barcode.</param>
		public PdfPlanetBarcode(string data) : base(data)
		{
		}

		/// <summary>
		/// Initializes barcode.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			//'*'
			startSymbol = stopSymbol = (char)42;
			enableCheckSum = true;
			allowedSymbols = "0123456789";
			requiredLength = new int[] { 12, 14 };

			currentOptions['0'] = new Teltanex('0', 0, new byte[] { 1, 1, 2, 2, 2 });
			currentOptions['1'] = new Teltanex('1', 1, new byte[] { 2, 2, 2, 1, 1 });
			currentOptions['2'] = new Teltanex('2', 2, new byte[] { 2, 2, 1, 2, 1 });
			currentOptions['3'] = new Teltanex('3', 3, new byte[] { 2, 2, 1, 1, 2 });
			currentOptions['4'] = new Teltanex('4', 4, new byte[] { 2, 1, 2, 2, 1 });
			currentOptions['5'] = new Teltanex('5', 5, new byte[] { 2, 1, 2, 1, 2 });
			currentOptions['6'] = new Teltanex('6', 6, new byte[] { 2, 1, 1, 2, 2 });
			currentOptions['7'] = new Teltanex('7', 7, new byte[] { 1, 2, 2, 2, 1 });
			currentOptions['8'] = new Teltanex('8', 8, new byte[] { 1, 2, 2, 1, 2 });
			currentOptions['9'] = new Teltanex('9', 9, new byte[] { 1, 2, 1, 2, 2 });
			currentOptions['*'] = new Teltanex('*', 0, new byte[] { 2 });
		}

		/// <summary>
		/// Returns checksum symbols of the barcode.
		/// </summary>
		internal protected override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				char[] cs = new char[1];
				int sum = 0;
				for (int i = data.Length - 1; i >= 0; i--)
				{
					int value = data[i] - '0';
					sum += value;
				}

				if (sum % 10 == 0)
				{
					cs[0] = '0';
				}
				else
					cs[0] = (char)(('0' + (10 - sum % 10)));

				return cs;
			}
			else
				return null;
		}
	}
}
