/*
 * Draws one PDF annotation as a grid of bitmap tiles over a host view, and serves as the base for
 * the annotation-specific subclasses that TogglePlugin picks by annotation type. FindFunction
 * measures the annotation's pixel box at a given scale and its offset in the host.
 * GenerateResource cuts that box into 512-pixel tiles and keeps those that pass the viewport test.
 * It reconciles them with the tiles already held in dataPosition under an integer key and hands
 * the new ones to the tile manager. FreeDatabase paints tiles as they arrive, while QuoteWindow,
 * CleanAssembly and ExtractStub redraw the held tiles onto a supplied Graphics. Most positions add
 * the host's offset to this object's own offset.
 */
using System.Collections.Generic;
using System.Drawing;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
	
namespace MivaFen.View.Win
{
	internal class ToolboxTree : LineTable
	{
		/// <summary>
		/// When set, the next FreeDatabase asks the host to repaint the whole annotation area
		/// instead of drawing only the delivered tiles, then clears the flag.
		/// </summary>
		private bool userDataCache;

		/// <summary>
		/// Width-to-height ratio of the annotation's visual rectangle, fixed at construction.
		/// </summary>
		private double reasonCount;

		protected ActivatorStream lastNode;

		protected PdfVisualAnnotation childVersion;

		/// <summary>
		/// Width and height recorded as the baseline for CheckView's scale factors; FindFunction
		/// and CheckView(true) set them.
		/// </summary>
		private int versionInstance;

		private int previousGenerator;

		/// <summary>
		/// Horizontal and vertical scale of the current size against the baseline, used by
		/// ExtractStub's scaled branch; they are reset to 1.0 whenever a new size is measured.
		/// </summary>
		private double valuesMap;

		private double activeQuery;

		/// <summary>
		/// Gates every adorner draw through TestNetwork in this class.
		/// </summary>
		private bool previousValues;

		/// <summary>
		/// When set, TestNetwork picks the adorner index from DeleteAddin instead of index 0.
		/// </summary>
		private bool nextReason;

		private object messagePosition;

		internal ActivatorStream AllocateFile
		{
			get
			{
				return lastNode;
			}
			set
			{
				lastNode = value;
			}
		}

		internal PdfVisualAnnotation JoinImage
		{
			get
			{
				return childVersion;
			}
			set
			{
				childVersion = value;
			}
		}

		internal double ConnectDomain
		{
			get
			{
				return reasonCount;
			}
		}

		/// <summary>
		/// Absolute horizontal position: the host's offset plus this object's offset within it.
		/// </summary>
		internal int CopyBuilder
		{
			get
			{
				return colorToken + lastNode.HideStore;
			}
		}

		/// <summary>
		/// Absolute vertical position, built the same way as CopyBuilder.
		/// </summary>
		internal int GeneratePage
		{
			get
			{
				return nodeSet + lastNode.DeletePane;
			}
		}

		internal override PdfStandardRectangle LoadPartition
		{
			get
			{
				// Converts to page space, then moves the rectangle to the origin while keeping its
				// size; for example, LLX 100 and URX 250 give a width of 150.
				PdfStandardRectangle pdfStandardRectangle = childVersion.Annotation.Page.ConvertVisualRectangleToStandardRectangle(childVersion.Annotation.VisualRectangle);
				pdfStandardRectangle = new PdfStandardRectangle(0.0, 0.0, pdfStandardRectangle.URX - pdfStandardRectangle.LLX, pdfStandardRectangle.URY - pdfStandardRectangle.LLY);
				return pdfStandardRectangle;
			}
		}

		internal override int ShowDockingPane
		{
			get
			{
				return childVersion.Annotation.Page.Rotation;
			}
		}

		internal bool DeleteEmulator
		{
			get
			{
				return previousValues;
			}
			set
			{
				previousValues = value;
			}
		}

		internal bool QuoteProject
		{
			get
			{
				return nextReason;
			}
			set
			{
				nextReason = value;
			}
		}

		internal object EnableDialog
		{
			get
			{
				return messagePosition;
			}
			set
			{
				messagePosition = value;
			}
		}

		protected virtual bool ShowProject
		{
			get
			{
				return valuesSet.ShowAnnotations;
			}
		}

		/// <summary>
		/// Starts both scale factors at 1.0. For a 200 by 100 visual rectangle the aspect ratio is
		/// 2.0.
		/// </summary>
		protected ToolboxTree(PdfVisualAnnotation reasonSet, ActivatorStream wrapperSet)
		{
			lastNode = wrapperSet;
			childVersion = reasonSet;
			valuesMap = (activeQuery = 1.0);
			userDataCache = false;
			reasonCount = reasonSet.VisualRectangle.Width / reasonSet.VisualRectangle.Height;
		}

