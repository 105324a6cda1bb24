/*
 * Base class for a page view. It holds the page's rendering region in viewer coordinates, its
 * origin in page coordinates, a layout step, and per-rotation dictionaries of cached ImageContext
 * objects. Most hooks here are empty or return defaults, for derived views to override; this base
 * keeps a single dictionary and always reports rotation index 0. ComponentManager reads
 * OpenXmlFile to pick a background colour and calls InsertXmlFile to decide whether any context is
 * visible. Disposal disposes every cached context in every rotation.
 */
using System;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.GraphicsModel;

namespace MivaFen.View.Win
{
	internal class FileQueue : IDisposable
	{
		/// <summary>
		/// Determines whether current instances is disposed.
		/// </summary>
		protected bool userDataCollection;

		/// <summary>
		/// Determines whether content has been added to the page.
		/// </summary>
		protected bool urlDisposed;

		/// <summary>
		/// Available hints for this page.
		/// </summary>
		protected int valuesAvailable;

		/// <summary>
		/// Determines whether this page is used in automatic page generation.
		/// </summary>
		protected bool captionSet;

		/// <summary>
		/// Specifies view that holds this page view.
		/// </summary>
		protected PdfDocumentView parentWrapper;

		/// <summary>
		/// Images loaded for this page.
		/// </summary>
		protected Dictionary<long, ImageContext>[] variableHeader;

		/// <summary>
		/// Image cache.
		/// </summary>
		protected TextFileContext outputDisposed;

		/// <summary>
		/// Rendering region x location in viewer coordinates.
		/// </summary>
		protected int dataList;

		/// <summary>
		/// Rendering region y location in viewer coordinates.
		/// </summary>
		protected int nodeAvailable;

		/// <summary>
		/// Rendering region width in viewer coordinates.
		/// </summary>
		protected int parentMessage;

		/// <summary>
		/// Rendering region height in viewer coordinates.
		/// </summary>
		protected int firstKeywords;

		/// <summary>
		/// X location in pdf page coordinates.
		/// </summary>
		protected int activeManager;

		/// <summary>
		/// Y location in pdf page coordinates.
		/// </summary>
		protected int previousNode;

		/// <summary>
		/// Page view needs layout.
		/// </summary>
		protected int urlHandle;

		/// <summary>
		/// Initializes new instance of <see cref="FileQueue" /> class.
		/// </summary>
		internal FileQueue()
		{
			// DeployPath is a virtual call made from the constructor, so an override runs before
			// the derived constructor body and must not rely on fields that body sets.
			urlHandle = 0;
			urlDisposed = false;
			outputDisposed = new TextFileContext();
			// New pages start with ChangeMenu true and OpenXmlFile false.
			captionSet = true;
			DeployPath();
		}


		/// <summary>
		/// Gets a value indicating whether this page has changes that need to be layout (rendered).
		/// </summary>
		/// <value>Returns <c>true</c> if changes have been made, <c>false</c> otherwise.</value>
		internal bool OpenXmlFile => urlDisposed;


		/// <summary>
		/// Gets a value indicating whether this page has changes that need to be re-rendered.
		/// </summary>
		/// <value>Returns <c>true</c> if changes have been made that need to be re-rendered, <c>false</c> otherwise.</value>
		internal int RegisterResource => valuesAvailable;

		/// <summary>
		/// Gets a value indicating whether this page is used for automatic page generation.
		/// </summary>
		/// <value>Returns <c>true</c> if this page is used for automatic page generation, <c>false</c> otherwise.</value>
		internal bool ChangeMenu
		{
			get
			{
				return captionSet;
			}
			set
			{
				captionSet = value;
			}
		}


		/// <summary>
		/// Gets or sets parent page view.
		/// </summary>
		/// <value>Parent page view.</value>
		internal PdfDocumentView ClosePartition
		{
			get
			{
				return parentWrapper;
			}
			set
			{
				parentWrapper = value;
			}
		}

		/// <summary>
		/// Gets associated image cache.
		/// </summary>
		/// <value>Page view image cache.</value>
		internal TextFileContext ClearTemplate => outputDisposed;

