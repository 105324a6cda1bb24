/*
 * Wraps a PdfVisualAnnotation so it can be laid out, hit-tested and tiled inside a DialogSettings
 * view. ClearXmlFile measures the annotation's pixel box at a zoom and stores its size and its
 * position relative to the view's DeployImage and RegisterComponent offsets. The hit tests and
 * visibility checks add those offsets back. ReplaceFunction cuts the box into 512-pixel tiles that
 * pass a visibility check and hands them to childId and the TileManager. JoinXmlFile later takes
 * finished tiles and applies them only while childId's IncreaseDomain still matches the token they
 * carry. The static IncreaseOptions picks the subclass for each annotation type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Core;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using MivaFen.View;
using System.Windows.Media.Effects;
using MivaFen.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Forms;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Represents the base class for <see cref="PdfVisualAnnotation"/> wrappers.
	/// </summary>
	internal class ConditionStream : ControlContext
	{
		/// <summary>
		/// The containing view; its DeployImage and RegisterComponent are added to rootPath and
		/// reasonAvailable wherever a view-space position is needed.
		/// </summary>
		protected DialogSettings parentView;

		protected PdfVisualAnnotation lastOutput;

		/// <summary>
		/// Set once in the constructor and not changed by anything in this class, so later moves or
		/// resizes through DisposeProcess leave it as it was.
		/// </summary>
		private double aspectRatio;

		/// <summary>
		/// previousWidth and previousHeight are the baseline sizes for SplitToolbox. ClearXmlFile
		/// sets them, and so does SplitToolbox(true); until then they are zero.
		/// </summary>
		private int previousWidth;

		private int previousHeight;

		private double horizontalScale;

		private double verticalScale;

		private Object tag;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionStream"/> class.
		/// </summary>
		/// <param name="annotation">The annotation to wrap.</param>
		/// <param name="parent">The view that will contain the wrapper.</param>
		protected ConditionStream(PdfVisualAnnotation annotation, DialogSettings parent)
		{
			this.parentView = parent;
			this.lastOutput = annotation;
			this.horizontalScale = this.verticalScale = 1.0;
			// Width over height of the visual rectangle, e.g. 200 by 100 gives 2.0; a zero height
			// makes this a double division by zero (infinity or NaN), not an exception.
			this.aspectRatio = annotation.VisualRectangle.Width / annotation.VisualRectangle.Height;
		}

		/// <summary>
		/// Gets the view this wrapper is contained in.
		/// </summary>
		internal DialogSettings ConnectStub
		{
			get
			{
				return this.parentView;
			}
			set
			{
				this.parentView = value;
			}
		}

		/// <summary>
		/// Gets the wrapped <see cref="PdfVisualAnnotation"/>.
		/// </summary>
		internal PdfVisualAnnotation SearchServer
		{
			get
			{
				return this.lastOutput;
			}
			set
			{
				this.lastOutput = value;
			}
		}

		/// <summary>
		/// Gets the aspect ratio.
		/// </summary>
		internal double TestFile
		{
			get
			{
				return this.aspectRatio;
			}
		}

		/// <summary>
		/// Gets x coordinate of the left most point.
		/// </summary>
		internal int ViewOptions
		{
			get
			{
				// The stored offset plus the view's horizontal offset, the same sum that
				// ReduceContext and the CopyMenu calls use as the left edge.
				return this.rootPath + this.parentView.DeployImage;
			}
		}

		/// <summary>
		/// Gets y coordinate of the top most point.
		/// </summary>
		internal int DeleteActivator
		{
			get
			{
				return this.reasonAvailable + this.parentView.RegisterComponent;
			}
		}

		/// <summary>
		/// Gets the rectangle representing the annotation with its own rotation applied and placed at the coordinates (0, 0).
		/// </summary>
		internal override PdfStandardRectangle QuoteIcon
		{
			get
			{
				// Converts to the page's standard rectangle first, so the width and height below
				// come out after the page mapping; the result is then moved to the origin, e.g.
				// LLX 50 and URX 150 give width 100.
				PdfStandardRectangle rect = this.lastOutput.Annotation.Page.ConvertVisualRectangleToStandardRectangle(this.lastOutput.Annotation.VisualRectangle);
				rect = new PdfStandardRectangle(0.0, 0.0, rect.URX - rect.LLX, rect.URY - rect.LLY);
				return rect;
			}
		}

		/// <summary>
		/// Gets the rotation of the page.
		/// </summary>
		internal override int FormatMenu
		{
			get
			{
				return this.lastOutput.Annotation.Page.Rotation;
			}
		}

		internal Object AddComponent
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		/// <summary>
		/// Calculates zoom.
		/// </summary>
		internal void SplitToolbox(bool zoomToWidth)
		{
			// Ratio of the current pixel size to the baseline, e.g. uriSet 300 over previousWidth
			// 200 gives 1.5. Passing true then makes the current size the new baseline, so an
			// immediate second call yields 1.0.
			this.horizontalScale = (double)this.uriSet / (double)this.previousWidth;
			this.verticalScale = (double)this.containerMap / (double)this.previousHeight;

			if (zoomToWidth)
			{
				this.previousWidth = this.uriSet;
				this.previousHeight = this.containerMap;
			}
		}

		internal virtual ServerInfo RegisterContext()
		{
			return new ServerInfo(this);
		}

		internal override bool CopyMenu(int x, int y)
		{
			// Passes the annotation's view-space box first, then a box anchored at 0,0 with x and
			// y as its last two values, to the eight-argument CopyMenu overload.
			return this.CopyMenu(this.parentView.DeployImage + this.rootPath, this.parentView.RegisterComponent + this.reasonAvailable, this.uriSet, this.containerMap, 0, 0, x, y);
		}

		internal override void JoinXmlFile(IEnumerable<AssistantOptions> tiles, bool completely, int primaryToken, object count)
		{
			if (completely)
				this.QuoteDialog(tiles, true, primaryToken);

			// With no childId the epoch is 0, so only a primaryToken of 0 can match. When the flag
			// is off or the tokens differ, the tiles are neither applied nor disposed here.
			int epoch = this.childId != null ? this.childId.IncreaseDomain() : 0;
			if (this.propStoreHandle && epoch == primaryToken)
			{
				// With a view, each tile gets QuoteIcon, then the subclass hook, then childId
				// receives them. Without a view they are only disposed.
				if (this.parentView != null)
				{
					foreach (AssistantOptions tile in tiles)
					{
						tile.QuoteIcon();
					}
					this.ReduceCondition(tiles);
					if (this.childId != null)
						this.childId.FreeBitmap(tiles);
				}
				else
				{
					foreach (AssistantOptions tile in tiles)
					{
						tile.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Does nothing by default; subclasses can act on tiles after QuoteIcon has run on each and
		/// before childId receives them.
		/// </summary>
		protected virtual void ReduceCondition(IEnumerable<AssistantOptions> tiles) { }

		internal override void ClearXmlFile(int rotation, double zoom)
		{
			// Bumps a counter and records the rotation, then rebuilds size and position from
			// scratch. The box is read as left, top, right, bottom, e.g. {10,20,310,220} gives 300
			// by 200 with origin 10,20.
			this.rootData++;
			this.parentFilter = rotation;

			PdfPage page = this.lastOutput.Annotation.Page;
			PdfVisualRectangle rect = this.lastOutput.Annotation.VisualRectangle;

			// The zoom scales the page's UserUnit equally on both axes.
			int[] box = PdfPageRenderer.GetImageBoxForVisual(page.ConvertVisualRectangleToStandardRectangle(rect), page.Rotation, page.UserUnit * zoom, page.UserUnit * zoom);

			this.uriSet = box[2] - box[0];
			// The baselines are reset to the new size, and the scales are set back to 1.0 below,
			// so scaling starts fresh after every layout.
			this.previousWidth = this.uriSet;
			this.containerMap = box[3] - box[1];
			this.previousHeight = this.containerMap;
			this.propStoreToken = box[0];
			this.reasonEnabled = box[1];

			// The position comes from the view's own mapping of the rectangle's top-left corner;
			// the int casts truncate toward zero.
			Point p = this.parentView.ReplaceCommand(rect.Left, rect.Top);
			this.rootPath = (Int32)p.X;
			this.reasonAvailable = (Int32)p.Y;

			this.horizontalScale = this.verticalScale = 1.0;
		}

		internal override bool ReduceContext(int x, int y)
		{
			// Half-open bounds: with a left edge of 100 and a width of 50, x = 100 is inside and x
			// = 150 is not.
			return x >= this.parentView.DeployImage + this.rootPath && x < this.parentView.DeployImage + this.rootPath + this.uriSet
				&& y >= this.parentView.RegisterComponent + this.reasonAvailable && y < this.parentView.RegisterComponent + this.reasonAvailable + this.containerMap;
		}

		internal virtual bool IncreaseFile(Rect rect)
		{
			// The rectangle is truncated to ints and passed first, with the annotation box second,
			// the reverse of the order used by CopyMenu(x, y).
			return this.CopyMenu((Int32)rect.Left, (Int32)rect.Top, (Int32)rect.Width, (Int32)rect.Height, this.parentView.DeployImage + this.rootPath, this.parentView.RegisterComponent + this.reasonAvailable, this.uriSet, this.containerMap);
		}

		internal override void ReplaceFunction(int screen, int zoom, int width, int height)
		{
			ConditionLayout config = this.parentView.GenerateRegistry;
			Dictionary<long, AssistantOptions> tiles = new Dictionary<long, AssistantOptions>();
			// tile the annotation in 512x512 tiles.
			int tilesY = (this.containerMap + 512 - 1) / 512;
			// Both counts round up, e.g. a height of 1100 gives (1100 + 511) / 512 = 3 rows, with
			// the last row 1100 - 1024 = 76 pixels tall.
			int tilesX = (this.uriSet + 512 - 1) / 512;

			for (int j = 0; j < tilesY; j++)
			{
				for (int k = 0; k < tilesX; k++)
				{
					// tile x and y coords are within the annotation
					int tileX = k * 512;
					int tileY = j * 512;
					int tileWidth = Math.Min(this.uriSet - tileX, 512);
					int tileHeight = Math.Min(this.containerMap - tileY, 512);

					// Only tiles that pass the check against the 0,0,width,height area are
					// created. They are keyed by TestCommand, and Dictionary.Add throws if two
					// tiles yield the same key.
					if (this.CopyMenu(this.parentView.DeployImage + this.rootPath + tileX, this.parentView.RegisterComponent + this.reasonAvailable + tileY, tileWidth, tileHeight, 0, 0, width, height))
					{
						AssistantOptions tile = new AssistantOptions(this, screen, zoom, j, k, tileWidth, tileHeight);
						tiles.Add(tile.TestCommand, tile);
					}
				}
			}

			// childId receives the new set only when its IncreaseDomain equals the screen these
			// tiles were built for.
			if (this.childId != null && this.childId.IncreaseDomain() == screen)
			{
				this.childId.SavePartition(tiles);
				this.childId.FormatMenu(tiles);
			}

			// Percent zoom times dpi over 72, e.g. 150 % at 96 dpi gives 1.5 × 96 / 72 = 2.0; both
			// axes get the same value.
			double hzoom = (config.ScaledZoom / 100.0) * config.ActiveDpi / 72.0;
			double vzoom = (config.ScaledZoom / 100.0) * config.ActiveDpi / 72.0;

			Dictionary<long, AssistantOptions> old = ((PartitionToken)config.TileManager).FormatResource(tiles, colorMap, screen, hzoom, vzoom);

			List<AssistantOptions> tilesList = new List<AssistantOptions>();

			// Only returned tiles whose CloseTreeNode is false go to childId. IncreaseComponent is
			// called only when that count equals the number of tiles built above.
			foreach (KeyValuePair<long, AssistantOptions> pair in old)
			{
				if (pair.Value.CloseTreeNode == false)
				{
					tilesList.Add((AssistantOptions)pair.Value);
				}
			}

			if (this.childId != null)
			{
				this.childId.FreeBitmap(tilesList);

				if (tilesList.Count == tiles.Count)
					this.childId.IncreaseComponent();
			}
		}

		internal override void TestCommand(int screen)
		{
			colorMap.OrderAssistant(screen);
		}

		internal override bool DisableComponent(AssistantOptions tile, int rotation, int screen)
		{
			// Sums the tile's offset inside the annotation, the annotation's offset and the view's
			// offset; rotation and screen fill the last two slots.
			return this.CopyMenu(tile.IncreaseFile + this.rootPath + this.parentView.DeployImage, tile.DisposeProcess + this.reasonAvailable + this.parentView.RegisterComponent, tile.JoinVector, tile.NavigateDialog, 0, 0, rotation, screen);
		}

		protected override void QuoteDialog(IEnumerable<AssistantOptions> tiles, bool completely, int primaryToken)
		{
			// This version ignores completely and primaryToken. A positive RebuildConfig removes
			// the tiles from colorMap, zero calls childId's IncreaseComponent, and a negative
			// value does neither.
			if (colorMap.RebuildConfig > 0)
			{
				colorMap.DeleteConnection(tiles);
			}

			if (colorMap.RebuildConfig == 0 && this.childId != null)
			{
				this.childId.IncreaseComponent();
			}
		}

		internal void IncreaseDevice()
		{
		}

		internal void CopyAssembly()
		{

		}

		internal void AttachMenu(int screen)
		{
			// Screen 0 also bumps CleanCommand. Then the size baseline is reset, the wrapped
			// annotation's partition is unregistered from the TileManager, and tiles are rebuilt
			// at the current zoom and client size, with the sizes truncated to ints.
			if (screen == 0)
				this.CleanCommand++;

			this.SplitToolbox(true);
			((PartitionToken)this.childUserData.TileManager).UnregisterProcess(this.lastOutput.ConnectPartition);
			this.ReplaceFunction(screen, this.childUserData.ScaledZoom, (int)this.childUserData.AvailableClientSize.Width, (int)this.childUserData.AvailableClientSize.Height);
		}

		internal virtual void DisposeProcess(double x, double y)
		{
			// childId must be set, since its actual size is read without a check. Both the
			// position and the size go through the view's AllocateRegistry to build the new visual
			// rectangle.
			System.Windows.Point p = this.parentView.ViewComponent.AllocateRegistry(x, y);
			System.Windows.Point scaledSize = this.parentView.ViewComponent.AllocateRegistry(this.childId.ActualWidth, this.childId.ActualHeight);

			PdfVisualRectangle rect = new PdfVisualRectangle(p.X, p.Y, scaledSize.X, scaledSize.Y);
			this.lastOutput.TestDialog = true;
			// The pixel fields are refreshed straight from the screen values through
			// AdjustSizeWithScreenDpi rather than through ClearXmlFile.
			this.rootPath = this.childUserData.AdjustSizeWithScreenDpi(x);
			this.reasonAvailable = this.childUserData.AdjustSizeWithScreenDpi(y);
			this.uriSet = this.childUserData.AdjustSizeWithScreenDpi(this.childId.ActualWidth);
			this.containerMap = this.childUserData.AdjustSizeWithScreenDpi(this.childId.ActualHeight);

			// Set annotation location invalidates appearance.
			// In most cases we want to keep appearance.
			if (this.lastOutput.Annotation.HasStandardAppearance == true &&
				this.lastOutput.AllocateRegistry == true)
			{
				this.lastOutput.Annotation.VisualRectangle = rect;
			}
			else
			{
				// update rectangle cos dictionary value directly here in order to keep appearance and keep annotation selected.
				PdfStandardRectangle r = this.lastOutput.Annotation.Page.ConvertVisualRectangleToStandardRectangle(rect);                
				// Written in the PDF Rect array order: lower-left x and y, then upper-right x and
				// y.
				this.lastOutput.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { r.LLX, r.LLY, r.URX, r.URY });
			}
		}

		/// <summary>
		/// The next three methods are defaults (0, NoResize, null) for subclasses to override.
		/// </summary>
		internal virtual int GenerateXmlFile()
		{
			return 0;
		}

		internal virtual StreamCollection JoinVector(int screen, int rotation, Rect annotationRect)
		{
			return StreamCollection.NoResize;
		}

		internal virtual TemplateFactory NavigateDialog(Object newPosition)
		{
			return null;
		}

		internal virtual DeploymentManager CloseTreeNode(int screen, bool completely)
		{
			// Returns null unless childUserData is a PdfDocumentView whose handle style is one of
			// the three listed. childId is cast with as, so the helper may receive null.
			DeploymentManager helper = null;
			PdfDocumentView documentView = this.childUserData as PdfDocumentView;
			if (documentView != null)
			{
				switch (documentView.ResizeHandleStyle)
				{
					case ResizeHandleStyle.Round:
						helper = new FileStack(this.childId as ServerInfo, screen, completely);
						break;
					case ResizeHandleStyle.Square:
						helper = new MethodResolver(this.childId as ServerInfo, screen, completely);
						break;
					case ResizeHandleStyle.Diamond:
						helper = new ViewTree(this.childId as ServerInfo, screen, completely);
						break;
				}
			}
			return helper;
		}

		internal static ConditionStream IncreaseOptions(PdfVisualAnnotation annotation, DialogSettings parent)
		{
			ConditionStream wrapper = null;

			// Square and Popup share one wrapper, as do Polygon, PolyLine and Caret. Types without
			// their own case, and widgets that are not PdfVisualFieldWidget, get a plain
			// ConditionStream.
			switch (annotation.Annotation.Type)
			{
				case PdfAnnotationType.Text:
					wrapper = new EditorDesigner(annotation as PdfVisualTextAnnotation, parent);
					break;
				case PdfAnnotationType.FileAttachment:
					wrapper = new ReferenceProvider(annotation as PdfVisualFileAttachmentAnnotation, parent);
					break;
				case PdfAnnotationType.Circle:
					wrapper = new IconInvoker(annotation as PdfVisualCircleAnnotation, parent);
					break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.Popup:
					wrapper = new EmulatorTable(annotation as PdfVisualSquareAnnotation, parent);
					break;
				case PdfAnnotationType.Link:
					wrapper = new MethodManager(annotation as PdfVisualLinkAnnotation, parent);
					break;
				case PdfAnnotationType.RubberStamp:
					wrapper = new PartitionLayout(annotation as PdfVisualRubberStampAnnotation, parent);
					break;
				case PdfAnnotationType.Line:
					wrapper = new PartitionStream(annotation as PdfVisualLineAnnotation, parent);
					break;
				case PdfAnnotationType.Ink:
					wrapper = new FileInvoker(annotation as PdfVisualInkAnnotation, parent);
					break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.PolyLine:
				case PdfAnnotationType.Caret:
					wrapper = new EmulatorDictionary(annotation as PdfVisualPolylineAnnotation, parent);
					break;
				case PdfAnnotationType.TextMarkup:
					wrapper = new PackageEventArgs(annotation as PdfVisualTextMarkupAnnotation, parent);
					break;
				case PdfAnnotationType.FreeText:
					wrapper = new DirectoryTable(annotation as PdfVisualFreeTextAnnotation, parent);
					break;
				case PdfAnnotationType.Widget:
					PdfVisualFieldWidget fieldWidget = annotation as PdfVisualFieldWidget;
					if (fieldWidget != null)
					{
						PdfFieldType type = fieldWidget.Widget.Field.Type;
						// Check boxes and radio buttons get their own wrapper; every other field
						// type uses the general field wrapper.
						if (type == PdfFieldType.CheckBox || type == PdfFieldType.RadioButton)
						{
							wrapper = new PluginProvider(fieldWidget as PdfVisualCheckWidget, parent);
						}
						else
						{
							wrapper = new PageCollection(fieldWidget, parent);
						}
					}
					else
					{
						wrapper = new ConditionStream(annotation, parent);
					}
					break;
				default:
					wrapper = new ConditionStream(annotation, parent);
					break;
			}

			return wrapper;
		}
	}
}
