/*
 * Links PDF annotations to a WPF viewer. It holds a string-to-layout type converter, a
 * per-annotation class that tracks the annotation's pixel size and offset and splits that area
 * into 512-pixel panes, and a converter that turns a parameter string into a dash array.
 * TreeNodeLayout.ShowComponent chooses the class for each annotation type. RemoveActivity computes
 * the pixel size and origin, and later calls read these values. BuildImage and SaveLine use them
 * to build the panes, and CloneDisk and ViewBookmark pass finished panes on to the editor or
 * release them. SortXmlFile writes a moved or resized rectangle back into the annotation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Converts a string to one of four fixed layout instances by comparing it with each instance's
	/// ToString. Because the standard values are exclusive, a property editor can offer only these
	/// four.
	/// </summary>
	internal class FileToken : System.ComponentModel.TypeConverter
	{
		/// <summary>
		/// The instances are created once for each converter, so every successful conversion
		/// returns the same object for the same string. The two column-based layouts differ only in
		/// their constructor argument, 0 or 1.
		/// </summary>
		private Layouts.PdfPageDisplayLayout[] urlList = new Layouts.PdfPageDisplayLayout[]
		{
			new Layouts.PdfColumnBasedPageDisplayLayout(0),
			new Layouts.PdfColumnBasedPageDisplayLayout(1),
			new Layouts.PdfRowBasedPageDisplayLayout(),
			new Layouts.PdfFixedGridPageDisplayLayout()
		};

		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			string partialUrl = value as string;
			// The first layout whose ToString equals the input wins. A non-string value gives a
			// null partialUrl and falls through to the base converter, which throws for types it
			// cannot convert.
			Layouts.PdfPageDisplayLayout layout = urlList.Where(item => item.ToString() == partialUrl).FirstOrDefault();
			if (layout != null)
				return layout;
			return base.ConvertFrom(context, culture, value);
		}

		public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(urlList);
		}
	}

	internal class TreeNodeLayout : PartitionType
	{
		protected EditorSite valuesCache;
		protected PdfVisualAnnotation propStoreCache;
		private double firstUrl;
		private int wrapperList, syncObjectHandle;
		private double childQuery, parentReason;
		private object timerEnabled;

		/// <summary>
		/// Both size ratios start at 1, and firstUrl holds the aspect ratio width / height. For
		/// example, a 200 x 50 visual rectangle gives 4.
		/// </summary>
		protected TreeNodeLayout(PdfVisualAnnotation urlList, EditorSite colorHeader)
		{
			valuesCache = colorHeader;
			propStoreCache = urlList;
			childQuery = parentReason = 1;
			firstUrl = urlList.VisualRectangle.Width / urlList.VisualRectangle.Height;
		}

		internal EditorSite HideDatabase { get => valuesCache; set => valuesCache = value; }
		internal PdfVisualAnnotation HideCommand { get => propStoreCache; set => propStoreCache = value; }
		internal double GenerateRegistry => firstUrl;
		/// <summary>
		/// Left pixel edge of the annotation: its own offset plus the site's DetachWindow.
		/// ShowMenu, NavigateDomain and the pane tiling in SaveLine use the same sum.
		/// </summary>
		internal int DeleteDirectory => optionsToken + valuesCache.DetachWindow;
		internal int Unregister => captionCount + valuesCache.SearchAction;
		internal override PdfStandardRectangle IncreasePlugin
		{
			get
			{
				// Moves the standard rectangle to the origin and keeps only its size. For example,
				// LLX 100, LLY 200, URX 300, URY 250 becomes (0, 0, 200, 50).
				PdfStandardRectangle boundingBox = propStoreCache.Annotation.Page.ConvertVisualRectangleToStandardRectangle(propStoreCache.Annotation.VisualRectangle);
				boundingBox = new PdfStandardRectangle(0.00, 0.00, boundingBox.URX - boundingBox.LLX, boundingBox.URY - boundingBox.LLY);
				return boundingBox;
			}
		}
		internal override int DeployControl => propStoreCache.Annotation.Page.Rotation;
		internal object ClosePane { get => timerEnabled; set => timerEnabled = value; }
		/// <summary>
		/// Stores the ratio of the current pixel size to the last recorded size. For example,
		/// activeNode 300 over wrapperList 200 gives 1.5. Passing true makes the current size the
		/// new baseline, so an immediate second call gives 1.
		/// </summary>
		internal void AllocateForm(bool urlList)
		{
			childQuery = (double)activeNode / wrapperList;
			parentReason = (double)captionHandle / syncObjectHandle;
			if (urlList)
			{
				wrapperList = activeNode;
				syncObjectHandle = captionHandle;
			}
		}
		internal virtual FunctionEditor AttachTextFile() => new FunctionEditor(this);
		/// <summary>
		/// Supplies the annotation's pixel rectangle (left, top, width, height) together with the
		/// queried point.
		/// </summary>
		internal override bool ShowMenu(int urlList, int colorHeader) => ShowMenu(valuesCache.DetachWindow + optionsToken, valuesCache.SearchAction + captionCount, activeNode, captionHandle, 0, 0, urlList, colorHeader);
		/// <summary>
		/// Optionally runs ViewBookmark first. Panes are released only when currentCategory is set
		/// and the editor's count equals propStoreAvailable; with no editor the count is 0. With a
		/// site, each pane is freed, the CloseBuilder hook runs, and the editor gets the list.
		/// Without a site, the panes are disposed.
		/// </summary>
		internal override void CloneDisk(IEnumerable<DockingPaneSettings> urlList, bool colorHeader, int propStoreAvailable, object nodeCount)
		{
			if (colorHeader)
				ViewBookmark(urlList, true, propStoreAvailable);
			int sheetCount = optionsInitialized != null ? optionsInitialized.FreeAssistant() : 0;
			if (currentCategory && sheetCount == propStoreAvailable)
			{
				if (valuesCache != null)
				{
					foreach (var page in urlList)
						page.FreeAssistant();
					CloseBuilder(urlList);
					optionsInitialized?.CloneDisk(urlList);
				}
				else
				{
					foreach (var page in urlList)
						page.Dispose();
				}
			}
		}
		/// <summary>
		/// Subclass hook; it runs after the panes are freed and before they are handed to the
		/// editor.
		/// </summary>
		protected virtual void CloseBuilder(IEnumerable<DockingPaneSettings> urlList)
		{
		}
		/// <summary>
		/// Recomputes geometry for scale colorHeader. The image box is taken at page.UserUnit *
		/// colorHeader with page rotation applied. Width is box[2] - box[0] and height is box[3] -
		/// box[1]. The baselines are set to match, so the ratios reset to 1.
		/// </summary>
		internal override void RemoveActivity(int urlList, double colorHeader)
		{
			namesToken++;
			messageInstance = urlList;
			PdfPage page = propStoreCache.Annotation.Page;
			PdfVisualRectangle rect = propStoreCache.Annotation.VisualRectangle;
			int[] imageBox = Rendering.PdfPageRenderer.GetImageBoxForVisual(page.ConvertVisualRectangleToStandardRectangle(rect), page.Rotation, page.UserUnit * colorHeader, page.UserUnit * colorHeader);
			activeNode = imageBox[2] - imageBox[0];
			wrapperList = activeNode;
			captionHandle = imageBox[3] - imageBox[1];
			syncObjectHandle = captionHandle;
			uriInstance = imageBox[0];
			dataAvailable = imageBox[1];
			// The origin comes from the site's mapping of the visual top-left corner, truncated to
			// whole pixels.
			Point hitPoint = valuesCache.FindCondition(rect.Left, rect.Top);
			optionsToken = (int)hitPoint.X;
			captionCount = (int)hitPoint.Y;
			childQuery = parentReason = 1;
		}
		/// <summary>
		/// Half-open hit test: the left and top edges are inside, the right and bottom edges are
		/// not. For example, with left 10 and width 20, x = 10 hits and x = 30 misses.
		/// </summary>
		internal override bool NavigateDomain(int urlList, int colorHeader)
		{
			if (urlList >= valuesCache.DetachWindow + optionsToken)
			{
				if (urlList < valuesCache.DetachWindow + optionsToken + activeNode && colorHeader >= valuesCache.SearchAction + captionCount)
				{
					return colorHeader < valuesCache.SearchAction + captionCount + captionHandle;
				}
			}

			return false;
		}
		/// <summary>
		/// The rectangle's coordinates are truncated to integers before the overlap test.
		/// </summary>
		internal virtual bool ClonePane(Rect urlList) => ShowMenu((int)urlList.Left, (int)urlList.Top, (int)urlList.Width, (int)urlList.Height, valuesCache.DetachWindow + optionsToken, valuesCache.SearchAction + captionCount, activeNode, captionHandle);
		/// <summary>
		/// Cuts the annotation into tiles of at most 512 x 512 using ceiling division. For example,
		/// 1100 x 600 gives 3 columns and 2 rows, with a last column 76 wide and a last row 88
		/// high. Only tiles that pass ShowMenu against the client size are created, keyed by their
		/// CloneDisk value.
		/// </summary>
		internal override void SaveLine(int urlList, int colorHeader, int propStoreAvailable, int nodeCount)
		{
			DockingPaneHelper analyzer = valuesCache.DisposeXmlFile;
			Dictionary<long, DockingPaneSettings> paneDictionary = new Dictionary<long, DockingPaneSettings>();
			int rows = (captionHandle + 512 - 1) / 512;
			int cols = (activeNode + 512 - 1) / 512;
			for (int i = 0; i < rows; i++)
			{
				for (int j = 0; j < cols; j++)
				{
					int xOffset = j * 512;
					int yOffset = i * 512;
					int paneWidth = Math.Min(activeNode - xOffset, 512);
					int paneHeight = Math.Min(captionHandle - yOffset, 512);
					if (ShowMenu(valuesCache.DetachWindow + optionsToken + xOffset, valuesCache.SearchAction + captionCount + yOffset, paneWidth, paneHeight, 0, 0, propStoreAvailable, nodeCount))
					{
						var docPane = new DockingPaneSettings(this, urlList, colorHeader, i, j, paneWidth, paneHeight);
						paneDictionary.Add(docPane.CloneDisk, docPane);
					}
				}
			}

			// The editor receives the full tile dictionary only when its own count matches
			// urlList.
			if (optionsInitialized != null && optionsInitialized.FreeAssistant() == urlList)
			{
				optionsInitialized.RemoveActivity(paneDictionary);
				optionsInitialized.ChangeBuilder(paneDictionary);
			}

			// Zoom percent times screen DPI over 72 points per inch. For example, zoom 150 at 96
			// DPI gives 1.5 * 96 / 72 = 2.0. X and Y use the same factor.
			double scaleFactorX = (double)analyzer.ScaledZoom / (double)100 * analyzer.ActiveDpi / 72;
			double scaleFactorY = (double)analyzer.ScaledZoom / (double)100 * analyzer.ActiveDpi / 72;
			Dictionary<long, DockingPaneSettings> activePanes = ((OptionsLayout)analyzer.TileManager).UncheckPlugin(this, paneDictionary, outputAvailable, urlList, scaleFactorX, scaleFactorY);
			List<DockingPaneSettings> panes = new List<DockingPaneSettings>();
			foreach (var pane in activePanes)
			{
				// Panes flagged SortXmlFile are left out. EnableFunction runs only when none were
				// left out.
				if (!pane.Value.SortXmlFile)
					panes.Add(pane.Value);
			}

			if (optionsInitialized != null)
			{
				optionsInitialized.CloneDisk(panes);
				if (panes.Count == paneDictionary.Count)
					optionsInitialized.EnableFunction();
			}
		}
		internal override void EnableFunction(int urlList) => outputAvailable.ListBitmap(urlList);
		/// <summary>
		/// Pane offsets are relative to the annotation, so the annotation's origin is added before
		/// the overlap test.
		/// </summary>
		internal override bool AttachActivator(DockingPaneSettings urlList, int colorHeader, int propStoreAvailable) => ShowMenu(urlList.AttachActivator + optionsToken + valuesCache.DetachWindow, urlList.NavigateDomain + captionCount + valuesCache.SearchAction, urlList.ToggleCondition, urlList.ClonePane, 0, 0, colorHeader, propStoreAvailable);
		/// <summary>
		/// A positive TestPartition sends the panes to SortBookmark. Zero lets the editor run
		/// EnableFunction instead, and a negative value does nothing.
		/// </summary>
		protected override void ViewBookmark(IEnumerable<DockingPaneSettings> urlList, bool colorHeader, int propStoreAvailable)
		{
			if (outputAvailable.TestPartition > 0)
				outputAvailable.SortBookmark(urlList);
			if (outputAvailable.TestPartition == 0 && optionsInitialized != null)
				optionsInitialized.EnableFunction();
		}
		internal void EnableContext()
		{
		}
		internal void ReplaceClient()
		{
		}
		/// <summary>
		/// A zero argument increments NavigateAction. AllocateForm(true) records the ratios and
		/// resets the baseline before re-tiling at the view's zoom and truncated client size.
		/// </summary>
		internal void BuildImage(int urlList)
		{
			if (urlList == 0)
				++NavigateAction;
			AllocateForm(true);
			var config = (OptionsLayout)variableCount.TileManager;
			config.EditRegistry(propStoreCache.JoinConfig);
			SaveLine(urlList, variableCount.ScaledZoom, (int)variableCount.AvailableClientSize.Width, (int)variableCount.AvailableClientSize.Height);
		}
		/// <summary>
		/// Maps the editor's position and actual size into page coordinates and stores the
		/// DPI-adjusted pixel values. An annotation with a standard appearance and ResolveMemory
		/// set gets its VisualRectangle assigned directly.
		/// </summary>
		internal virtual void SortXmlFile(double urlList, double colorHeader)
		{
			Point topLeft = valuesCache.GenerateQueue.IncreasePlugin(urlList, colorHeader);
			Point bottomRight = valuesCache.GenerateQueue.IncreasePlugin(optionsInitialized.ActualWidth, optionsInitialized.ActualHeight);
			PdfVisualRectangle newRect = new PdfVisualRectangle(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
			propStoreCache.ProcessNetwork = true;
			optionsToken = variableCount.AdjustSizeWithScreenDpi(urlList);
			captionCount = variableCount.AdjustSizeWithScreenDpi(colorHeader);
			activeNode = variableCount.AdjustSizeWithScreenDpi(optionsInitialized.ActualWidth);
			captionHandle = variableCount.AdjustSizeWithScreenDpi(optionsInitialized.ActualHeight);

			if (propStoreCache.Annotation.HasStandardAppearance)
			{
				if (propStoreCache.ResolveMemory)
				{
					propStoreCache.Annotation.VisualRectangle = newRect;
					return;
				}

			}

			// Otherwise the Rect entry is written straight into the COS dictionary as LLX, LLY,
			// URX, URY in standard coordinates.
			var stdRect = propStoreCache.Annotation.Page.ConvertVisualRectangleToStandardRectangle(newRect);
			propStoreCache.Annotation.CosDictionary[Core.PdfNames.Rect] = (Core.Cos.PdfCosObject)new Core.Cos.PdfCosArray(new double[]{stdRect.LLX,
									stdRect.LLY,
									stdRect.URX,
									stdRect.URY});
		}
		internal virtual int ToggleCondition() => 0;
		internal virtual QueueService DisposeCondition(int urlList, int colorHeader, Rect propStoreAvailable) => QueueService.urlList;
		internal virtual ComponentToken ResolveView(object urlList) => null;
		/// <summary>
		/// Picks a resize handle class from the view's handle style. It returns null when the view
		/// is not a PdfDocumentView or the style is not listed. The editor is cast with as, so the
		/// handle receives null when the editor is not a FunctionEditor.
		/// </summary>
		internal virtual NodeHelper HideNetwork(int urlList, bool colorHeader)
		{
			NodeHelper result = null;
			if (variableCount is PdfDocumentView documentView)
			{
				switch (documentView.ResizeHandleStyle)
				{
					case ResizeHandleStyle.Round:
						result = new DriveQueue(optionsInitialized as FunctionEditor, urlList, colorHeader);
						break;
					case ResizeHandleStyle.Square:
						result = new TeltanexConverter(optionsInitialized as FunctionEditor, urlList, colorHeader);
						break;
					case ResizeHandleStyle.Diamond:
						result = new ConfigManager(optionsInitialized as FunctionEditor, urlList, colorHeader);
						break;
					default:
						break;
				}
			}

			return result;
		}
		/// <summary>
		/// Factory for each annotation type. Square and Polygon share one class, and Polyline,
		/// Caret and Popup share another. Check boxes and radio buttons are split from other field
		/// widgets. Non-field widgets and unlisted types get the base class.
		/// </summary>
		internal static TreeNodeLayout ShowComponent(PdfVisualAnnotation urlList, EditorSite colorHeader)
		{
			TreeNodeLayout result = null;
			switch (urlList.Annotation.Type)
			{
				case PdfAnnotationType.Text:
					result = new ServerFactory(urlList as PdfVisualTextAnnotation, colorHeader);
					break;
				case PdfAnnotationType.FileAttachment:
					result = new MethodSet(urlList as PdfVisualFileAttachmentAnnotation, colorHeader);
					break;
				case PdfAnnotationType.Circle:
					result = new ImageDesigner(urlList as PdfVisualCircleAnnotation, colorHeader);
					break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.Polygon:
					result = new BitmapProvider(urlList as PdfVisualSquareAnnotation, colorHeader);
					break;
				case PdfAnnotationType.Link:
					result = new TreeNodeEditor(urlList as PdfVisualLinkAnnotation, colorHeader);
					break;
				case PdfAnnotationType.RubberStamp:
					result = new CommandManager(urlList as PdfVisualRubberStampAnnotation, colorHeader);
					break;
				case PdfAnnotationType.Line:
					result = new FileResolver(urlList as PdfVisualLineAnnotation, colorHeader);
					break;
				case PdfAnnotationType.Ink:
					result = new TemplateContext(urlList as PdfVisualInkAnnotation, colorHeader);
					break;
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.Caret:
				case PdfAnnotationType.Popup:
					result = new DeviceFactory(urlList as PdfVisualPolylineAnnotation, colorHeader);
					break;
				case PdfAnnotationType.TextMarkup:
					result = new ActionOptions(urlList as PdfVisualTextMarkupAnnotation, colorHeader);
					break;
				case PdfAnnotationType.FreeText:
					result = new Memory(urlList as PdfVisualFreeTextAnnotation, colorHeader);
					break;
				case PdfAnnotationType.Widget:
					if (urlList is PdfVisualFieldWidget widget)
					{
						var fieldtype = widget.Widget.Field.Type;
						if (fieldtype == PdfFieldType.CheckBox || fieldtype == PdfFieldType.RadioButton)
							result = new OptionsSite(widget as PdfVisualCheckWidget, colorHeader);
						else
							result = new TextFileAttribute(widget, colorHeader);
					}
					else
						result = new TreeNodeLayout(urlList, colorHeader);
					break;
				default:
					result = new TreeNodeLayout(urlList, colorHeader);
					break;
			}
			return result;
		}
	}

	/// <summary>
	/// Turns the converter parameter into a dash DoubleCollection; the bound value is ignored. The
	/// first listed string and any unmatched parameter both give an empty array.
	/// </summary>
	internal class LineType : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			double[] result = new double[0];
			string dashPattern = parameter as string;
			if (dashPattern == DirectorySet.TestPartition(6323))
			{
			}
			else if (dashPattern == DirectorySet.TestPartition(6334))
				result = new double[] {3, 3};
			else if (dashPattern == DirectorySet.TestPartition(6343))
				result = new double[] {3, 1, 1, 1};
			else if (dashPattern == DirectorySet.TestPartition(6358))
				result = new double[] {3, 1, 1, 1, 1, 1};
			else if (dashPattern == DirectorySet.TestPartition(6379))
				result = new double[] {1, 1};

			return new DoubleCollection(result);
		}
		/// <summary>
		/// One-way only; converting back always throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new NotSupportedException();
	}
}