		/// <summary>
		/// Gets a value indicating whether this page has artwork that need to be layout (rendered).
		/// </summary>
		/// <value>      <c>true</c> if artwork needs to be layout; otherwise, <c>false</c>.</value>
		internal bool CloneReference
		{
			get
			{
				// True only if every context in the current rotation's dictionary has LoadPackage
				// false. Once a context with LoadPackage true is seen, the flag stays false for
				// the rest of the loop. An empty dictionary gives true.
				bool flag = true;
				var num = FreePackage();
				foreach (KeyValuePair<long, ImageContext> item in variableHeader[num])
				{
					bool flag2;
					if (flag)
					{
						flag2 = !item.Value.LoadPackage;
					}
					else
					{
						flag2 = false;
					}
					flag = flag2;
				}
				return flag;
			}
		}

		/// <summary>
		/// Gets or sets rendering region x location in viewer coordinates.
		/// </summary>
		/// <value>Rendering region x location in viewer coordinates.</value>
		internal int BuildAspect
		{
			get
			{
				return dataList;
			}
			set
			{
				dataList = value;
			}
		}

		/// <summary>
		/// Gets or sets rendering region y location in viewer coordinates.
		/// </summary>
		/// <value>Rendering region y location in viewer coordinates.</value>
		internal int UpdateMenu
		{
			get
			{
				return nodeAvailable;
			}
			set
			{
				nodeAvailable = value;
			}
		}

		/// <summary>
		/// Gets or sets rendering region width in viewer coordinates.
		/// </summary>
		/// <value>Rendering region width in viewer coordinates.</value>
		internal int ConnectAssembly
		{
			get
			{
				return parentMessage;
			}
			set
			{
				parentMessage = value;
			}
		}

		/// <summary>
		/// Gets or sets rendering region height in viewer coordinates.
		/// </summary>
		/// <value>Rendering region height in viewer coordinates.</value>
		internal int ViewDockingPane
		{
			get
			{
				return firstKeywords;
			}
			set
			{
				firstKeywords = value;
			}
		}

		/// <summary>
		/// Gets X location in pdf page coordinates.
		/// </summary>
		/// <value>X location in pdf page coordinates.</value>
		internal int DisposeAction => activeManager;

		/// <summary>
		/// Gets Y location in pdf page coordinates.
		/// </summary>
		/// <value>Y location in pdf page coordinates.</value>
		internal int DeployForm => previousNode;

		/// <summary>
		/// Gets custom crop area defined for this page.
		/// </summary>
		/// <value>Custom crop area defined for this page or null if crop area has not been set.</value>
		internal virtual PdfStandardRectangle CloseAssistant => null;

		/// <summary>
		/// Gets rotation that will be used for page rendering.
		/// </summary>
		/// <value>Rotation that will be used for page rendering.</value>
		internal virtual int LoadPackage => 0;

		/// <summary>
		/// Gets or sets current page view layout step.
		/// </summary>
		/// <value>Current page view layout step.</value>
		internal int UncheckOptions
		{
			get
			{
				return urlHandle;
			}
			set
			{
				urlHandle = value;
			}
		}

		/// <summary>
		/// Gets order number of this page view in rendering queue.
		/// </summary>
		/// <value>Order number of this page view in rendering queue.</value>
		internal virtual int CheckDockingPane => 1;

