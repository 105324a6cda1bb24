/*
 * Holds one saved set of values: a bounding box, target and blend surfaces, blend mode, alpha,
 * soft-mask backdrop alpha and matrix, plus a few numeric and object fields. DeviceProvider keeps
 * these records on its stack. Every property reads or writes its field directly with no checks,
 * and the empty constructor sets nothing, so fields keep their default values.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	class ProcessManager
	{
		private BoundingBox bbox;
		private PdfRenderingSurface surface;
		PdfRenderingSurface blend;
		private PdfBlendMode blendMode;
		/// <summary>
		/// Alpha is an int while SoftMaskBackdropAlpha is a double; both setters accept any value
		/// without range checks.
		/// </summary>
		private int alpha;

		private double softMaskBackdropAlpha;
		private PdfMatrix softMaskCtm;
		private double intersectClip;

		private double dest;
		int integerSelect;
		object integerAdd;

		internal ProcessManager()
		{

		}

		internal BoundingBox BBox
		{
			get { return bbox; }
			set { bbox = value; }
		}

		internal PdfRenderingSurface Surface
		{
			get { return surface; }
			set { surface = value; }
		}

		internal PdfRenderingSurface Blend
		{
			get { return blend; }
			set { blend = value; }
		}

		internal PdfBlendMode BlendMode
		{
			get { return blendMode; }
			set { blendMode = value; }
		}

		internal int Alpha
		{
			get { return alpha; }
			set { alpha = value; }
		}

		internal double SoftMaskBackdropAlpha
		{
			get { return softMaskBackdropAlpha; }
			set { softMaskBackdropAlpha = value; }
		}

		internal PdfMatrix SoftMaskCTM
		{
			get { return softMaskCtm; }
			set { softMaskCtm = value; }
		}

		internal double IntersectClip
		{
			get { return intersectClip; }
			set { intersectClip = value; }
		}

		internal double Dest
		{
			get { return dest; }
			set { dest = value; }
		}

		internal int IntegerSelect
		{
			get { return integerSelect; }
			set { integerSelect = value; }
		}

		internal object IntegerAdd
		{
			get { return integerAdd; }
			set { integerAdd = value; }
		}
	}
}
