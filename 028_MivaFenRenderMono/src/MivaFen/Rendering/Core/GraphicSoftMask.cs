/*
 * Builds and holds the state of a PDF soft mask. SelectTreeNode reads a soft-mask dictionary into
 * the mask form XObject, its transparency group, the backdrop color, the luminosity flag and an
 * optional transfer function. It also sizes the per-slot surface and bounds arrays, but leaves
 * their slots empty. Canvas and Bounds are never set by the shown code, so the rendering code that
 * consumes the mask must supply them.
 */
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Core
{
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class GraphicSoftMask
	{
		public GraphicSoftMask()
		{
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public PdfFormXObject Mask
		{
			get
			{
				return m_mask;
			}
			set
			{
				m_mask = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public PdfTransparencyGroup Group
		{
			get
			{
				return m_group;
			}
			set
			{
				m_group = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool Luminosity
		{
			get
			{
				return m_luminosity;
			}
			set
			{
				m_luminosity = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public double[] BackdropColor
		{
			get
			{
				return m_backdropColor;
			}
			set
			{
				m_backdropColor = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public PdfRenderingSurface[] SoftMaskSurface
		{
			get
			{
				return m_softMaskSurface;
			}
			set
			{
				m_softMaskSurface = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public BoundingBox[] SoftMaskBounds
		{
			get
			{
				return m_softMaskBounds;
			}
			set
			{
				m_softMaskBounds = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public object Canvas
		{
			get
			{
				return m_canvas;
			}
			set
			{
				m_canvas = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public int[] Bounds
		{
			get
			{
				return m_bounds;
			}
			set
			{
				m_bounds = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public PdfFunction TransferFunction
		{
			get
			{
				return m_transferFunction;
			}
			set
			{
				m_transferFunction = value;
			}
		}

		/// <summary>
		/// Returns null when the dictionary has no G entry or that entry is not a stream, so
		/// callers must handle a null mask. Otherwise cacheItemsCount sets the length of both
		/// per-slot arrays, with every slot starting as null.
		/// </summary>
		internal static GraphicSoftMask SelectTreeNode( PdfCosDictionary cosSoftMaskDictionary, int cacheItemsCount )
		{
			GraphicSoftMask softMask = null;
			PdfCosStream softMaskGroup = cosSoftMaskDictionary[ PdfNames.G ] as PdfCosStream;
			if( softMaskGroup != null )
			{
				softMask = new GraphicSoftMask();
				softMask.SoftMaskSurface = new PdfRenderingSurface[ cacheItemsCount ];
				softMask.SoftMaskBounds = new BoundingBox[ cacheItemsCount ];
				softMask.Mask = new PdfFormXObject( softMaskGroup );
				PdfTransparencyGroup softMaskGroupAttributes = softMask.Mask.TransparencyGroup as PdfTransparencyGroup;
				softMask.Group = softMaskGroupAttributes;

				// Gray is the fallback when the group has no attributes or no ColorSpace. The
				// chosen space only matters when BC is absent, where its component count sizes the
				// default backdrop.
				PdfColorSpace colorSpace = PdfGrayColorSpace.Instance;
				if( softMaskGroupAttributes != null )
				{
					if( softMaskGroupAttributes.ColorSpace != null )
					{
						colorSpace = softMaskGroupAttributes.ColorSpace;
					}
				}

				PdfCosArray softMaskBackdropColor = cosSoftMaskDictionary[ PdfNames.BC ] as PdfCosArray;
				if( softMaskBackdropColor != null )
				{
					softMask.BackdropColor = MivaFen.Render.Mono.SolutionHelper.CloneDirectory( softMaskBackdropColor );
				}
				else
				{
					// Without a BC array the backdrop is all zeros with one entry per color
					// component, e.g. {0} for gray or {0, 0, 0} for a three-component space.
					softMask.BackdropColor = new double[ colorSpace.ColorComponentCount ];
				}

				// A missing S key reads as the empty string, so only the exact value "Luminosity"
				// sets the flag; any other subtype, including "Alpha", leaves it false.
				softMask.Luminosity = cosSoftMaskDictionary.GetKeyValueAsString( PdfNames.S, "" ) == "Luminosity";

				// A TR entry that is not a dictionary, such as a name, leaves the transfer
				// function null.
				PdfCosDictionary dictTransfer = cosSoftMaskDictionary[ PdfNames.TR ] as PdfCosDictionary;
				if( dictTransfer != null )
				{
					softMask.m_transferFunction = PdfFunction.CreateFromCosFunction( dictTransfer );
				}
			}
			return softMask;
		}

		private PdfFormXObject m_mask;

		private PdfTransparencyGroup m_group;

		private bool m_luminosity;

		private double[] m_backdropColor;

		private PdfRenderingSurface[] m_softMaskSurface;

		private BoundingBox[] m_softMaskBounds;

		private object m_canvas;

		private int[] m_bounds;

		private PdfFunction m_transferFunction;
	}
}