		/// <summary>
		/// Determines if reference point is in bounding box.
		/// </summary>
		/// <param name="userDataCollection">Reference x coordinate.</param>
		/// <param name="urlDisposed">Reference y coordinate.</param>
		/// <param name="valuesAvailable">Bounding box x coordinate.</param>
		/// <param name="captionSet">Bounding box y coordinate.</param>
		/// <param name="parentWrapper">Bounding box width.</param>
		/// <param name="variableHeader">Bounding box height.</param>
		/// <param name="outputDisposed">Reference point horizontal area to test if it is inside this bounding box.</param>
		/// <param name="dataList">Reference point vertical area to test if it is inside this bounding box.</param>
		/// <returns>Returns <c>true</c> if reference point is in bounding box, <c>false</c> otherwise.</returns>
		internal static bool ReplaceReference(int userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, int parentWrapper, int variableHeader, int outputDisposed, int dataList)
		{
			// Treats the first four arguments as rectangle A (x, y, width, height) and tests
			// whether it overlaps rectangle B, which starts at the fifth and sixth arguments and
			// has the last two as its width and height. A's right and bottom edges touching B's
			// left and top edges still count. For example, A = (0,0,10,10) and B = (10,0,5,5)
			// gives true, but moving B to x = 11 gives false. Both arguments are used as values
			// only.
			if (userDataCollection + valuesAvailable < parentWrapper || urlDisposed + captionSet < variableHeader || urlDisposed >= variableHeader + dataList || !(userDataCollection < parentWrapper + outputDisposed))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Determines if reference point is in bounding box.
		/// </summary>
		/// <param name="userDataCollection">Checks whether point is in rectangle or not.</param>
		/// <param name="urlDisposed">Checks whether point is in rectangle or not.</param>
		/// <returns>Returns <c>true</c> if reference point is in bounding box, <c>false</c> otherwise.</returns>
		internal virtual bool ReplaceReference(int userDataCollection, int urlDisposed)
		{
			// Despite the parameter names, the two arguments are the width and height of a
			// rectangle anchored at (0,0), so this tests whether the region overlaps a viewport of
			// that size. For example, region (50,50,100,100) against 40 by 40 gives false because
			// 50 >= 40.
			return ReplaceReference(dataList, nodeAvailable, parentMessage, firstKeywords, 0, 0, userDataCollection, urlDisposed);
		}

		/// <summary>
		/// Renders all page view artwork to específied graphics using offset and scale page render parameters.
		/// </summary>
		/// <param name="userDataCollection">Page graphics used for rendering.</param>
		internal virtual void AllocateStore(System.Drawing.Graphics userDataCollection)
		{
		}

		/// <summary>
		/// Fixes page view interest rectangles to contain all visible values.
		/// </summary>
		/// <param name="userDataCollection">List of all page view elements to process.</param>
		/// <param name="urlDisposed">Page rotation.</param>
		/// <param name="valuesAvailable">Minimum control size used for processing.</param>
		internal virtual void DisconnectAspect(IEnumerable<ImageContext> userDataCollection, bool urlDisposed, int valuesAvailable)
		{
		}

		/// <summary>
		/// Forces layout on the next update.
		/// </summary>
		/// <param name="userDataCollection">Artwork that need to be layout.</param>
		internal void AllocateRegistry(List<ImageContext> userDataCollection, int urlDisposed)
		{
			// Marks every given context as needing layout, then passes the list to DeleteNetwork
			// with rotation false and the given size.
			int num = 0;
			while (num < userDataCollection.Count)
			{
				userDataCollection[num].LoadPackage = true;
				num++;
			}
			DeleteNetwork(userDataCollection, false, urlDisposed);
		}

		/// <summary>
		/// Initializes image cache to have capacity for one rotation.
		/// </summary>
		protected virtual void DeployPath()
		{
			// One dictionary matches the fixed index 0 from FreePackage. An override that adds
			// rotations must keep FreePackage results inside this array, because CloneReference
			// and FormatPlugin index it.
			variableHeader = new Dictionary<long, ImageContext>[1];
			variableHeader[0] = new Dictionary<long, ImageContext>();
		}

		/// <summary>
		/// Gets number of current rotation minus one.
		/// </summary>
		/// <returns>Number of current rotation minus one.</returns>
		internal virtual int FreePackage()
		{
			return 0;
		}

		/// <summary>
		/// Fixes scale factor used by caching.
		/// </summary>
		/// <param name="userDataCollection">Scale used by caching.</param>
		/// <param name="urlDisposed">Logical scale.</param>
		internal virtual void UncheckPane(int userDataCollection, double urlDisposed)
		{
		}

		/// <summary>
		/// Fixes cache bitmap rotation.
		/// </summary>
		/// <param name="userDataCollection">Logical screen width.</param>
		/// <param name="urlDisposed">Logical screen height.</param>
		/// <param name="valuesAvailable">Logical page width.</param>
		/// <param name="captionSet">Logical page height.</param>
		internal virtual void ResolveVector(int userDataCollection, int urlDisposed, int valuesAvailable, int captionSet)
		{
		}

		/// <summary>
		/// Clears image cache and fixes other parameters.
		/// </summary>
		/// <param name="userDataCollection">New rotation that will be used for image cache pages.</param>
		internal virtual void FormatPlugin(int userDataCollection)
		{
			// Each cached context is handed to the parent view's NavigateConnection.EditMethod
			// before the dictionary is cleared, so ClosePartition must be set whenever the
			// dictionary has entries. The index must lie within the array built by DeployPath.
			foreach (KeyValuePair<long, ImageContext> item in variableHeader[userDataCollection])
			{
				parentWrapper.NavigateConnection.EditMethod.EditMethod(item.Value);
			}
			variableHeader[userDataCollection].Clear();
			outputDisposed.TogglePage(userDataCollection);
		}

		/// <summary>
		/// Checks whether image context is visible fully or partially in bounding box.
		/// </summary>
		/// <param name="userDataCollection">Image context to check.</param>
		/// <param name="urlDisposed">Minimum visibility size.</param>
		/// <param name="valuesAvailable">Logical rectangles are tested for containment or intersection.</param>
		/// <returns>Returns <c>true</c> if image context is visible fully or partially in bounding box, <c>false</c> otherwise.</returns>
		internal virtual bool InsertXmlFile(ImageContext userDataCollection, int urlDisposed, int valuesAvailable)
		{
			// Shifts the context's position by the region origin and tests overlap with a viewport
			// of the given width and height anchored at (0,0). For example, a 20 by 20 context at
			// (10,5) in a region at x = 100, checked against an 80-wide viewport, sits at x = 110
			// and gives false.
			return ReplaceReference(userDataCollection.CheckSelection + dataList, userDataCollection.ShowMenuItem + nodeAvailable, userDataCollection.IncreaseDeployment, userDataCollection.CloseAssistant, 0, 0, urlDisposed, valuesAvailable);
		}

		/// <summary>
		/// Determines if reference point is in bounding box.
		/// </summary>
		/// <param name="userDataCollection">Checks whether cicle is in rectangle or not.</param>
		/// <param name="urlDisposed">Checks whether cicle is in rectangle or not.</param>
		/// <returns>Returns <c>true</c> if reference point is in bounding box, <c>false</c> otherwise.</returns>
		internal virtual bool ReplaceDrive(int userDataCollection, int urlDisposed)
		{
			// Point test with inclusive left and top edges and exclusive right and bottom edges;
			// for example, a region at x = 10 with width 5 accepts x values 10 to 14.
			if (userDataCollection >= dataList)
			{
				if (userDataCollection < dataList + parentMessage && urlDisposed >= nodeAvailable)
				{
					return urlDisposed < nodeAvailable + firstKeywords;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Fixes cache image context fields to contain all visible values.
		/// </summary>
		/// <param name="userDataCollection">List of cache image context to process.</param>
		/// <param name="urlDisposed">Page view rotation.</param>
		/// <param name="valuesAvailable">Minimum control size used for processing.</param>
		protected virtual void DeleteNetwork(IEnumerable<ImageContext> userDataCollection, bool urlDisposed, int valuesAvailable)
		{
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		/// <param name="userDataCollection">If set to <c>false</c> , then it is called from the destructor. Otherwise, it is called by programmer code,
		/// such as Dispose method.</param>
		protected virtual void SearchServer(bool userDataCollection)
		{
			// The flag makes cleanup run once. The same cleanup runs whether the call comes from
			// Dispose or from the finalizer.
			if (!this.userDataCollection)
			{
				Dictionary<long, ImageContext>[] array = variableHeader;
				foreach (Dictionary<long, ImageContext> obj in array)
				{
					foreach (KeyValuePair<long, ImageContext> item in obj)
					{
						item.Value.Dispose();
					}
					obj.Clear();
				}
				this.userDataCollection = true;
			}
		}

		/// <summary>
		/// Releases resources before the instance is reclaimed by garbage collection.
		/// </summary>
		~FileQueue()
		{
			SearchServer(userDataCollection: false);
		}

		/// <summary>
		/// Implements dispose interface.
		/// </summary>
		public void Dispose()
		{
			SearchServer(userDataCollection: true);
			// SuppressFinalize stops the finalizer from repeating the cleanup that has just run.
			GC.SuppressFinalize(this);
		}
	}
}