		/// <summary>
		/// Sets the scale factors to the current size over the baseline, so a baseline width of 200
		/// and a current width of 300 give 1.5. Passing true then adopts the current size as the
		/// new baseline, so a second call yields 1.0.
		/// </summary>
		internal void CheckView(bool reasonSet)
		{
			valuesMap = (double)variableLength / (double)versionInstance;
			activeQuery = (double)keywordsSet / (double)previousGenerator;
			if (reasonSet)
			{
				versionInstance = variableLength;
				previousGenerator = keywordsSet;
			}
		}

		/// <summary>
		/// Requests a full host repaint on the next tile delivery.
		/// </summary>
		internal void EditPath()
		{
			userDataCache = true;
		}

		/// <summary>
		/// Tests the annotation's absolute rectangle against a client area of the given size that
		/// starts at 0,0.
		/// </summary>
		internal override bool ExtractOptions(int reasonSet, int wrapperSet)
		{
			return LineTable.ExtractOptions(lastNode.HideStore + colorToken, lastNode.DeletePane + nodeSet, variableLength, keywordsSet, 0, 0, reasonSet, wrapperSet);
		}

		/// <summary>
		/// Draws the held tiles for the current DeployBuilder key at their natural size. It does
		/// nothing unless containerHeader and ShowProject are both true, and it skips tiles that
		/// have no bitmap yet.
		/// </summary>
		internal override void QuoteWindow(System.Drawing.Graphics reasonSet)
		{
			if (!containerHeader || !ShowProject)
			{
				return;
			}
			int key = DeployBuilder();
			foreach (KeyValuePair<long, ProjectContext> item in dataPosition[key])
			{
				ProjectContext value = item.Value;
				if (item.Value.ExtractOptions != null)
				{
					reasonSet.DrawImageUnscaled(item.Value.ExtractOptions.IncreaseStream, lastNode.HideStore + HideStore + value.NavigateView, lastNode.DeletePane + DeletePane + value.PrintMenu);
				}
			}
			if (previousValues)
			{
				TestNetwork(reasonSet, QuoteProject);
			}
		}

		/// <summary>
		/// Draws the held tiles relative to this object's own offset only, without the host offset,
		/// each scaled by queryID over the tile's AddVector. For example, 200 over 100 gives 2.0,
		/// so a tile at 256 with a width of 512 lands at offset plus 512 with a width of 1024.
		/// Adding 0.5 before truncating rounds to the nearest pixel.
		/// </summary>
		internal void CleanAssembly(System.Drawing.Graphics reasonSet)
		{
			float num = 0f;
			int key = DeployBuilder();
			foreach (KeyValuePair<long, ProjectContext> item in dataPosition[key])
			{
				if (item.Value.ExtractOptions != null)
				{
					ProjectContext value = item.Value;
					num = (float)queryID / (float)value.AddVector;
					int num2 = (int)((double)(float)(HideStore + num * (float)value.NavigateView) + 0.5);
					int num3 = (int)((double)(float)(DeletePane + num * (float)value.PrintMenu) + 0.5);
					int num4 = (int)((double)(num * (float)value.InsertBookmark) + 0.5);
					int num5 = (int)((double)(num * (float)value.ClearTemplate) + 0.5);
					reasonSet.DrawImage(item.Value.ExtractOptions.IncreaseStream, num2, num3, num4, num5);
				}
			}
			if (previousValues)
			{
				TestNetwork(reasonSet, QuoteProject);
			}
		}

