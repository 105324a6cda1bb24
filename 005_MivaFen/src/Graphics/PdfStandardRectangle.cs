using System;


using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the standard PDF rectangle with lower-left and upper-right points.
	/// </summary>
	public class PdfStandardRectangle
	{
		/// <summary>
		/// Represents the cos array object.
		/// </summary>
		PdfCosArray cosArray;

		/// <summary>
		/// Initializes a new instance of PdfStandardRectangle.
		/// </summary>
		public PdfStandardRectangle ()
		{

			// Four zero entries give an empty rectangle that ResolveServer reports as empty.
			cosArray = new PdfCosArray (new double[4]);
		}

		/// <summary>
		/// Initializes a new instance of PdfStandardRectangle with specified values.
		/// </summary>
		/// <param name="llx">The x-coordinate of the left edge of the rectangle.</param>
		/// <param name="lly">The y-coordinate of the bottom edge of the rectangle.</param>
		/// <param name="urx">The x-coordinate of the right edge of the rectangle.</param>
		/// <param name="ury">The y-coordinate of the top edge of the rectangle.</param>
		public PdfStandardRectangle (double llx, double lly, double urx, double ury):this (new double[] { llx, lly, urx, ury })
		{

		}

		/// <summary>
		/// Initializes a new instance of PdfStandardRectangle with specified values.
		/// </summary>
		/// <param name="ll">The lower-left point of the rectangle.</param>
		/// <param name="ur">The upper-right point of the rectangle.</param>
		public PdfStandardRectangle (PdfPoint ll, PdfPoint ur):this ()
		{

			// The points are written as given with no reordering, so ll above or right of ur
			// yields negative Width or Height.
			this.LL = ll;
			this.UR = ur;
		}

		/// <summary>
		/// Initializes a new instance of the PdfStandardRectangle with a specified instance of a PdfStandardRectangle.
		/// </summary>
		/// <param name="rectangle">The PdfStandardRectangle to initialize with.</param>
		public PdfStandardRectangle (PdfStandardRectangle rectangle):this ()
		{

			if (rectangle == null) {

				throw new ArgumentNullException (SelectionResolver.NavigateProcess(74895));
			}

			// Copies coordinates through new points, so the two rectangles do not share a cos
			// array.
			this.LL = rectangle.LL;
			this.UR = rectangle.UR;
		}

		/// <summary>
		/// Initializes a new instance of the PdfStandardRectangle with a cos object.
		/// </summary>
		/// <param name="cosArray">The PdfCosArray to initialize with.</param>
		internal PdfStandardRectangle (PdfCosArray cosArray)
		{

			// The comparison uses a numeric snapshot, but the swap moves the cos objects
			// themselves so any non-number entries keep their positions relative to each other.
			double[] values = cosArray.PublishToolbox ();

			if (values [0] > values [2]) {

				PdfCosObject temp = cosArray [0];
				cosArray [0] = cosArray [2];
				cosArray [2] = temp;
			}

			if (values [1] > values [3]) {

				PdfCosObject temp = cosArray [1];
				cosArray [1] = cosArray [3];
				cosArray [3] = temp;
			}

			// The passed array is normalized in place and adopted, not copied, so later edits
			// through this rectangle change it.
			this.cosArray = cosArray;
		}

		/// <summary>
		/// Initializes a new instance of PdfStandardRectangle with specified values.
		/// </summary>
		/// <param name="values">The rectangle coordinates.</param>
		internal PdfStandardRectangle (double[] values)
		{

			// Swaps corners in place so lower-left is never above or right of upper-right; the
			// caller's array is modified and kept as the backing store.
			if (values [0] > values [2]) {

				// Example: {10, 0, 2, 5} becomes {2, 0, 10, 5}, giving Width 8 rather than -8.
				double temp = values [0];
				values [0] = values [2];
				values [2] = temp;
			}

			if (values [1] > values [3]) {

				double temp = values [1];
				values [1] = values [3];
				values [3] = temp;
			}

			this.cosArray = new PdfCosArray (values);
		}

		#region Properties

		/// <summary>
		/// Gets or sets the value of the internal cos array.
		/// </summary>
		internal PdfCosArray NavigateProcess {

			get { return cosArray; }
			set { cosArray = value; }
		}

		/// <summary>
		/// Gets the x-coordinate of the lower-left point of the rectangle.
		/// </summary>
		public double LLX {

			get { return cosArray.GetElementAsNumber (0); }
			internal set { cosArray [0] = new PdfCosNumber (value); }
		}

		/// <summary>
		/// Gets the y-coordinate of the lower-left point of the rectangle.
		/// </summary>
		public double LLY {

			get { return cosArray.GetElementAsNumber (1); }
			internal set { cosArray [1] = new PdfCosNumber (value); }
		}

		/// <summary>
		/// Gets or sets the lower-left point of the rectangle.
		/// </summary>
		public PdfPoint LL {

			get {

				return new PdfPoint (cosArray.GetElementAsNumber (0), cosArray.GetElementAsNumber (1));
			}

			set {

				if (value == null) {

					throw new ArgumentNullException (SelectionResolver.NavigateProcess(77034));
				}

				cosArray [0] = new PdfCosNumber (value.X);
				cosArray [1] = new PdfCosNumber (value.Y);
			}
		}

		/// <summary>
		/// Gets the x-coordinate of the upper-right point of the rectangle.
		/// </summary>
		public double URX {

			get { return cosArray.GetElementAsNumber (2); }
			internal set { cosArray [2] = new PdfCosNumber (value); }
		}

		/// <summary>
		/// Gets the y-coordinate of the upper-right point of the rectangle.
		/// </summary>
		public double URY {

			get { return cosArray.GetElementAsNumber (3); }
			internal set { cosArray [3] = new PdfCosNumber (value); }
		}

		/// <summary>
		/// Gets or sets the upper-right point of the rectangle.
		/// </summary>
		public PdfPoint UR {

			get {

				return new PdfPoint (cosArray.GetElementAsNumber (2), cosArray.GetElementAsNumber (3));
			}

			set {

				if (value == null) {

					throw new ArgumentNullException (SelectionResolver.NavigateProcess(77039));
				}

				cosArray [2] = new PdfCosNumber (value.X);
				cosArray [3] = new PdfCosNumber (value.Y);
			}
		}

		/// <summary>
		/// Gets the width of the rectangle.
		/// </summary>
		public double Width {

			get { return (URX - LLX); }
			internal set {

				if (value < 0) {

					throw new ArgumentOutOfRangeException (SelectionResolver.NavigateProcess(77044));
				}

				// Only URX moves; LLX stays fixed, so a width of 0 collapses the right edge onto
				// the left.
				URX = LLX + value;
			}
		}

		/// <summary>
		/// Gets the height of the rectangle.
		/// </summary>
		public double Height {

			get { return (URY - LLY); }
			internal set {

				if (value < 0) {

					throw new ArgumentOutOfRangeException (SelectionResolver.NavigateProcess(77107));
				}

				// Only URY moves; LLY stays fixed.
				URY = LLY + value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns a String that represents the current PdfStandardRectangle.
		/// </summary>
		/// <returns>A String that represents the current PdfStandardRectangle.</returns>
		public override String ToString ()
		{

			return String.Format (System.Globalization.CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(77172), LLX, LLY, URX, URY, Width, Height);
		}

		/// <summary>
		/// Determines whether point intersects rectangle.
		/// </summary>
		/// <param name="point">Th point to test.</param>
		/// <returns>true if point intersects rectangle; otherwise, false.</returns>
		public bool IsPointInRectangle (PdfPoint point)
		{

			if (point == null) {

				throw new ArgumentNullException (SelectionResolver.NavigateProcess(76958));
			}

			return this.IsPointInRectangle (point.X, point.Y);
		}

		/// <summary>
		/// Determines whether point intersects rectangle.
		/// </summary>
		/// <param name="x">The x-coordinate of the point to test.</param>
		/// <param name="y">The y-coordinate of the point to test.</param>
		/// <returns>true if point intersects rectangle; otherwise, false.</returns>
		public bool IsPointInRectangle (double x, double y)
		{
			// Edges count as inside, so a point on the boundary returns true.
			if ((x >= LLX) && (x <= URX) && (y >= LLY) && (y <= URY)) {

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the rectangle that represents the intersection of two rectangles.
		/// </summary>
		/// <param name="r1">The first rectangle.</param>
		/// <param name="r2">The second rectangle.</param>
		public static PdfStandardRectangle Intersect (PdfStandardRectangle r1, PdfStandardRectangle r2)
		{

			// Overlap is the larger of the low edges and the smaller of the high edges.
			double left1 = Math.Max (r1.LLX, r2.LLX);
			double bottom1 = Math.Max (r1.LLY, r2.LLY);
			double right1 = Math.Min (r1.URX, r2.URX);
			double top1 = Math.Min (r1.URY, r2.URY);

			// With no horizontal overlap both edges become 0, so the result has zero width instead
			// of negative width; for example left 5, right 3 gives 0 and 0.
			if (right1 < left1) {

				left1 = right1 = 0;
			}

			// Same for the vertical axis: no overlap gives zero height.
			if (top1 < bottom1) {

				bottom1 = top1 = 0;
			}

			return new PdfStandardRectangle (left1, bottom1, right1, top1);
		}

		/// <summary>
		/// Returns an array of double values that represents the rectangle.
		/// </summary>
		/// <returns>An array of double values that represents the rectangle.</returns>
		internal double[] DisconnectForm ()
		{

			return cosArray.PublishToolbox ();
		}

		/// <summary>
		/// Gets a value indicating if the array object does not exist or equals [0,0,0,0].
		/// </summary>
		internal bool ResolveServer {

			get {

				// Also true for a rectangle built with the default constructor and never set.
				return (cosArray == null || (LLX == 0 && LLY == 0 && URX == 0 && URY == 0));
			}
		}

		internal PdfPoint[] EditAspect (PdfPoint[] points)
		{

			return FileManager.DeleteAddin (new PdfPoint[] { new PdfPoint (LLX, LLY), new PdfPoint (URX, URY) }, points);
		}
		#endregion
	}
}
