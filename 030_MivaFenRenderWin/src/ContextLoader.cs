/*
 * Holds what one loaded context carries: a DiskFactory read from a stream, several flags, a
 * coordinate array, bounding boxes and an outline range. PrintToolbar builds an instance but fills
 * only ConnectToolbox and ProcessTeltanex, so callers set the other members themselves.
 * DisableEditor returns a matrix-transformed copy of the stored coordinates, so ViewFunction must
 * be set before it is called.
 */
using System.IO;
using System.Drawing;

namespace MivaFen.Render.Win
{
	internal class ContextLoader
	{
		private DiskFactory _oDiskFactory;
		internal DiskFactory ConnectToolbox
		{
			get
			{
				return _oDiskFactory;
			}
			set
			{
				_oDiskFactory = value;
			}
		}
		private bool _bImageBased;
		internal bool DisconnectControl
		{
			get
			{
				return _bImageBased;
			}
			set
			{
				_bImageBased = value;
			}
		}
		private bool _bOrderChanged;
		internal bool TestProcess
		{
			get
			{
				return _bOrderChanged;
			}
			set
			{
				_bOrderChanged = value;
			}
		}
		private bool _bOrderRemoved;
		internal bool ExitStub
		{
			get
			{
				return _bOrderRemoved;
			}
			set
			{
				_bOrderRemoved = value;
			}
		}
		private double[] _dMatrixMatrix;
		internal double[] ViewFunction
		{
			get
			{
				return _dMatrixMatrix;
			}
			set
			{
				_dMatrixMatrix = value;
			}
		}
		private bool _pictureRes;
		internal bool ProcessTeltanex
		{
			get
			{
				return _pictureRes;
			}
			set
			{
				_pictureRes = value;
			}
		}
		private MivaFen.Rendering.Core.BoundingBox[] _oViewBoundVis;
		internal MivaFen.Rendering.Core.BoundingBox[] UpdateBitmap
		{
			get
			{
				return _oViewBoundVis;
			}
			set
			{
				_oViewBoundVis = value;
			}
		}
		private int[] _aOutlineRange;
		internal int[] PrintOutline
		{
			get
			{
				return _aOutlineRange;
			}
			set
			{
				_aOutlineRange = value;
			}
		}
		internal double[] DisableEditor(int diskFactory, MivaFen.Graphics.PdfMatrix bStatusReadOnly, double[] bStatusTemporary)
		{
			// The stored array is cloned before TransformPoints runs, so ViewFunction keeps its
			// untransformed values across repeated calls; the array passed in as bStatusTemporary
			// is not read.
			bStatusTemporary = (double[])_dMatrixMatrix.Clone();
			bStatusReadOnly.TransformPoints(bStatusTemporary);
			return bStatusTemporary;
		}
		/// <summary>
		/// A failure while loading font data is swallowed. The result is then returned with
		/// ConnectToolbox left null, which SaveXmlFile treats as no font data, and ProcessTeltanex
		/// is set either way.
		/// </summary>
		internal static ContextLoader PrintToolbar(System.IO.Stream disposed, string eventContext, string error, int disconnectControl, bool imageBased, bool testProcess, bool orderRemoved)
		{
			ContextLoader tmpA = new ContextLoader();
			try
			{
				// Only testProcess and orderRemoved among the flags reach DisconnectGroup, and
				// none of the flags is copied into the result's TestProcess, ExitStub or
				// DisconnectControl, which stay false.
				tmpA.ConnectToolbox = DiskFactory.DisconnectGroup(disposed, eventContext, error, disconnectControl, testProcess, orderRemoved);
			}
			catch
			{
			}
			tmpA.ProcessTeltanex = imageBased;
			return tmpA;
		}
	}
}
