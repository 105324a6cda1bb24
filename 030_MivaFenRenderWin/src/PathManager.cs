/*
 * Holds a loaded ProcessSet together with flags, a point array and bounding boxes used by
 * OutlineLayout. The static OrderComponent builds an instance from a stream and passes most of its
 * options on to ProcessSet.IncreaseDomain. UpdateMenuItem transforms a copy of the stored Build
 * points.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal class PathManager
	{
		private ProcessSet reduceMemory;

		private bool joinBuilder;

		private bool extractMemory;

		private bool testControl;

		private double[] build;

		private bool testBitmap;

		private BoundingBox[] exitDevice;

		private int[] buildTreeNode;

		internal ProcessSet ReduceMemory
		{
			get
			{
				return this.reduceMemory;
			}
			set
			{
				this.reduceMemory = value;
			}
		}

		internal bool JoinBuilder
		{
			get
			{
				return this.joinBuilder;
			}
			set
			{
				this.joinBuilder = value;
			}
		}

		internal bool ExtractMemory
		{
			get
			{
				return this.extractMemory;
			}
			set
			{
				this.extractMemory = value;
			}
		}

		internal bool TestControl
		{
			get
			{
				return this.testControl;
			}
			set
			{
				this.testControl = value;
			}
		}

		internal double[] Build
		{
			get
			{
				return this.build;
			}
			set
			{
				this.build = value;
			}
		}

		internal bool TestBitmap
		{
			get
			{
				return this.testBitmap;
			}
			set
			{
				this.testBitmap = value;
			}
		}

		internal BoundingBox[] ExitDevice
		{
			get
			{
				return this.exitDevice;
			}
			set
			{
				this.exitDevice = value;
			}
		}

		internal int[] BuildTreeNode
		{
			get
			{
				return this.buildTreeNode;
			}
			set
			{
				this.buildTreeNode = value;
			}
		}

		internal double[] UpdateMenuItem(int component, PdfMatrix transformation, double[] point)
		{
			// The incoming point is replaced by a clone of build, so the transform never alters
			// the stored array. build must be set, or Clone throws.
			point = (double[])this.build.Clone();
			transformation.TransformPoints(point);
			return point;
		}

		internal static PathManager OrderComponent(Stream data, string password, string save, int length, bool open_file, bool no_ocr, bool append_flag)
		{
			PathManager PathManager = new PathManager();
			// Any exception from loading is caught and leaves ReduceMemory null.
			// OutlineLayout.DisableImage treats that as no mapping and returns codes unchanged.
			try
			{
				PathManager.ReduceMemory = ProcessSet.IncreaseDomain(data, password, save, length, no_ocr, append_flag);
			}
			catch
			{
			}
			// open_file is stored here rather than passed to the loader. It is set whether or not
			// loading succeeded.
			PathManager.TestBitmap = open_file;
			return PathManager;
		}
	}
}