		/// <summary>
		/// Callback for a batch of finished tiles under key queryID. The optional FormatMethod pass
		/// runs first, before any of the early returns.
		/// </summary>
		internal override void FreeDatabase(IEnumerable<ProjectContext> reasonSet, bool wrapperSet, int queryID, object containerHeader)
		{
			if (wrapperSet)
			{
				FormatMethod(reasonSet, true, queryID);
			}
			// Tiles belong on screen only while the key matches the current DeployBuilder key and
			// the annotation is shown.
			if (!this.containerHeader || DeployBuilder() != queryID || !ShowProject)
			{
				return;
			}
			ListPartition(reasonSet);
			if (lastNode != null)
			{
				MenuItemManager connectClient = lastNode.ConnectClient;
				// A missing or disposed client ends the call, and so does an annotation that lies
				// outside the client area.
				if (connectClient == null || connectClient.IsControlDisposed)
				{
					return;
				}
				Size availableClientSize = connectClient.AvailableClientSize;
				if (!ExtractOptions(availableClientSize.Width, availableClientSize.Height))
				{
					return;
				}
				using (System.Drawing.Graphics graphics = connectClient.CreateControlGraphics())
				{
					if (userDataCache)
					{
						lastNode.ExtractStub(graphics, new Rectangle(lastNode.HideStore + colorToken, lastNode.DeletePane + nodeSet, variableLength, keywordsSet), false, null);
						userDataCache = false;
					}
					else
					{
						// Clips to the client so that partly visible tiles are not drawn past its
						// edges. A tile is drawn only if it is still held under this key and its
						// ResolveTeltanex matches ConnectFile.
						graphics.SetClip(new Rectangle(0, 0, availableClientSize.Width, availableClientSize.Height));
						foreach (ProjectContext item in reasonSet)
						{
							if (dataPosition[queryID].ContainsKey(item.CleanDialog) && item.ResolveTeltanex == ConnectFile)
							{
								graphics.DrawImageUnscaled(item.ExtractOptions.IncreaseStream, lastNode.HideStore + HideStore + item.NavigateView, lastNode.DeletePane + DeletePane + item.PrintMenu);
							}
						}
					}
					// The adorner index is honoured only when DeleteAddin returns nonzero and
					// nextReason is set.
					if (HidePartition && previousValues)
					{
						bool num = DeleteAddin() != 0;
						TestNetwork(graphics, num && nextReason);
					}
				}
			}
			else
			{
				// With no host, both the delivered tiles and every tile held for the key are
				// disposed, and the key's map is emptied.
				foreach (ProjectContext item2 in reasonSet)
				{
					item2.Dispose();
				}
				foreach (ProjectContext value in dataPosition[queryID].Values)
				{
					value.Dispose();
				}
				dataPosition[queryID].Clear();
			}
		}

		/// <summary>
		/// Repaints the held tiles that intersect the invalid rectangle. With queryID true, each
		/// tile's position and size are scaled by valuesMap and activeQuery: at 1.5, a tile at 512
		/// with a width of 512 becomes 768 wide. Otherwise tiles are drawn unscaled.
		/// </summary>
		internal void ExtractStub(System.Drawing.Graphics reasonSet, Rectangle wrapperSet, bool queryID)
		{
			if (!containerHeader || !ShowProject)
			{
				return;
			}
			int key = DeployBuilder();
			if (queryID)
			{
				foreach (KeyValuePair<long, ProjectContext> item2 in dataPosition[key])
				{
					int num = lastNode.HideStore + colorToken + (int)(valuesMap * (double)item2.Value.NavigateView + 0.5);
					int num2 = lastNode.DeletePane + nodeSet + (int)(activeQuery * (double)item2.Value.PrintMenu + 0.5);
					int num3 = (int)(valuesMap * (double)item2.Value.InsertBookmark + 0.5);
					int num4 = (int)(activeQuery * (double)item2.Value.ClearTemplate + 0.5);
					Rectangle rect = new Rectangle(num, num2, num3, num4);
					if (wrapperSet.IntersectsWith(rect) && item2.Value.ExtractOptions != null)
					{
						reasonSet.DrawImage(item2.Value.ExtractOptions.IncreaseStream, num, num2, num3, num4);
					}
				}
			}
			else
			{
				foreach (KeyValuePair<long, ProjectContext> item3 in dataPosition[key])
				{
					Rectangle rect2 = new Rectangle(lastNode.HideStore + colorToken + item3.Value.NavigateView, lastNode.DeletePane + nodeSet + item3.Value.PrintMenu, item3.Value.InsertBookmark, item3.Value.ClearTemplate);
					if (wrapperSet.IntersectsWith(rect2) && item3.Value.ExtractOptions != null)
					{
						reasonSet.DrawImageUnscaled(item3.Value.ExtractOptions.IncreaseStream, lastNode.HideStore + colorToken + item3.Value.NavigateView, lastNode.DeletePane + nodeSet + item3.Value.PrintMenu);
					}
				}
			}
			if (previousValues)
			{
				TestNetwork(reasonSet, QuoteProject);
			}
		}

