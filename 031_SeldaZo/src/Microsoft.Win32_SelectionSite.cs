/*
 * Holds a page-level AddinScope together with flags, a point array, bounding boxes and an int
 * array. The static UncheckGroup builds an instance from a stream, and UpdateWindow maps the
 * stored points through a matrix.
 */
using System.IO;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class SelectionSite
	{
		private AddinScope logPosition;
		private bool managerInitialized;
		private bool pathHeader;
		private bool firstWindow;
		private double[] lockMap;
		private bool generatorDisposed;
		private BoundingBox[] nextPath;
		private int[] addressInstance;

		public SelectionSite()
		{
		}

		internal AddinScope BatchBuildPage
		{
			get
			{
				return this.logPosition;
			}
			set
			{
				this.logPosition = value;
			}
		}

		internal bool SelectControl
		{
			get
			{
				return this.managerInitialized;
			}
			set
			{
				this.managerInitialized = value;
			}
		}

		internal bool PrintDisk
		{
			get
			{
				return this.pathHeader;
			}
			set
			{
				this.pathHeader = value;
			}
		}

		internal bool DeployOutline
		{
			get
			{
				return this.firstWindow;
			}
			set
			{
				this.firstWindow = value;
			}
		}

		internal double[] TestAssembly
		{
			get
			{
				return this.lockMap;
			}
			set
			{
				this.lockMap = value;
			}
		}

		internal bool RegisterMemory
		{
			get
			{
				return this.generatorDisposed;
			}
			set
			{
				this.generatorDisposed = value;
			}
		}

		internal BoundingBox[] ListCondition
		{
			get
			{
				return this.nextPath;
			}
			set
			{
				this.nextPath = value;
			}
		}

		internal int[] ClearDisk
		{
			get
			{
				return this.addressInstance;
			}
			set
			{
				this.addressInstance = value;
			}
		}

		internal double[] UpdateWindow(int logPosition, MivaFen.Graphics.PdfMatrix managerInitialized, double[] pathHeader)
		{
			// Cloning leaves the stored TestAssembly points untouched while the matrix transforms
			// the copy in place; TestAssembly must be set beforehand.
			pathHeader = (double[])(this.lockMap.Clone());
			managerInitialized.TransformPoints(pathHeader);
			return pathHeader;
		}

		internal static SelectionSite UncheckGroup(Stream logPosition, string managerInitialized, string pathHeader, int firstWindow, bool lockMap, bool generatorDisposed, bool nextPath)
		{
			SelectionSite siteRenderer = new SelectionSite();

			// Any failure while building the AddinScope is swallowed, leaving BatchBuildPage null,
			// so GroupEditor.SelectSolution then returns positions unchanged.
			try
			{
				siteRenderer.BatchBuildPage = AddinScope.DetachContext(logPosition, managerInitialized, pathHeader, firstWindow, generatorDisposed, nextPath);
			}
			catch
			{
			}

			// The flag is set whether or not the AddinScope was created.
			siteRenderer.RegisterMemory = lockMap;

			return siteRenderer;
		}
	}
}
