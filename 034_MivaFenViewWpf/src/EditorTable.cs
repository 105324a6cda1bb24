/*
 * Base state for an item laid out on a surface. Its rectangle is held as x (ExtractVector), y
 * (UpdateAction), width (ReplaceView) and height (DeleteGroup), alongside a zoom id, a counter and
 * links to a PdfDocumentView, an ActionFactory and a DriveHelper. The overlap tests in ViewImage
 * and DeployCondition and the point test in CheckStore all read that rectangle, so it must be set
 * before they are called. The tile hooks BatchBuildSymbol, BuildAssembly, ViewConnection and
 * ResolveStore do nothing here and are filled in by subclasses; ShowMenu feeds into ResolveStore.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	internal class EditorTable
	{
		protected bool cancelToken;
		protected int pathInstance;
		protected bool nextId;
		protected PdfDocumentView childValues;
		protected ActionFactory variableID;
		protected DriveHelper fontCount;
		protected int activeSyncObject;
		protected int propStore;
		protected int currentVersion;
		protected int pathDisposed;
		protected int parentPropStore;
		protected int handlerID;
		protected int activeFilter;

		internal EditorTable()
		{
			// A new item starts with counter 0 and CopyNetwork true, ReduceAction false, and its
			// own DriveHelper, which ExtractReference exposes read-only.
			this.activeFilter = 0;
			this.cancelToken = false;
			this.fontCount = new DriveHelper();
			this.nextId = true;
		}

		internal bool ReduceAction => this.cancelToken;


		internal int SelectDisk
		{
			get
			{
				return this.pathInstance;
			}
		}

		internal bool CopyNetwork
		{
			get
			{
				return this.nextId;
			}
			set
			{
				this.nextId = value;
			}
		}

		internal PdfDocumentView AllocateServer
		{
			get { return this.childValues; }
			set { this.childValues = value; }
		}

		internal ActionFactory DisposeRegistry
		{
			get { return this.variableID; }
			set { this.variableID = value; }
		}

		internal DriveHelper ExtractReference => this.fontCount;

		internal int ExtractVector
		{
			get { return this.activeSyncObject; }
			set { this.activeSyncObject = value; }
		}

		internal int UpdateAction
		{
			get { return this.propStore; }
			set { this.propStore = value; }
		}

		internal int ReplaceView
		{
			get { return this.currentVersion; }
			set { this.currentVersion = value; }
		}

		internal int DeleteGroup
		{
			get { return this.pathDisposed; }
			set { this.pathDisposed = value; }
		}

		internal int ReduceNetwork => this.parentPropStore;

		internal int UnregisterMenu => this.handlerID;

		internal virtual PdfStandardRectangle TestRegistry => null;

		internal virtual int AttachSymbol => 0;

		internal int QuoteToolbox
		{
			get
			{
				return this.activeFilter;
			}
			set
			{
				this.activeFilter = value;
			}
		}

		internal virtual int DisconnectToolbar => 1;

		/// <summary>
		/// Tests whether two rectangles overlap. The left and top checks use '&lt;', so an item
		/// whose right edge equals areaX still counts (x 0, width 10, areaX 10 gives true). The
		/// right and bottom checks use '&gt;=', so x equal to areaX + areaWidth does not count.
		/// </summary>
		internal bool ViewImage(int x, int y, int width, int height, int areaX, int areaY, int areaWidth, int areaHeight)
		{
			if (x + width < areaX)
				return false;
			if (y + height < areaY)
				return false;
			if (y >= areaY + areaHeight)
				return false;
			if (x >= areaX + areaWidth)
				return false;

			return true;
		}

		internal virtual bool ViewImage(int viewportWidth, int viewportHeight)
		{
			// Compares this item's own rectangle with a viewport placed at the origin.
			return this.ViewImage(activeSyncObject, propStore, currentVersion, pathDisposed, 0, 0, viewportWidth, viewportHeight);
		}

		internal virtual void BatchBuildSymbol(IEnumerable<EmulatorHelper> tiles, bool checkCompleted, int renderId, object state)
		{

		}

		internal void ShowMenu(List<EmulatorHelper> tiles, int renderId)
		{
			for (int index = 0; index < tiles.Count; index++)
			{
				// Every tile is flagged before ResolveStore runs, and checkCompleted is passed as
				// false.
				tiles[index].ConnectToolbox = true;
			}

			this.ResolveStore(tiles, false, renderId);
		}

		internal virtual void BuildAssembly(int zoomId, double scale)
		{

		}

		internal virtual void ViewConnection(int index, int renderId, int viewportWidth, int viewportHeight)
		{

		}

		internal virtual void RebuildStream(int id)
		{
			// Forwards the id to this item's DriveHelper, so subclasses that override must call
			// the base to keep that step.
			this.fontCount.CheckProcess(id);
		}

		internal virtual bool DeployCondition(EmulatorHelper tile, int viewportWidth, int viewportHeight)
		{
			// Tile positions are offsets from this item's origin, so they are shifted by x and y
			// here. The tile's OrderClient and LoadResource serve as its width and height.
			return this.ViewImage(tile.FormatConfig + this.activeSyncObject, tile.AllocateTeltanex + this.propStore, tile.OrderClient, tile.LoadResource, 0, 0, viewportWidth, viewportHeight);
		}

		internal virtual bool CheckStore(int x, int y)
		{
			// The test is half-open: the left and top edges are inside, while the right and bottom
			// edges are not. With x 5 and width 10, columns 5 to 14 hit and 15 misses.
			if (x >= this.activeSyncObject && x < this.activeSyncObject + this.currentVersion && y >= this.propStore)
			{
				return y < this.propStore + this.pathDisposed;
			}

			return false;
		}

		protected virtual void ResolveStore(IEnumerable<EmulatorHelper> tiles, bool checkCompleted, int renderId)
		{

		}
	}
}