		/// <summary>
		/// Draws the adorner over the annotation's rectangle using the view's selection-rectangle
		/// appearance, and draws nothing when containerHeader is false or no adorner exists for the
		/// index.
		/// </summary>
		protected virtual void TestNetwork(System.Drawing.Graphics reasonSet, bool wrapperSet)
		{
			if (containerHeader)
			{
				int annotationIndex = nextReason ? DeleteAddin() : 0;
				BitmapType annotationResizeAdorner = (BitmapType)valuesSet.GetAnnotationResizeAdorner(annotationIndex);
				if (annotationResizeAdorner != null)
				{
					annotationResizeAdorner.NavigateMemory(reasonSet, new Rectangle(lastNode.HideStore + HideStore, lastNode.DeletePane + DeletePane, variableLength, keywordsSet), ((PdfDocumentView)(object)valuesSet).AnnotationSelectionRectangleAppearance);
				}
			}
		}

		/// <summary>
		/// Hook that runs on each delivered batch before drawing; it does nothing here.
		/// </summary>
		protected virtual void ListPartition(IEnumerable<ProjectContext> reasonSet)
		{
		}

		/// <summary>
		/// Measures the annotation at the given scale and bumps versionList. The image box array
		/// holds left, top, right and bottom, so width is array[2] minus array[0]. That size
		/// becomes the new baseline and the scales reset to 1.0. The offset comes from mapping the
		/// visual rectangle's top-left through the host.
		/// </summary>
		internal override void FindFunction(int reasonSet, double wrapperSet)
		{
			versionList++;
			queryID = reasonSet;
			PdfPage page = childVersion.Annotation.Page;
			PdfVisualRectangle visualRectangle = childVersion.Annotation.VisualRectangle;
			int[] array = PdfPageRenderer.GetImageBoxForVisual(page.ConvertVisualRectangleToStandardRectangle(visualRectangle), page.Rotation, page.UserUnit * wrapperSet, page.UserUnit * wrapperSet);
			variableLength = array[2] - array[0];
			versionInstance = variableLength;
			keywordsSet = array[3] - array[1];
			previousGenerator = keywordsSet;
			containerToken = array[0];
			session = array[1];
			Point point = lastNode.CleanSelection(visualRectangle.Left, visualRectangle.Top);
			colorToken = point.X;
			nodeSet = point.Y;
			valuesMap = (activeQuery = 1.0);
		}

		/// <summary>
		/// Hit test on half-open ranges: with a left edge of 100 and a width of 50, x 149 is inside
		/// and x 150 is not.
		/// </summary>
		internal override bool CleanTreeNode(int reasonSet, int wrapperSet)
		{
			if (reasonSet >= lastNode.HideStore + colorToken && reasonSet < lastNode.HideStore + colorToken + variableLength && wrapperSet >= lastNode.DeletePane + nodeSet)
			{
				return wrapperSet < lastNode.DeletePane + nodeSet + keywordsSet;
			}
			return false;
		}

		/// <summary>
		/// Tests whether the given rectangle meets the annotation's absolute rectangle.
		/// </summary>
		internal virtual bool PublishEditor(Rectangle reasonSet)
		{
			return LineTable.ExtractOptions(reasonSet.Left, reasonSet.Top, reasonSet.Width, reasonSet.Height, lastNode.HideStore + colorToken, lastNode.DeletePane + nodeSet, variableLength, keywordsSet);
		}

