/*
 * Wraps one visual PDF annotation shown on a GroupDictionary canvas and tracks its pixel position
 * (wrapperCollection, log) and size (nodeCount, reasonCount) relative to the canvas offsets
 * FindDevice and SaveDomain. SearchCondition derives that geometry from the annotation's page
 * rectangle at a given scale, and RegisterAction sets it again after a move or resize and writes
 * the new rectangle back to the annotation. The hit tests and UncheckGroup read this geometry;
 * UncheckGroup cuts the area into 512-pixel tiles, keeps the visible ones and queues them with the
 * viewer's tile manager. DetachPlugin then handles the tiles only if the zoom notification is
 * still current. GenerateAssembly picks the subclass that matches each annotation type.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Represents an annotation move and resize plugin.
	/// </summary>
	internal class AspectLoader : DomainInfo
	{
		#region Fields

		/// <summary>
		/// Canvas holding this plugin; its FindDevice and SaveDomain offsets are added to the
		/// plugin's own X and Y to get absolute coordinates.
		/// </summary>
		protected GroupDictionary _order;

		protected MivaFen.View.Annotations.PdfVisualAnnotation _visualAnnotation;

		/// <summary>
		/// Width divided by height of the visual rectangle, taken once in the constructor; a 200 by
		/// 100 rectangle gives 2.0, and a zero height gives Infinity or NaN, because this is double
		/// division.
		/// </summary>
		double _enabledKey;

		/// <summary>
		/// Baseline for the horizontal scale: the nodeCount recorded by SearchCondition or by
		/// AllocateMenuItem(true).
		/// </summary>
		int _oldHeight;

		/// <summary>
		/// Baseline for the vertical scale: the reasonCount recorded at the same points as
		/// _oldHeight.
		/// </summary>
		int _oldX;

		/// <summary>
		/// Current size divided by baseline size on each axis; 1.0 means unchanged since the last
		/// baseline.
		/// </summary>
		double _oldXScale;

		double _oldYScale;
		
		object _enabledValue;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AspectLoader" /> class.
		/// </summary>
		/// <param name="visualAnnotation">The PdfVisualAnnotation.</param>
		/// <param name="canvas">The canvas.</param>
		protected AspectLoader(MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation, GroupDictionary canvas)
		{
			this._order = canvas;
			this._visualAnnotation = visualAnnotation;

			this._oldXScale = this._oldYScale = 1.0;
			// Fixed here and exposed through JoinWindow; nothing in this class changes it
			// afterwards.
			this._enabledKey = visualAnnotation.VisualRectangle.Width / visualAnnotation.VisualRectangle.Height;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the resizable canvas that contains this plugin.
		/// </summary>
		internal GroupDictionary DisableGroup
		{
			get
			{
				return this._order;
			}
			set
			{
				this._order = value;
			}
		}

		/// <summary>
		/// Gets the PdfVisualAnnotation wrapped by this plugin.
		/// </summary>
		internal MivaFen.View.Annotations.PdfVisualAnnotation PrintBitmap
		{
			get
			{
				return this._visualAnnotation;
			}
			set
			{
				this._visualAnnotation = value;
			}
		}

		/// <summary>
		/// We use this value to maintain the aspect ratio during resize.
		/// </summary>
		internal double JoinWindow
		{
			get
			{
				return this._enabledKey;
			}
		}

		/// <summary>
		/// Gets the plugin X.
		/// </summary>
		internal int OrderComponent
		{
			get
			{
				// Absolute X is the canvas offset plus the plugin X; a canvas offset of 10 and a
				// plugin X of 40 give 50.
				return this.wrapperCollection + this._order.FindDevice;
			}
		}

		/// <summary>
		/// Gets the plugin Y.
		/// </summary>
		internal int SortFunction
		{
			get
			{
				return this.log + this._order.SaveDomain;
			}
		}

		/// <summary>
		/// Gets the plugin original rectangle.
		/// </summary>
		internal override MivaFen.Graphics.PdfStandardRectangle UncheckClient
		{
			get
			{
				// The visual rectangle is turned into page space, and then only its size is kept;
				// LLX 100 and URX 250 give a width of 150.
				MivaFen.Graphics.PdfStandardRectangle sr = this._visualAnnotation.Annotation.Page.ConvertVisualRectangleToStandardRectangle(
						this._visualAnnotation.Annotation.VisualRectangle);

				// make sure the visual's position is always 0,0.
				sr = new MivaFen.Graphics.PdfStandardRectangle(0, 0, sr.URX - sr.LLX, sr.URY - sr.LLY);

				return sr;
			}
		}

		internal override int NavigateReference
		{
			get
			{
				return this._visualAnnotation.Annotation.Page.Rotation;
			}
		}

		internal object DisconnectBuilder
		{
			get
			{
				return _enabledValue;
			}
			set
			{
				_enabledValue = value;
			}
		}

		#endregion Properties

		#region Methods

		internal void AllocateMenuItem(bool logEntry)
		{
			// The ratio is computed in doubles, so a size of 300 against a baseline of 200 gives
			// 1.5 and a zero baseline does not throw; when logEntry is true, the current size
			// becomes the baseline for the next call.
			this._oldXScale = (double)this.nodeCount / (double)this._oldHeight;
			this._oldYScale = (double)this.reasonCount / (double)this._oldX;

			if (logEntry)
			{
				this._oldHeight = this.nodeCount;
				this._oldX = this.reasonCount;
			}
		}

		internal virtual WindowEditor SaveTemplate()
		{
			return new WindowEditor(this);
		}

		internal override bool EnableBuilder(int x, int y)
		{
			// Passes the plugin's absolute rectangle and a rectangle at 0,0 with size x by y to
			// the eight-argument EnableBuilder.
			return EnableBuilder(this._order.FindDevice + this.wrapperCollection, this._order.SaveDomain + this.log,
				this.nodeCount, this.reasonCount, 0, 0, x, y);
		}

		internal override void DetachPlugin(IEnumerable<ConditionScope> tiles, bool dragRect, int currentScale, object resizeOrigin)
		{
			// Pending tiles are handed to DisconnectStub before the zoom check, so this step
			// happens even if the method returns early below.
			if (dragRect == true)
			{
				this.DisconnectStub(tiles, true, currentScale);
			}

			// With no idCollection the current zoom counts as 0, so only a currentScale of 0 can
			// get past the check.
			int currentZoomIn = (this.idCollection != null) ? this.idCollection.ToggleAssistant() : 0;

			// On this early return the tiles are neither processed nor disposed here.
			if (this.currentNames == false || currentZoomIn != currentScale)
			{
				// A newer zoom notification has arrived, don't do anything.
				return;
			}

			// With a canvas, each tile is processed, then passed to the BuildMemory hook, then
			// connected to idCollection; without a canvas, every tile is disposed.
			if (this._order != null)
			{
				foreach (ConditionScope scope in tiles)
				{
					scope.UncheckClient();
				}

				BuildMemory(tiles);

				if (this.idCollection != null)
				{
					this.idCollection.TestReference(tiles);
				}
			}
			else
			{
				foreach (ConditionScope scope in tiles)
				{
					scope.Dispose();
				}
			}
		}

		/// <summary>
		/// Empty hook for subclasses; it runs after every tile has had UncheckClient called on it.
		/// </summary>
		protected virtual void BuildMemory(IEnumerable<ConditionScope> tiles)
		{
		}

		internal override void SearchCondition(int dpiX, double scale)
		{
			// Bumped on each geometry recalculation.
			this.lineToken++;
			
			this.sessionInitialized = dpiX;

			PdfPage form = this._visualAnnotation.Annotation.Page;
			MivaFen.Graphics.PdfVisualRectangle visualRectangle = this._visualAnnotation.Annotation.VisualRectangle;

			// The returned box holds left, top, right and bottom; for {10,20,310,220} this gives a
			// width of 300, a height of 200 and an origin of 10,20, with both axes scaled by
			// UserUnit times scale.
			int[] imageBox = MivaFen.Rendering.PdfPageRenderer.GetImageBoxForVisual(
				form.ConvertVisualRectangleToStandardRectangle(visualRectangle),
				form.Rotation,
				form.UserUnit * scale,
				form.UserUnit * scale);

			this.nodeCount = imageBox[2] - imageBox[0];
			// Baselines are reset to the new size so that the scale ratios start again from 1.0.
			this._oldHeight = this.nodeCount;

			this.reasonCount = imageBox[3] - imageBox[1];
			this._oldX = this.reasonCount;

			this.nameAvailable = imageBox[0];
			this.sessionEnabled = imageBox[1];

			// The rectangle's top-left is mapped to a canvas point and truncated to whole pixels.
			Point systemPoint = this._order.ClearAspect(visualRectangle.Left, visualRectangle.Top);
			this.wrapperCollection = (int)systemPoint.X;
			this.log = (int)systemPoint.Y;

			this._oldXScale = this._oldYScale = 1.0;
		}
		
		internal override bool SortMethod(int absoluteX, int absoluteY)
		{
			// The test is half-open: with an absolute X of 50 and a width of 100, x values from 50
			// to 149 hit and 150 does not.
			if (absoluteX >= this._order.FindDevice + this.wrapperCollection &&
				absoluteX < this._order.FindDevice + this.wrapperCollection + this.nodeCount &&
				absoluteY >= this._order.SaveDomain + this.log &&
				absoluteY < this._order.SaveDomain + this.log + this.reasonCount)
			{
				return true;
			}

			return false;
		}
		
		internal virtual bool PrintMenuItem(Rect imageBox)
		{
			// The argument order is the reverse of EnableBuilder(x, y): the given rectangle comes
			// first and the plugin's absolute rectangle second.
			return EnableBuilder(
				(int)imageBox.Left,
				(int)imageBox.Top,
				(int)imageBox.Width,
				(int)imageBox.Height,
				this._order.FindDevice + this.wrapperCollection,
				this._order.SaveDomain + this.log,
				this.nodeCount,
				this.reasonCount);
		}
		
		internal override void UncheckGroup(int scale, int zoom, int clientWidth, int clientHeight)
		{
			MivaFen.View.Wpf.PdfDocumentView imageViewer = this._order.DisconnectStream;

			Dictionary<long, ConditionScope> bitmapParts = new Dictionary<long, ConditionScope>();

			const int tileSize = 512;

			// Ceiling division: a height of 1100 gives (1100+511)/512 = 3 rows, the last one 76
			// pixels high; a zero size gives no tiles.
			int yTileCount = (this.reasonCount + tileSize - 1) / tileSize;
			int xTileCount = (this.nodeCount + tileSize - 1) / tileSize;

			for (int yTile = 0; yTile < yTileCount; yTile++)
			{
				for (int xTile = 0; xTile < xTileCount; xTile++)
				{
					int xOffset = xTile * tileSize;
					int yOffset = yTile * tileSize;

					int imgTileWidth = Math.Min(this.nodeCount - xOffset, tileSize);
					int imgTileHeight = Math.Min(this.reasonCount - yOffset, tileSize);

					// Only tiles for which EnableBuilder returns true against the client area
					// (0,0,clientWidth,clientHeight) are created; Dictionary.Add throws if two
					// tiles share a ClearProject key.
					if (EnableBuilder(this._order.FindDevice + this.wrapperCollection + xOffset, this._order.SaveDomain + this.log + yOffset,
							imgTileWidth, imgTileHeight, 0, 0, clientWidth, clientHeight))
					{
						ConditionScope imageParameters = new ConditionScope(this, scale, zoom, yTile, xTile,
							imgTileWidth, imgTileHeight);

						bitmapParts.Add(imageParameters.ClearProject, imageParameters);
					}
				}
			}

			if (this.idCollection != null)
			{
				// The parts go to idCollection only while its zoom still equals the requested
				// scale.
				if (this.idCollection.ToggleAssistant() == scale)
				{
					this.idCollection.IncreaseCommand(bitmapParts);
					this.idCollection.NavigateReference(bitmapParts);
				}
			}

			// Zoom is a percentage and 72 points make an inch: a zoom of 150 at 96 dpi gives 1.5 ×
			// 96/72 = 2.0.
			Double gScale = imageViewer.Zoom / 100.0 * imageViewer.ActiveDpi / 72.0;
			
			Double lScale = imageViewer.Zoom / 100.0 * imageViewer.ActiveDpi / 72.0;

			// request asynchronous rendering of the tiles. pending tiles are already visible tiles that are waiting for
			// rendering, this method returns the new tiles for rendering.
			Dictionary<long, ConditionScope> parameters = imageViewer.TileManager.AddPackage(bitmapParts, userDataID,
				scale, gScale, lScale);

			List<ConditionScope> pendingTiles = new List<ConditionScope>();

			foreach (KeyValuePair<long, ConditionScope> pair in parameters)
			{
				// Tiles whose OrderAspect is false are the ones still waiting for rendering.
				if (pair.Value.OrderAspect == false)
				{
					pendingTiles.Add(pair.Value);
				}
			}

			if (this.idCollection != null)
			{
				// connect to the pending tiles.
				this.idCollection.TestReference(pendingTiles);

				// When every requested tile is still pending, AllocateStream is called as well.
				if (pendingTiles.Count == bitmapParts.Count)
				{
					this.idCollection.AllocateStream();
				}
			}
		}

		internal override void ClearProject(int dpi)
		{
			this.userDataID.SelectDatabase(dpi);
		}

		internal override bool ToggleBuilder(ConditionScope parameters, int dpiX, int dpiY)
		{
			// The tile offset plus the plugin and canvas offsets give the tile's absolute
			// position; dpiX and dpiY fill the width and height slots of the second rectangle at
			// 0,0.
			return EnableBuilder(
				parameters.PrintMenuItem + this.wrapperCollection + this._order.FindDevice,
				parameters.RegisterAction + this.log + this._order.SaveDomain,
				parameters.HideMemory, parameters.CleanDeployment, 0, 0, dpiX, dpiY);
		}

		protected override void DisconnectStub( 
				IEnumerable<ConditionScope> tiles, 
				bool dragRect, 
				int currentScale)
		{
			// The count is read again after CloseDomain, so AllocateStream runs whenever the count
			// is zero at that point.
			if (this.userDataID.RegisterTemplate > 0)
			{
				this.userDataID.CloseDomain(tiles);
			}

			if (this.userDataID.RegisterTemplate == 0)
			{
				if ((this.idCollection != null))
				{
					this.idCollection.AllocateStream();
				}
			}
		}

		internal void LoadAssistant()
		{
		}

		internal void OrderRegistry()
		{
		}

		internal void DeployLine(int scrollPosition)
		{
			// A scrollPosition of 0 also bumps BuildStub; scrollPosition is later passed to
			// UncheckGroup as its scale.
			if (scrollPosition == 0)
			{
				this.BuildStub++;
			}

			// Scales and baselines are updated first, then the annotation's tiles are dropped
			// through UncheckPage, then tiles are requested again for the current zoom and client
			// size.
			this.AllocateMenuItem(true);
			
			this.lastColor.TileManager.UncheckPage(this._visualAnnotation.UncheckAssembly);

			this.UncheckGroup(scrollPosition,
				this.lastColor.Zoom, (int)this.lastColor.AvailableClientSize.Width,
				(int)this.lastColor.AvailableClientSize.Height);
		}
		
		/// <summary>
		/// Updates the underlying PdfVisualAnnotation to reflect the change in the plugin, if any.
		/// </summary>
		internal virtual void RegisterAction(double x, double y)
		{
			// The rectangle corners come from converting x,y and idCollection's ActualWidth and
			// ActualHeight through GenerateTextFile.ShowGroup.
			Point topLeft = this._order.GenerateTextFile.ShowGroup(x, y);
			Point bottomRight = this._order.GenerateTextFile.ShowGroup(
				this.idCollection.ActualWidth, this.idCollection.ActualHeight);

			MivaFen.Graphics.PdfVisualRectangle visualRectangle = new MivaFen.Graphics.PdfVisualRectangle(topLeft.X,
					topLeft.Y, bottomRight.X, bottomRight.Y);

			this._visualAnnotation.DeleteFunction = true;
			// The pixel position and size are refreshed here, so later hit tests and tiling use
			// the new geometry.
			this.wrapperCollection = this.lastColor.ExtractEmulator(x);
			this.log = this.lastColor.ExtractEmulator(y);
			this.nodeCount = this.lastColor.ExtractEmulator(this.idCollection.ActualWidth);
			this.reasonCount = this.lastColor.ExtractEmulator(this.idCollection.ActualHeight);

			// An annotation with a standard appearance and ShowGroup set takes the visual
			// rectangle directly; any other has its Rect entry rewritten as [LLX LLY URX URY] in
			// page space.
			if (this._visualAnnotation.Annotation.HasStandardAppearance && this._visualAnnotation.ShowGroup)
			{
				this._visualAnnotation.Annotation.VisualRectangle = visualRectangle;
				return;
			}

			// update Rect of the original annotation.
			MivaFen.Graphics.PdfStandardRectangle standardRectangle =
				this._visualAnnotation.Annotation.Page.ConvertVisualRectangleToStandardRectangle(visualRectangle);

			this._visualAnnotation.Annotation.CosDictionary[MivaFen.Core.PdfNames.Rect] =
				new MivaFen.Core.Cos.PdfCosArray(new double[] { standardRectangle.LLX, standardRectangle.LLY,
				standardRectangle.URX, standardRectangle.URY });

			return;
		}
		
		internal virtual int LoadXmlFile()
		{
			// Default for subclasses to override; the same holds for HideMemory and
			// CleanDeployment below.
			return 0;
		}
		
		internal virtual DirectorySettings HideMemory(int scale, int dpiX, Rect x)
		{
			return DirectorySettings.uriInitialized;
		}
		
		internal virtual DriveAttribute CleanDeployment(Object scale)
		{
			return null;
		}

		internal virtual ControlStream OrderAspect(int scale, bool dpiX)
		{
			ControlStream resizeMoveAssist = null;
			
			// The handle style chooses the assist class; any other style returns null, and the
			// "as" cast passes null when idCollection is not a WindowEditor.
			switch (this.lastColor.ResizeHandleStyle)
			{
				case ResizeHandleStyle.Round:
					resizeMoveAssist = new ControlFactory(
						this.idCollection as WindowEditor,
						scale, dpiX);
					break;
				case ResizeHandleStyle.Square:
					resizeMoveAssist = new MemorySerializer(
						this.idCollection as WindowEditor,
						scale, dpiX);
					break;
				case ResizeHandleStyle.Diamond:
					resizeMoveAssist = new XmlFileProvider(
						this.idCollection as WindowEditor,
						scale, dpiX);
					break;
			}

			return resizeMoveAssist;
		}
		
		internal static AspectLoader GenerateAssembly(
				MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation, GroupDictionary canvas)
		{
			AspectLoader plugin = null;
			// Square and Highlight share a plugin type, as do Polygon, PolyLine and Popup; any
			// type without its own case gets a plain AspectLoader.
			MivaFen.Annotations.PdfAnnotationType annotationType = visualAnnotation.Annotation.Type;

			switch (annotationType)
			{
				case MivaFen.Annotations.PdfAnnotationType.Text:
					plugin = new DriveCollection(visualAnnotation as Annotations.PdfVisualTextAnnotation, canvas);
					break;

				case MivaFen.Annotations.PdfAnnotationType.FileAttachment:
					plugin = new PluginTable(visualAnnotation as Annotations.PdfVisualFileAttachmentAnnotation, canvas);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Circle:
					plugin = new DiskDesigner(visualAnnotation as Annotations.PdfVisualCircleAnnotation, canvas);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Square:
				case MivaFen.Annotations.PdfAnnotationType.Highlight:
					plugin = new SolutionTree(visualAnnotation as Annotations.PdfVisualSquareAnnotation, canvas);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Link:
					plugin = new OutlineProvider(visualAnnotation as Annotations.PdfVisualLinkAnnotation, canvas);
					break;

				case MivaFen.Annotations.PdfAnnotationType.RubberStamp:
					plugin = new ServerSettings(visualAnnotation as Annotations.PdfVisualRubberStampAnnotation, canvas);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Line:
					plugin = new FileStream(visualAnnotation as Annotations.PdfVisualLineAnnotation, canvas);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Ink:
					plugin = new CommandList(visualAnnotation as Annotations.PdfVisualInkAnnotation, canvas);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Polygon:
				case MivaFen.Annotations.PdfAnnotationType.PolyLine:
				case MivaFen.Annotations.PdfAnnotationType.Popup:
					plugin = new FormInvoker(visualAnnotation as Annotations.PdfVisualPolylineAnnotation, canvas);
					break;

				case MivaFen.Annotations.PdfAnnotationType.TextMarkup:
					plugin = new PaneContext(visualAnnotation as Annotations.PdfVisualTextMarkupAnnotation, canvas);
					break;

				case MivaFen.Annotations.PdfAnnotationType.FreeText:
					plugin = new OutlineSerializer(visualAnnotation as Annotations.PdfVisualFreeTextAnnotation, canvas);
					break;
				
				case MivaFen.Annotations.PdfAnnotationType.Widget:
					{
						MivaFen.View.Forms.PdfVisualFieldWidget visualWidget = visualAnnotation as Forms.PdfVisualFieldWidget;
						// For widgets the field type decides the plugin: Check and Option fields
						// get ToolbarSerializer and every other field gets PackageAttribute.
						MivaFen.Forms.PdfFieldType widgetFieldType = visualWidget.Widget.Field.Type;

						switch (widgetFieldType)
						{
							case MivaFen.Forms.PdfFieldType.Check:
							case MivaFen.Forms.PdfFieldType.Option:
								plugin = new ToolbarSerializer(visualWidget as Forms.PdfVisualCheckWidget, canvas);
								break;
							default:
								plugin = new PackageAttribute(visualWidget, canvas);
								break;
						}
					}
					break;
				default:
					plugin = new AspectLoader(visualAnnotation, canvas);
					break;

			}

			return plugin;
		}
		
		#endregion Methods
	}
}
