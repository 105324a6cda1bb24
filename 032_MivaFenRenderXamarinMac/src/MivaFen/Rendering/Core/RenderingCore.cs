using System;
using System.ComponentModel;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Render.Xamarin.Mac;

namespace MivaFen.Rendering.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class StrokeContext
	{

		//Context

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double Flatness;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfLineJoin LineJoin;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfLineCap LineCap;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double LineWidth;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double MiterLimit;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] Beg;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] Seg;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Sn, Bn;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsDot;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] DashPattern;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double DashPhase;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Toggle;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Offset;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double Phase;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double CurrentX, CurrentY;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public StrokeContext()
		{
			// Both arrays hold four values; the copy constructor copies exactly four elements from
			// each, so they must never be shorter.
			Beg = new double[4];
			Seg = new double[4];
		}

		/// <summary>
		/// Makes a deep copy: the Beg, Seg and dash arrays are new arrays, so changing the copy
		/// never alters the source's arrays.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StrokeContext(StrokeContext src)
		{

			Flatness = src.Flatness;
			LineJoin = src.LineJoin;

			//LineCap
			LineCap = src.LineCap;

			//LineWidth
			LineWidth = src.LineWidth;

			//MiterLimit
			MiterLimit = src.MiterLimit;

			//Stroke
			Beg = new double[4];
			// Throws if src.Beg has fewer than four elements.
			Array.Copy(src.Beg, Beg, 4);

			Seg = new double[4];
			Array.Copy(src.Seg, Seg, 4);

			Sn = src.Sn;
			Bn = src.Bn;
			IsDot = src.IsDot;

			//DashStrokePattern
			if (src.DashPattern != null)
			{
				DashPattern = new double[src.DashPattern.Length];
				Array.Copy(src.DashPattern, DashPattern, DashPattern.Length);
			}

			//DashStrokePattern
			// StrokePattern
			DashPhase = src.DashPhase;
			Toggle = src.Toggle;
			Offset = src.Offset;
			Phase = src.Phase;
			CurrentX = src.CurrentX;
			CurrentY = src.CurrentY;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GraphicImage
	{

		//The image stream
		private PdfRenderingSurface _image;

		//The chroma key mask
		private int[] _chromaKeyMask;

		//The interpolate flag
		private bool _interpolate;

		//False, if the image has not been prepared and true otherwise
		private bool _isPrepared;

		/// <summary>
		/// Interpolation and the chroma key mask are read only when the surface is an
		/// ImageRenderingSurface; for any other surface they stay false and null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicImage(PdfRenderingSurface image)
		{
			_image = image;

			ImageRenderingSurface rimage = image as ImageRenderingSurface;

			if (rimage != null)
			{
				_interpolate = rimage.Interpolate;
				_chromaKeyMask = rimage.VisualImage.ChromaKeyMask;
			}

			// A new image always starts unprepared, even when the surface passed in is reused.
			_isPrepared = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderingSurface Image
		{
			get
			{
				return _image;
			}
			set
			{
				// The constructor accepts null, but the setter rejects it.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				_image = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int[] ChromaKeyMask
		{
			get
			{
				return _chromaKeyMask;
			}
			set
			{
				_chromaKeyMask = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Interpolate
		{
			get
			{
				return _interpolate;
			}
			set
			{
				_interpolate = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsPrepared
		{
			get
			{
				return _isPrepared;
			}
			set
			{
				_isPrepared = value;
			}
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GraphicSoftMask
	{

		//The soft mask form XObject
		private PdfFormXObject _mask;

		//The transparency group
		private PdfTransparencyGroup _group;

		//True for a luminosity soft mask, false for an alpha soft mask
		private bool _luminosity;

		//(Required for luminosity soft masks; ignored otherwise) An array of component values
		// specifying the luminosity value to be used as a backdrop when filling areas outside the
		// soft-mask transparency group (see TransparencyGroups (PDF 1.4)). 
		private double[] _backdropColor;

		//The rendered soft mask surfaces
		private PdfRenderingSurface[] _softMaskSurface;

		//The soft mask bounds
		private BoundingBox[] _softMaskBounds;

		//The canvas associated with the soft mask
		private object _canvas;

		//The bounding box of the soft mask shape (optional)
		private int[] _bounds;

		//(Optional) A transfer function to be used to adjust the blending color space 
		//of a transparency group that is used as a luminosity soft mask. 
		private PdfFunction _transferFunction;

		public GraphicSoftMask()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfFormXObject Mask
		{
			get
			{
				return _mask;
			}
			set
			{
				_mask = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfTransparencyGroup Group
		{
			get
			{
				return _group;
			}
			set
			{
				_group = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Luminosity
		{
			get
			{
				return _luminosity;
			}
			set
			{
				_luminosity = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] BackdropColor
		{
			get
			{
				return _backdropColor;
			}
			set
			{
				_backdropColor = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderingSurface[] SoftMaskSurface
		{
			get
			{
				return _softMaskSurface;
			}
			set
			{
				_softMaskSurface = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public BoundingBox[] SoftMaskBounds
		{
			get
			{
				return _softMaskBounds;
			}
			set
			{
				_softMaskBounds = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Canvas
		{
			get
			{
				return _canvas;
			}
			set
			{
				_canvas = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int[] Bounds
		{
			get
			{
				return _bounds;
			}
			set
			{
				_bounds = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfFunction TransferFunction
		{
			get
			{
				return _transferFunction;
			}
			set
			{
				_transferFunction = value;
			}
		}

		//Creates a soft mask from the soft mask dictionary

		//dict ..The soft mask dictionary
		//surfaceCount ..The number of soft mask surfaces and bounds to allocate
		internal static GraphicSoftMask BuildActivity(PdfCosDictionary dict, int surfaceCount)
		{

			GraphicSoftMask softMask = null;

			PdfCosStream fcos = dict[PdfNames.G] as PdfCosStream;

			if (fcos != null)
			{
				softMask = new GraphicSoftMask();

				// Both arrays get surfaceCount empty slots, filled later, one surface and one
				// bounds box per slot.
				softMask.SoftMaskSurface = new PdfRenderingSurface[surfaceCount];
				softMask.SoftMaskBounds = new BoundingBox[surfaceCount];

				softMask.Mask = new PdfFormXObject(fcos);

				PdfTransparencyGroup gcos = softMask.Mask.TransparencyGroup as PdfTransparencyGroup;

				softMask.Group = gcos;

				// Gray is the default when the form has no transparency group or the group names
				// no color space; it only sets the backdrop length below.
				PdfColorSpace cs = PdfGrayColorSpace.Instance;

				if (gcos != null)
				{
					if (gcos.ColorSpace != null)
					{
						cs = gcos.ColorSpace;
					}
				}

				PdfCosArray bccos = dict[PdfNames.BC] as PdfCosArray;

				if (bccos != null)
				{
					softMask.BackdropColor = PaneAttribute.DetachQueue(bccos);
				}
				else
				{
					// Without BC the backdrop is all zeros, one value per component, e.g. three
					// zeros for an RGB group.
					softMask.BackdropColor = new double[cs.ColorComponentCount];
				}

				// Any S value other than Luminosity, including a missing one, gives an alpha soft
				// mask.
				softMask.Luminosity = dict.GetKeyValueAsString(PdfNames.S, "") == PdfNames.Luminosity;

				PdfCosDictionary tr = dict[PdfNames.TR] as PdfCosDictionary;

				if (tr != null)
				{
					// TR is used only when it is a dictionary; a name or a stream in TR leaves
					// TransferFunction null.
					softMask.TransferFunction = PdfFunction.CreateFromCosFunction(tr);
				}
			}

			return softMask;
		}
	}
}