		/// <summary>
		/// The parameters are the key, zoom, client width and client height. For a width of 1100
		/// there are (1100+511)/512 = 3 columns, and the last one is 1100-1024 = 76 pixels wide.
		/// </summary>
		internal override void GenerateResource(int reasonSet, int wrapperSet, int queryID, int containerHeader)
		{
			MenuItemManager connectClient = lastNode.ConnectClient;
			Dictionary<long, ProjectContext> dictionary = new Dictionary<long, ProjectContext>();
			int num = (keywordsSet + 512 - 1) / 512;
			int num2 = (variableLength + 512 - 1) / 512;
			for (int i = 0; i < num; i++)
			{
				for (int j = 0; j < num2; j++)
				{
					int num3 = j * 512;
					int num4 = i * 512;
					int num5 = System.Math.Min(variableLength - num3, 512);
					int num6 = System.Math.Min(keywordsSet - num4, 512);
					// Keeps only tiles whose absolute rectangle passes the test against the client
					// area of width queryID and height containerHeader.
					if (LineTable.ExtractOptions(lastNode.HideStore + colorToken + num3, lastNode.DeletePane + nodeSet + num4, num5, num6, 0, 0, queryID, containerHeader))
					{
						ProjectContext projectContext = new ProjectContext(this, reasonSet, wrapperSet, i, j, num5, num6);
						dictionary.Add(projectContext.CleanDialog, projectContext);
					}
				}
			}
			// The array is sized to the larger key set so that both copies below fit. Walking it
			// backwards from an array copy lets entries be removed without changing a collection
			// that is being enumerated.
			int num7 = System.Math.Max(dataPosition[reasonSet].Count, dictionary.Count);
			if (num7 > 0)
			{
				long[] array = new long[num7];
				dataPosition[reasonSet].Keys.CopyTo(array, 0);
				for (int num8 = dataPosition[reasonSet].Count - 1; num8 >= 0; num8--)
				{
					if (!dictionary.ContainsKey(array[num8]))
					{
						((PaneScope)connectClient.TileManager).IncreaseStream.ProcessResource(dataPosition[reasonSet][array[num8]]);
						bool flag = dataPosition[reasonSet].Remove(array[num8]);
					}
				}
				dictionary.Keys.CopyTo(array, 0);
				for (int num9 = dictionary.Count - 1; num9 >= 0; num9--)
				{
					// New tiles whose key is already held are dropped, so only missing tiles are
					// requested.
					if (dataPosition[reasonSet].ContainsKey(array[num9]))
					{
						bool flag = dictionary.Remove(array[num9]);
					}
				}
			}
			// Pixels per PDF point: zoom percent over 100 times DPI over 72. A zoom of 150 at 96
			// DPI gives 1.5 × 1.333 = 2.0. The same value serves as both scale and quality.
			double num10 = (double)connectClient.ScaledZoom / 100.0 * (double)connectClient.ActiveDpi / 72.0;
			double quality = (double)connectClient.ScaledZoom / 100.0 * (double)connectClient.ActiveDpi / 72.0;
			// The tile manager's results are written back into the key's map, replacing any
			// existing entries.
			foreach (KeyValuePair<long, ProjectContext> item in ((PaneScope)connectClient.TileManager).ReplaceEmulator(this, dictionary, messageMap, reasonSet, num10, quality))
			{
				dataPosition[reasonSet][item.Key] = item.Value;
			}
		}
			
		/// <summary>
		/// Passes every held tile for the key to ProcessResource, empties the map, and then
		/// notifies messageMap for that key.
		/// </summary>
		internal override void InsertConnection(int reasonSet)
		{
			MenuItemManager connectClient = lastNode.ConnectClient;
			foreach (KeyValuePair<long, ProjectContext> item in dataPosition[reasonSet])
			{
				((PaneScope)connectClient.TileManager).IncreaseStream.ProcessResource(item.Value);
			}
			dataPosition[reasonSet].Clear();
			messageMap.InsertOutline(reasonSet);
		}

		/// <summary>
		/// Tests one tile's absolute rectangle against the given client size. It reads lastNode
		/// once into a local and returns false when there is no host.
		/// </summary>
		internal override bool BatchBuildMemory(ProjectContext reasonSet, int wrapperSet, int queryID)
		{
			ActivatorStream activatorStream = lastNode;
			if (activatorStream == null)
			{
				return false;
			}
			return LineTable.ExtractOptions(reasonSet.NavigateView + colorToken + activatorStream.HideStore, reasonSet.PrintMenu + nodeSet + activatorStream.DeletePane, reasonSet.InsertBookmark, reasonSet.ClearTemplate, 0, 0, wrapperSet, queryID);
		}

		/// <summary>
		/// Runs only when messageMap.JoinLine is positive, and disposes each delivered tile that
		/// messageMap.SearchQueue does not accept.
		/// </summary>
		protected override void FormatMethod(IEnumerable<ProjectContext> reasonSet, bool wrapperSet, int queryID)
		{
			if (messageMap.JoinLine > 0)
			{
				foreach (ProjectContext item in reasonSet)
				{
					ProjectContext projectContext = item;
					if (!messageMap.SearchQueue(projectContext))
					{
						projectContext.Dispose();
					}
				}
			}
		}

		internal void PublishFile()
		{
		}

		internal void CloneConfig()
		{
		}

		/// <summary>
		/// Full refresh: the scales are adopted, every tile under the key is released before
		/// GenerateResource rebuilds the grid, and the next delivery triggers a host repaint. A key
		/// of 0 also bumps versionList.
		/// </summary>
		internal void ReplaceWindow(int reasonSet)
		{
			if (reasonSet == 0)
			{
				versionList++;
			}
			CheckView(true);
			InsertConnection(reasonSet);
			((PaneScope)valuesSet.TileManager).ShowStore(childVersion.ListClient);
			userDataCache = true;
			GenerateResource(reasonSet, valuesSet.ScaledZoom, valuesSet.AvailableClientSize.Width, valuesSet.AvailableClientSize.Height);
		}

