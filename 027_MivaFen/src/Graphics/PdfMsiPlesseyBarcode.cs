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
	/// Represents MSI Plessey barcode.
	/// </summary>
	public class PdfMsiPlesseyBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfMsiPlesseyBarcode"/> class.
		/// </summary>
		public PdfMsiPlesseyBarcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfMsiPlesseyBarcode"/> class.
		/// </summary>
		/// <param name="data">The data of the barcode.</param>
		public PdfMsiPlesseyBarcode(string data) : base(data)
		{
		}

		/// <summary>
		/// Initializes barcode.
		/// </summary>
		protected override void Initialize()
		{
			startSymbol = 'þ';
			stopSymbol = 'ÿ';
			enableCheckSum = true;
			allowedSymbols = "0123456789";
			intercharacterGapSize = 0d;

			currentOptions['0'] = new EditorSettings('0', 0, new byte[] { 1, 2, 1, 2, 1, 2, 1, 2 });
			currentOptions['1'] = new EditorSettings('1', 1, new byte[] { 1, 2, 1, 2, 1, 2, 2, 1 });
			currentOptions['2'] = new EditorSettings('2', 2, new byte[] { 1, 2, 1, 2, 2, 1, 1, 2 });
			currentOptions['3'] = new EditorSettings('3', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1 });
			currentOptions['4'] = new EditorSettings('4', 4, new byte[] { 1, 2, 2, 1, 1, 2, 1, 2 });
			currentOptions['5'] = new EditorSettings('5', 5, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1 });
			currentOptions['6'] = new EditorSettings('6', 6, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2 });
			currentOptions['7'] = new EditorSettings('7', 7, new byte[] { 1, 2, 2, 1, 2, 1, 2, 1 });
			currentOptions['8'] = new EditorSettings('8', 8, new byte[] { 2, 1, 1, 2, 1, 2, 1, 2 });
			currentOptions['9'] = new EditorSettings('9', 9, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1 });
			currentOptions['þ'] = new EditorSettings('þ', 0, new byte[] { 2, 1 }); //start
			currentOptions['ÿ'] = new EditorSettings('ÿ', 0, new byte[] { 1, 2, 1 }); //stop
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
				int muliplier = 2;

				for (int i = data.Length - 1; i >= 0; i--)
				{
					int value = data[i] - '0';
					sum += value * muliplier;
					muliplier++;
					if (muliplier > 7)
						muliplier = 2;
				}

				if (sum % 11 == 0)
				{
					cs[0] = '0';
				}
				else if (sum % 11 == 1)
				{
					cs = new char[] { '1', '0' };
				}
				else
					cs[0] = (char)(('0' + (11 - sum % 11)));

				return cs;
			}
			else
				return null;
		}
	}
}
