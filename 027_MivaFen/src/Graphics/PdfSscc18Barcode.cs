using MivaFen.Mono;
using System;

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
	/// Represents SSCC-18 barcode.
	/// </summary>
	public class PdfSscc18Barcode : PdfCode128CBarcode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSscc18Barcode"/> class.
		/// </summary>
		public PdfSscc18Barcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSscc18Barcode"/> class.
		/// </summary>
		/// <param name="data">The data of the barcode.</param>
		public PdfSscc18Barcode(string data) : base(data)
		{
		}

		/// <summary>
		/// Initializes barcode.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			allowedSymbols = "0123456789";
			requiredLength = new int[] { 17 };
			showCheckSum = true;
			enableCheckSum = true;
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

				Boolean odd = true;
				for (int i = data.Length - 1; i >= 0; i--)
				{
					int muliplier = odd ? 3 : 1;
					int value = data[i] - '0';
					sum += value * muliplier;
					odd = !odd;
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

		/// <summary>
		/// Gets the text to display below the barcode.
		/// </summary>
		protected override string GetBarcodeText()
		{
			string cSymbol = "";
			if (showCheckSum)
			{
				char[] cs = GetCheckSumSymbols();
				if (cs != null)
				{
					cSymbol = new string(cs[0], 1);
				}
			}
			return "00" + data + cSymbol;
		}

		/// <summary>
		/// Gets the symbols of the barcode.
		/// </summary>
		protected override string GetBarcodeSymbols()
		{
			string start = startSymbol != '\0' && showStartStopCharacters ? new string(startSymbol, 1) : "";
			string stop = stopSymbol != '\0' && showStartStopCharacters ? new string(stopSymbol, 1) : "";
			string startEanINdicator = new string('ð', 1);
			string cs = new string(GetCheckSumSymbols()[0], 1);
			return start + startEanINdicator + "00" + data + cs + stop;
		}
	}
}
