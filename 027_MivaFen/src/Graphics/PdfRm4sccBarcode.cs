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
	/// Represents RM4SCC barcode.
	/// </summary>
	public class PdfRm4sccBarcode : PdfPostalBarcode
	{
		private char[][] outputPosition;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRm4sccBarcode"/> class.
		/// </summary>
		public PdfRm4sccBarcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRm4sccBarcode"/> class.
		/// </summary>
		/// <param name="data">The data of the barcode.</param>
		public PdfRm4sccBarcode(string data) : base(data)
		{
		}

		/// <summary>
		/// Initializes barcode.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			//'('
			startSymbol = (char)40;
			//')'
			stopSymbol = (char)41;
			enableCheckSum = true;
			allowedSymbols = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

			outputPosition = new char[][]
    {
     new char[]{'Z','U','V','W','X','Y'},
     new char[]{'5','0','1','2','3','4'},
     new char[]{'B','6','7','8','9','A'},
     new char[]{'H','C','D','E','F','G'},
     new char[]{'N','I','J','K','L','M'},
     new char[]{'T','O','P','Q','R','S'}};

			//for convenience convert numbers to actual barcode value

			currentOptions['0'] = new Teltanex('0', 257, new byte[] { 0, 0, 2, 2 });
			currentOptions['1'] = new Teltanex('1', 258, new byte[] { 0, 6, 3, 2 });
			currentOptions['2'] = new Teltanex('2', 259, new byte[] { 0, 6, 2, 3 });
			currentOptions['3'] = new Teltanex('3', 260, new byte[] { 6, 0, 3, 2 });
			currentOptions['4'] = new Teltanex('4', 261, new byte[] { 6, 0, 2, 3 });
			currentOptions['5'] = new Teltanex('5', 256, new byte[] { 6, 6, 3, 3 });
			currentOptions['6'] = new Teltanex('6', 513, new byte[] { 0, 3, 6, 2 });
			currentOptions['7'] = new Teltanex('7', 514, new byte[] { 0, 2, 0, 2 });
			currentOptions['8'] = new Teltanex('8', 515, new byte[] { 0, 2, 6, 3 });
			currentOptions['9'] = new Teltanex('9', 516, new byte[] { 6, 3, 0, 2 });
			currentOptions['A'] = new Teltanex('A', 517, new byte[] { 6, 3, 6, 3 });
			currentOptions['B'] = new Teltanex('B', 512, new byte[] { 6, 2, 0, 3 });
			currentOptions['C'] = new Teltanex('C', 769, new byte[] { 0, 3, 2, 6 });
			currentOptions['D'] = new Teltanex('D', 770, new byte[] { 0, 2, 3, 6 });
			currentOptions['E'] = new Teltanex('E', 771, new byte[] { 0, 2, 2, 0 });
			currentOptions['F'] = new Teltanex('F', 772, new byte[] { 6, 3, 3, 6 });
			currentOptions['G'] = new Teltanex('G', 773, new byte[] { 6, 3, 2, 0 });
			currentOptions['H'] = new Teltanex('H', 768, new byte[] { 6, 2, 3, 0 });
			currentOptions['I'] = new Teltanex('I', 1025, new byte[] { 3, 0, 6, 2 });
			currentOptions['J'] = new Teltanex('J', 1026, new byte[] { 3, 6, 0, 2 });
			currentOptions['K'] = new Teltanex('K', 1027, new byte[] { 3, 6, 6, 3 });
			currentOptions['L'] = new Teltanex('L', 1028, new byte[] { 2, 0, 0, 2 });
			currentOptions['M'] = new Teltanex('M', 1029, new byte[] { 2, 0, 6, 3 });
			currentOptions['N'] = new Teltanex('N', 1024, new byte[] { 2, 6, 0, 3 });
			currentOptions['O'] = new Teltanex('O', 1281, new byte[] { 3, 0, 2, 6 });
			currentOptions['P'] = new Teltanex('P', 1282, new byte[] { 3, 6, 3, 6 });
			currentOptions['Q'] = new Teltanex('Q', 1283, new byte[] { 3, 6, 2, 0 });
			currentOptions['R'] = new Teltanex('R', 1284, new byte[] { 2, 0, 3, 6 });
			currentOptions['S'] = new Teltanex('S', 1285, new byte[] { 2, 0, 2, 0 });
			currentOptions['T'] = new Teltanex('T', 1280, new byte[] { 2, 6, 3, 0 });
			currentOptions['U'] = new Teltanex('U', 1, new byte[] { 3, 3, 6, 6 });
			currentOptions['V'] = new Teltanex('V', 2, new byte[] { 3, 2, 0, 6 });
			currentOptions['W'] = new Teltanex('W', 3, new byte[] { 3, 2, 6, 0 });
			currentOptions['X'] = new Teltanex('X', 4, new byte[] { 2, 3, 0, 6 });
			currentOptions['Y'] = new Teltanex('Y', 5, new byte[] { 2, 3, 6, 0 });
			currentOptions['Z'] = new Teltanex('Z', 0, new byte[] { 2, 2, 0, 0 });

			currentOptions['('] = new Teltanex('(', 0, new byte[] { 3 });
			currentOptions[')'] = new Teltanex(')', 0, new byte[] { 2 });
		}

		/// <summary>
		/// Returns checksum symbols of the barcode.
		/// </summary>
		internal protected override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				char[] cs = new char[1];
				int sumX = 0;
				int sumY = 0;
				for (int i = 0; i < data.Length; i++)
				{
					Teltanex symbolProperties = (Teltanex)(currentOptions[data[i]]);
					sumX += symbolProperties.ListPage >> 8;
					sumY += symbolProperties.ListPage & 255;
				}
				sumX = sumX % 6;
				sumY = sumY % 6;

				cs[0] = outputPosition[sumX][sumY];
				return cs;
			}
			else
				return null;
		}
	}
}
