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
	/// Represents PZN barcode.
	/// </summary>
	public class PdfPznBarcode : PdfCode39Barcode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPznBarcode"/> class.
		/// </summary>
		public PdfPznBarcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPznBarcode"/> class.
		/// </summary>
		/// <param name="data">The data of the barcode.</param>
		public PdfPznBarcode(string data)
		{
			this.Data = data;
		}

		/// <summary>
		/// Initializes barcode.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			allowedSymbols = "0123456789";
			requiredLength = new int[] { 6 };
			showCheckSum = true;
		}

		/// <summary>
		/// Returns checksum symbols of the barcode.
		/// </summary>
		internal protected override char[] GetCheckSumSymbols()
		{
			int sum = 0;
			int multipler = 2;
			string inputData = GetDataToEncode(data);

			//calculate the value
			for (int i = 0; i < inputData.Length; i++)
			{
				EditorSettings symbol = currentOptions[inputData[i]];
				sum += (symbol.ListPage * multipler);
				multipler++;
			}

			sum = sum % 11;

			if (sum != 10)
			{
				//get symbol
				char symbol = GetSymbolByValue(sum);
				if (symbol != '\0')
					return new char[] { symbol };
			}

			return null;
		}


		/// <summary>
		/// Gets the symbols of the barcode.
		/// </summary>
		protected override string GetBarcodeSymbols()
		{
			return base.GetBarcodeSymbols().Insert(1, "-");
		}

		/// <summary>
		/// Gets the text to display below the barcode.
		/// </summary>
		protected override string GetBarcodeText()
		{
			char terminationSymbol = '\0';
			if (showCheckSum)
			{
				char[] cs = GetCheckSumSymbols();
				if (cs != null)
					terminationSymbol = cs[0];
			}
			string retVal = "A" + data;
			if (terminationSymbol != '\0')
				retVal += terminationSymbol.ToString();

			return retVal;
		}
	}
}
