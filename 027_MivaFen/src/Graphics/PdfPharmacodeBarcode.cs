using MivaFen.Mono;
using System.Text;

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
	/// Represents Pharmacode barcode.
	/// </summary>
	public class PdfPharmacodeBarcode : Pdf1DBarcode
	{
		#region Data

		/// <summary>
		/// Ratio between a wide bar and a narrow bar.
		/// </summary>
		protected double wideToNarrowRatio;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPharmacodeBarcode"/> class.
		/// </summary>
		public PdfPharmacodeBarcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPharmacodeBarcode"/> class.
		/// </summary>
		/// <param name="data">The data of the barcode.</param>
		public PdfPharmacodeBarcode(string data) : base(data)
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the ratio between a wide bar and a narrow bar.
		/// </summary>
		public double WideToNarrowRatio
		{
			get
			{
				return wideToNarrowRatio;
			}
			set
			{
				wideToNarrowRatio = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the space between bars.
		/// </summary>
		public double IntercharacterSpaceSize
		{
			get
			{
				return intercharacterGapSize;
			}
			set
			{
				intercharacterGapSize = value;
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Initializes barcode.
		/// </summary>
		protected override void Initialize()
		{
			startSymbol = '\0';
			stopSymbol = '\0';
			// default xdimension (converted to points)
			xDimension = 1.44f;
			wideToNarrowRatio = 3d;
			intercharacterGapSize = 2.8f;
			allowedSymbols = "0123456789";

			currentOptions['2'] = new EditorSettings('2', 0, new byte[] { 3 });
			currentOptions['1'] = new EditorSettings('1', 1, new byte[] { 1 });
		}

		/// <summary>
		/// Method which draws the bar symbol.
		/// </summary>
		internal override double ChangeComponent(char sym, double x, double y, double height, double th)
		{
			double oX = x;

			x = left + x;
			// defines whether wide or narrow width
			if (currentOptions[sym].DisconnectFile[0] > 1)
			{
				cancelInitialized.DeployDatabase(x + barWidthReduction / 2d, y, th * wideToNarrowRatio - barWidthReduction, height, barColor);
				x += th * wideToNarrowRatio;
			}
			else
			{
				cancelInitialized.DeployDatabase(x + barWidthReduction / 2d, y, th - barWidthReduction, height, barColor);
				x += th;
			}

			return x - left - oX;
		}

		/// <summary>
		/// Converts input data to actual encoded data.
		/// </summary>
		/// <param name="originalData">The input data.</param>
		protected override string GetDataToEncode(string originalData)
		{
			StringBuilder encodedData = new StringBuilder();
			int value = int.Parse(originalData);
			while (value != 0)
			{
				if (value % 2 == 0)
				{
					encodedData.Insert(0, "2");
					value = (value - 2) / 2;
				}
				else
				{
					encodedData.Insert(0, "1");
					value = (value - 1) / 2;
				}
			}

			return encodedData.ToString();
		}

		/// <summary>
		/// Method which validates input symbols for specific barcode.
		/// </summary>
		internal protected override bool ValidateData(string rawData)
		{
			bool result = base.ValidateData(rawData);
			if (result)
			{
				int value = int.Parse(rawData);
				result = value >= 3 && value <= 131070;
			}

			return result;
		}

		#endregion
	}
}
