/*
 * Shows one rendered document page in a scrollable panel and draws optional page-box outlines,
 * info labels, a rotation marker image and highlights on top of it. A reader is assigned through
 * Document, which resets the view and loads the marker image for the page rotation. Toolbar
 * actions run on background tasks: one renders the page into a bitmap and the other loads the
 * structure shown in the docked side panel. Each task has a continuation on the UI thread that
 * closes the wait form and updates the controls. Page coordinates in points are converted to
 * pixels with documentScale / 72, and every paint adds the scroll-dependent origin.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;

namespace MivaFen.Inspector
{
	/// <summary>
	/// User control that hosts the page view, its scroll bars, the toolbar and the docked structure
	/// panel, and holds the rendered page and rotation state that painting and hit-testing share.
	/// </summary>
	public class FunctionStack : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// Render resolution in pixels per inch. A page length in points becomes pixels as points *
		/// documentScale / 72, so at 144 a 36-point offset becomes 72 pixels.
		/// </summary>
		private double documentScale;
		/// <summary>
		/// Highlight rectangle in page-pixel coordinates, relative to the page image and not to the
		/// panel. It is shifted by the origin only while it is drawn.
		/// </summary>
		private Rectangle highlightRect;
		private PluginTable highlightDocumentMatrixObject;
		/// <summary>
		/// Page rotation normalized to the range 0–359. It selects where the marker image is drawn
		/// and whether the page is shifted right to make room for it.
		/// </summary>
		private int pageOrigin;
		private int verticalScrollWidth;
		private int horizontalScrollHeight;
		private Bitmap screenToDeviceImage;
		/// <summary>
		/// Width of the rotation marker image. It is added to the scroll canvas width so the marker
		/// fits beside the page.
		/// </summary>
		private int pageLabelsOffset;
		private Font fileInfoFont;
		private Font labelInfoFont;
		private DirectoryService documentReader;
		private DirectoryEditor fileRenderer;
		/// <summary>
		/// Size of the rendered bitmap, or 0x0 when there is none. Used for hit-testing, scrolling
		/// and marker placement.
		/// </summary>
		private Size pageCanvasSize;
		/// <summary>
		/// Page origin computed at the last paint. Mouse handlers reuse it, so their hit-testing
		/// matches what is on screen.
		/// </summary>
		private Point scrollUIOrginOffset;
		private PageOptions screenToDeviceOrigin;
		private Bitmap renderBitmap;
		private Size viewPortSize;
		private Size pageViewScrollCanvasSize;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.Bar barMain;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarSubItem viewName;
		private DevExpress.XtraBars.BarButtonItem fileInfoAllowDrawBorders;
		private DevExpress.XtraBars.BarButtonItem fileInfoShowBorders;
		private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
		private DevExpress.XtraBars.BarButtonItem clipBoxButton;
		private DevExpress.XtraBars.BarButtonItem cropBoxButton;
		private DevExpress.XtraBars.BarButtonItem otherBoxButton;
		private DevExpress.XtraEditors.PanelControl pageView;
		private DevExpress.XtraEditors.HScrollBar hScrollBar;
		private DevExpress.XtraEditors.VScrollBar vScrollBar;
		private DevExpress.Utils.SharedImageCollection imageCollection;
		private DevExpress.XtraBars.BarButtonItem renderScaleFactor;
		private DevExpress.XtraBars.PopupMenu fileInfoDropDown;
		private DevExpress.XtraBars.Docking.DockManager dockManager;
		private DevExpress.XtraBars.Docking.DockPanel fileInfoDockPanel;
		private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
		private DevExpress.Utils.ImageCollection fileInfoImages;
		private DevExpress.Utils.ToolTipController outputCache;
		private DevExpress.XtraTreeList.Columns.TreeListColumn fileInfoName;
		private DevExpress.XtraBars.BarButtonItem previewDocument;
		private DevExpress.XtraBars.PopupMenu popupMenu;
		private DevExpress.XtraTreeList.Columns.TreeListColumn fileInfoValue;
		private DevExpress.XtraTreeList.Columns.TreeListColumn fileInfoType;
		private DevExpress.XtraBars.BarButtonItem loadStructureButton;
		private DevExpress.XtraBars.BarButtonItem showDocPanel;
		private DevExpress.XtraBars.BarButtonItem fileInfoAcroform;
		private DevExpress.XtraBars.BarButtonItem readFileJs;
		private DevExpress.XtraBars.PopupMenu viewActionsDropDown;
		private DevExpress.XtraBars.BarButtonItem runPanel;
		private AddinProvider fileInfoRender;
		private DevExpress.XtraBars.BarButtonItem renderPageButton;
		private DevExpress.XtraBars.BarButtonItem editActions;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;

		[DllImport("user32.dll")]
		private static extern int GetSystemMetrics(int nIndex);

		public FunctionStack()
		{
			this.components = null;
			this.InitializeComponent();
			// System metrics 2 and 3 are the standard thicknesses of the vertical and horizontal
			// scroll bars. ViewPortSize subtracts them so the page area does not run under the
			// bars.
			this.verticalScrollWidth = GetSystemMetrics(2);
			this.horizontalScrollHeight = GetSystemMetrics(3);
			this.pageCanvasSize = new Size(0, 0);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.UpdateStyles();
			this.hScrollBar.Scroll += this.hScrollBar_Scroll;
			this.vScrollBar.Scroll += this.vScrollBar_Scroll;
			this.viewPortSize = new Size();
			this.pageViewScrollCanvasSize = new Size();
			this.screenToDeviceImage = null;
			this.pageOrigin = 0;
			this.pageLabelsOffset = 0;
			this.fileInfoFont = new Font("Tahoma", 8f, FontStyle.Regular);
			this.labelInfoFont = new Font("Tahoma", 9f, FontStyle.Regular);
			this.fileRenderer = null;
			this.highlightRect = new Rectangle();
			// Runs after InitializeComponent because fileInfoRender is created there.
			this.fileInfoRender.GenerateEmulator(this);
			this.documentScale = 1.0d;
			bool result = false;
			// TryParse overwrites documentScale even when it fails. A missing or unparsable
			// DocumentScale setting therefore leaves 0, which the fallback below replaces with
			// 144.
			result = double.TryParse(ConfigurationManager.AppSettings["DocumentScale"], NumberStyles.Float, CultureInfo.InvariantCulture, out this.documentScale);
			if (result == false)
			{
				this.documentScale = 144.0d;
			}
		}

		/// <summary>
		/// Assigning a reader resets the view and the cached structure. ResetDocumentView reads the
		/// reader's rotation right away, so a reader has to be present when this setter runs.
		/// </summary>
		internal DirectoryService Document
		{
			get
			{
				return this.documentReader;
			}
			set
			{
				this.documentReader = value;
				this.ResetDocumentView();
			}
		}

		/// <summary>
		/// The control owns the assigned bitmap. Replacing it disposes the previous one, so callers
		/// must not keep using an image after handing it over. Assigning the same instance again
		/// does nothing.
		/// </summary>
		internal Bitmap EditImage
		{
			get
			{
				return this.renderBitmap;
			}
			set
			{
				if (this.renderBitmap != value)
				{
					if (this.renderBitmap != null)
					{
						this.renderBitmap.Dispose();
					}

					this.renderBitmap = value;
					if (this.renderBitmap != null)
					{
						this.pageCanvasSize = new Size(this.renderBitmap.Width, this.renderBitmap.Height);
					}
					else
					{
						this.pageCanvasSize = new Size(0, 0);
					}

					// Scroll ranges depend on pageCanvasSize, so they are recomputed before the
					// repaint.
					this.UpdateScrollBarC();
					this.Refresh();
				}
			}
		}

		/// <summary>
		/// Client area of the page panel minus the scroll bar thicknesses. The cached Size field is
		/// refilled on each read, so the returned copy is current.
		/// </summary>
		private Size ViewPortSize
		{
			get
			{
				this.viewPortSize.Width = this.pageView.ClientSize.Width - this.horizontalScrollHeight;
				this.viewPortSize.Height = this.pageView.ClientSize.Height - this.verticalScrollWidth;
				return this.viewPortSize;
			}
		}

		/// <summary>
		/// Scrollable extent: the bitmap size widened by the rotation marker width, since the
		/// marker is drawn beside the page.
		/// </summary>
		private Size ScrollCanvasSize
		{
			get
			{
				this.pageViewScrollCanvasSize.Width = this.pageCanvasSize.Width + this.pageLabelsOffset;
				this.pageViewScrollCanvasSize.Height = this.pageCanvasSize.Height;
				return this.pageViewScrollCanvasSize;
			}
		}

		/// <summary>
		/// Paint order is background, page bitmap, box outlines and labels, rectangle highlight,
		/// then object highlight, so later items draw over earlier ones.
		/// </summary>
		private void DrawPageView(object sender, PaintEventArgs e)
		{
			e.Graphics.Clear(SystemColors.Control);
			if (this.renderBitmap != null)
			{
				// Stored so the mouse handlers use the same origin as this paint.
				this.scrollUIOrginOffset = this.GetPageOrigin();
				e.Graphics.DrawImage(this.renderBitmap, this.scrollUIOrginOffset);
				this.DrawPageBoxes(e.Graphics, this.scrollUIOrginOffset);
				if (this.highlightRect.IsEmpty == false)
				{
					// The rectangle is shifted into panel coordinates to draw it and then shifted
					// back. Without the restore, the offset would build up with every repaint.
					this.highlightRect.Offset(this.scrollUIOrginOffset.X, this.scrollUIOrginOffset.Y);
					ControlPaint.DrawFocusRectangle(e.Graphics, this.highlightRect);
					this.highlightRect.Offset(-this.scrollUIOrginOffset.X, -this.scrollUIOrginOffset.Y);
				}

				if (this.highlightDocumentMatrixObject != null)
				{
					this.highlightDocumentMatrixObject.ReplaceFile(e.Graphics, this.scrollUIOrginOffset);
				}
			}
		}

		private void pageView_Resize(object sender, EventArgs e)
		{
			this.UpdateScrollBarC();
		}

		/// <summary>
		/// While an object is highlighted, the text it returns for the cursor position is shown as
		/// a hint. A null result hides the hint.
		/// </summary>
		private void pageView_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.highlightDocumentMatrixObject != null)
			{
				string displayText = this.highlightDocumentMatrixObject.UnregisterDirectory(e.Location, this.scrollUIOrginOffset, this.documentReader);
				if (displayText != null)
				{
					this.outputCache.ShowHint(displayText);
				}
				else
				{
					this.outputCache.HideHint();
				}
			}
		}

		private void pageView_MouseClick(object sender, MouseEventArgs e)
		{
			// Only clicks inside the drawn page bitmap count. Clicks in the centering margins or
			// on the rotation marker are ignored.
			if (e.Location.X >= this.scrollUIOrginOffset.X
				&& e.Location.Y >= this.scrollUIOrginOffset.Y
				&& e.Location.X < this.scrollUIOrginOffset.X + this.pageCanvasSize.Width
				&& e.Location.Y < this.scrollUIOrginOffset.Y + this.pageCanvasSize.Height)
			{
				// Converts panel pixels back to page points. At scale 144, a click 100 pixels
				// right of the origin gives x = 100 * 72 / 144 = 50.
				double x = (e.Location.X - this.scrollUIOrginOffset.X) * 72.0 / this.documentScale;
				double y = (e.Location.Y - this.scrollUIOrginOffset.Y) * 72.0 / this.documentScale;
				this.screenToDeviceOrigin = new PageOptions(x, y);
				// Every click inside the page updates the stored position, but only a right click
				// hands it to the structure panel.
				if (e.Button == MouseButtons.Right)
				{
					this.fileInfoRender.DetachWindow(this.screenToDeviceOrigin);
				}
			}
		}

		/// <summary>
		/// Painting reads the scroll bar values in GetPageOrigin, so a repaint is enough to scroll.
		/// </summary>
		private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			this.pageView.Refresh();
		}

		private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			this.pageView.Refresh();
		}

		/// <summary>
		/// The check buttons in the box menu all come through handlers like this one. DrawPageBoxes
		/// reads their Down state, so a scroll range update and a repaint are all that is needed.
		/// </summary>
		private void ResetView(object sender, ItemClickEventArgs e)
		{
			this.UpdateScrollBarC();
			this.pageView.Refresh();
		}

		private void ZoomOut(object sender, ItemClickEventArgs e)
		{
			this.UpdateScrollBarC();
			this.pageView.Refresh();
		}

		private void ZoomIn(object sender, ItemClickEventArgs e)
		{
			this.UpdateScrollBarC();
			this.pageView.Refresh();
		}

		private void ShowDocument(object sender, ItemClickEventArgs e)
		{
			this.UpdateScrollBarC();
			this.pageView.Refresh();
		}

		private void Transform(object sender, ItemClickEventArgs e)
		{
			this.UpdateScrollBarC();
			this.pageView.Refresh();
		}

		/// <summary>
		/// Loads the document structure on a worker thread. A wait form is shown only on the first
		/// load. Once fileRenderer is cached, Run skips the work and Complete just shows the panel
		/// again.
		/// </summary>
		private void Compress(object sender, ItemClickEventArgs e)
		{
			FunctionStack.PageInfoLoadState loadState = new FunctionStack.PageInfoLoadState();
			loadState.owner = this;
			loadState.closeWaitForm = false;
			if (this.fileRenderer == null)
			{
				FileProvider.CloneDialog.nameInitialized.ShowWaitForm();
				FileProvider.CloneDialog.nameInitialized.SetWaitFormDescription(TextFileTokenDomainLoader.CloneDialog(617983));
				loadState.closeWaitForm = true;
			}

			// Must be captured here on the UI thread so that Complete, which touches controls,
			// runs back on it.
			TaskScheduler taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
			Task task = new Task(new Action(loadState.Run));
			Task continuation = task.ContinueWith(new Action<Task>(loadState.Complete), taskScheduler);
			task.Start();
		}

		/// <summary>
		/// Renders the page at documentScale on a worker thread. The main window stays disabled
		/// until the continuation turns it back on. Does nothing when no document is set.
		/// </summary>
		private void EditHexString(object sender, ItemClickEventArgs e)
		{
			if (this.documentReader != null)
			{
				FunctionStack.PageRenderState renderState = new FunctionStack.PageRenderState();
				renderState.owner = this;
				FileProvider.CloneDialog.nameInitialized.ShowWaitForm();
				FileProvider.CloneDialog.nameInitialized.SetWaitFormDescription(TextFileTokenDomainLoader.CloneDialog(618038));
				FileProvider.CloneDialog.Enabled = false;
				renderState.bitmap = null;

				TaskScheduler taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
				Task task = new Task(new Action(renderState.Run));
				task.ContinueWith(new Action<Task>(renderState.Complete), taskScheduler);
				task.Start();
			}
		}

		private void ShowTestDocument(object sender, ItemClickEventArgs e)
		{

		}

		private void ShowDocumentTab(object sender, ItemClickEventArgs e)
		{
			this.fileInfoDockPanel.Show();
		}

		private void EditDocument(object sender, ItemClickEventArgs e)
		{

		}

		private void TransformFile(object sender, ItemClickEventArgs e)
		{

		}

		private void SaveImage(object sender, ItemClickEventArgs e)
		{
			if (this.renderBitmap != null)
			{
				if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					// The extension is lower-cased before it is compared. Any extension that
					// matches none of the comparisons, including an empty one, is saved as PNG.
					string ext = System.IO.Path.GetExtension(this.saveFileDialog.FileName).ToLower();
					if (ext == TextFileTokenDomainLoader.CloneDialog(96556))
					{
						this.renderBitmap.Save(this.saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
					}
					else if (ext == TextFileTokenDomainLoader.CloneDialog(618077))
					{
						this.renderBitmap.Save(this.saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Tiff);
					}
					else if (ext == TextFileTokenDomainLoader.CloneDialog(618086))
					{
						this.renderBitmap.Save(this.saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Gif);
					}
					else if (ext == TextFileTokenDomainLoader.CloneDialog(618095))
					{
						this.renderBitmap.Save(this.saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
					}
					else
					{
						this.renderBitmap.Save(this.saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
					}
				}
			}
		}

		private void fileInfoDockPanel_ClosedPanel(object sender, DockPanelEventArgs e)
		{

		}

		/// <summary>
		/// Centers the canvas on an axis where it is smaller than the viewport; otherwise it uses
		/// the negated scroll value. For width, a viewport of 800 and a canvas of 600 give X = 100,
		/// while a canvas of 1000 gives -100, so X = -hScrollBar.Value.
		/// </summary>
		private Point GetPageOrigin()
		{
			Point result = new Point(0, 0);
			Size viewPortSize = this.ViewPortSize;
			Size pageViewScrollCanvasSize = this.ScrollCanvasSize;
			result.X = (viewPortSize.Width - pageViewScrollCanvasSize.Width) / 2;
			if (result.X < 0)
			{
				result.X = -this.hScrollBar.Value;
			}

			// At rotations 0 and 90 the marker is drawn left of the page, so the page moves right
			// by the marker width. At 180 and 270 the marker sits on the right and no shift is
			// needed.
			if (this.pageOrigin == 0 || this.pageOrigin == 90)
			{
				result.X = result.X + this.pageLabelsOffset;
			}

			result.Y = (viewPortSize.Height - pageViewScrollCanvasSize.Height) / 2;
			if (result.Y < 0)
			{
				result.Y = -this.vScrollBar.Value;
			}

			return result;
		}

		/// <summary>
		/// Collapses a scroll bar to 0 when the viewport is strictly larger than the canvas.
		/// Otherwise the maximum is the overflow plus the bar thickness: a canvas of 1000, a
		/// viewport of 800 and a thickness of 17 give 217. Equal sizes fall into the else branch.
		/// </summary>
		private void UpdateScrollBarC()
		{
			Size viewPortSize = this.ViewPortSize;
			Size screenSize = this.ScrollCanvasSize;
			if (viewPortSize.Width > screenSize.Width)
			{
				this.hScrollBar.Minimum = 0;
				this.hScrollBar.Maximum = 0;
				this.hScrollBar.Value = 0;
			}
			else
			{
				this.hScrollBar.Maximum = screenSize.Width - viewPortSize.Width + this.horizontalScrollHeight;
			}

			if (viewPortSize.Height > screenSize.Height)
			{
				this.vScrollBar.Minimum = 0;
				this.vScrollBar.Maximum = 0;
				this.vScrollBar.Value = 0;
			}
			else
			{
				this.vScrollBar.Maximum = screenSize.Height - viewPortSize.Height + this.verticalScrollWidth;
			}
		}

		/// <summary>
		/// Called on every document change. It drops the cached structure so the next load rebuilds
		/// it, hides the structure panel and clears the object highlight.
		/// </summary>
		private void ResetDocumentView()
		{
			this.LoadOrientationImage();
			this.fileRenderer = null;
			this.fileInfoDockPanel.Visibility = DockVisibility.Hidden;
			this.highlightDocumentMatrixObject = null;
		}

		private void LoadOrientationImage()
		{
			// The previous marker image is disposed before a new one is loaded, so switching
			// documents does not hold on to bitmaps.
			if (this.screenToDeviceImage != null)
			{
				this.screenToDeviceImage.Dispose();
				this.screenToDeviceImage = null;
			}

			// Normalizes the rotation: negative values go up in steps of 360 (-90 becomes 270) and
			// a value of 360 or more drops by 360 once (450 becomes 90).
			this.pageOrigin = this.documentReader.SplitSymbol;
			while (this.pageOrigin < 0)
			{
				this.pageOrigin += 360;
			}

			if (this.pageOrigin >= 360)
			{
				this.pageOrigin -= 360;
			}

			string resourceName = null;
			switch (this.pageOrigin)
			{
				case 0:
					resourceName = TextFileTokenDomainLoader.CloneDialog(618104);
					break;

				case 90:
					resourceName = TextFileTokenDomainLoader.CloneDialog(618240);
					break;

				case 180:
					resourceName = TextFileTokenDomainLoader.CloneDialog(618378);
					break;

				case 270:
					resourceName = TextFileTokenDomainLoader.CloneDialog(618518);
					break;
			}

			// Rotations other than 0, 90, 180 or 270 load no image. The matching switch in
			// DrawPageBoxes then draws no marker.
			if (resourceName != null)
			{
				System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				this.screenToDeviceImage = new Bitmap(stream);
				stream.Dispose();
				this.pageLabelsOffset = this.screenToDeviceImage.Width;
			}
		}

		/// <summary>
		/// Runs on the worker thread from PageInfoLoadState. The result is cached in fileRenderer
		/// until the document changes.
		/// </summary>
		private void LoadPageInfo()
		{
			PageInfo pageInfo = new PageInfo(this.documentReader);
			this.fileRenderer = pageInfo.CopyDeployment(true, true);
		}

		/// <summary>
		/// Highlights a rectangle given in page points, or clears it when passed null. At scale
		/// 144, a position of 10 points becomes 20 pixels. One pixel is added to the width and
		/// height, then the rectangle grows by 3 pixels on every side. Any object highlight is
		/// cleared.
		/// </summary>
		internal void UpdateDisplayForPageRendering(RegistryLayout pageRendering)
		{
			if (pageRendering != null)
			{
				this.highlightRect = new Rectangle((int)((pageRendering.JoinControl * this.documentScale) / 72.0) + 0,
				(int)((pageRendering.DetachDirectory * this.documentScale) / 72.0) + 0,
				(int)((pageRendering.ClearFile * this.documentScale) / 72.0) + 1,
				(int)((pageRendering.CopyDeployment * this.documentScale) / 72.0) + 1);
				this.highlightRect.Inflate(3, 3);
			}
			else
			{
				this.highlightRect = new Rectangle();
			}

			this.highlightDocumentMatrixObject = null;
			this.pageView.Refresh();
		}

		/// <summary>
		/// Sets or clears, with null, the object that draws its own highlight and supplies hover
		/// hints. The rectangle highlight is left as it is.
		/// </summary>
		internal void HighlightDocumentMatrixObject(PluginTable d)
		{
			this.highlightDocumentMatrixObject = d;
			this.pageView.Refresh();
		}

		/// <summary>
		/// Besides the designer components, this disposes the owned page bitmap and both label
		/// fonts.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}

				if (this.renderBitmap != null)
				{
					this.renderBitmap.Dispose();
					this.renderBitmap = null;
				}

				if (this.fileInfoFont != null)
				{
					this.fileInfoFont.Dispose();
					this.fileInfoFont = null;
				}

				if (this.labelInfoFont != null)
				{
					this.labelInfoFont.Dispose();
					this.labelInfoFont = null;
				}
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionStack));
			DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
			this.barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barMain = new DevExpress.XtraBars.Bar();
			this.renderScaleFactor = new DevExpress.XtraBars.BarButtonItem();
			this.fileInfoDropDown = new DevExpress.XtraBars.PopupMenu(this.components);
			this.fileInfoAllowDrawBorders = new DevExpress.XtraBars.BarButtonItem();
			this.fileInfoShowBorders = new DevExpress.XtraBars.BarButtonItem();
			this.clipBoxButton = new DevExpress.XtraBars.BarButtonItem();
			this.cropBoxButton = new DevExpress.XtraBars.BarButtonItem();
			this.otherBoxButton = new DevExpress.XtraBars.BarButtonItem();
			this.loadStructureButton = new DevExpress.XtraBars.BarButtonItem();
			this.runPanel = new DevExpress.XtraBars.BarButtonItem();
			this.viewActionsDropDown = new DevExpress.XtraBars.PopupMenu(this.components);
			this.showDocPanel = new DevExpress.XtraBars.BarButtonItem();
			this.fileInfoAcroform = new DevExpress.XtraBars.BarButtonItem();
			this.readFileJs = new DevExpress.XtraBars.BarButtonItem();
			this.renderPageButton = new DevExpress.XtraBars.BarButtonItem();
			this.editActions = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
			this.fileInfoDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
			this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
			this.fileInfoRender = new AddinProvider();
			this.imageCollection = new DevExpress.Utils.SharedImageCollection(this.components);
			this.viewName = new DevExpress.XtraBars.BarSubItem();
			this.previewDocument = new DevExpress.XtraBars.BarButtonItem();
			this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.fileInfoName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.fileInfoImages = new DevExpress.Utils.ImageCollection(this.components);
			this.fileInfoValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.fileInfoType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.pageView = new DevExpress.XtraEditors.PanelControl();
			this.hScrollBar = new DevExpress.XtraEditors.HScrollBar();
			this.vScrollBar = new DevExpress.XtraEditors.VScrollBar();
			this.outputCache = new DevExpress.Utils.ToolTipController(this.components);
			this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fileInfoDropDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.viewActionsDropDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
			this.fileInfoDockPanel.SuspendLayout();
			this.dockPanel1_Container.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imageCollection.ImageSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fileInfoImages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pageView)).BeginInit();
			this.pageView.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager
			// 
			this.barManager.AllowCustomization = false;
			this.barManager.AllowMoveBarOnToolbar = false;
			this.barManager.AllowQuickCustomization = false;
			this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barMain});
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.DockManager = this.dockManager;
			this.barManager.Form = this;
			this.barManager.Images = this.imageCollection;
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.viewName,
            this.fileInfoAllowDrawBorders,
            this.fileInfoShowBorders,
            this.clipBoxButton,
            this.cropBoxButton,
            this.otherBoxButton,
            this.renderScaleFactor,
            this.previewDocument,
            this.loadStructureButton,
            this.showDocPanel,
            this.fileInfoAcroform,
            this.readFileJs,
            this.runPanel,
            this.renderPageButton,
            this.editActions});
			this.barManager.MaxItemId = 26;
			this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPopupContainerEdit1});
			// 
			// barMain
			// 
			this.barMain.BarName = "Main Menu";
			this.barMain.DockCol = 0;
			this.barMain.DockRow = 0;
			this.barMain.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.barMain.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.editActions),
            new DevExpress.XtraBars.LinkPersistInfo(this.renderPageButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.renderScaleFactor),
            new DevExpress.XtraBars.LinkPersistInfo(this.loadStructureButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.runPanel)});
			this.barMain.OptionsBar.AllowQuickCustomization = false;
			this.barMain.OptionsBar.DisableClose = true;
			this.barMain.OptionsBar.DisableCustomization = true;
			this.barMain.Text = "Main Menu";
			// 
			// renderScaleFactor
			// 
			this.renderScaleFactor.ActAsDropDown = true;
			this.renderScaleFactor.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
			this.renderScaleFactor.Caption = "Zoom";
			this.renderScaleFactor.DropDownControl = this.fileInfoDropDown;
			this.renderScaleFactor.Id = 17;
			this.renderScaleFactor.ImageOptions.ImageIndex = 2;
			this.renderScaleFactor.Name = "renderScaleFactor";
			toolTipTitleItem1.Text = "Zoom";
			toolTipItem1.LeftIndent = 6;
			toolTipItem1.Text = "Set the zoom value to zoom in and out of the document.";
			superToolTip1.Items.Add(toolTipTitleItem1);
			superToolTip1.Items.Add(toolTipItem1);
			this.renderScaleFactor.SuperTip = superToolTip1;
			// 
			// fileInfoDropDown
			// 
			this.fileInfoDropDown.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.fileInfoAllowDrawBorders),
            new DevExpress.XtraBars.LinkPersistInfo(this.fileInfoShowBorders),
            new DevExpress.XtraBars.LinkPersistInfo(this.clipBoxButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.cropBoxButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.otherBoxButton)});
			this.fileInfoDropDown.Manager = this.barManager;
			this.fileInfoDropDown.Name = "fileInfoDropDown";
			// 
			// fileInfoAllowDrawBorders
			// 
			this.fileInfoAllowDrawBorders.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			this.fileInfoAllowDrawBorders.Caption = "Display Bounds";
			this.fileInfoAllowDrawBorders.Id = 8;
			this.fileInfoAllowDrawBorders.Name = "fileInfoAllowDrawBorders";
			this.fileInfoAllowDrawBorders.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ResetView);
			// 
			// fileInfoShowBorders
			// 
			this.fileInfoShowBorders.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			this.fileInfoShowBorders.Caption = "Display Page Border";
			this.fileInfoShowBorders.Id = 10;
			this.fileInfoShowBorders.Name = "fileInfoShowBorders";
			this.fileInfoShowBorders.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ZoomOut);
			// 
			// clipBoxButton
			// 
			this.clipBoxButton.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			this.clipBoxButton.Caption = TextFileTokenDomainLoader.CloneDialog(618858);
			this.clipBoxButton.Id = 11;
			this.clipBoxButton.Name = TextFileTokenDomainLoader.CloneDialog(618877);
			this.clipBoxButton.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ZoomIn);
			// 
			// cropBoxButton
			// 
			this.cropBoxButton.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			this.cropBoxButton.Caption = TextFileTokenDomainLoader.CloneDialog(618900);
			this.cropBoxButton.Id = 12;
			this.cropBoxButton.Name = TextFileTokenDomainLoader.CloneDialog(618917);
			this.cropBoxButton.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ShowDocument);
			// 
			// otherBoxButton
			// 
			this.otherBoxButton.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			this.otherBoxButton.Caption = TextFileTokenDomainLoader.CloneDialog(618938);
			this.otherBoxButton.Id = 15;
			this.otherBoxButton.Name = TextFileTokenDomainLoader.CloneDialog(618953);
			this.otherBoxButton.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.Transform);
			// 
			// loadStructureButton
			// 
			this.loadStructureButton.Caption = TextFileTokenDomainLoader.CloneDialog(618972);
			this.loadStructureButton.Id = 16;
			this.loadStructureButton.ImageOptions.ImageIndex = 7;
			this.loadStructureButton.Name = TextFileTokenDomainLoader.CloneDialog(618997);
			this.loadStructureButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Compress);
			// 
			// runPanel
			// 
			this.runPanel.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
			this.runPanel.Caption = "Decode Text";
			this.runPanel.DropDownControl = this.viewActionsDropDown;
			this.runPanel.Id = 18;
			this.runPanel.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("runPanel.ImageOptions.SvgImage")));
			this.runPanel.Name = "runPanel";
			this.runPanel.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			// 
			// viewActionsDropDown
			// 
			this.viewActionsDropDown.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.showDocPanel),
            new DevExpress.XtraBars.LinkPersistInfo(this.fileInfoAcroform),
            new DevExpress.XtraBars.LinkPersistInfo(this.readFileJs)});
			this.viewActionsDropDown.Manager = this.barManager;
			this.viewActionsDropDown.Name = "viewActionsDropDown";
			// 
			// showDocPanel
			// 
			this.showDocPanel.Caption = "Document Structure";
			this.showDocPanel.Id = 14;
			this.showDocPanel.Name = "showDocPanel";
			this.showDocPanel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ShowDocumentTab);
			// 
			// fileInfoAcroform
			// 
			this.fileInfoAcroform.Caption = "Read Forms";
			this.fileInfoAcroform.Id = 21;
			this.fileInfoAcroform.Name = "fileInfoAcroform";
			this.fileInfoAcroform.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditDocument);
			// 
			// readFileJs
			// 
			this.readFileJs.Caption = "Read Javascript";
			this.readFileJs.Id = 22;
			this.readFileJs.Name = "readFileJs";
			this.readFileJs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TransformFile);
			// 
			// renderPageButton
			// 
			this.renderPageButton.Caption = TextFileTokenDomainLoader.CloneDialog(619412);
			this.renderPageButton.Id = 20;
			this.renderPageButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(TextFileTokenDomainLoader.CloneDialog(619427))));
			this.renderPageButton.Name = TextFileTokenDomainLoader.CloneDialog(619492);
			this.renderPageButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditHexString);
			// 
			// editActions
			// 
			this.editActions.Caption = "Save Image";
			this.editActions.Id = 25;
			this.editActions.ImageOptions.ImageIndex = 3;
			this.editActions.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("editActions.ImageOptions.SvgImage")));
			this.editActions.Name = "editActions";
			this.editActions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SaveImage);
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this.barManager;
			this.barDockControlTop.Size = new System.Drawing.Size(1248, 27);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 702);
			this.barDockControlBottom.Manager = this.barManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(1248, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 27);
			this.barDockControlLeft.Manager = this.barManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 675);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(1248, 27);
			this.barDockControlRight.Manager = this.barManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 675);
			// 
			// dockManager
			// 
			this.dockManager.Form = this;
			this.dockManager.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.fileInfoDockPanel});
			this.dockManager.Images = this.imageCollection;
			this.dockManager.MenuManager = this.barManager;
			this.dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl",
            "DevExpress.XtraBars.Navigation.OfficeNavigationBar",
            "DevExpress.XtraBars.Navigation.TileNavPane"});
			// 
			// fileInfoDockPanel
			// 
			this.fileInfoDockPanel.Controls.Add(this.dockPanel1_Container);
			this.fileInfoDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
			this.fileInfoDockPanel.ID = new System.Guid("d0cb54bc-de8b-447b-9dda-eb34cf8177bf");
			this.fileInfoDockPanel.ImageOptions.ImageIndex = 8;
			this.fileInfoDockPanel.Location = new System.Drawing.Point(0, 27);
			this.fileInfoDockPanel.Margin = new System.Windows.Forms.Padding(4);
			this.fileInfoDockPanel.Name = "fileInfoDockPanel";
			this.fileInfoDockPanel.Options.ShowMaximizeButton = false;
			this.fileInfoDockPanel.OriginalSize = new System.Drawing.Size(320, 200);
			this.fileInfoDockPanel.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Left;
			this.fileInfoDockPanel.SavedIndex = 0;
			this.fileInfoDockPanel.Size = new System.Drawing.Size(528, 675);
			this.fileInfoDockPanel.Text = "File Structure and Contents";
			this.fileInfoDockPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
			this.fileInfoDockPanel.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.fileInfoDockPanel_ClosedPanel);
			// 
			// dockPanel1_Container
			// 
			this.dockPanel1_Container.Controls.Add(this.fileInfoRender);
			this.dockPanel1_Container.Location = new System.Drawing.Point(3, 27);
			this.dockPanel1_Container.Margin = new System.Windows.Forms.Padding(4);
			this.dockPanel1_Container.Name = "dockPanel1_Container";
			this.dockPanel1_Container.Size = new System.Drawing.Size(522, 645);
			this.dockPanel1_Container.TabIndex = 0;
			// 
			// fileInfoRender
			// 
			this.fileInfoRender.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fileInfoRender.Location = new System.Drawing.Point(0, 0);
			this.fileInfoRender.Name = "fileInfoRender";
			this.fileInfoRender.Size = new System.Drawing.Size(522, 645);
			this.fileInfoRender.TabIndex = 0;
			// 
			// imageCollection
			// 
			this.imageCollection.ImageSource.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageSource.ImageStream")));
			this.imageCollection.ImageSource.Images.SetKeyName(0, TextFileTokenDomainLoader.CloneDialog(610141));
			this.imageCollection.ImageSource.Images.SetKeyName(1, TextFileTokenDomainLoader.CloneDialog(610162));
			this.imageCollection.ImageSource.Images.SetKeyName(2, TextFileTokenDomainLoader.CloneDialog(610183));
			this.imageCollection.ImageSource.Images.SetKeyName(3, TextFileTokenDomainLoader.CloneDialog(610212));
			this.imageCollection.ImageSource.Images.SetKeyName(4, TextFileTokenDomainLoader.CloneDialog(610239));
			this.imageCollection.ImageSource.Images.SetKeyName(5, TextFileTokenDomainLoader.CloneDialog(610268));
			this.imageCollection.ImageSource.Images.SetKeyName(6, TextFileTokenDomainLoader.CloneDialog(610315));
			this.imageCollection.ImageSource.Images.SetKeyName(7, TextFileTokenDomainLoader.CloneDialog(610342));
			this.imageCollection.ImageSource.Images.SetKeyName(8, TextFileTokenDomainLoader.CloneDialog(610373));
			this.imageCollection.ImageSource.Images.SetKeyName(9, TextFileTokenDomainLoader.CloneDialog(610404));
			this.imageCollection.ImageSource.Images.SetKeyName(10, TextFileTokenDomainLoader.CloneDialog(610455));
			this.imageCollection.ImageSource.Images.SetKeyName(11, TextFileTokenDomainLoader.CloneDialog(610474));
			this.imageCollection.ImageSource.Images.SetKeyName(12, TextFileTokenDomainLoader.CloneDialog(610513));
			this.imageCollection.ImageSource.Images.SetKeyName(13, TextFileTokenDomainLoader.CloneDialog(610570));
			this.imageCollection.ImageSource.Images.SetKeyName(14, TextFileTokenDomainLoader.CloneDialog(610601));
			this.imageCollection.ImageSource.Images.SetKeyName(15, TextFileTokenDomainLoader.CloneDialog(610622));
			this.imageCollection.ImageSource.Images.SetKeyName(16, TextFileTokenDomainLoader.CloneDialog(610653));
			this.imageCollection.ImageSource.Images.SetKeyName(17, "ConversionValue_16x16.png");
			this.imageCollection.ImageSource.Images.SetKeyName(18, "Sign_16x16.png");
			this.imageCollection.ImageSource.Images.SetKeyName(19, "New_16x16.png");
			this.imageCollection.ImageSource.Images.SetKeyName(20, TextFileTokenDomainLoader.CloneDialog(610813));
			this.imageCollection.ImageSource.Images.SetKeyName(21, TextFileTokenDomainLoader.CloneDialog(610846));
			this.imageCollection.ImageSource.Images.SetKeyName(22, TextFileTokenDomainLoader.CloneDialog(610867));
			this.imageCollection.ImageSource.Images.SetKeyName(23, TextFileTokenDomainLoader.CloneDialog(610886));
			this.imageCollection.ImageSource.Images.SetKeyName(24, TextFileTokenDomainLoader.CloneDialog(610939));
			this.imageCollection.ImageSource.Images.SetKeyName(25, TextFileTokenDomainLoader.CloneDialog(610980));
			this.imageCollection.ImageSource.Images.SetKeyName(26, TextFileTokenDomainLoader.CloneDialog(611005));
			this.imageCollection.ImageSource.Images.SetKeyName(27, TextFileTokenDomainLoader.CloneDialog(611068));
			this.imageCollection.ImageSource.Images.SetKeyName(28, TextFileTokenDomainLoader.CloneDialog(611099));
			this.imageCollection.ParentControl = this;
			// 
			// viewName
			// 
			this.viewName.Caption = "Zoom";
			this.viewName.Id = 19;
			this.viewName.ImageOptions.ImageIndex = 5;
			this.viewName.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.fileInfoAllowDrawBorders),
            new DevExpress.XtraBars.LinkPersistInfo(this.fileInfoShowBorders),
            new DevExpress.XtraBars.LinkPersistInfo(this.clipBoxButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.cropBoxButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.otherBoxButton)});
			this.viewName.Name = "viewName";
			this.viewName.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			toolTipTitleItem2.Text = "Zoom";
			toolTipItem2.LeftIndent = 6;
			toolTipItem2.Text = "Set the zoom value to zoom in and out of the document.";
			superToolTip2.Items.Add(toolTipTitleItem2);
			superToolTip2.Items.Add(toolTipItem2);
			this.viewName.SuperTip = superToolTip2;
			// 
			// previewDocument
			// 
			this.previewDocument.Caption = "Preview";
			this.previewDocument.Id = 13;
			this.previewDocument.Name = "previewDocument";
			this.previewDocument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ShowTestDocument);
			// 
			// repositoryItemPopupContainerEdit1
			// 
			this.repositoryItemPopupContainerEdit1.AutoHeight = false;
			this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
			// 
			// fileInfoName
			// 
			this.fileInfoName.Caption = "Name";
			this.fileInfoName.FieldName = TextFileTokenDomainLoader.CloneDialog(617536);
			this.fileInfoName.MinWidth = 40;
			this.fileInfoName.Name = TextFileTokenDomainLoader.CloneDialog(612050);
			this.fileInfoName.OptionsColumn.AllowEdit = false;
			this.fileInfoName.OptionsColumn.AllowMove = false;
			this.fileInfoName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.fileInfoName.OptionsColumn.AllowSort = false;
			this.fileInfoName.OptionsColumn.FixedWidth = true;
			this.fileInfoName.OptionsColumn.ReadOnly = true;
			this.fileInfoName.OptionsColumn.ShowInCustomizationForm = false;
			this.fileInfoName.Visible = true;
			this.fileInfoName.VisibleIndex = 0;
			this.fileInfoName.Width = 150;
			// 
			// fileInfoImages
			// 
			this.fileInfoImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("fileInfoImages.ImageStream")));
			this.fileInfoImages.Images.SetKeyName(0, "ConversionValue_16x16.png");
			this.fileInfoImages.Images.SetKeyName(1, "Sign_16x16.png");
			this.fileInfoImages.Images.SetKeyName(2, "New_16x16.png");
			this.fileInfoImages.Images.SetKeyName(3, "NavigationArrows_16x16.png");
			this.fileInfoImages.Images.SetKeyName(4, "Paste_16x16.png");
			// 
			// fileInfoValue
			// 
			this.fileInfoValue.Caption = "Value";
			this.fileInfoValue.FieldName = TextFileTokenDomainLoader.CloneDialog(617675);
			this.fileInfoValue.MinWidth = 40;
			this.fileInfoValue.Name = TextFileTokenDomainLoader.CloneDialog(617675);
			this.fileInfoValue.OptionsColumn.AllowEdit = false;
			this.fileInfoValue.OptionsColumn.AllowMove = false;
			this.fileInfoValue.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.fileInfoValue.OptionsColumn.AllowSort = false;
			this.fileInfoValue.OptionsColumn.FixedWidth = true;
			this.fileInfoValue.OptionsColumn.ReadOnly = true;
			this.fileInfoValue.OptionsColumn.ShowInCustomizationForm = false;
			this.fileInfoValue.Visible = true;
			this.fileInfoValue.VisibleIndex = 1;
			this.fileInfoValue.Width = 200;
			// 
			// fileInfoType
			// 
			this.fileInfoType.Caption = "Type";
			this.fileInfoType.FieldName = TextFileTokenDomainLoader.CloneDialog(617062);
			this.fileInfoType.MinWidth = 29;
			this.fileInfoType.Name = TextFileTokenDomainLoader.CloneDialog(617062);
			this.fileInfoType.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.fileInfoType.OptionsColumn.AllowSort = false;
			this.fileInfoType.OptionsColumn.ShowInCustomizationForm = false;
			this.fileInfoType.OptionsColumn.ShowInExpressionEditor = false;
			this.fileInfoType.Visible = true;
			this.fileInfoType.VisibleIndex = 2;
			this.fileInfoType.Width = 144;
			// 
			// pageView
			// 
			this.pageView.Controls.Add(this.hScrollBar);
			this.pageView.Controls.Add(this.vScrollBar);
			this.pageView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pageView.Location = new System.Drawing.Point(0, 27);
			this.pageView.Name = "pageView";
			this.pageView.Size = new System.Drawing.Size(1248, 675);
			this.pageView.TabIndex = 5;
			this.pageView.Paint += new System.Windows.Forms.PaintEventHandler(this.DrawPageView);
			this.pageView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pageView_MouseClick);
			this.pageView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pageView_MouseMove);
			this.pageView.Resize += new System.EventHandler(this.pageView_Resize);
			// 
			// hScrollBar
			// 
			this.hScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.hScrollBar.Location = new System.Drawing.Point(0, 18);
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.Size = new System.Drawing.Size(1239, 20);
			this.hScrollBar.TabIndex = 6;
			this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
			// 
			// vScrollBar
			// 
			this.vScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vScrollBar.Location = new System.Drawing.Point(1245, 0);
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.Size = new System.Drawing.Size(20, 675);
			this.vScrollBar.TabIndex = 7;
			this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
			// 
			// popupMenu
			// 
			this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.previewDocument)});
			this.popupMenu.Manager = this.barManager;
			this.popupMenu.Name = "popupMenu";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "png";
			this.saveFileDialog.Filter = "png Files|*.png|jpg Files|*.jpg|tif Files|*.tif|gif Files|*.gif|bmp Files|*.bmp";
			// 
			// BrowserFrameControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pageView);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "BrowserFrameControl";
			this.Size = new System.Drawing.Size(1248, 702);
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fileInfoDropDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.viewActionsDropDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
			this.fileInfoDockPanel.ResumeLayout(false);
			this.dockPanel1_Container.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.imageCollection.ImageSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fileInfoImages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pageView)).EndInit();
			this.pageView.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Maps both corners of the box through the reader, then takes their per-axis minimum and
		/// maximum, so the rectangle has a positive size even when the mapping swaps the axes. Size
		/// gets +1 pixel, like the highlight rectangle.
		/// </summary>
		private Rectangle GetDeviceRectangle(MemoryStream box)
		{
			PageOptions minMetrics = this.documentReader.RebuildTextFile(box.JoinControl);
			PageOptions maxMetrics = this.documentReader.RebuildTextFile(box.CopyDeployment);
			PageOptions min = new PageOptions(Math.Min(minMetrics.ReplaceFile, maxMetrics.ReplaceFile), Math.Min(minMetrics.UnregisterDirectory, maxMetrics.UnregisterDirectory));
			PageOptions max = new PageOptions(Math.Max(minMetrics.ReplaceFile, maxMetrics.ReplaceFile), Math.Max(minMetrics.UnregisterDirectory, maxMetrics.UnregisterDirectory));
			Rectangle actualBBox = new Rectangle((int)((min.ReplaceFile * this.documentScale) / 72.0) + 0,
			(int)((min.UnregisterDirectory * this.documentScale) / 72.0) + 0,
			(int)(((max.ReplaceFile - min.ReplaceFile) * this.documentScale) / 72.0) + 1,
			(int)(((max.UnregisterDirectory - min.UnregisterDirectory) * this.documentScale) / 72.0) + 1);
			return actualBBox;
		}

		/// <summary>
		/// Outlines each box whose toolbar check is on, falling back to the reader's LoadNetwork
		/// box when the specific box is null. Then it stacks a label for each enabled box from the
		/// panel's top-left corner and draws the rotation marker beside the page.
		/// </summary>
		private void DrawPageBoxes(System.Drawing.Graphics graphics, Point origin)
		{
			if (this.otherBoxButton.Down == true)
			{
				Rectangle otherBox = this.GetDeviceRectangle(this.documentReader.ReplaceSolution != null ? this.documentReader.ReplaceSolution : this.documentReader.LoadNetwork);
				graphics.DrawRectangle(Pens.DarkCyan, origin.X + otherBox.X, origin.Y + otherBox.Y, otherBox.Width, otherBox.Height);
			}

			if (this.cropBoxButton.Down == true)
			{
				Rectangle cropBox = this.GetDeviceRectangle(this.documentReader.ViewProcess != null ? this.documentReader.ViewProcess : this.documentReader.LoadNetwork);
				graphics.DrawRectangle(Pens.DarkMagenta, origin.X + cropBox.X, origin.Y + cropBox.Y, cropBox.Width, cropBox.Height);
			}

			if (this.clipBoxButton.Down == true)
			{
				Rectangle clipBox = this.GetDeviceRectangle(this.documentReader.FormatWindow != null ? this.documentReader.FormatWindow : this.documentReader.LoadNetwork);
				graphics.DrawRectangle(Pens.DarkBlue, origin.X + clipBox.X, origin.Y + clipBox.Y, clipBox.Width, clipBox.Height);
			}

			if (this.fileInfoShowBorders.Down == true)
			{
				Rectangle pageBox = this.GetDeviceRectangle(this.documentReader.ToggleVector != null ? this.documentReader.ToggleVector : this.documentReader.LoadNetwork);
				// The page border is drawn at the page origin using only the box size, not its
				// offset.
				graphics.DrawRectangle(Pens.Red, origin.X, origin.Y, pageBox.Width, pageBox.Height);
			}

			if (this.fileInfoAllowDrawBorders.Down == true)
			{
				Rectangle bBox = this.GetDeviceRectangle(this.documentReader.LoadNetwork);
				graphics.DrawRectangle(Pens.Green, origin.X + bBox.X, origin.Y + bBox.Y, bBox.Width, bBox.Height);
			}

			// Labels are placed in panel coordinates, not page coordinates, so they stay fixed
			// while the page scrolls. Each label moves the next one down by its height plus 3
			// pixels.
			int labelY = 3;
			int labelX = 3;
			int labelSpacing = 3;
			string displayInfoString = TextFileTokenDomainLoader.CloneDialog(620800);
			if (this.fileInfoAllowDrawBorders.Down == true)
			{
				string displayInfo = string.Format(displayInfoString, this.documentReader.LoadNetwork.DisableAction, this.documentReader.LoadNetwork.RegisterResource, this.documentReader.LoadNetwork.ReplaceFile, this.documentReader.LoadNetwork.UnregisterDirectory, this.documentReader.LoadNetwork.DetachDirectory, this.documentReader.LoadNetwork.ClearFile);
				SizeF displayInfoSize = graphics.MeasureString(displayInfo, this.fileInfoFont);
				int height = this.DrawInfoBox(graphics, labelX, labelY, TextFileTokenDomainLoader.CloneDialog(621072), displayInfo, displayInfoSize, Brushes.Green);
				labelY = labelY + height + labelSpacing;
			}

			if (this.fileInfoShowBorders.Down == true)
			{
				MemoryStream pageBox = this.documentReader.ToggleVector != null ? this.documentReader.ToggleVector : this.documentReader.LoadNetwork;
				// The seventh format argument adds an extra marker string when the box fell back
				// to LoadNetwork, and an empty string otherwise.
				string labelInfo = string.Format(displayInfoString, pageBox.DisableAction, pageBox.RegisterResource, pageBox.ReplaceFile, pageBox.UnregisterDirectory, pageBox.DetachDirectory, pageBox.ClearFile, this.documentReader.ToggleVector == null ? TextFileTokenDomainLoader.CloneDialog(621091) : "");
				SizeF labelSizeInfo = graphics.MeasureString(labelInfo, this.fileInfoFont);
				int height = this.DrawInfoBox(graphics, labelX, labelY, TextFileTokenDomainLoader.CloneDialog(621110), labelInfo, labelSizeInfo, Brushes.Red);
				labelY = labelY + height + labelSpacing;
			}

			if (this.clipBoxButton.Down == true)
			{
				MemoryStream clipBox = this.documentReader.FormatWindow != null ? this.documentReader.FormatWindow : this.documentReader.LoadNetwork;
				string fileInfo = string.Format(displayInfoString, clipBox.DisableAction, clipBox.RegisterResource, clipBox.ReplaceFile, clipBox.UnregisterDirectory, clipBox.DetachDirectory, clipBox.ClearFile, this.documentReader.FormatWindow == null ? TextFileTokenDomainLoader.CloneDialog(621091) : "");
				SizeF fileInfoSizeReference = graphics.MeasureString(fileInfo, this.fileInfoFont);
				int height = this.DrawInfoBox(graphics, labelX, labelY, TextFileTokenDomainLoader.CloneDialog(621127), fileInfo, fileInfoSizeReference, Brushes.DarkBlue);
				labelY = labelY + height + labelSpacing;
			}

			if (this.cropBoxButton.Down == true)
			{
				MemoryStream cropBox = this.documentReader.ViewProcess != null ? this.documentReader.ViewProcess : this.documentReader.LoadNetwork;
				string cropInfo = string.Format(displayInfoString, cropBox.DisableAction, cropBox.RegisterResource, cropBox.ReplaceFile, cropBox.UnregisterDirectory, cropBox.DetachDirectory, cropBox.ClearFile, this.documentReader.ViewProcess == null ? TextFileTokenDomainLoader.CloneDialog(621091) : "");
				SizeF cropInfoSize = graphics.MeasureString(cropInfo, this.fileInfoFont);
				int height = this.DrawInfoBox(graphics, labelX, labelY, TextFileTokenDomainLoader.CloneDialog(621146), cropInfo, cropInfoSize, Brushes.DarkMagenta);
				labelY = labelY + height + labelSpacing;
			}

			if (this.otherBoxButton.Down == true)
			{
				MemoryStream otherBox = this.documentReader.ReplaceSolution != null ? this.documentReader.ReplaceSolution : this.documentReader.LoadNetwork;
				string otherInfo = string.Format(displayInfoString, otherBox.DisableAction, otherBox.RegisterResource, otherBox.ReplaceFile, otherBox.UnregisterDirectory, otherBox.DetachDirectory, otherBox.ClearFile, this.documentReader.ReplaceSolution == null ? TextFileTokenDomainLoader.CloneDialog(621091) : "");
				SizeF otherInfoSize = graphics.MeasureString(otherInfo, this.fileInfoFont);
				this.DrawInfoBox(graphics, labelX, labelY, TextFileTokenDomainLoader.CloneDialog(621163), otherInfo, otherInfoSize, Brushes.DarkCyan);
			}

			// Puts the marker at a page corner: bottom-left for 0, top-left for 90, top-right for
			// 180, bottom-right for 270.
			switch (this.pageOrigin)
			{
				case 0:
					graphics.DrawImage(this.screenToDeviceImage, origin.X - this.screenToDeviceImage.Width, origin.Y + this.pageCanvasSize.Height - this.screenToDeviceImage.Height);
					break;

				case 90:
					graphics.DrawImage(this.screenToDeviceImage, origin.X - this.screenToDeviceImage.Width, origin.Y);
					break;

				case 180:
					graphics.DrawImage(this.screenToDeviceImage, origin.X + this.pageCanvasSize.Width, origin.Y);
					break;

				case 270:
					graphics.DrawImage(this.screenToDeviceImage, origin.X + this.pageCanvasSize.Width, origin.Y + this.pageCanvasSize.Height - this.screenToDeviceImage.Height);
					break;
			}
		}

		/// <summary>
		/// Draws a framed label box at (x, y) and returns its height so the caller can stack the
		/// next box below it.
		/// </summary>
		private int DrawInfoBox(System.Drawing.Graphics graphics, int x, int y, string label, string text, SizeF textSize, Brush brush)
		{
			// Get size of display string.
			SizeF labelSize = graphics.MeasureString(label, this.labelInfoFont);
			// Calculate dimensions.
			int w = (int)(Math.Max(labelSize.Width, textSize.Width) + 4.0);
			// Header height is 1.5 times the label's line height plus 2, and the body is the text
			// height plus 4. A 14-pixel label and a 40-pixel text give 23 + 44 = 67.
			int h2 = (int)(labelSize.Height * 1.5 + 2.0);
			int hActual = (int)(textSize.Height + 4.0);
			// Draw the background rectangle.
			graphics.FillRectangle(Brushes.White, x, y, w, h2 + hActual);
			// Draw the frame for the rectangle.
			graphics.DrawRectangle(Pens.LightGray, x, y, w, h2);
			// Draw the frame for the rectangle.
			graphics.DrawRectangle(Pens.LightGray, x, y + h2, w, hActual);
			// Write documentInfo.
			StringFormat labelInfoOnDeviceFormat = new StringFormat();
			labelInfoOnDeviceFormat.Alignment = StringAlignment.Center;
			labelInfoOnDeviceFormat.LineAlignment = StringAlignment.Center;
			graphics.DrawString(label, this.labelInfoFont, brush, new PointF(x + w / 2, y + h2 / 2 + 1), labelInfoOnDeviceFormat);
			labelInfoOnDeviceFormat.Alignment = StringAlignment.Near;
			graphics.DrawString(text, this.fileInfoFont, brush, new PointF(x + 2, y + h2 + hActual / 2), labelInfoOnDeviceFormat);
			// Cleanup string format.
			labelInfoOnDeviceFormat.Dispose();
			// Return block height.
			return h2 + hActual;
		}

		/// <summary>
		/// State shared between the structure-loading task and its UI-thread continuation.
		/// </summary>
		private sealed class PageInfoLoadState
		{
			public FunctionStack owner;

			/// <summary>
			/// True only when Compress opened the wait form, so Complete closes only a form it
			/// opened.
			/// </summary>
			public bool closeWaitForm;

			public PageInfoLoadState()
			{
			}

			internal void Run()
			{
				if (this.owner.fileRenderer == null)
				{
					this.owner.LoadPageInfo();
				}
			}

			/// <summary>
			/// Runs on the UI thread. On failure it closes the wait form if one was opened and
			/// shows the base exception's message. On success it hands the reader and the loaded
			/// structure to the side panel and shows it.
			/// </summary>
			internal void Complete(Task task)
			{
				if (task.IsFaulted)
				{
					if (this.closeWaitForm)
					{
						FileProvider.CloneDialog.nameInitialized.CloseWaitForm();
					}

					MessageBox.Show(task.Exception.GetBaseException().Message);
					return;
				}

				this.owner.fileInfoRender.EnableToolbar = this.owner.documentReader;
				this.owner.fileInfoRender.RemoveAspect = this.owner.fileRenderer;
				this.owner.fileInfoDockPanel.Show();
				if (this.closeWaitForm)
				{
					FileProvider.CloneDialog.nameInitialized.CloseWaitForm();
				}
			}
		}

		/// <summary>
		/// State shared between the render task and its UI-thread continuation. The bitmap goes
		/// from the worker to the continuation.
		/// </summary>
		private sealed class PageRenderState
		{
			public Bitmap bitmap;

			public FunctionStack owner;

			public PageRenderState()
			{
			}

			internal void Run()
			{
				SymbolSerializer pageRenderer = new SymbolSerializer(this.owner.documentReader);
				this.bitmap = pageRenderer.ToggleNetwork(this.owner.documentScale);
			}

			/// <summary>
			/// The wait form is closed and the window re-enabled before the fault check, so the UI
			/// recovers whether or not rendering failed. On success the bitmap is handed to
			/// EditImage, which then owns it.
			/// </summary>
			internal void Complete(Task task)
			{
				FileProvider.CloneDialog.nameInitialized.CloseWaitForm();
				FileProvider.CloneDialog.Enabled = true;
				if (task.IsFaulted)
				{
					MessageBox.Show(task.Exception.GetBaseException().Message);
					return;
				}

				this.owner.EditImage = this.bitmap;
			}
		}
	}
}
