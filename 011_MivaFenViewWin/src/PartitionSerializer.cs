/*
 * Represents one PDF page in the Windows page view. SearchBuilder sets the page's pixel size for a
 * zoom level. SearchRegistry cuts the page into 512-pixel tiles, keeps the wanted ones in the
 * @lock dictionary for that level and requests missing ones from the tile manager. SaveXmlFile,
 * EnableMenu and DeleteDialog paint the tiles, a frame, search highlights and annotation layouts.
 * After a level change that follows a finished render, the old tiles are moved to urlHandle and
 * drawn scaled until the new render completes or is cancelled. FormatServer, ChangeXmlFile and
 * ShowConnection raise the started, completed and cancelled notifications.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.View.Content;

namespace MivaFen.View.Win
{
	using Graphics = System.Drawing.Graphics;

	/// <summary>
	/// Represents a partition in the disposition of the view of pages in the page view of the view control.
	/// </summary>
	internal class PartitionSerializer : DiskStack
	{
		#region Fields -------------------------

		/// <summary>
		/// Supplies the page size, rotation, visible box and annotations used by every pixel
		/// calculation.
		/// </summary>
		private PdfVisualPage datePage;
		/// <summary>
		/// True while old-level tiles are drawn as scaled placeholders. It is set in SearchBuilder
		/// only after a completed render, and cleared on completion or cancel.
		/// </summary>
		private bool bookmarkValue;
		/// <summary>
		/// Set when a render completes and cleared when the next one starts or is cancelled.
		/// SearchBuilder reads it to decide whether a level change starts the placeholder phase.
		/// </summary>
		private bool fontMap;
		protected Dictionary<long, ConditionConverter> urlHandle;
		/// <summary>
		/// True from FormatServer until completion or cancel. Because of this, each start produces
		/// at most one OnPageRenderingCompleted or OnPageRenderingCancelled.
		/// </summary>
		private bool wrapperDisposed;
		private List<PdfVisualTextSearchResult> lockHeader;
		/// <summary>
		/// Holds one layout per visual annotation, in page order. It is set to null by
		/// RegisterWindow, so later calls that use it throw.
		/// </summary>
		private List<ComponentLayout> dataCount;

		private int generatorAvailable;
	    private int propStoreInitialized;
		private int previousColor;
		private int idCache;

		#endregion Fields ----------------------

		#region Constructors -------------------

		internal PartitionSerializer (PdfVisualPage showName, PaneTable userToken)
		{
			datePage = showName;
			colorAvailable = userToken;
			wrapperDisposed = false;
			nextReason = true;

			bookmarkValue = false;
			fontMap = false;
			urlHandle = new Dictionary<long, ConditionConverter>();
			lockHeader = new List<PdfVisualTextSearchResult>();
			dataCount = new List<ComponentLayout>();

			// Each layout gets this page and the same pane, so it can resolve coordinates through
			// this page.
			for (int i = 0; i < showName.VisualAnnotations.Count; i++)
			{
				ComponentLayout annotation = ComponentLayout.RemoveXmlFile(showName.VisualAnnotations[i], this);
				annotation.RegisterCondition = userToken;
				dataCount.Add(annotation);
			}
		}

		#endregion Constructors ----------------

		#region Properties ---------------------

		internal List<ComponentLayout> NavigateStore { get { return dataCount; } }

		internal PdfVisualPage FormatWindow { get { return datePage; } }

		internal int SplitConnection
		{
			get { return generatorAvailable; }
			set { generatorAvailable = value; }
		}

	    internal int ProcessMenuItem
	    {
            get { return propStoreInitialized; }
            set { propStoreInitialized = value; }
	    }

		/// <summary>
		/// Width plus the two frame pixels that FormatEditor draws just outside the page, at x-1
		/// and x+width.
		/// </summary>
		internal int JoinPath { get { return childFont + 2; } }

		/// <summary>
		/// Height plus the two frame pixels, as for JoinPath.
		/// </summary>
		internal int BuildPage { get { return containerAvailable + 2; } }

		internal int RebuildDatabase
		{
			get { return previousColor; }
			set { previousColor = value; }
		}

		internal int DisposeSymbol
		{
			get { return idCache; }
			set { idCache = value; }
		}

		internal override PdfStandardRectangle PublishMenu { get { return datePage.Page.VisibleBox; } }

		internal override int AllocateResource { get { return datePage.Page.Rotation; } }

		#endregion Properties ------------------

		#region Methods ------------------------

		internal override void SaveXmlFile (Graphics showName)
		{
			// In the placeholder phase the page is first cleared to white, because the scaled old
			// tiles may not cover all of it.
			if (bookmarkValue)
				showName.FillRectangle(Brushes.White, currentMessage, activeColor, childFont, containerAvailable);

			FormatEditor(showName);
			// The returned index selects which @lock dictionary is painted.
			int imageAssignment = ClearDisk();

			if (bookmarkValue)
			{
				// Starts inverted, so the first Expand sets it to that tile. In the end it is the
				// union of all the placeholders drawn.
				BoundingBox deploymentOutput = new BoundingBox(999999, 999999, -999999, -999999);
				float zoomControl = 0;

				foreach (KeyValuePair<long, ConditionConverter> displayIcon in urlHandle)
				{
					if (displayIcon.Value.CloneDeployment != null)
					{
						// Maps a tile made at level BatchBuildAction onto the current level. For
						// example, a tile made at 100 and shown at 150 gets factor 1.5, so offset
						// 512 moves to 768 and size 512 becomes 768. The +0.5 rounds to the
						// nearest pixel.
						zoomControl = (float)activeLock / displayIcon.Value.BatchBuildAction;

						int subElement = (int)(ExitStream + zoomControl * displayIcon.Value.OpenPackage + 0.5);
						int textGroup = (int)(ConnectAspect + zoomControl * displayIcon.Value.IncreaseReference + 0.5);
						int textSection = (int)(zoomControl * displayIcon.Value.UpdateAddin + 0.5);
						int idSuffix = (int)(zoomControl * displayIcon.Value.QuoteAssembly + 0.5);

						showName.DrawImage(displayIcon.Value.CloneDeployment.FindFunction, subElement, textGroup, textSection, idSuffix);
						deploymentOutput.Expand(subElement, textGroup, subElement + textSection, textGroup + idSuffix);
					}
				}

				// Current-level tiles not flagged ReplaceServer are drawn unscaled over the
				// placeholders.
				foreach (KeyValuePair<long, ConditionConverter> titleHandle in @lock[imageAssignment])
				{
					ConditionConverter valueSize = titleHandle.Value;

					if (titleHandle.Value.CloneDeployment != null && !titleHandle.Value.ReplaceServer)
						showName.DrawImageUnscaled(titleHandle.Value.CloneDeployment.FindFunction, ExitStream + valueSize.OpenPackage, ConnectAspect + valueSize.IncreaseReference);
				}

				// zoomControl holds the last placeholder's factor, or 0 if none was drawn. Below 1
				// the shrunken placeholders leave gaps, so ReplaceServer tiles are drawn too, but
				// only where they do not touch the placeholder bounds.
				if (zoomControl < 1)
				{
					foreach (KeyValuePair<long, ConditionConverter> idMapping in @lock[imageAssignment])
					{
						ConditionConverter nameCell = idMapping.Value;

						if (idMapping.Value.CloneDeployment != null && idMapping.Value.ReplaceServer && !deploymentOutput.IntersectsWith(
							ExitStream + nameCell.OpenPackage, ConnectAspect + nameCell.IncreaseReference,
							ExitStream + nameCell.OpenPackage + nameCell.UpdateAddin, ConnectAspect + nameCell.IncreaseReference + nameCell.QuoteAssembly))
						{
							showName.DrawImageUnscaled(idMapping.Value.CloneDeployment.FindFunction, ExitStream + nameCell.OpenPackage, ConnectAspect + nameCell.IncreaseReference);
						}
					}
				}
			}
			else
			{
				// Outside the placeholder phase, tiles not yet rendered show as white rectangles.
				foreach (KeyValuePair<long, ConditionConverter> nodeIcon in @lock[imageAssignment])
				{
					ConditionConverter textNode = nodeIcon.Value;

					if (nodeIcon.Value.CloneDeployment != null)
						showName.DrawImageUnscaled(nodeIcon.Value.CloneDeployment.FindFunction, ExitStream + textNode.OpenPackage, ConnectAspect + textNode.IncreaseReference);
					else
						showName.FillRectangle(Brushes.White, ExitStream + textNode.OpenPackage, ConnectAspect + textNode.IncreaseReference, textNode.UpdateAddin, textNode.QuoteAssembly);
				}
			}

			// Search highlights are drawn over the whole client area.
			ComponentDisplay(showName, new Rectangle(0, 0, colorAvailable.AvailableClientSize.Width, colorAvailable.AvailableClientSize.Height));

			if (colorAvailable.ShowAnnotations)
			{
				for (int i = 0; i < dataCount.Count; i++)
					dataCount[i].SaveXmlFile(showName);
			}
		}

		/// <summary>
		/// Paints like SaveXmlFile, but every current-level tile is scaled by its own
		/// activeLock/BatchBuildAction factor, so tiles made at another level still fill their
		/// place. Tiles without an image leave the white background.
		/// </summary>
		internal void FreeQueue (Graphics showName)
		{
			showName.FillRectangle(Brushes.White, currentMessage, activeColor, childFont, containerAvailable);
			FormatEditor(showName);
			int imageAssignment = ClearDisk();

			float zoomControl = 0;

			foreach (KeyValuePair<long, ConditionConverter> titleHandle in @lock[imageAssignment])
			{
				if (titleHandle.Value.CloneDeployment != null)
				{
					ConditionConverter valueSize = titleHandle.Value;
					
					zoomControl = (float)activeLock / valueSize.BatchBuildAction;

					int subElement = (int)(ExitStream + zoomControl * valueSize.OpenPackage + 0.5);
					int textGroup = (int)(ConnectAspect + zoomControl * valueSize.IncreaseReference + 0.5);
					int textSection = (int)(zoomControl * valueSize.UpdateAddin + 0.5);
					int idSuffix = (int)(zoomControl * valueSize.QuoteAssembly + 0.5);

					showName.DrawImage(titleHandle.Value.CloneDeployment.FindFunction, subElement, textGroup, textSection, idSuffix);
				}
			}

			ComponentDisplay(showName, new Rectangle(0, 0, colorAvailable.AvailableClientSize.Width, colorAvailable.AvailableClientSize.Height));

			if (colorAvailable.ShowAnnotations)
			{
				for (int i = 0; i < dataCount.Count; i++)
					dataCount[i].FreeQueue(showName);
			}
		}

		/// <summary>
		/// Paints newly rendered tiles straight onto the control. Each tile is clipped to its own
		/// rectangle, and the interaction overlay, highlights and annotations are redrawn only
		/// inside that rectangle.
		/// </summary>
		internal override void EnableMenu (IEnumerable<ConditionConverter> assignedNames, bool showName, int activeLock, object userToken)
		{
			if (colorAvailable != null && !colorAvailable.IsControlDisposed)
			{
				Size imageError = colorAvailable.AvailableClientSize;

				// Painting is skipped when this check on the client size fails, but the completion
				// step at the end still runs.
				if (this.CloneDeployment(imageError.Width, imageError.Height))
				{
					using (Graphics controlGraphics = colorAvailable.CreateControlGraphics())
					{
						FormInfo validatedField = (FormInfo)colorAvailable.ActiveInteractionHandler;

						Rectangle clearMenu;

						foreach (ConditionConverter titleHandle in assignedNames)
						{
							// Tiles that SearchRegistry has removed from the requested level are
							// skipped, and so are tiles whose SaveSolution differs from
							// UnregisterBuilder.
							if (@lock[activeLock].ContainsKey(titleHandle.InsertTemplate))
							{
								if (titleHandle.SaveSolution == UnregisterBuilder)
								{
									clearMenu = new Rectangle(ExitStream + titleHandle.OpenPackage, ConnectAspect + titleHandle.IncreaseReference, titleHandle.UpdateAddin, titleHandle.QuoteAssembly);

									// Save and Restore bracket the clip, so the next tile and the
									// caller get the original clip back.
									GraphicsState solutionLayout = controlGraphics.Save();
									controlGraphics.SetClip(clearMenu);
									controlGraphics.DrawImageUnscaled(titleHandle.CloneDeployment.FindFunction, clearMenu.Left, clearMenu.Top);

									// The active handler draws its overlay only when it belongs to
									// this page.
									if (validatedField != null && validatedField.DeleteDialog == this)
										validatedField.QuoteDeployment(controlGraphics);

									ComponentDisplay(controlGraphics, clearMenu);

									for (int i = 0; i < dataCount.Count; i++)
										dataCount[i].DeleteDialog(controlGraphics, clearMenu, false);

									controlGraphics.Restore(solutionLayout);
								}
							}
						}
					}
				}

				if (showName)
					ChangeXmlFile(assignedNames, true, activeLock);
			}
		}

		/// <summary>
		/// Repaints the tiles that touch contextRuntime, then redraws the frame, highlights and
		/// annotations over the union of those tiles and the request. Among the annotations, only
		/// userToken can get a true flag, and only when activeLock is true.
		/// </summary>
		internal void DeleteDialog (Graphics showName, Rectangle contextRuntime, bool activeLock, ComponentLayout userToken)
		{
			Rectangle imageAssignment = Rectangle.Empty;
			int activateControl = ClearDisk();

			foreach (KeyValuePair<long, ConditionConverter> titleHandle in @lock[activateControl])
			{
				Rectangle valueSize = new Rectangle(ExitStream + titleHandle.Value.OpenPackage, ConnectAspect + titleHandle.Value.IncreaseReference, titleHandle.Value.UpdateAddin, titleHandle.Value.QuoteAssembly);

				if (contextRuntime.IntersectsWith(valueSize))
				{
					if (titleHandle.Value.CloneDeployment != null)
					{
						showName.DrawImageUnscaled(titleHandle.Value.CloneDeployment.FindFunction, ExitStream + titleHandle.Value.OpenPackage, ConnectAspect + titleHandle.Value.IncreaseReference);

						if (imageAssignment.IsEmpty)
							imageAssignment = valueSize;
						else
							imageAssignment = Rectangle.Union(valueSize, imageAssignment);
					}
				}
			}

			// For example, a request at 10,10,20,20 that touches only the tile at 0,0,512,512
			// gives 0,0,512,512, so the overlays cover the whole repainted tile.
			if (imageAssignment.IsEmpty)
				imageAssignment = contextRuntime;
			else
				imageAssignment = Rectangle.Union(imageAssignment, contextRuntime);
			FormatEditor(showName);

			ComponentDisplay(showName, imageAssignment);

			for (int i = 0; i < dataCount.Count; i++)
				dataCount[i].DeleteDialog(showName, imageAssignment, activeLock && dataCount[i] == userToken);
		}

		internal void FormatEditor (Graphics showName)
		{
			// DrawRectangle spans width+1 pixels, so starting at x-1 with width+1 draws the frame
			// one pixel outside the page on every side.
			showName.DrawRectangle(Pens.Black, currentMessage - 1, activeColor - 1, childFont + 1, containerAvailable + 1);
		}

		internal void CloneBookmark (Graphics showName)
		{
		}

		#region Search

		private void ComponentDisplay (Graphics showName, Rectangle searchLayout)
		{
			UncheckMenuItem(showName, searchLayout);

		}

		/// <summary>
		/// Sets the page's pixel size and origin for level showName, then passes the same level to
		/// each annotation.
		/// </summary>
		internal override void SearchBuilder (int showName, double zoomFactor)
		{
			lastReason++;
			// A placeholder phase starts only when the level changes after a completed render.
			// Once set, it stays on until completion or cancel.
			this.bookmarkValue = this.bookmarkValue || (activeLock != showName && this.fontMap);
			this.activeLock = showName;

			PdfPage deploymentCode = datePage.Page;
			// The four values are read as x0, y0, x1, y1. For example, a box of 0,0,612,792 gives
			// a size of 612 by 792 pixels.
			int[] displayStyle = PdfPageRenderer.GetImageBoxForVisual(deploymentCode.VisibleBox, deploymentCode.Rotation, deploymentCode.UserUnit * zoomFactor, deploymentCode.UserUnit * zoomFactor);

			childFont = displayStyle[2] - displayStyle[0];
			containerAvailable = displayStyle[3] - displayStyle[1];

			nodeDisposed = displayStyle[0];
			userDataID = displayStyle[1];

			for (int i = 0; i < dataCount.Count; i++)
				dataCount[i].SearchBuilder(showName, zoomFactor);
		}

		internal override void SearchRegistry (int showName, int activeLock, int parentLogic, int contextRuntime)
		{
			Dictionary<long, ConditionConverter> loadPath = new Dictionary<long, ConditionConverter>();

			// divide page into blocks of fixed size and create new work items for each block

			const int blockSize = 512;
			// Ceiling division. For example, a height of 1100 gives (1100+511)/512 = 3 rows, and
			// Math.Min makes the last row 1100-1024 = 76 pixels tall.
			int heightReference = (containerAvailable + blockSize - 1) / blockSize;
			int widthRow = (childFont + blockSize - 1) / blockSize;

			for (int parentItem = 0; parentItem < heightReference; parentItem++)
			{
				for (int i = 0; i < widthRow; i++)
				{
					int addinSheet = i * blockSize;
					int documentTable = parentItem * blockSize;
					int formRuntime = Math.Min(childFont - addinSheet, blockSize);
					int dbSearch = Math.Min(containerAvailable - documentTable, blockSize);

					// Only tiles that pass this static test against parentLogic and contextRuntime
					// become work items.
					if (DiskStack.CloneDeployment(addinSheet + currentMessage, documentTable + activeColor, formRuntime, dbSearch, 0, 0, parentLogic, contextRuntime))
					{
						ConditionConverter sessionFrame = new ConditionConverter(this, showName, activeLock, parentItem, i, formRuntime, dbSearch);
						// Add throws if two tiles share an InsertTemplate key.
						loadPath.Add(sessionFrame.InsertTemplate, sessionFrame);
					}
				}
			}

			// When a placeholder phase begins and urlHandle is still empty, the whole current tile
			// set moves there. The level is then rebuilt from scratch while the old tiles are
			// drawn scaled.
			if (this.bookmarkValue && this.urlHandle.Count == 0)
			{
				foreach (KeyValuePair<long, ConditionConverter> deleteEditor in @lock[showName])
					urlHandle[deleteEditor.Key] = deleteEditor.Value;

				@lock[showName].Clear();
			}

			// Sized for the larger key set, so the same buffer serves both copies below.
			long[] legacyType = new long[Math.Max(@lock[showName].Count, loadPath.Count)];
			@lock[showName].Keys.CopyTo(legacyType, 0);
			// Works over a key snapshot because removing entries while enumerating the dictionary
			// would throw. Tiles no longer wanted go to ExtractOutline and are dropped.
			for (int i = @lock[showName].Count - 1; i >= 0; i--)
			{
				if (!loadPath.ContainsKey(legacyType[i]))
				{
					((AssistantContext)colorAvailable.TileManager).FindFunction.ExtractOutline(@lock[showName][legacyType[i]]);
					bool editMenuItem = @lock[showName].Remove(legacyType[i]);
				}
			}

			// Tiles already held are removed from loadPath, which leaves only new tiles to
			// request.
			loadPath.Keys.CopyTo(legacyType, 0);
			for (int i = loadPath.Count - 1; i >= 0; i--)
			{
				if (@lock[showName].ContainsKey(legacyType[i]))
					loadPath.Remove(legacyType[i]);
			}

			// Pixels per PDF point. For example, 150% at 96 DPI gives 1.5 * 96 / 72 = 2.0.
			double formDeployment = colorAvailable.ScaledZoom / 100d * colorAvailable.ActiveDpi / 72d;

			// Returned tiles are stored in the level's dictionary, replacing any entry with the
			// same key.
			foreach (KeyValuePair<long, ConditionConverter> helpIcon in ((AssistantContext)colorAvailable.TileManager).DisconnectControl(this, loadPath, parentReason, 0, formDeployment, formDeployment))
				@lock[showName][helpIcon.Key] = helpIcon.Value;

			for (int i = 0; i < dataCount.Count; i++)
			{
				// Each annotation reconciles its tiles for every one of its ChangeToolbox levels.
				for (int parentWidth = 0; parentWidth < dataCount[i].ChangeToolbox; parentWidth++)
					dataCount[i].SearchRegistry(parentWidth, activeLock, parentLogic, contextRuntime);
			}
		}

        /// <summary>
        /// Clears the base level and then every annotation level. Finally it releases the
        /// placeholder tiles, so no old-level tile survives.
        /// </summary>
        internal override void UnregisterGroup (int showName)
		{
			base.UnregisterGroup (showName);
			
			for (int i = 0; i < dataCount.Count; i++)
			{
				for (int j = 0; j < dataCount[i].ChangeToolbox; j++)
					dataCount[i].UnregisterGroup (j);
			}

			ResolveCondition();
		}

        private void ResolveCondition ()
		{
            // Called on completion, on cancel and from UnregisterGroup, so placeholders are
            // released on every path that ends a render.
            foreach (KeyValuePair<long, ConditionConverter> clearBinding in urlHandle)
            {
                ((AssistantContext)colorAvailable.TileManager).FindFunction.ExtractOutline(clearBinding.Value);
            }
				
			urlHandle.Clear();
		}

		#endregion Search

		/// <summary>
		/// Returns the fraction of the page area inside a viewport of the given size. For example,
		/// a page at x=-100 with size 400 by 600 in an 800 by 800 viewport shows 300 * 600 = 180000
		/// of 240000 pixels, which gives 0.75.
		/// </summary>
		internal double BatchBuildEditor (Size showName)
		{
			int xL = Math.Max(currentMessage, 0);
			int yL = Math.Max(activeColor, 0);

			int xR = Math.Min(currentMessage + childFont, showName.Width);
			int yR = Math.Min(activeColor + containerAvailable, showName.Height);

			return (double)(Math.Max(xR - xL, 0) * Math.Max(yR - yL, 0)) / (childFont * containerAvailable);
		}

		internal Rectangle ToggleCondition (PdfVisualRectangle showName)
		{
			Point vistaOrigin = SaveBookmark(showName.Left, showName.Top);

			// Scales by pixels per page unit and rounds. The result is relative to the page origin
			// and does not include currentMessage or activeColor.
			int valueSize = (int)(childFont * showName.Width / datePage.Page.Width + 0.5);
			int argumentValue = (int)(containerAvailable * showName.Height / datePage.Page.Height + 0.5);
            return new Rectangle(vistaOrigin.X, vistaOrigin.Y, valueSize, argumentValue);
		}

		internal Point SaveBookmark (double showName, double activeLock)
		{
			// For example, a page 612 units wide drawn 1224 pixels wide maps x=100 to 200.
			int xT = (int)(childFont * showName / datePage.Page.Width + 0.5);
			int yT = (int)(containerAvailable * activeLock / datePage.Page.Height + 0.5);

			return new Point(xT, yT);
		}

		internal PointF ConnectNode(double showName, double activeLock)
		{
			float xT = (float)(childFont * showName / datePage.Page.Width + 0.5);
			float yT = (float)(containerAvailable * activeLock / datePage.Page.Height + 0.5);

			return new PointF(xT, yT);
		}

		internal PdfPoint ExitDatabase (float showName, float activeLock)
		{
			// The inverse of SaveBookmark, but it takes control coordinates and subtracts the page
			// origin first.
			double xT = datePage.Page.Width * (showName - currentMessage) / childFont;
			double yT = datePage.Page.Height * (activeLock - activeColor) / containerAvailable;

			return new PdfPoint(xT, yT);
		}

		internal PdfVisualRectangle QuoteConfig (Rectangle showName)
		{
			PdfPoint parentInfo = ExitDatabase(showName.Left, showName.Top);
			// Converts both corners so that the width and height come out in page units.
			PdfPoint argumentValue = ExitDatabase(showName.Left + showName.Width, showName.Top + showName.Height);

			return new PdfVisualRectangle(parentInfo.X, parentInfo.Y, argumentValue.X - parentInfo.X, argumentValue.Y - parentInfo.Y);
		}

		protected override void ChangeXmlFile (IEnumerable<ConditionConverter> assignedNames, bool nextReason, int activeLock)
		{
			// While tiles are still pending, each delivered tile that GeneratePane does not accept
			// is disposed.
			if (parentReason.HideConnection > 0)
			{
				foreach (ConditionConverter titleHandle in assignedNames)
				{
					if (!parentReason.GeneratePane(titleHandle))
						titleHandle.Dispose();
				}
			}

			// When nothing is pending and a started render exists, the placeholder phase ends, the
			// old tiles are released and completion is reported once.
			if (parentReason.HideConnection == 0 && nextReason && colorAvailable != null && wrapperDisposed)
			{
				ResolveCondition();
				fontMap = true;
				wrapperDisposed = false;
				bookmarkValue = false;
				colorAvailable.OnPageRenderingCompleted(colorAvailable.GetPageIndex(this));
			}
		}

		/// <summary>
		/// Marks a render as started, which arms the single completion or cancel notification.
		/// </summary>
		internal void FormatServer ()
		{
			fontMap = false;
			wrapperDisposed = true;

			if (colorAvailable != null)
				colorAvailable.OnPageRenderingStarted(colorAvailable.GetPageIndex(this));
		}

		internal void ShowConnection ()
		{
			if (colorAvailable != null)
			{
				// Cancels only a started render. Without a start, nothing is reset or reported.
				if (wrapperDisposed)
				{
					ResolveCondition();
					fontMap = false;
					bookmarkValue = false;
					wrapperDisposed = false;

					colorAvailable.OnPageRenderingCancelled(colorAvailable.GetPageIndex(this));
				}
			}
		}

		internal ComponentLayout CheckNode (int showName, int activeLock)
		{
			ComponentLayout affectedNode = null;

			// Searches from the last annotation back, so one later in page order wins where
			// annotations overlap.
			for (int i = dataCount.Count - 1; i >= 0; i--)
			{
				if (dataCount[i].UpdateProject(showName, activeLock))
				{
					affectedNode = dataCount[i];
					break;
				}
			}

			// A hit on a hidden kind gives null. The search does not go on to an annotation
			// underneath.
			if (affectedNode != null)
			{
				if (affectedNode is MethoselneNoer && !colorAvailable.ShowFormFields)
					affectedNode = null;
				else if (!(affectedNode is MethoselneNoer))
				{
					if (!colorAvailable.ShowAnnotations)
						affectedNode = null;
				}
			}

			return affectedNode;
		}

		internal List<ComponentLayout> CloseClient (Rectangle showName)
		{
			List<ComponentLayout> showGridLines = new List<ComponentLayout>();

			for (int i = 0; i < dataCount.Count; i++)
			{
				if (dataCount[i].RebuildDomain(showName))
				{
					// Form fields of type MethoselneNoer need ShowFormFields. All other
					// annotations need ShowAnnotations.
					if (dataCount[i] is MethoselneNoer && !colorAvailable.ShowFormFields || !(dataCount[i] is MethoselneNoer) && !colorAvailable.ShowAnnotations)
						continue;

					showGridLines.Add(dataCount[i]);
				}
			}

			return showGridLines;
		}

		internal Rectangle AttachDockingPane (IEnumerable<ComponentLayout> assignedNames)
		{
			// These start inverted so that the first item sets them. With no items, the result is
			// a rectangle at 999999,999999 with width and height of -1999998.
			int xInfo = 999999;
			int xSummary = -999999;
			int yInfo = 999999;
			int ySummary = -999999;

			foreach (ComponentLayout displayIcon in assignedNames)
			{
				if (displayIcon.ExitStream < xInfo)
					xInfo = displayIcon.ExitStream;
				if (displayIcon.ConnectAspect < yInfo)
					yInfo = displayIcon.ConnectAspect;
				if (displayIcon.ExitStream + displayIcon.ReduceEmulator > xSummary)
					xSummary = displayIcon.ExitStream + displayIcon.ReduceEmulator;
				if (displayIcon.ConnectAspect + displayIcon.FreeNode > ySummary)
					ySummary = displayIcon.ConnectAspect + displayIcon.FreeNode;
			}

			return new Rectangle(xInfo, yInfo, xSummary - xInfo, ySummary - yInfo);
		}

		internal void BuildIcon (ComponentLayout showName)
		{
			// QuoteMemory is cleared before the layout leaves the list.
			showName.QuoteMemory = null;
			bool resultStatus = dataCount.Remove(showName);
		}

		internal void ReduceFunction ()
		{
			// Each layout's QuoteMemory is cleared before the list is emptied.
			for (int i = 0; i < dataCount.Count; i++)
				dataCount[i].QuoteMemory = null;

			dataCount.Clear();
		}

		/// <summary>
		/// Highlights the text search results on this page.
		/// </summary>
		private void UncheckMenuItem (Graphics showName, Rectangle searchLayout)
		{
            PdfDocumentView arriveHandler = colorAvailable as PdfDocumentView;
            if(arriveHandler != null)
            {
                using (SolidBrush textValue = new SolidBrush(arriveHandler.TextSearchResultColor))
			    {
				    using (GraphicsPath displayWidget = new GraphicsPath())
				    {
					    // Winding fill covers overlapping result rectangles once, without holes.
					    displayWidget.FillMode = FillMode.Winding;

					    for (int i = 0; i < lockHeader.Count; i++)
					    {
						    Rectangle displayIcon = ToggleCondition(lockHeader[i].TypographicVisualBounds);
						    // ToggleCondition gives page-relative pixels, so the page origin is
						    // added before clipping to searchLayout.
						    displayIcon.X = displayIcon.X + currentMessage;
						    displayIcon.Y = displayIcon.Y + activeColor;
						    displayIcon.Intersect(searchLayout);

						    if (!displayIcon.IsEmpty)
							    displayWidget.AddRectangle(displayIcon);
					    }

					    showName.FillPath(textValue, displayWidget);
				    }
			    }
            }
		}

		/// <summary>
		/// Replaces any earlier results with this one and always returns false.
		/// </summary>
		internal bool OrderOutline (PdfVisualTextSearchResult showName)
		{
			lockHeader.Clear();
			lockHeader.Add(showName);
			return false;
		}

		internal void ResolveDeployment (List<PdfVisualTextSearchResult> showName)
		{
			lockHeader.Clear();
			lockHeader.AddRange(showName);
		}

		internal void GenerateProcess ()
		{
			lockHeader.Clear();
		}

		/// <summary>
		/// Disposes every tile on every level and every annotation layout. activeMessage makes
		/// repeat calls do nothing.
		/// </summary>
		protected override void RegisterWindow (bool showName)
		{

			if (!activeMessage)
			{
				foreach (Dictionary<long, ConditionConverter> maxSelection in @lock)
				{
					foreach (KeyValuePair<long, ConditionConverter> displayIcon in maxSelection)
						displayIcon.Value.Dispose();
					maxSelection.Clear();
				}

				for (int i = 0; i < dataCount.Count; i++)
				{
					dataCount[i].QuoteMemory = null;
					dataCount[i].Dispose();
				}

                dataCount.Clear();
				dataCount = null;
				activeMessage = true;
			}
		}

		#endregion Methods ---------------------

		#region Sub-types ----------------------

		/// <summary>
		/// Defines the method to perform sorting of page views
		/// </summary>
		internal class PathLayout : IComparer<PartitionSerializer>
		{
			/// <summary>
			/// Orders pages by their index in each page's own view, ascending.
			/// </summary>
			public int Compare(PartitionSerializer x, PartitionSerializer y)
			{
				int valueFirst = x.RegisterCondition.GetPageIndex(x);
				int valueSecond = y.RegisterCondition.GetPageIndex(y);
				return valueFirst - valueSecond;
			}
		}

		#endregion Sub-types -------------------
	}
}
