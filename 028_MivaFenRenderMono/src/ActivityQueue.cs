/*
 * Bundles a MemoryService with flags, bounding boxes, an int array and a list of point
 * coordinates. QuoteMethod builds an instance from a stream and leaves the service null if
 * creating it throws. ActionTree.ViewAssembly then returns codes unmapped. ProcessDrive maps the
 * stored points through a matrix.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.IO;

namespace MivaFen.Render.Mono
{
	internal class ActivityQueue
	{
		private MemoryService categoryList;

		private bool parentValues;

		private bool nodeCache;

		private bool variableID;

		private double[] points;

		private bool pathCache;

		private BoundingBox[] childAddress;

		private int[] reasonInitialized;

		internal MemoryService ResolveSymbol
		{
			get
			{
				return categoryList;
			}
			set
			{
				categoryList = value;
			}
		}

		internal bool JoinStub
		{
			get
			{
				return parentValues;
			}
			set
			{
				parentValues = value;
			}
		}

		internal bool FreeTemplate
		{
			get
			{
				return nodeCache;
			}
			set
			{
				nodeCache = value;
			}
		}

		internal bool FreeEmulator
		{
			get
			{
				return variableID;
			}
			set
			{
				variableID = value;
			}
		}

		internal double[] UnregisterPackage
		{
			get
			{
				return points;
			}
			set
			{
				points = value;
			}
		}

		internal bool CheckEditor
		{
			get
			{
				return pathCache;
			}
			set
			{
				pathCache = value;
			}
		}

		internal BoundingBox[] DetachActivator
		{
			get
			{
				return childAddress;
			}
			set
			{
				childAddress = value;
			}
		}

		internal int[] OrderFunction
		{
			get
			{
				return reasonInitialized;
			}
			set
			{
				reasonInitialized = value;
			}
		}

		internal static ActivityQueue QuoteMethod(Stream stream, string name, string key, int index, bool checkEditor, bool firstOption, bool secondOption)
		{
			ActivityQueue queue = new ActivityQueue();
			// Any exception from AddBookmark is swallowed, so a failure yields a queue whose
			// ResolveSymbol is null instead of an error.
			try
			{
				queue.ResolveSymbol = MemoryService.AddBookmark(stream, name, key, index, firstOption, secondOption);
			}
			catch
			{
			}
			// CheckEditor is set whether or not the service was created.
			queue.CheckEditor = checkEditor;
			return queue;
		}

		internal double[] ProcessDrive(int index, PdfMatrix matrix, double[] result)
		{
			// A copy is transformed so that points keeps its stored values across calls; points
			// must be set beforehand.
			result = (double[])points.Clone();
			matrix.TransformPoints(result);
			return result;
		}
	}
}