		/// <summary>
		/// Adorner index hook; the base returns 0.
		/// </summary>
		protected virtual int DeleteAddin()
		{
			return 0;
		}

		/// <summary>
		/// Passes the coordinates and rectangle to the adorner selected by DeleteAddin.
		/// </summary>
		internal virtual TeltanexInfo InsertBuilder(int reasonSet, int wrapperSet, Rectangle queryID)
		{
			BitmapType annotationResizeAdorner = (BitmapType)valuesSet.GetAnnotationResizeAdorner(DeleteAddin());
			return annotationResizeAdorner.DisconnectClient(reasonSet, wrapperSet, queryID);
		}

		internal virtual ComponentType EditBitmap(object reasonSet)
		{
			return null;
		}

		/// <summary>
		/// Factory that picks the subclass for the annotation's type and falls back to ToolboxTree
		/// itself for unlisted types.
		/// </summary>
		internal static ToolboxTree TogglePlugin(PdfVisualAnnotation reasonSet, ActivatorStream wrapperSet)
		{
			ToolboxTree toolboxTree = null;
			switch (reasonSet.Annotation.Type)
			{
				case PdfAnnotationType.Text:
					toolboxTree = new ComponentService(reasonSet as PdfVisualTextAnnotation, wrapperSet);
					break;
				case PdfAnnotationType.FileAttachment:
					toolboxTree = new SelectionAttribute(reasonSet as PdfVisualFileAttachmentAnnotation, wrapperSet);
					break;
				case PdfAnnotationType.Circle:
					toolboxTree = new PartitionDesigner(reasonSet as PdfVisualCircleAnnotation, wrapperSet);
					break;
				case PdfAnnotationType.Square:
				// Cloud square annotations reuse the square handler.
				case PdfAnnotationType.CloudSquare:
					toolboxTree = new Addin(reasonSet as PdfVisualSquareAnnotation, wrapperSet);
					break;
				case PdfAnnotationType.Link:
					toolboxTree = new PluginScope(reasonSet as PdfVisualLinkAnnotation, wrapperSet);
					break;
				case PdfAnnotationType.RubberStamp:
					toolboxTree = new AssemblyResolver(reasonSet as PdfVisualRubberStampAnnotation, wrapperSet);
					break;
				case PdfAnnotationType.Line:
					toolboxTree = new VectorSettings(reasonSet as PdfVisualLineAnnotation, wrapperSet);
					break;
				case PdfAnnotationType.Ink:
					toolboxTree = new ToolbarCollection(reasonSet as PdfVisualInkAnnotation, wrapperSet);
					break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.PolyLine:
				// Cloud polygon annotations reuse the polyline handler.
				case PdfAnnotationType.CloudPolygon:
					toolboxTree = new StoreDesigner(reasonSet as PdfVisualPolylineAnnotation, wrapperSet);
					break;
				case PdfAnnotationType.TextMarkup:
					toolboxTree = new RegistryFactory(reasonSet as PdfVisualTextMarkupAnnotation, wrapperSet);
					break;
				case PdfAnnotationType.FreeText:
					toolboxTree = new MenuItem(reasonSet as PdfVisualFreeTextAnnotation, wrapperSet);
					break;
				case PdfAnnotationType.Widget:
				{
					// A widget that is a field widget becomes ProjectTree when it is a radio
					// button or check box, and MenuService otherwise. Any other widget gets the
					// base class.
					PdfVisualFieldWidget pdfVisualFieldWidget = reasonSet as PdfVisualFieldWidget;
					if (pdfVisualFieldWidget != null)
					{
						PdfFieldType type = pdfVisualFieldWidget.Widget.Field.Type;
						if (type != PdfFieldType.RadioButton && type != PdfFieldType.CheckBox)
						{
							toolboxTree = new MenuService(pdfVisualFieldWidget, wrapperSet);
						}
						else
						{
							toolboxTree = new ProjectTree(pdfVisualFieldWidget as PdfVisualCheckWidget, wrapperSet);
						}
					}
					else
					{
						toolboxTree = new ToolboxTree(reasonSet, wrapperSet);
					}
					break;
				}
				default:
					toolboxTree = new ToolboxTree(reasonSet, wrapperSet);
					break;
			}
			return toolboxTree;
		}
	}
}
