/*
 * Bundles an AddinToken with flags, a coordinate array, bounding boxes and an int array behind
 * settable properties. RegisterOutline is the factory: it tries to build the token from a stream
 * and two strings, and it still returns a usable context if that fails. TestToolbar maps the
 * stored coordinates through a PdfMatrix.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class ReferenceContext
	{
		private AddinToken userDataCollection;

		private bool urlDisposed;

		private bool valuesAvailable;

		private bool captionSet;

		private double[] parentWrapper;

		private bool variableHeader;

		private BoundingBox[] outputDisposed;

		private int[] dataList;

        public ReferenceContext()
		{
		}

		internal AddinToken DisposeDrive
		{
			get
			{
				return this.userDataCollection;
			}

			set
			{
				this.userDataCollection = value;
			}
		}

		internal bool BuildReference
		{
			get
			{
				return this.urlDisposed;
			}

			set
			{
				this.urlDisposed = value;
			}
		}

		internal bool ResolveStore
		{
			get
			{
				return this.valuesAvailable;
			}

			set
			{
				this.valuesAvailable = value;
			}
		}

		internal bool PrintFile
		{
			get
			{
				return this.captionSet;
			}

			set
			{
				this.captionSet = value;
			}
		}

		internal double[] ListAssembly
		{
			get
			{
				return this.parentWrapper;
			}

			set
			{
				this.parentWrapper = value;
			}
		}

		internal bool CheckWindow
		{
			get
			{
				return this.variableHeader;
			}

			set
			{
				this.variableHeader = value;
			}
		}

		internal BoundingBox[] IncreaseXmlFile
		{
			get
			{
				return this.outputDisposed;
			}

			set
			{
				this.outputDisposed = value;
			}
		}

		internal int[] RebuildPackage
		{
			get
			{
				return this.dataList;
			}

			set
			{
				this.dataList = value;
			}
		}

		internal double[] TestToolbar(int userDataCollection, PdfMatrix urlDisposed, double[] valuesAvailable)
		{
			// Clones ListAssembly so the stored coordinates stay as they were while the copy is
			// transformed and returned. ListAssembly must be non-null.
			valuesAvailable = (double[])this.parentWrapper.Clone();
			urlDisposed.TransformPoints(valuesAvailable);
			return valuesAvailable;
		}

		internal static ReferenceContext RegisterOutline(Stream userDataCollection, string urlDisposed, string valuesAvailable, int captionSet, bool parentWrapper, bool variableHeader, bool outputDisposed)
		{
			ReferenceContext context = new ReferenceContext();

			try
			{
				// Any exception from UnregisterView is swallowed and leaves DisposeDrive null.
				// ConditionSettings.FreePackage treats a null DisposeDrive as no mapping.
				context.DisposeDrive = AddinToken.UnregisterView(userDataCollection, urlDisposed, valuesAvailable, captionSet, variableHeader, outputDisposed);
			}
			catch
			{
			}

			// CheckWindow is set whether or not the token could be built.
			context.CheckWindow = parentWrapper;

			return context;
		}
	}
}
