/*
 * Holds geometry and text option types for drawing. PdfStandardRectangle keeps a corner-based
 * rectangle in a four-number COS array, and its array-based constructors put the smaller X and Y
 * first. PdfStringAppearanceOptions and PdfStringLayoutOptions are plain holders of font, pen,
 * brush, alignment, position, size and wrapping settings. PdfVisualRectangle stores left, top,
 * width and height as doubles and does closed-interval containment, intersection and union
 * arithmetic on them. PdfAxialShading fills a type 2 shading dictionary and keeps its start and
 * end colors mirrored into the C0 and C1 of an exponential function.
 */
using MivaFen.Core.Cos;
using System;

namespace MivaFen.Graphics
{
	/// <summary>Standard rectangle defined by lower left and upper right corners.</summary>
	public class PdfStandardRectangle
	{
		/// <summary>
		/// Backing array of four numbers in the order LLX, LLY, URX, URY; every coordinate property
		/// reads and writes it by index 0 to 3.
		/// </summary>
		private PdfCosArray _cosArray;
		/// <summary>Creates empty rectangle.</summary>
		public PdfStandardRectangle()
		{
			// All four corners start at zero, which is the state that IsEmpty reports as empty.
			_cosArray = new PdfCosArray(new double[4]);
		}
		/// <summary>Creates rectangle from corner coordinates.</summary>
		/// <param name="llx">Lower left X.</param>
		/// <param name="lly">Lower left Y.</param>
		/// <param name="urx">Upper right X.</param>
		/// <param name="ury">Upper right Y.</param>
		public PdfStandardRectangle(double llx, double lly, double urx, double ury) : this(new double[] { llx, lly, urx, ury })
		{
		}
		/// <summary>Creates rectangle from corner points.</summary>
		/// <param name="ll">Lower left point.</param>
		/// <param name="ur">Upper right point.</param>
		public PdfStandardRectangle(PdfPoint ll, PdfPoint ur) : this()
		{
			// The point setters copy X and Y into the array without reordering, so a lower-left
			// point lying right of or above the upper-right point is kept as given; a null point
			// throws.
			LL = ll;
			UR = ur;
		}
		/// <summary>Creates rectangle as a copy of another rectangle.</summary>
		/// <param name="rectangle">Source rectangle.</param>
		public PdfStandardRectangle(PdfStandardRectangle rectangle) : this()
		{
			// The source's corners are copied into this rectangle's own freshly made array, so
			// later changes to either rectangle do not affect the other.
			if (rectangle == null)
			{
				throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(77833));
			}
			LL = rectangle.LL;
			UR = rectangle.UR;
		}
		internal PdfStandardRectangle(PdfCosArray cosArray)
		{
			// The cloned values decide the swaps, but the swaps are made on the passed array
			// itself. That array then becomes the backing store, so the caller's array is both
			// reordered and shared; for example [10, 0, 2, 5] becomes [2, 0, 10, 5].
			double[] values = cosArray.CloneView();
			if (values[0] > values[2])
			{
				PdfCosObject temp = cosArray[0];
				cosArray[0] = cosArray[2];
				cosArray[2] = temp;
			}
			if (values[1] > values[3])
			{
				PdfCosObject temp = cosArray[1];
				cosArray[1] = cosArray[3];
				cosArray[3] = temp;
			}
			_cosArray = cosArray;
		}
		internal PdfStandardRectangle(double[] values)
		{
			// Normalizes so that indices 0 and 1 hold the smaller X and Y, swapping inside the
			// caller's array; for example {8, 9, 3, 1} becomes {3, 1, 8, 9}.
			if (values[0] > values[2])
			{
				double temp = values[0];
				values[0] = values[2];
				values[2] = temp;
			}
			if (values[1] > values[3])
			{
				double temp = values[1];
				values[1] = values[3];
				values[3] = temp;
			}
			_cosArray = new PdfCosArray(values);
		}
		/// <summary>
		/// Exposes the backing array itself; assigning replaces it without the corner normalization
		/// the constructors apply.
		/// </summary>
		internal PdfCosArray CosArray
		{
			get
			{
				return _cosArray;
			}
			set
			{
				_cosArray = value;
			}
		}
		/// <summary>Lower left X.</summary>
		public double LLX
		{
			get
			{
				return _cosArray.GetElementAsNumber(0);
			}
			internal set
			{
				_cosArray[0] = new PdfCosNumber(value);
			}
		}
		/// <summary>Lower left Y.</summary>
		public double LLY
		{
			get
			{
				return _cosArray.GetElementAsNumber(1);
			}
			internal set
			{
				_cosArray[1] = new PdfCosNumber(value);
			}
		}
		/// <summary>Lower left point.</summary>
		/// <exception cref="System.ArgumentNullException">Point cannot be null.</exception>
		public PdfPoint LL
		{
			get
			{
				return new PdfPoint(_cosArray.GetElementAsNumber(0), _cosArray.GetElementAsNumber(1));
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(79969));
				}
				// Writes indices 0 and 1 as new numbers and leaves the upper-right corner
				// untouched.
				_cosArray[0] = new PdfCosNumber(value.X);
				_cosArray[1] = new PdfCosNumber(value.Y);
			}
		}
		/// <summary>Upper right X.</summary>
		public double URX
		{
			get
			{
				return _cosArray.GetElementAsNumber(2);
			}
			internal set
			{
				_cosArray[2] = new PdfCosNumber(value);
			}
		}
		/// <summary>Upper right Y.</summary>
		public double URY
		{
			get
			{
				return _cosArray.GetElementAsNumber(3);
			}
			internal set
			{
				_cosArray[3] = new PdfCosNumber(value);
			}
		}
		/// <summary>Upper right point.</summary>
		/// <exception cref="System.ArgumentNullException">Point cannot be null.</exception>
		public PdfPoint UR
		{
			get
			{
				return new PdfPoint(_cosArray.GetElementAsNumber(2), _cosArray.GetElementAsNumber(3));
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(79974));
				}
				_cosArray[2] = new PdfCosNumber(value.X);
				_cosArray[3] = new PdfCosNumber(value.Y);
			}
		}
		/// <summary>Width.</summary>
		public double Width
		{
			get
			{
				// Width is derived from the stored corners and is never stored itself; it comes
				// out negative if URX lies left of LLX, which the point and coordinate setters do
				// not prevent.
				return URX - LLX;
			}
			internal set
			{
				// Negative widths are rejected. The lower-left X stays fixed and the upper-right X
				// moves, so LLX 5 with width 10 gives URX 15.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(79979));
				}
				URX = LLX + value;
			}
		}
		/// <summary>Height.</summary>
		public double Height
		{
			get
			{
				return URY - LLY;
			}
			internal set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80042));
				}
				// Same rule as Width: LLY stays fixed, so LLY 2 with height 3 gives URY 5.
				URY = LLY + value;
			}
		}
		/// <summary>Returns a string representation of rectangle.</summary>
		/// <returns>String.</returns>
		public override string ToString()
		{
			// Formats the four corners followed by the derived width and height with the invariant
			// culture, so the output does not depend on the current culture.
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80107), LLX, LLY, URX, URY, Width, Height);
		}
		/// <summary>Determines whether point is in rectangle.</summary>
		/// <param name="point">Tested point.</param>
		/// <exception cref="System.ArgumentNullException">Point cannot be null.</exception>
		/// <returns>True if point is in rectangle, otherwise false.</returns>
		public bool IsPointInRectangle(PdfPoint point)
		{
			if (point == null)
			{
				throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(79893));
			}
			return IsPointInRectangle(point.X, point.Y);
		}
		/// <summary>Determines whether point is in rectangle.</summary>
		/// <param name="x">Tested point X.</param>
		/// <param name="y">Tested point Y.</param>
		/// <returns>True if point is in rectangle, otherwise false.</returns>
		public bool IsPointInRectangle(double x, double y)
		{
			// All edges are inclusive, and the test assumes LLX <= URX and LLY <= URY. With
			// corners (0,0) and (10,10), the point (10, 5) is inside and (10.1, 5) is not.
			return (x >= LLX) && (x <= URX) && (y >= LLY) && (y <= URY);
		}
		/// <summary>Computes the intersection of two rectangles.</summary>
		/// <param name="r1">First rectangle.</param>
		/// <param name="r2">Second rectangle.</param>
		/// <returns>Intersection rectangle.</returns>
		public static PdfStandardRectangle Intersect(PdfStandardRectangle r1, PdfStandardRectangle r2)
		{
			// The overlap takes the larger lower-left and the smaller upper-right coordinates, so
			// (0,0,10,10) and (5,5,20,20) give (5,5,10,10).
			double llx = Math.Max(r1.LLX, r2.LLX);
			double lly = Math.Max(r1.LLY, r2.LLY);
			double urx = Math.Min(r1.URX, r2.URX);
			double ury = Math.Min(r1.URY, r2.URY);
			// A disjoint axis collapses to 0 on both of its sides, but each axis is handled
			// separately. So (0,0,10,10) and (20,0,30,10) give (0,0,0,10), not an all-zero
			// rectangle.
			if (urx < llx)
			{
				llx = urx = 0;
			}
			if (ury < lly)
			{
				lly = ury = 0;
			}
			return new PdfStandardRectangle(llx, lly, urx, ury);
		}
		internal double[] ToArray()
		{
			return _cosArray.CloneView();
		}
		internal bool IsEmpty
		{
			get
			{
				// A null backing array counts as empty; this can arise through the CosArray
				// setter.
				if (_cosArray == null)
				{
					return true;
				}
				// Otherwise a rectangle is empty only when all four coordinates are exactly zero,
				// so a zero-area rectangle away from the origin is not empty.
				return (LLX == 0) && (LLY == 0) && (URX == 0) && (URY == 0);
			}
		}
		internal PdfPoint[] MapPoints(PdfPoint[] points)
		{
			// Hands the lower-left and upper-right corners, as two points, to
			// PathManager.ConnectPath together with the given points, and returns its result.
			return MivaFen.Wpf.PathManager.ConnectPath(new PdfPoint[] { new PdfPoint(LLX, LLY), new PdfPoint(URX, URY) }, points);
		}
	}
	/// <summary>String appearance options (font, pen, brush).</summary>
	public class PdfStringAppearanceOptions
	{
		private PdfFont _font;
		private PdfPen _pen;
		private PdfBrush _brush;
		/// <summary>Creates empty options.</summary>
		public PdfStringAppearanceOptions()
		{
			// Only the brush gets a default, a black RGB brush; font and pen stay null until they
			// are set.
			_font = null;
			_pen = null;
			_brush = new PdfBrush(new PdfRgbColor(0, 0, 0));
		}
		/// <summary>Creates options with font, pen and brush.</summary>
		/// <param name="font">The font.</param>
		/// <param name="pen">The pen.</param>
		/// <param name="brush">The brush.</param>
		public PdfStringAppearanceOptions(PdfFont font, PdfPen pen, PdfBrush brush)
		{
			// The three arguments are stored as given, nulls included, with no copying or checks.
			_font = font;
			_pen = pen;
			_brush = brush;
		}
		/// <summary>Font.</summary>
		public PdfFont Font
		{
			get
			{
				return _font;
			}
			set
			{
				_font = value;
			}
		}
		/// <summary>Pen.</summary>
		public PdfPen Pen
		{
			get
			{
				return _pen;
			}
			set
			{
				_pen = value;
			}
		}
		/// <summary>Brush.</summary>
		public PdfBrush Brush
		{
			get
			{
				return _brush;
			}
			set
			{
				_brush = value;
			}
		}
	}
	/// <summary>String layout options (alignment, position, size).</summary>
	public class PdfStringLayoutOptions
	{
		private PdfStringHorizontalAlign _horizontalAlign;
		private PdfStringVerticalAlign _verticalAlign;
		private double _x;
		private double _y;
		private double _width;
		private double _height;
		private double _rotation;
		private double _lineSpacingAdjustment;
		private bool _forceLongWordsWrap;
		private MivaFen.Graphics.Text.PdfTextDirection _textDirection;
		/// <summary>Creates empty options.</summary>
		public PdfStringLayoutOptions()
		{
			// Line spacing adjustment and text direction are not assigned here, so they keep their
			// type defaults: 0 and the enum's zero value.
			_horizontalAlign = PdfStringHorizontalAlign.Left;
			_verticalAlign = PdfStringVerticalAlign.Top;
			_x = 0;
			_y = 0;
			_width = 0;
			_height = 0;
			_rotation = 0;
			_forceLongWordsWrap = false;
		}
		/// <summary>Creates a copy of options.</summary>
		/// <param name="source">Source options.</param>
		public PdfStringLayoutOptions(PdfStringLayoutOptions source)
		{
			// Copies every public setting one by one, so source must be non-null.
			// TransformationMatrix is not copied, so the copy starts with null there.
			_horizontalAlign = source.HorizontalAlign;
			_verticalAlign = source.VerticalAlign;
			_x = source.X;
			_y = source.Y;
			_width = source.Width;
			_height = source.Height;
			_rotation = source.Rotation;
			_forceLongWordsWrap = source.ForceLongWordsWrap;
			_lineSpacingAdjustment = source.LineSpacingAdjustment;
			_textDirection = source.TextDirection;
		}
		/// <summary>Horizontal align.</summary>
		public PdfStringHorizontalAlign HorizontalAlign
		{
			get
			{
				return _horizontalAlign;
			}
			set
			{
				_horizontalAlign = value;
			}
		}
		/// <summary>Vertical align.</summary>
		public PdfStringVerticalAlign VerticalAlign
		{
			get
			{
				return _verticalAlign;
			}
			set
			{
				_verticalAlign = value;
			}
		}
		/// <summary>X position.</summary>
		public double X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}
		/// <summary>
		/// Has no default, so it stays null until internal code assigns it.
		/// </summary>
		internal double[] TransformationMatrix
		{
			get;
			set;
		}
		/// <summary>Y position.</summary>
		public double Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}
		/// <summary>Width.</summary>
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}
		/// <summary>Height.</summary>
		public double Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
			}
		}
		/// <summary>Rotation angle.</summary>
		public double Rotation
		{
			get
			{
				return _rotation;
			}
			set
			{
				_rotation = value;
			}
		}
		/// <summary>Line spacing value.</summary>
		public double LineSpacingAdjustment
		{
			get
			{
				return _lineSpacingAdjustment;
			}
			set
			{
				_lineSpacingAdjustment = value;
			}
		}
		/// <summary>Force long words wrap.</summary>
		public bool ForceLongWordsWrap
		{
			get
			{
				return _forceLongWordsWrap;
			}
			set
			{
				_forceLongWordsWrap = value;
			}
		}
		/// <summary>Text direction.</summary>
		public MivaFen.Graphics.Text.PdfTextDirection TextDirection
		{
			get
			{
				return _textDirection;
			}
			set
			{
				_textDirection = value;
			}
		}
	}
	/// <summary>Visual rectangle (Has Left,Top coordinates unlike StandardRectangle).</summary>
	public class PdfVisualRectangle
	{
		/// <summary>
		/// The rectangle covers Left to Left+Width horizontally and Top to Top+Height vertically;
		/// the size setters keep width and height non-negative.
		/// </summary>
		private double _left;
		private double _top;
		private double _width;
		private double _height;
		/// <summary>Creates empty rectangle.</summary>
		public PdfVisualRectangle()
		{
		}
		/// <summary>Creates rectangle.</summary>
		/// <param name="left">Left X.</param>
		/// <param name="top">Top Y.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		public PdfVisualRectangle(double left, double top, double width, double height)
		{
			// Left and top are stored directly, while width and height go through the property
			// setters, so a negative size throws here as well.
			_left = left;
			_top = top;
			Width = width;
			Height = height;
		}
		/// <summary>Creates rectangle as a copy of another rectangle.</summary>
		/// <param name="source">Source rectangle.</param>
		public PdfVisualRectangle(PdfVisualRectangle source)
		{
			if (source == null)
			{
				throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80432));
			}
			// Copies the fields directly, without the setter checks; the source's sizes could only
			// have reached its fields through those checks or through such a copy.
			_left = source._left;
			_top = source._top;
			_width = source._width;
			_height = source._height;
		}
		/// <summary>Left X.</summary>
		public double Left
		{
			get
			{
				return _left;
			}
			set
			{
				_left = value;
			}
		}
		/// <summary>Top Y.</summary>
		public double Top
		{
			get
			{
				return _top;
			}
			set
			{
				_top = value;
			}
		}
		/// <summary>Width.</summary>
		/// <exception cref="System.ArgumentOutOfRangeException">value property is negative.</exception>
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(79979));
				}
				_width = value;
			}
		}
		/// <summary>Height.</summary>
		/// <exception cref="System.ArgumentOutOfRangeException">value property is negative.</exception>
		public double Height
		{
			get
			{
				return _height;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80042));
				}
				_height = value;
			}
		}
		/// <summary>Determines whether visual rectangle intersects with other visual rectangle.</summary>
		/// <param name="visualRectangle">Givent visual rectangle.</param>
		/// <returns>True if intersects.</returns>
		public bool IntersectsWith(PdfVisualRectangle visualRectangle)
		{
			bool retVal = false;
			if (visualRectangle != null)
			{
				// Spans are treated as closed intervals, so rectangles that only touch count as
				// intersecting: (0,0,10,10) and (10,0,5,5) give true because 10 <= 0 + 10. A null
				// argument returns false instead of throwing.
				retVal = (visualRectangle.Left <= Left + Width) &&
						(visualRectangle.Left + visualRectangle.Width >= Left) &&
						(visualRectangle.Top <= Top + Height) &&
						(visualRectangle.Top + visualRectangle.Height >= Top);
			}
			return retVal;
		}
		/// <summary>Updates rectangle with union of rectangles.</summary>
		/// <param name="rect">Given rectangle.</param>
		public void Union(PdfVisualRectangle rect)
		{
			// The far edges are taken before _left and _top change, because the new width and
			// height are measured from the new near edges. For example, (0,0,10,10) with
			// (5,5,10,10) gives left 0, top 0, maxX 15 and maxY 15, so width and height both
			// become 15. rect must be non-null.
			double maxX = _left + _width;
			double maxY = _top + _height;
			_left = Math.Min(_left, rect.Left);
			_top = Math.Min(_top, rect.Top);
			maxX = Math.Max(maxX, rect.Left + rect.Width);
			maxY = Math.Max(maxY, rect.Top + rect.Height);
			_width = maxX - _left;
			_height = maxY - _top;
		}
		/// <summary>Determines whether point is in rectangle.</summary>
		/// <param name="point">Tested point.</param>
		/// <exception cref="System.ArgumentNullException">Point cannot be null.</exception>
		/// <returns>True if point is in rectangle, otherwise false.</returns>
		public bool IsPointInRectangle(PdfPoint point)
		{
			if (point == null)
			{
				throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(79893));
			}
			return IsPointInRectangle(point.X, point.Y);
		}
		/// <summary>Determines whether point is in rectangle.</summary>
		/// <param name="x">Tested point X.</param>
		/// <param name="y">Tested point Y.</param>
		/// <returns>True if point is in rectangle, otherwise false.</returns>
		public bool IsPointInRectangle(double x, double y)
		{
			// Closed on all four edges, matching IntersectsWith, so (0,0,10,10) contains the point
			// (10,10).
			if ((x >= _left) && (x <= (_left + _width)))
			{
				if ((y >= _top) && (y <= (_top + _height)))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>Returns a string representation of rectangle.</summary>
		/// <returns>String.</returns>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80309), _left, _top, _width, _height);
		}
		/// <summary>Determines whether the specified Object is equal to the current Object.</summary>
		/// <param name="obj">Other.</param>
		/// <returns>True if equal, othewise false.</returns>
		public override bool Equals(object obj)
		{
			bool result = false;
			PdfVisualRectangle visualRectangle = obj as PdfVisualRectangle;

			if (visualRectangle != null)
			{
				// Uses exact double equality on all four fields, so values that differ only by
				// rounding compare unequal.
				result = (_left == visualRectangle.Left) && (_top == visualRectangle.Top) && (_width == visualRectangle.Width) && (_height == visualRectangle.Height);
			}
			return result;
		}
		/// <summary>Serves as a hash function for a particular type.</summary>
		/// <returns>Hash code.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
namespace MivaFen.Graphics
{
	/// <summary>Axial shading.</summary>
	public class PdfAxialShading : PdfShading
	{
		/// <summary>
		/// _startColor and _endColor mirror the function's C0 and C1. The dictionary-reading
		/// constructor fills them only when the function is exponential and a color space is
		/// present.
		/// </summary>
		private MivaFen.PdfFunctions.PdfFunction _function;
		private PdfColor _startColor;
		private PdfColor _endColor;

		/// <summary>Creates empty axial shading.</summary>
		public PdfAxialShading() : base()
		{
			// Order matters here. Function must be set before the colors, because the color
			// setters write C0 and C1 into an exponential function and throw otherwise. Exponent 1
			// over domain 0..1 makes the blend linear, from black to white.
			SelectActivator[MivaFen.Core.PdfNames.ShadingType] = new PdfCosNumber(2);
			MivaFen.PdfFunctions.PdfExponentialFunction ef = new MivaFen.PdfFunctions.PdfExponentialFunction();
			ef.Domain = new double[] { 0, 1 };
			ef.Exponent = 1;
			Function = ef;
			StartColor = new PdfRgbColor(0, 0, 0);
			EndColor = new PdfRgbColor(1, 1, 1);
			// Coords starts as four zeros; the StartPoint and EndPoint setters write into this
			// array and need it to be present.
			SelectActivator[MivaFen.Core.PdfNames.Coords] = new PdfCosArray(new double[4]);
		}
		internal PdfAxialShading(PdfCosDictionary shadingDictionary) : base(shadingDictionary)
		{
			PdfCosDictionary funcObject = shadingDictionary[MivaFen.Core.PdfNames.Function] as PdfCosDictionary;
			if (funcObject != null)
			{
				_function = MivaFen.PdfFunctions.PdfFunction.CreateFromCosFunction(funcObject);
			}
			// Colors are recovered only when both a color space and an exponential function exist;
			// otherwise StartColor and EndColor stay null.
			if (ColorSpace != null && _function != null)
			{
				MivaFen.PdfFunctions.PdfExponentialFunction retVal = _function as MivaFen.PdfFunctions.PdfExponentialFunction;
				if (retVal != null)
				{
					_startColor = ColorSpace.HideDialog(retVal.C0);
					_endColor = ColorSpace.HideDialog(retVal.C1);
				}
			}
		}
		/// <summary>Function object.</summary>
		public MivaFen.PdfFunctions.PdfFunction Function
		{
			get
			{
				return _function;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80445), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80462));
				}
				_function = value;
				// Updates the cached object and the dictionary entry together, so the two stay
				// consistent.
				SelectActivator[MivaFen.Core.PdfNames.Function] = _function.SelectActivator;
			}
		}
		/// <summary>Start point.</summary>
		public PdfPoint StartPoint
		{
			get
			{
				PdfPoint retVal = null;
				// Returns null when Coords is missing or is not an array. Indices 0 and 1 hold the
				// start point, and indices 2 and 3 hold the end point.
				PdfCosArray coords = SelectActivator[MivaFen.Core.PdfNames.Coords] as PdfCosArray;
				if (coords != null)
				{
					double[] values = coords.CloneView();
					retVal = new PdfPoint(values[0], values[1]);
				}
				return retVal;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80511));
				}
				// Expects Coords to already exist as an array, which the public constructor
				// ensures.
				PdfCosArray coords = SelectActivator[MivaFen.Core.PdfNames.Coords] as PdfCosArray;
				coords[0] = new PdfCosNumber(value.X);
				coords[1] = new PdfCosNumber(value.Y);
			}
		}
		/// <summary>End point.</summary>
		public PdfPoint EndPoint
		{
			get
			{
				PdfPoint retVal = null;
				PdfCosArray coords = SelectActivator[MivaFen.Core.PdfNames.Coords] as PdfCosArray;
				if (coords != null)
				{
					double[] values = coords.CloneView();
					retVal = new PdfPoint(values[2], values[3]);
				}
				return retVal;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80564));
				}
				PdfCosArray coords = SelectActivator[MivaFen.Core.PdfNames.Coords] as PdfCosArray;
				coords[2] = new PdfCosNumber(value.X);
				coords[3] = new PdfCosNumber(value.Y);
			}
		}
		/// <summary>Domain.</summary>
		/// <exception cref="System.ArgumentOutOfRangeException">Array length is not 2.</exception>
		public double[] Domain
		{
			get
			{
				double[] domain = null;
				PdfCosArray domainObject = SelectActivator[MivaFen.Core.PdfNames.Domain] as PdfCosArray;
				if (domainObject != null)
				{
					domain = domainObject.CloneView();
				}
				return domain;
			}
			set
			{
				if (value != null)
				{
					// Takes two bounds, each clamped into 0..1 inside the caller's array, so
					// {-0.5, 2} is stored as {0, 1}.
					if (value.Length != 2)
					{
						throw new ArgumentOutOfRangeException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80613), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80626));
					}
					if (value[0] < 0)
					{
						value[0] = 0;
					}
					if (value[0] > 1)
					{
						value[0] = 1;
					}
					if (value[1] < 0)
					{
						value[1] = 0;
					}
					if (value[1] > 1)
					{
						value[1] = 1;
					}
					SelectActivator[MivaFen.Core.PdfNames.Domain] = new PdfCosArray(value);
				}
				else
				{
					SelectActivator[MivaFen.Core.PdfNames.Domain] = null;
				}
			}
		}
		/// <summary>Start color.</summary>
		/// <exception cref="System.ArgumentNullException">Color cannot be null.</exception>
		/// <exception cref="System.ArgumentException">Color is not suitable with function.</exception>
		public PdfColor StartColor
		{
			get
			{
				return _startColor;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80695), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80716));
				}
				// The field and ColorSpace are updated before the function check, so a
				// non-exponential function throws after both have already changed. Because each
				// color setter replaces ColorSpace, the color assigned last decides the space.
				_startColor = value;
				ColorSpace = _startColor.ColorSpace;
				MivaFen.PdfFunctions.PdfExponentialFunction retVal = Function as MivaFen.PdfFunctions.PdfExponentialFunction;
				if (retVal == null)
				{
					throw new ArgumentException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80769));
				}
				retVal.C0 = _startColor.HideDialog;
			}
		}
		/// <summary>End color.</summary>
		/// <exception cref="System.ArgumentNullException">Color cannot be null.</exception>
		/// <exception cref="System.ArgumentException">Color is not suitable with function.</exception>
		public PdfColor EndColor
		{
			get
			{
				return _endColor;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80947), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80964));
				}
				_endColor = value;
				// Mirrors StartColor but writes C1; the same ordering means _endColor and
				// ColorSpace change even when the exception follows.
				ColorSpace = _endColor.ColorSpace;
				MivaFen.PdfFunctions.PdfExponentialFunction func = Function as MivaFen.PdfFunctions.PdfExponentialFunction;
				if (func == null)
				{
					throw new ArgumentException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(81013));
				}
				func.C1 = _endColor.HideDialog;
			}

		}
		/// <summary>Extend start.</summary>
		public bool ExtendStart
		{
			get
			{
				// Returns false unless the Extend array has at least two entries and its first
				// entry is a boolean.
				bool retVal = false;
				PdfCosArray extendObject = SelectActivator.FormatOptions(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(81187), null);
				if (extendObject != null)
				{
					if (extendObject.Length >= 2)
					{
						PdfCosBoolean startObject = extendObject[0] as PdfCosBoolean;
						if (startObject != null)
						{
							retVal = startObject.Value;
						}
					}
				}
				return retVal;
			}
			set
			{
				// A missing Extend array is created as [false, false], and a one-entry array is
				// padded to two, so index 0 can be written safely and the end flag always exists.
				PdfCosArray extendObject = SelectActivator[MivaFen.Core.PdfNames.Extend] as PdfCosArray;
				if (extendObject == null)
				{
					extendObject = new PdfCosArray();
					extendObject.Add(new PdfCosBoolean(false));
					extendObject.Add(new PdfCosBoolean(false));
					SelectActivator[MivaFen.Core.PdfNames.Extend] = extendObject;
				}
				if (extendObject.Length == 1)
				{
					extendObject.Add(new PdfCosBoolean(false));
				}
				if (extendObject != null)
				{
					extendObject[0] = new PdfCosBoolean(value);
				}
			}
		}
		/// <summary>Extend end.</summary>
		public bool ExtendEnd
		{
			get
			{
				bool retVal = false;
				PdfCosArray extendObject = SelectActivator[MivaFen.Core.PdfNames.Extend] as PdfCosArray;
				if (extendObject != null)
				{
					if (extendObject.Length >= 2)
					{
						PdfCosBoolean endObject = extendObject[1] as PdfCosBoolean;
						if (endObject != null)
						{
							retVal = endObject.Value;
						}
					}
				}
				return retVal;
			}
			set
			{
				// Applies the same creation and padding as ExtendStart before index 1 is written.
				PdfCosArray extendObject = SelectActivator[MivaFen.Core.PdfNames.Extend] as PdfCosArray;
				if (extendObject == null)
				{
					extendObject = new PdfCosArray();
					extendObject.Add(new PdfCosBoolean(false));
					extendObject.Add(new PdfCosBoolean(false));
					SelectActivator[MivaFen.Core.PdfNames.Extend] = extendObject;
				}
				if (extendObject.Length == 1)
				{
					extendObject.Add(new PdfCosBoolean(false));
				}
				if (extendObject != null)
				{
					extendObject[1] = new PdfCosBoolean(value);
				}
			}
		}
		internal override void ConnectPath()
		{
			// For an RGB space, the function is first handed the current RGB color space, and only
			// afterwards is ColorSpace replaced with the shared gray instance. Reversing the two
			// steps would hand the function the gray space.
			if (ColorSpace.Type == PdfColorSpaceType.Rgb)
			{
				_function.ConnectPath(ColorSpace);
				ColorSpace = PdfGrayColorSpace.Instance;
			}	
		}
	}
}
