/*
 * Base for boxes placed on a pixel surface. It holds a position (NavigateSymbol, BuildAspect), a
 * size (QuoteBitmap, ToggleGroup), a counter, and the caption, urlList and MemoryTable it works
 * with. It supplies overlap and hit tests against that box. The tiling, rendering and completion
 * steps are virtual and do nothing here, and subclasses such as FormManager fill them in.
 */
using MivaFen.Graphics;
using MivaFen.View.Layouts;
using System.Collections.Generic;
using System.Windows;

namespace MivaFen.View.Wpf
{
	internal class QueueSettings
	{
		internal QueueSettings()
		{
			// Each box starts with counter 0 and its own MemoryTable, and SaveDrive starts true.
			this.firstLine = 0;
			this.namesHeader = false;
			this.parentWrapper = new MemoryTable();
			this.valuesLength = true;
		}

		internal bool RebuildCommand
		{
			get
			{
				return this.namesHeader;
			}
		}

		internal int SaveResource
		{
			get
			{
				return this.versionPosition;
			}
		}

		internal bool SaveDrive
		{
			get
			{
				return this.valuesLength;
			}
			set
			{
				this.valuesLength = value;
			}
		}

		internal ContextStack CloseSymbol
		{
			get
			{
				return this.caption;
			}
			set
			{
				this.caption = value;
			}
		}

		internal DeploymentSettings ReplaceGroup
		{
			get
			{
				return this.urlList;
			}
			set
			{
				this.urlList = value;
			}
		}

		internal MemoryTable SearchResource
		{
			get
			{
				return this.parentWrapper;
			}
		}

		internal int NavigateSymbol
		{
			get
			{
				return this.colorList;
			}
			set
			{
				this.colorList = value;
			}
		}

		internal int BuildAspect
		{
			get
			{
				return this.fontHandle;
			}
			set
			{
				this.fontHandle = value;
			}
		}

		internal int QuoteBitmap
		{
			get
			{
				return this.versionInitialized;
			}
			set
			{
				this.versionInitialized = value;
			}
		}

		internal int ToggleGroup
		{
			get
			{
				return this.firstMessage;
			}
			set
			{
				this.firstMessage = value;
			}
		}

		internal int LoadDialog
		{
			get
			{
				return this.addressList;
			}
		}

		internal int BatchBuildAssistant
		{
			get
			{
				return this.optionsHeader;
			}
		}

		internal virtual PdfStandardRectangle ReduceDirectory
		{
			get
			{
				return null;
			}
		}

		internal virtual int DisableGroup
		{
			get
			{
				return 0;
			}
		}

		internal int EnableToolbox
		{
			get
			{
				return this.firstLine;
			}
			set
			{
				this.firstLine = value;
			}
		}

		/// <summary>
		/// Callers use this as a count: FormManager calls SearchToolbox on each renderer as many
		/// times as that renderer's value.
		/// </summary>
		internal virtual int SelectServer
		{
			get
			{
				return 1;
			}
		}

		internal bool SaveBuilder(int tileX, int tileY, int tileWidth, int tileHeight, int clipLeft, int clipTop, int clipRight, int clipBottom)
		{
			// The clip is given by origin and size. Left and top edges count as touching, while
			// right and bottom do not. For example, a tile at x 800 is outside an 800-wide clip,
			// but one ending at x 0 is inside.
			return tileX + tileWidth >= clipLeft && tileY + tileHeight >= clipTop && tileY < clipTop + clipBottom && tileX < clipLeft + clipRight;
		}

		internal virtual bool SaveBuilder(int clipRight, int clipBottom)
		{
			// Tests this box against a clip of the given size at the origin.
			return this.SaveBuilder(this.colorList, this.fontHandle, this.versionInitialized, this.firstMessage, 0, 0, clipRight, clipBottom);
		}

		internal virtual void SaveConfig(IEnumerable<SolutionStack> tiles, bool onlyNewTiles, int purgeProtectedTilesDelay, object syncObject)
		{
		}

		internal void ExtractTeltanex(List<SolutionStack> tiles, int purgeProtectedTilesDelay)
		{
			for (int i = 0; i < tiles.Count; i++)
			{
				tiles[i].ViewBookmark = true;
			}
			// Old tiles are not deleted here, so FormManager's completion step does not run.
			this.AttachBuilder(tiles, false, purgeProtectedTilesDelay);
		}

		internal virtual void JoinDisk(int newRotation, double zoomFactor)
		{
		}

		internal virtual void SearchToolbox(int generation, int pageIndex, int newRotation, int syncRenderTasks)
		{
		}

		internal virtual void ToggleAssistant(int generation)
		{
			this.parentWrapper.OpenAssistant(generation);
		}

		internal virtual bool CloneXmlFile(SolutionStack tileClip, int x, int y)
		{
			// The tile's offsets are relative to this box, so the box position is added before
			// testing against an x by y clip.
			return this.SaveBuilder(tileClip.CloneXmlFile + this.colorList, tileClip.ExitDevice + this.fontHandle, tileClip.PublishDomain, tileClip.ReduceComponent, 0, 0, x, y);
		}

		internal virtual bool ExitDevice(int pageX, int pageY)
		{
			// Half-open test: a box 100 wide at x 50 contains x 50 through 149.
			return pageX >= this.colorList && pageX < this.colorList + this.versionInitialized && (pageY >= this.fontHandle && pageY < this.fontHandle + this.firstMessage);
		}

		protected virtual void AttachBuilder(IEnumerable<SolutionStack> tiles, bool deleteOldTiles, int purgeProtectedTilesDelay)
		{
		}

		protected bool namesHeader;

		/// <summary>
		/// Last rotation that FormManager's JoinDisk stored; SaveConfig compares tiles against it.
		/// </summary>
		protected int versionPosition;

		protected bool valuesLength;

		protected ContextStack caption;

		protected DeploymentSettings urlList;

		protected MemoryTable parentWrapper;

		protected int colorList;

		protected int fontHandle;

		protected int versionInitialized;

		protected int firstMessage;

		protected int addressList;

		protected int optionsHeader;

		/// <summary>
		/// Counter that FormManager's JoinDisk advances and its SaveConfig compares tiles against.
		/// </summary>
		protected int firstLine;
	}
}
