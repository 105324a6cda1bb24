using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Destinations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.View.Annotations;
using MivaFen.View.Content;
using MivaFen.View.Forms;
using MivaFen.View.Layouts;
using MivaFen.View.Wpf;

namespace MivaFen.View
{
  /// <summary>
  /// This class represents a WPF control that displays a PDF document.
  /// </summary>
  public partial class PdfDocumentView : UserControl, IDisposable, IPdfView
  {
    #region Fields

    internal const int PageBorderWidth = 1;

    private FormFieldEditor formFieldEditor;
    private HashSet<int> renderingPages;
    private HashSet<PageContainer> activePages;
    private PageContainer searchResultContent;
    private Dictionary<PdfVisualPage, List<PdfVisualTextSearchResult>> searchResultsViewList;
    private System.Windows.Size activeLayoutSize;
    private int pageBorderWidth;
    private int shadowSize;
    private int pageMargin;
    private int horizontalPageSpace;
    private double manipulationZoom;
    private ViewerLog logger;
    private PagesCanvas uPdfPagesView;
    private bool isRuntime;
    private HashSet<DependencyProperty> suppressedProperties;
    private InteractionAssistant interactionHandler;
    private bool isVerticalScroll;
    private int currentDocumentId;
    private PdfVisualDocumentRenderingEngine tileManager;
    private double currentDpi;
    private double dpi;
    private System.Windows.Rect documentSize;
    private Dictionary<PdfVisualPage, PageContainer> activePaths;
    private List<PageContainer> activeActions;
    private SynchronizationContext syncContext;
    private int activeVisiblePageIndex;
    private PdfZoomMode activeZoom;
    private PdfUserInteractionMode userInteractionMode;
    private bool disposed;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfDocumentView" /> class.
    /// </summary>
    public PdfDocumentView()
    {
      // The context menus and other resources looked up by key in this class come from this
      // dictionary.
      System.Windows.ResourceDictionary resources = new System.Windows.ResourceDictionary();
      resources.Source = new Uri(DockingPaneScope.BatchBuildMethod(536), UriKind.RelativeOrAbsolute);
      this.Resources = resources;
      this.InitializeComponent();
      this.Focusable = true;
      this.uPdfPagesView = new PagesCanvas(this);
      this.pagesViewDecorator.Child = (UIElement) this.uPdfPagesView;
      this.activePageDisplayLayout = new PdfColumnBasedPageDisplayLayout(1);
      this.activeLayoutSize = new System.Windows.Size(0.0, 0.0);
      this.isVerticalScroll = true;
      this.currentDocumentId = 0;
      this.activeVisiblePageIndex = 0;
      this.pageBorderWidth = 0;
      this.shadowSize = 5;
      this.pageMargin = 0;
      this.horizontalPageSpace = 5;
      this.dpi = 0.0;
      this.currentDpi = 0.0;
      // Zoom equals its default of 100 here, so no change callback runs.
      this.Zoom = 100;
      this.activeActions = new List<PageContainer>();
      this.activePages = new HashSet<PageContainer>();
      this.activePaths = new Dictionary<PdfVisualPage, PageContainer>();
      this.renderingPages = new HashSet<int>();
      this.userInteractionMode = PdfUserInteractionMode.PanAndScan;
      // Captured on the constructing thread, which for a WPF control is the UI thread;
      // UISyncContext hands it out.
      this.syncContext = SynchronizationContext.Current;
      this.uPdfPagesView.SnapsToDevicePixels = true;
      this.interactionHandler = new PanAndScanAssistant(this);
      this.formFieldEditor = new FormFieldEditor(this);
      this.searchResultsViewList = new Dictionary<PdfVisualPage, List<PdfVisualTextSearchResult>>();
      this.ShowDefaultAnnotationContextMenu = true;
      this.ShowDefaultPageContextMenu = true;
      this.ResizeHandleStyle = ResizeHandleStyle.Round;
      this.suppressedProperties = new HashSet<DependencyProperty>();
      this.isRuntime = !DesignerProperties.GetIsInDesignMode((DependencyObject) this);
      // The tile manager is created only at runtime, not in the designer.
      if (this.isRuntime)
        this.tileManager = new PdfVisualDocumentRenderingEngine(this);
      this.verticalScrollBar.Scroll += new ScrollEventHandler(this.VScroll_Scroll);
      this.horizontalScrollBar.Scroll += new ScrollEventHandler(this.HScroll_Scroll);
      this.IsManipulationEnabled = true;
      this.selectionRectangleAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) Brushes.Red, 1.0), new SolidColorBrush(Colors.Transparent));
      this.textSelectionAppearance = new PathVisualAppearance((System.Windows.Media.Pen) null, new SolidColorBrush(Color.FromArgb((byte) 128, Colors.BlueViolet.R, Colors.BlueViolet.G, Colors.BlueViolet.B)));
      this.highlightTextAppearance = new PathVisualAppearance((System.Windows.Media.Pen) null, new SolidColorBrush(Color.FromArgb((byte) 96, Colors.Magenta.R, Colors.Magenta.G, Colors.Magenta.B)));
      BitmapImage busyImage = new BitmapImage();
      busyImage.BeginInit();
      busyImage.UriSource = new Uri(DockingPaneScope.BatchBuildMethod(5259));
      busyImage.EndInit();
      GifAnimation.SetAnimatedSource(this.busyIndicator, busyImage);
      // Runs after interactionHandler and activePages exist, because the ShowAnnotations and
      // ShowFormFields change callbacks read them.
      this.InitializeDefaultAppearances();
      this.logger = new ViewerLog();
    }

    #endregion

    #region Dependency properties

    #region ShowAnnotations

    /// <summary>
    /// Identifies the <see cref="ShowAnnotations" /> dependency property.
    /// 
    /// </summary>
    /// <returns>
    /// The identifier for the <see cref="ShowAnnotations" /> dependency property.
    /// </returns>
    public static DependencyProperty ShowAnnotationsProperty = DependencyProperty.Register("ShowAnnotations", typeof (bool), typeof (PdfDocumentView), (PropertyMetadata) new FrameworkPropertyMetadata(true, new PropertyChangedCallback(PdfDocumentView.ShowAnnotationsAfterChange)));

    private PdfVisualAnnotationToolTip annotationToolTips;

    /// <summary>
    /// Gets or sets the annotation tooltips.
    /// 
    /// </summary>
    /// <returns>
    /// The annotation tooltips.
    /// </returns>
    [Browsable(false)]
    [Description("Controls the way the tooltips are displayed for annotations")]
    [DefaultValue(null)]
    [Category("PDF Annotations")]
    public PdfVisualAnnotationToolTip AnnotationToolTips
    {
      get
      {
        return this.annotationToolTips;
      }
      set
      {
        this.annotationToolTips = value;
      }
    }

    private static void ShowAnnotationsAfterChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((PdfDocumentView) d).ShowVisualElements(true, (bool) e.NewValue);
    }

    /// <summary>
    /// Gets or sets whether to show annotations.
    /// 
    /// </summary>
    /// <returns> 
    /// <c>true</c> if the annotations must be shown; otherwise, <c>false</c>.
    ///                 
    /// </returns>
    [Description("Shows or hides the annotations")]
    [DefaultValue(true)]
    [Category("PDF Annotations")]
    public bool ShowAnnotations
    {
      get
      {
        return (bool) this.GetValue(PdfDocumentView.ShowAnnotationsProperty);
      }
      set
      {
        this.SetValue(PdfDocumentView.ShowAnnotationsProperty, (object) value);
      }
    }

    #endregion

    #region ResizeHandleStyle

    /// <summary>
    /// Identifies the <see cref="ResizeHandleStyle" /> dependency property.
    /// 
    /// </summary>
    /// <returns>
    /// The identifier for the <see cref="ResizeHandleStyle" /> dependency property.
    /// </returns>
    public static DependencyProperty ResizeHandleStyleProperty = DependencyProperty.Register("ResizeHandleStyle", typeof (ResizeHandleStyle), typeof (PdfDocumentView));

    /// <summary>
    /// Gets or sets the annotation selected resizing style.
    /// 
    /// </summary>
    /// <returns>
    /// The resize handle style.
    /// </returns>
    [Description("The style of the resize handles")]
    [DefaultValue(true)]
    [Category("PDF Annotations")]
    public ResizeHandleStyle ResizeHandleStyle
    {
      get
      {
        return (ResizeHandleStyle) this.GetValue(PdfDocumentView.ResizeHandleStyleProperty);
      }
      set
      {
        this.SetValue(PdfDocumentView.ResizeHandleStyleProperty, (object) value);
      }
    }

    #endregion

    #region ShowDefaultAnnotationContextMenu

    /// <summary>
    /// Identifies the <see cref="ShowDefaultAnnotationContextMenu" /> dependency property.
    /// 
    /// </summary>
    /// <returns>
    /// The identifier for the <see cref="ShowDefaultAnnotationContextMenu" /> dependency property.
    /// </returns>
    public static DependencyProperty ShowDefaultAnnotationContextMenuProperty = DependencyProperty.Register("ShowDefaultAnnotationContextMenu", typeof (bool), typeof (PdfDocumentView));

    /// <summary>
    /// Gets or sets whether to show default annotation context menu when an annotation is right clicked.
    /// 
    /// </summary>
    /// <returns> 
    /// <c>true</c> if the default context menu must be shown; otherwise, <c>false</c>.
    ///                 
    /// </returns>
    [Description("Shows the default annotation context menu.")]
    [DefaultValue(true)]
    [Category("PDF Annotations")]
    public bool ShowDefaultAnnotationContextMenu
    {
      get
      {
        return (bool) this.GetValue(PdfDocumentView.ShowDefaultAnnotationContextMenuProperty);
      }
      set
      {
        this.SetValue(PdfDocumentView.ShowDefaultAnnotationContextMenuProperty, (object) value);
      }
    }

    #endregion

    private PathVisualAppearance selectionAppearance;

    /// <summary>
    /// Gets or sets the appearance of the selection rectangle that indicates that an annotation is selected.
    /// 
    /// </summary>
    /// <returns>
    /// The annotation selection rectangle appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [Description("The appearance of the rectangle that marks an annotation as selected.")]
    [Category("PDF Annotations")]
    [Browsable(false)]
    [DefaultValue(null)]
    public PathVisualAppearance AnnotationSelectionRectangleAppearance
    {
      get
      {
        return this.selectionAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("AnnotationSelectionRectangleAppearance", "Annotation selection rectangle appearance cannot be null.");
        }
        this.selectionAppearance = value;
      }
    }

    private PathVisualAppearance circleAppearance;

    /// <summary>
    /// Gets or sets the default circle annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default circle annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [Description("The default appearance of the circle annotation.")]
    [DefaultValue(null)]
    [Category("PDF Annotations")]
    [Browsable(false)]
    public PathVisualAppearance DefaultCircleAnnotationAppearance
    {
      get
      {
        return this.circleAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultCircleAnnotationAppearance", "Default circle annotation appearance cannot be null.");
        }
        this.circleAppearance = value;
      }
    }

    private PathVisualAppearance squareAppearance;

    /// <summary>
    /// Gets or sets the default square annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default square annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [Description("The default appearance of the square annotation.")]
    [Category("PDF Annotations")]
    [Browsable(false)]
    [DefaultValue(null)]
    public PathVisualAppearance DefaultSquareAnnotationAppearance
    {
      get
      {
        return this.squareAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultSquareAnnotationAppearance", "Default square annotation appearance cannot be null.");
        }
        this.squareAppearance = value;
      }
    }

    private PathVisualAppearance cloudSquareAppearance;

    /// <summary>
    /// Gets or sets the default cloud square annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default cloud square annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [Browsable(false)]
    [Category("PDF Annotations")]
    [DefaultValue(null)]
    [Description("The default appearance of the cloud square annotation.")]
    public PathVisualAppearance DefaultCloudSquareAnnotationAppearance
    {
      get
      {
        return this.cloudSquareAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultCloudSquareAnnotationAppearance", "Default cloud square annotation appearance cannot be null.");
        }
        this.cloudSquareAppearance = value;
      }
    }

    private PathVisualAppearance linkAppearance;

    /// <summary>
    /// Gets or sets the default link annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default link annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [Description("The default appearance of the link annotation.")]
    [Category("PDF Annotations")]
    [DefaultValue(null)]
    [Browsable(false)]
    public PathVisualAppearance DefaultLinkAnnotationAppearance
    {
      get
      {
        return this.linkAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultLinkAnnotationAppearance", "Default link annotation appearance cannot be null.");
        }
        this.linkAppearance = value;
      }
    }

    private PathVisualAppearance noteAppearance;

    /// <summary>
    /// Gets or sets the default text annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default text annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [Description("The default appearance of the text annotation.")]
    [Category("PDF Annotations")]
    [DefaultValue(null)]
    [Browsable(false)]
    public PathVisualAppearance DefaultTextAnnotationAppearance
    {
      get
      {
        return this.noteAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultTextAnnotationAppearance", "Default text annotation appearance cannot be null.");
        }
        this.noteAppearance = value;
      }
    }

    private PathVisualAppearance fileAttachmentAppearance;

    /// <summary>
    /// Gets or sets the default file attachment annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default file attachment annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [DefaultValue(null)]
    [Category("PDF Annotations")]
    [Browsable(false)]
    [Description("The default appearance of the file attachment annotation.")]
    public PathVisualAppearance DefaultFileAttachmentAnnotationAppearance
    {
      get
      {
        return this.fileAttachmentAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultFileAttachmentAnnotationAppearance", "Default file attachment annotation appearance cannot be null.");
        }
        this.fileAttachmentAppearance = value;
      }
    }

    private PathVisualAppearance rubberStampAppearance;

    /// <summary>
    /// Gets or sets the default rubber stamp annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default rubber stamp annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [Description("The default appearance of the rubber stamp annotation.")]
    [Category("PDF Annotations")]
    [DefaultValue(null)]
    [Browsable(false)]
    public PathVisualAppearance DefaultRubberStampAnnotationAppearance
    {
      get
      {
        return this.rubberStampAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultRubberStampAnnotationAppearance", "Default rubber stamp annotation appearance cannot be null.");
        }
        this.rubberStampAppearance = value;
      }
    }

    private PathVisualAppearance inkAppearance;

    /// <summary>
    /// Gets or sets the default ink annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default ink annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [Description("The default appearance of the ink annotation.")]
    [Browsable(false)]
    [Category("PDF Annotations")]
    [DefaultValue(null)]
    public PathVisualAppearance DefaultInkAnnotationAppearance
    {
      get
      {
        return this.inkAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultInkAnnotationAppearance", "Default ink annotation appearance cannot be null.");
        }
        this.inkAppearance = value;
      }
    }

    private PathVisualAppearance polylineAppearance;

    /// <summary>
    /// Gets or sets the default polyline annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default polyline annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [DefaultValue(null)]
    [Description("The default appearance of the polyline annotation.")]
    [Category("PDF Annotations")]
    [Browsable(false)]
    public PathVisualAppearance DefaultPolylineAnnotationAppearance
    {
      get
      {
        return this.polylineAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultPolylineAnnotationAppearance", "Default polyline annotation appearance cannot be null.");
        }
        this.polylineAppearance = value;
      }
    }

    private PathVisualAppearance lineAppearance;

    /// <summary>
    /// Gets or sets the default line annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default line annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [Description("The default appearance of the line annotation.")]
    [Category("PDF Annotations")]
    [Browsable(false)]
    [DefaultValue(null)]
    public PathVisualAppearance DefaultLineAnnotationAppearance
    {
      get
      {
        return this.lineAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultLineAnnotationAppearance", "Default line annotation appearance cannot be null.");
        }
        this.lineAppearance = value;
      }
    }

    private PathVisualAppearance freeTextAppearance;

    /// <summary>
    /// Gets or sets the default free text annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default free text annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [Description("The default appearance of the free text annotation.")]
    [Browsable(false)]
    [DefaultValue(null)]
    [Category("PDF Annotations")]
    public PathVisualAppearance DefaultFreeTextAnnotationAppearance
    {
      get
      {
        return this.freeTextAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultFreeTextAnnotationAppearance", "Default free text annotation appearance cannot be null.");
        }
        this.freeTextAppearance = value;
      }
    }

    private PathVisualAppearance highlightAppearance;

    /// <summary>
    /// Gets or sets the default highlight annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default highlight annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [DefaultValue(null)]
    [Category("PDF Annotations")]
    [Description("The default appearance of the highlight annotation.")]
    [Browsable(false)]
    public PathVisualAppearance DefaultHighlightAnnotationAppearance
    {
      get
      {
        return this.highlightAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultHighlightAnnotationAppearance", "Default highlight annotation appearance cannot be null.");
        }
        this.highlightAppearance = value;
      }
    }

    private PathVisualAppearance underlineAppearance;

    /// <summary>
    /// Gets or sets the default underline annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default underline annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [DefaultValue(null)]
    [Browsable(false)]
    [Category("PDF Annotations")]
    [Description("The default appearance of the underline annotation.")]
    public PathVisualAppearance DefaultUnderlineAnnotationAppearance
    {
      get
      {
        return this.underlineAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultUnderlineAnnotationAppearance", "Default underline annotation appearance cannot be null.");
        }
        this.underlineAppearance = value;
      }
    }

    private PathVisualAppearance squigglyAppearance;

    /// <summary>
    /// Gets or sets the default squiggly annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default squiggly annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [DefaultValue(null)]
    [Browsable(false)]
    [Category("PDF Annotations")]
    [Description("The default appearance of the squiggly annotation.")]
    public PathVisualAppearance DefaultSquigglyAnnotationAppearance
    {
      get
      {
        return this.squigglyAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultSquigglyAnnotationAppearance", "Default squiggly annotation appearance cannot be null.");
        }
        this.squigglyAppearance = value;
      }
    }

    private PathVisualAppearance strikeoutAppearance;

    /// <summary>
    /// Gets or sets the default strikeout annotation appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default strikeout annotation appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [DefaultValue(null)]
    [Category("PDF Annotations")]
    [Browsable(false)]
    [Description("The default appearance of the strikeout annotation.")]
    public PathVisualAppearance DefaultStrikeoutAnnotationAppearance
    {
      get
      {
        return this.strikeoutAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultStrikeoutAnnotationAppearance", "Default strikeout annotation appearance cannot be null.");
        }
        this.strikeoutAppearance = value;
      }
    }

    #region RestrictAnnotationsToVisiblePageArea

    /// <summary>
    /// Identifies the <see cref="RestrictAnnotationsToVisiblePageArea" /> dependency property.
    /// 
    /// </summary>
    /// <returns>
    /// The identifier for the <see cref="RestrictAnnotationsToVisiblePageArea" /> dependency property.
    /// </returns>
    public static DependencyProperty RestrictAnnotationsToVisiblePageAreaProperty = DependencyProperty.Register("RestrictAnnotationsToVisiblePageArea", typeof (bool), typeof (PdfDocumentView));

    /// <summary>
    /// Gets or sets whether to restrict annotations to visible page area.
    /// 
    /// </summary>
    /// <returns> 
    /// <c>true</c> if annotations are restricted to visible page area; otherwise, <c>false</c>.
    ///                 
    /// </returns>
    [Description("Restricts annotations to page visible area.")]
    [Category("PDF Annotations")]
    [DefaultValue(true)]
    public bool RestrictAnnotationsToVisiblePageArea
    {
      get
      {
        return (bool) this.GetValue(PdfDocumentView.RestrictAnnotationsToVisiblePageAreaProperty);
      }
      set
      {
        this.SetValue(PdfDocumentView.RestrictAnnotationsToVisiblePageAreaProperty, (object) value);
      }
    }

    #endregion

    /// <summary>
    /// Gets the selected annotations.
    /// 
    /// </summary>
    /// <returns>
    /// The collection containing the selected annotations.
    /// </returns>
    public PdfVisualAnnotation[] GetSelectedAnnotations()
    {
      // Returns null, not an empty array, when the active handler is not an AnnotationEditAssistant. The
      // order follows the handler's InsertDomain list.
      PdfVisualAnnotation[] visualAnnotationArray = (PdfVisualAnnotation[]) null;
      AnnotationEditAssistant selectionHandler = this.interactionHandler as AnnotationEditAssistant;
      if (selectionHandler != null)
      {
        visualAnnotationArray = new PdfVisualAnnotation[selectionHandler.InsertDomain.Count];
        for (int index = 0; index < selectionHandler.InsertDomain.Count; ++index)
          visualAnnotationArray[index] = selectionHandler.InsertDomain[index].VisualAnnotation;
      }
      return visualAnnotationArray;
    }

    /// <summary>
    /// Deletes the annotation only when a BeforeAnnotationDelete handler sets AllowDelete.
    /// </summary>
    internal void DeleteAnnotation(PdfVisualAnnotation annotation)
    {
      PdfVisualAnnotationDeleteEventArgs e = new PdfVisualAnnotationDeleteEventArgs(annotation);
      this.RaiseBeforeAnnotationDelete(e);
      if (!e.AllowDelete)
        return;
      annotation.VisualPage.VisualAnnotations.Remove(annotation);
      // AfterAnnotationDelete gets a fresh args object, so changes made by Before handlers do not
      // show up there.
      this.RaiseAfterAnnotationDelete(new PdfVisualAnnotationDeleteEventArgs(annotation));
    }

    /// <summary>
    /// Opens an annotation context menu taken from Resources, and the key chosen by type must exist
    /// there. Types not listed use the generic key.
    /// </summary>
    internal void ShowAnnotationContextMenu(PdfVisualAnnotation annotation)
    {
      string key = "AnotationContextMenu";
      string menuItemTag = (string) null;
      switch (annotation.Annotation.Type)
      {
        case PdfAnnotationType.Popup:
          key = "NoteAnotationContextMenu";
          break;
        case PdfAnnotationType.FileAttachment:
          key = "FileAttachmentAnotationContextMenu";
          break;
        case PdfAnnotationType.Link:
          key = "LinkAnotationContextMenu";
          break;
        case PdfAnnotationType.FreeText:
          key = "FreeTextAnotationContextMenu";
          break;
        case PdfAnnotationType.Ink:
          key = "InkAnotationContextMenu";
          break;
        case PdfAnnotationType.Line:
          key = "LineAnotationContextMenu";
          break;
        case PdfAnnotationType.Polyline:
        case PdfAnnotationType.Polygon:
        case PdfAnnotationType.CloudPolygon:
          key = "PolylineAnotationContextMenu";
          if (annotation.Annotation.Type == PdfAnnotationType.CloudPolygon)
          {
            menuItemTag = "PolygonContextMenu";
            break;
          }
          break;
        case PdfAnnotationType.RubberStamp:
          key = "RubberStampAnotationContextMenu";
          break;
        case PdfAnnotationType.Square:
        case PdfAnnotationType.Circle:
          key = "SquareCircleAnotationContextMenu";
          if (annotation.Annotation.Type == PdfAnnotationType.Circle)
          {
            menuItemTag = "PolygonContextMenu";
            break;
          }
          break;
        case PdfAnnotationType.Text:
          key = DockingPaneScope.BatchBuildMethod(4379);
          break;
        case PdfAnnotationType.TextMarkup:
          key = DockingPaneScope.BatchBuildMethod(4430);
          break;
      }
      TextBox currentContentTextBox = (TextBox) null;
      ContextMenu resource = this.Resources[(object) key] as ContextMenu;
      resource.PlacementTarget = (UIElement) this;
      resource.Placement = PlacementMode.MousePoint;
      resource.DataContext = (object) new AnnotationContextMenuModel(this, annotation, currentContentTextBox);
      for (int index = 0; index < resource.Items.Count; ++index)
      {
        MenuItem menuItem = resource.Items[index] as MenuItem;
        if (menuItem.Items.Count > 0 && currentContentTextBox == null)
          currentContentTextBox = (menuItem.Items[0] as MenuItem).Header as TextBox;
        // Tagged items are filtered only when a tag was chosen above, which happens for cloud
        // polygons and circles. Items whose Tag equals it are shown and other tagged items are
        // collapsed. Untagged items are left as they are.
        if (menuItem.Tag != null && menuItemTag != null)
          menuItem.Visibility = menuItem.Tag as string == menuItemTag ? Visibility.Visible : Visibility.Collapsed;
        DpiIconConverter iconConverter;
        // For file attachment, rubber stamp and text annotations, the first item shows the
        // annotation's own icon. Names that are not standard fall back to a fixed icon name.
        if (annotation.Annotation.Type == PdfAnnotationType.FileAttachment && index == 0)
        {
          string str = ((PdfVisualFileAttachmentAnnotation) annotation).IconName;
          string uriString = "/Pdf.View.Wpf;component/Themes/FileAttachmentAnnotations/" + (PdfFileAttachmentAnnotationName.IsStandardName(str) ? str : "Graph");
          iconConverter = new DpiIconConverter();
          menuItem.Icon = iconConverter.Convert(resource.DataContext, typeof (object), uriString, CultureInfo.InvariantCulture);
        }
        if (annotation.Annotation.Type == PdfAnnotationType.RubberStamp && index == 0)
        {
          string str = ((PdfVisualRubberStampAnnotation) annotation).StampName;
          string uriString = "/Pdf.View.Wpf;component/Themes/RubberStampAnnotations/" + (PdfRubberStampAnnotationName.IsStandardName(str) ? str : "Approved");
          iconConverter = new DpiIconConverter();
          menuItem.Icon = iconConverter.Convert(resource.DataContext, typeof (object), uriString, CultureInfo.InvariantCulture);
        }
        if (annotation.Annotation.Type == PdfAnnotationType.Text && index == 0)
        {
          string str = ((PdfVisualTextAnnotation) annotation).IconName;
          string uriString = "/Pdf.View.Wpf;component/Themes/TextAnnotations/" + (PdfTextAnnotationName.IsStandardName(str) ? str : "Comment");
          iconConverter = new DpiIconConverter();
          menuItem.Icon = iconConverter.Convert(resource.DataContext, typeof (object), uriString, CultureInfo.InvariantCulture);
        }
      }
      // Only markup annotations have Contents to preload into the edit box.
      PdfMarkupAnnotation annotation1 = annotation.Annotation as PdfMarkupAnnotation;
      if (annotation1 != null && currentContentTextBox != null)
        currentContentTextBox.Text = annotation1.Contents;
      resource.IsOpen = true;
    }

    private void ExecuteLink(PdfVisualLinkAnnotation annotation)
    {
      if (this.userInteractionMode != PdfUserInteractionMode.PanAndScan && this.userInteractionMode != PdfUserInteractionMode.None && this.userInteractionMode != PdfUserInteractionMode.SelectContent)
        return;
      PdfLinkAnnotation linkAnnotation = annotation.Annotation as PdfLinkAnnotation;
      bool flag = false;
      if (this.BeforeLinkExecute != null)
      {
        PdfLinkExecuteEventArgs e = new PdfLinkExecuteEventArgs(linkAnnotation);
        this.BeforeLinkExecute((object) this, e);
        flag = e.Cancel;
      }
      if (flag)
        return;
      if (linkAnnotation.Action != null || linkAnnotation.Destination != null)
        this.ExecuteAction(linkAnnotation.Action, linkAnnotation.Destination);
      if (this.AfterLinkExecute == null)
        return;
      PdfLinkExecuteEventArgs e1 = new PdfLinkExecuteEventArgs(linkAnnotation);
      this.AfterLinkExecute((object) this, e1);
    }

    private void EditFreeTextAnnotation(AnnotationElement annotation)
    {
      this.formFieldEditor.OpenEditor(annotation, PdfFieldType.FreeText, new System.Windows.Rect(annotation.Left, annotation.Top, annotation.Width, (double) annotation.Height));
    }

    internal void ExecuteAction(PdfAction action, PdfDestination destination)
    {
      // An action takes precedence, and the destination is used only when there is no action.
      // Action types not listed here are ignored.
      if (action != null)
      {
        switch (action.Type)
        {
          case PdfActionType.GoTo:
            this.GoToDestination(((PdfGoToAction) action).Destination);
            break;
          case PdfActionType.RemoteGoTo:
            PdfRemoteGoToAction remoteGoToAction = (PdfRemoteGoToAction) action;
            PdfPageNumberDestination destination1 = remoteGoToAction.Destination as PdfPageNumberDestination;
            // Only page-number destinations in a file that exists are followed; otherwise nothing
            // happens.
            if (destination1 != null)
            {
              int pageNumber = destination1.PageNumber;
              if (File.Exists(remoteGoToAction.FileName))
              {
                this.Document.Close();
                // PageNumber is set after Close and before Load. LoadNewDocument keeps any index
                // below the new page count and resets anything else to 0.
                this.PageNumber = pageNumber;
                this.Document.Load(new PdfFixedDocument(remoteGoToAction.FileName));
                break;
              }
              break;
            }
            break;
          case PdfActionType.Uri:
            PdfUriAction pdfUriAction = (PdfUriAction) action;
            Uri uri;
            // Only absolute http, https, mailto and ftp URIs are passed to the shell. Relative,
            // malformed or other-scheme URIs are dropped.
            if (!Uri.TryCreate(pdfUriAction.URI, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeMailto && uri.Scheme != Uri.UriSchemeFtp))
              break;
            // Any failure to launch is swallowed, so a link click does not throw out of the view.
            try
            {
              Process.Start(pdfUriAction.URI);
            }
            catch
            {
            }
            break;
        }
      }
      else
        this.GoToDestination(destination);
    }

    private void GoToDestination(PdfDestination destination)
    {
      if (destination != null)
      {
        PdfNamedDestination pdfNamedDestination = destination as PdfNamedDestination;
        if (pdfNamedDestination != null)
        {
          // A named destination is looked up in the document's NamedDestinations, and its
          // Destination is the actual target. An entry that is not a PdfNamedDestination ends as
          // null, and the jump is skipped.
          destination = this.Document.FixedDocument.NamedDestinations[pdfNamedDestination.Name];
          if (destination != null)
            destination = (destination as PdfNamedDestination).Destination;
        }
      }
      if (destination == null)
        return;
      int num = -1;
      PdfPageDirectDestination directDestination = destination as PdfPageDirectDestination;
      if (directDestination != null)
      {
        num = this.Document.FixedDocument.Pages.IndexOf(directDestination.Page);
      }
      else
      {
        PdfPageNumberDestination pageNumberDestination = destination as PdfPageNumberDestination;
        if (pageNumberDestination != null)
          num = pageNumberDestination.PageNumber;
      }
      // Page numbers are 0-based. A page that is not in this document (IndexOf returns -1) or a
      // number out of range is ignored without error.
      if (num < 0 || num >= this.Document.FixedDocument.Pages.Count)
        return;
      this.PageNumber = num;
    }

    internal void RaiseAnnotationSelected(PdfVisualAnnotation annotation)
    {
      if (this.AnnotationSelected == null)
        return;
      this.AnnotationSelected((object) this, new PdfVisualAnnotationEventArgs(annotation));
    }

    internal void RaiseAnnotationDeselected(PdfVisualAnnotation annotation)
    {
      if (this.AnnotationDeselected == null)
        return;
      this.AnnotationDeselected((object) this, new PdfVisualAnnotationEventArgs(annotation));
    }

    internal void RaiseAnnotationClick(PdfVisualAnnotationClickEventArgs clickEventArgs)
    {
      if (this.AnnotationClick == null)
        return;
      this.AnnotationClick((object) this, clickEventArgs);
    }

    internal void RaiseAnnotationDoubleClick(PdfVisualAnnotationClickEventArgs clickEventArgs)
    {
      if (this.AnnotationDoubleClick == null)
        return;
      this.AnnotationDoubleClick((object) this, clickEventArgs);
    }

    internal void RaiseAnnotationContextMenu(PdfVisualAnnotationClickEventArgs clickEventArgs)
    {
      if (this.AnnotationContextMenu == null)
        return;
      this.AnnotationContextMenu((object) this, clickEventArgs);
    }

    internal void RaiseBeforeAnnotationAdd(PdfVisualAnnotationAddEventArgs e)
    {
      if (this.BeforeAnnotationAdd == null)
        return;
      this.BeforeAnnotationAdd((object) this, e);
    }

    internal void RaiseAfterAnnotationAdd(PdfVisualAnnotationAddEventArgs e)
    {
      if (this.AfterAnnotationAdd == null)
        return;
      this.AfterAnnotationAdd((object) this, e);
    }

    internal void RaiseBeforeAnnotationMove(PdfVisualAnnotationMoveEventArgs e)
    {
      if (this.BeforeAnnotationMove == null)
        return;
      this.BeforeAnnotationMove((object) this, e);
    }

    internal void RaiseAfterAnnotationMove(PdfVisualAnnotationMoveEventArgs e)
    {
      if (this.AfterAnnotationMove == null)
        return;
      this.AfterAnnotationMove((object) this, e);
    }

    internal void RaiseBeforeAnnotationResize(PdfVisualAnnotationResizeEventArgs e)
    {
      if (this.BeforeAnnotationResize == null)
        return;
      this.BeforeAnnotationResize((object) this, e);
    }

    internal void RaiseAfterAnnotationResize(PdfVisualAnnotationResizeEventArgs e)
    {
      if (this.AfterAnnotationResize == null)
        return;
      this.AfterAnnotationResize((object) this, e);
    }

    internal void RaiseBeforeAnnotationDelete(PdfVisualAnnotationDeleteEventArgs e)
    {
      if (this.BeforeAnnotationDelete == null)
        return;
      this.BeforeAnnotationDelete((object) this, e);
    }

    internal void RaiseAfterAnnotationDelete(PdfVisualAnnotationDeleteEventArgs e)
    {
      if (this.AfterAnnotationDelete == null)
        return;
      this.AfterAnnotationDelete((object) this, e);
    }

    internal void RaiseAnnotationToolTipContentRequested(PdfVisualAnnotationToolTipContentRequestedEventArgs e)
    {
      if (this.AnnotationToolTipContentRequested == null)
        return;
      this.AnnotationToolTipContentRequested((object) this, e);
    }

    internal void RaiseAnnotationToolTipPopup(PdfVisualAnnotationToolTipPopupEventArgs e)
    {
      if (this.AnnotationToolTipPopup == null)
        return;
      this.AnnotationToolTipPopup((object) this, e);
    }

    internal void RaiseAfterContentSelect(PdfContentSelectEventArgs e)
    {
      if (this.AfterContentSelect == null)
        return;
      this.AfterContentSelect((object) this, e);
    }

    internal void RaiseSelectedContentContextMenu(PdfContentSelectEventArgs e)
    {
      if (this.SelectedContentContextMenu == null)
        return;
      this.SelectedContentContextMenu((object) this, e);
    }

    internal void RaisePageClick(PdfVisualPageClickEventArgs e)
    {
      if (this.PageClick == null)
        return;
      this.PageClick((object) this, e);
    }

    internal void RaisePageDoubleClick(PdfVisualPageClickEventArgs e)
    {
      if (this.PageDoubleClick == null)
        return;
      this.PageDoubleClick((object) this, e);
    }

    internal void RaisePageContextMenu(PdfVisualPageClickEventArgs e)
    {
      if (this.PageContextMenu == null)
        return;
      this.PageContextMenu((object) this, e);
    }

    private void InitializeDefaultAppearances()
    {
      this.ShowAnnotations = true;
      this.ShowFormFields = true;
      this.RestrictAnnotationsToVisiblePageArea = true;
      this.selectionAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Color.FromRgb((byte) 42, (byte) 149, byte.MaxValue)), 1.0), new SolidColorBrush(Color.FromArgb((byte) 64, (byte) 42, (byte) 149, byte.MaxValue)));
      this.noteAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Black), 1.0), new SolidColorBrush(Colors.White));
      this.fileAttachmentAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Black), 1.0), new SolidColorBrush(Colors.White));
      this.squareAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Red), 1.0), (SolidColorBrush) null);
      this.circleAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Red), 1.0), (SolidColorBrush) null);
      this.cloudSquareAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Red), 1.0), (SolidColorBrush) null);
      this.linkAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Black), 1.0), (SolidColorBrush) null);
      this.rubberStampAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Red), 1.0), (SolidColorBrush) null);
      this.lineAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Red), 2.0), (SolidColorBrush) null);
      this.inkAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Red), 2.0), (SolidColorBrush) null);
      this.polylineAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Red), 2.0), (SolidColorBrush) null);
      this.highlightAppearance = new PathVisualAppearance((System.Windows.Media.Pen) null, new SolidColorBrush(Color.FromArgb((byte) 64, (byte) 25, byte.MaxValue, (byte) 0)));
      this.underlineAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Red), 1.0), (SolidColorBrush) null);
      this.squigglyAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Red), 1.0), (SolidColorBrush) null);
      this.strikeoutAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Red), 1.0), (SolidColorBrush) null);
      this.freeTextAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Black), 1.0), (SolidColorBrush) null);
      this.formFieldAppearance = new PathVisualAppearance(new System.Windows.Media.Pen((System.Windows.Media.Brush) new SolidColorBrush(Colors.Black), 1.0), (SolidColorBrush) null);
    }

    private void ShowVisualElements(bool annotations, bool visible)
    {
      // Hiding first drops the current selection, so no selected element stays on a hidden layer.
      // Each selected item's view is released before the list is cleared. Only pages in
      // activePages are switched here.
      if (!visible)
      {
        AnnotationEditAssistant selectionHandler = this.interactionHandler as AnnotationEditAssistant;
        if (selectionHandler != null)
        {
          for (int index = 0; index < selectionHandler.InsertDomain.Count; ++index)
            (selectionHandler.InsertDomain[index].View as AnnotationView).HideSelectionAdorner();
          selectionHandler.InsertDomain.Clear();
        }
      }
      foreach (PageContainer activePage in this.activePages)
      {
        if (annotations)
          activePage.SetAnnotationsVisible(visible);
        else
          activePage.SetFieldsVisible(visible);
      }
    }

    #endregion

    #region Document change handling

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ExecuteDocumentChange(object changeData)
    {
      // The runtime type of the change object must match its kind. Page changes are PageChange,
      // or PageRedrawChange for PageRedraw, and annotation changes are AnnotationChange; a mismatch
      // throws InvalidCastException. Kinds not listed are ignored.
      switch (((DocumentChange) changeData).ChangeType)
      {
        case DocumentChangeType.PageInserted:
          this.OnPageInserted((PageChange) changeData);
          break;
        case DocumentChangeType.PagesMoved:
          this.OnPagesMoved((PageChange) changeData);
          break;
        case DocumentChangeType.PageRemoved:
          this.OnPageRemoved((PageChange) changeData);
          break;
        case DocumentChangeType.PageRedraw:
          this.RefreshPage((PageRedrawChange) changeData);
          break;
        case DocumentChangeType.firstVersion:
        case DocumentChangeType.outputInstance:
          this.RefreshPageContent((PageChange) changeData);
          break;
        case DocumentChangeType.PageSizeChanged:
          this.RefreshPageLayout((PageChange) changeData);
          break;
        case DocumentChangeType.AnnotationsAdded:
          this.OnAnnotationsAdded((AnnotationChange) changeData);
          break;
        case DocumentChangeType.AnnotationsMoved:
          this.OnAnnotationsMovedOrResized((AnnotationChange) changeData, false);
          break;
        case DocumentChangeType.AnnotationsResized:
          this.OnAnnotationsMovedOrResized((AnnotationChange) changeData, true);
          break;
        case DocumentChangeType.AnnotationsRemoved:
          this.OnAnnotationsRemoved((AnnotationChange) changeData);
          break;
        case DocumentChangeType.AnnotationsChanged:
          this.RefreshAnnotations((AnnotationChange) changeData);
          break;
        case DocumentChangeType.FieldStateChanged:
          this.RedrawAnnotations((AnnotationChange) changeData);
          break;
      }
    }

    private void OnPageInserted(PageChange change)
    {
      PageContainer page = new PageContainer(this.documentView.Pages[change.PageIndex], this);
      this.activeActions.Insert(change.PageIndex, page);
      this.activePaths[page.VisualPage] = page;
      this.RecomputeLayout();
      this.CenterDocument();
      this.UpdateScrollBars();
      this.UpdateVisiblePages();
      this.UpdatePageNumberIndicator();
      this.UpdatePageViews(false);
    }

    /// <summary>
    /// Moves the pages in Pages to index PageIndex, keeping their given order. An index equal
    /// to the page count means append at the end.
    /// </summary>
    private void OnPagesMoved(PageChange change)
    {
      int index = change.PageIndex;
      if (index == this.activeActions.Count)
      {
        foreach (PdfVisualPage visualPage in change.Pages)
          this.activeActions.Remove(this.activePaths[visualPage]);
        foreach (PdfVisualPage visualPage in change.Pages)
          this.activeActions.Insert(this.activeActions.Count, this.activePaths[visualPage]);
      }
      else
      {
        // The anchor page is captured before removal because removing pages shifts the indices.
        // The moved pages are then inserted in front of the anchor's new position. Example: A B C
        // D E with [B, D] moved to index 4 gives anchor E, then A C E, anchor at 2, then A C B D
        // E. The page at the target index must not be one of the moved pages, because IndexOf
        // would then return -1.
        PageContainer anchorPage = this.activeActions[index];
        foreach (PdfVisualPage visualPage in change.Pages)
          this.activeActions.Remove(this.activePaths[visualPage]);
        index = this.activeActions.IndexOf(anchorPage);
        foreach (PdfVisualPage visualPage in change.Pages)
        {
          this.activeActions.Insert(index, this.activePaths[visualPage]);
          ++index;
        }
      }
      this.RecomputeLayout();
      this.CenterDocument();
      this.UpdateScrollBars();
      this.UpdateVisiblePages();
      this.UpdatePageViews(false);
    }

    private void OnPageRemoved(PageChange change)
    {
      PageContainer removedPage = this.activeActions[change.PageIndex];
      this.activeActions.RemoveAt(change.PageIndex);
      this.activePaths.Remove(removedPage.VisualPage);
      // With no pages left there is nothing to lay out, so the display area is cleared.
      if (this.activeActions.Count == 0)
      {
        this.ClearDocument(true);
        return;
      }
      bool pageNumberChanged = false;
      // The document has already removed the page, so Pages.Count is the new count. If the current
      // index equals it, the last page was current and the index steps back. Example: 5 pages with
      // index 4, after one is removed, gives index 3.
      if (this.activeVisiblePageIndex == this.documentView.Pages.Count)
      {
        --this.activeVisiblePageIndex;
        pageNumberChanged = true;
      }
      this.RecomputeLayout();
      this.CenterDocument();
      this.UpdateScrollBars();
      this.UpdateVisiblePages();
      this.UpdatePageNumberIndicator();
      this.UpdatePageViews(false);
      // PageNumberChanged is raised only when the index stepped back, and only after the layout
      // and the indicator are up to date.
      if (!pageNumberChanged || this.PageNumberChanged == null)
        return;
      this.PageNumberChanged((object) this, new PdfVisualPageEventArgs(this.activeActions[this.activeVisiblePageIndex].VisualPage, this.activeVisiblePageIndex));
    }

    private void RefreshPage(PageRedrawChange change)
    {
      this.activeActions[change.PageIndex].ClearPendingTiles(0);
      this.tileManager.InvalidateTiles(this.activeActions[change.PageIndex].VisualPage.SequenceNumber);
      PageView pageView = this.activeActions[change.PageIndex].View as PageView;
      if (pageView != null)
        pageView.ClearTiles();
      this.RecomputeLayout();
      this.CenterDocument();
      this.UpdateScrollBars();
      this.UpdateVisiblePages();
      this.UpdatePageViews(false);
    }

    private void RefreshPageContent(PageChange change)
    {
      this.activeActions[change.PageIndex].ClearPendingTiles(0);
      this.tileManager.InvalidateTiles(this.activeActions[change.PageIndex].VisualPage.SequenceNumber);
      PageView pageView = this.activeActions[change.PageIndex].View as PageView;
      if (pageView != null)
        pageView.ClearTiles();
      this.RecomputeLayout();
      this.CenterDocument();
      this.UpdateScrollBars();
      this.UpdateVisiblePages();
      this.UpdatePageViews(false);
    }

    private void RefreshPageLayout(PageChange change)
    {
      this.activeActions[change.PageIndex].ClearPendingTiles(0);
      this.tileManager.InvalidateTiles(this.activeActions[change.PageIndex].VisualPage.SequenceNumber);
      PageView pageView = this.activeActions[change.PageIndex].View as PageView;
      if (pageView != null)
        pageView.ClearTiles();
      this.RecomputeLayout();
      this.CenterDocument();
      this.UpdateScrollBars();
      this.UpdateVisiblePages();
      this.UpdatePageViews(false);
    }

    /// <summary>
    /// Annotations maps each new annotation to its final index in the page's annotation list.
    /// </summary>
    private void OnAnnotationsAdded(AnnotationChange change)
    {
      int[] indices = new int[change.Annotations.Count];
      change.Annotations.Values.CopyTo(indices, 0);
      // Placeholders are inserted in ascending index order so each index is valid once the earlier
      // ones exist. Example: [a, b] with new items at 1 and 3 gives [a, null, b], then [a, null,
      // b, null].
      Array.Sort<int>(indices);
      List<AnnotationElement> annotations = this.activeActions[change.PageIndex].Overlays;
      PageView pageView = this.activeActions[change.PageIndex].View as PageView;
      int offset = pageView != null ? pageView.TileCount : 0;
      for (int index = 0; index < indices.Length; ++index)
      {
        annotations.Insert(indices[index], (AnnotationElement) null);
        if (pageView != null)
          pageView.PageCanvas.Children.Insert(offset + indices[index], new UIElement());
      }
      // The zoom factor is Zoom × ActiveDpi / 100, so 150 percent at 96 dpi gives 144.
      double zoomFactor = (double) this.Zoom * this.ActiveDpi / 100.0;
      foreach (KeyValuePair<PdfVisualAnnotation, int> pair in change.Annotations)
      {
        annotations[pair.Value] = AnnotationElement.Create(pair.Key, this.activeActions[change.PageIndex]);
        annotations[pair.Value].Viewer = this;
        annotations[pair.Value].SetZoom(this.Zoom, zoomFactor);
        if (pageView != null)
        {
          AnnotationView annotationView = annotations[pair.Value].CreateView();
          // The placeholder at the same child position is swapped for the real view.
          pageView.PageCanvas.Children.RemoveAt(pair.Value + offset);
          pageView.PageCanvas.Children.Insert(pair.Value + offset, (UIElement) annotationView);
          annotationView.UpdateBounds(false);
        }
        // Each of the annotation's LayerCount parts is laid out for the current zoom and
        // viewport size.
        for (int index = 0; index < annotations[pair.Value].LayerCount; ++index)
          annotations[pair.Value].RequestTiles(index, this.Zoom, (int) this.activeLayoutSize.Width, (int) this.activeLayoutSize.Height);
      }
    }

    private void OnAnnotationsMovedOrResized(AnnotationChange change, bool resized)
    {
      // Data must hold the original rectangle of every annotation in Annotations. It
      // supplies the before rectangle of the move and resize events.
      Dictionary<PdfVisualAnnotation, PdfVisualRectangle> originalRectangles = (Dictionary<PdfVisualAnnotation, PdfVisualRectangle>) change.Data;
      foreach (KeyValuePair<PdfVisualAnnotation, int> pair in change.Annotations)
      {
        AnnotationElement annotation = this.activeActions[change.PageIndex].Overlays[pair.Value];
        System.Windows.Rect targetBounds = this.activeActions[change.PageIndex].ToPixelRect(annotation.VisualAnnotation.VisualRectangle);
        AnnotationView annotationView = annotation.View as AnnotationView;
        // Adding 0.5 then casting to int rounds non-negative bounds to the nearest unit, so 10.6
        // gives 11 and 10.4 gives 10.
        annotation.Left = (int) (targetBounds.Left + 0.5);
        annotation.Top = (int) (targetBounds.Top + 0.5);
        // A move only repositions the view. A resize also stores the new size and rebuilds the
        // view and its parts before AfterAnnotationResize is raised.
        if (resized)
        {
          annotation.Width = (int) (targetBounds.Width + 0.5);
          annotation.Height = (int) (targetBounds.Height + 0.5);
          if (annotationView != null)
          {
            annotationView.UpdateBounds(true);
            annotationView.ClearTiles();
          }
          for (int index = 0; index < annotation.LayerCount; ++index)
            annotation.Refresh(index);
          this.RaiseAfterAnnotationResize(new PdfVisualAnnotationResizeEventArgs(annotation.VisualAnnotation, originalRectangles[annotation.VisualAnnotation], annotation.VisualAnnotation.VisualRectangle));
        }
        else
        {
          if (annotationView != null)
            annotationView.UpdateBounds(true);
          this.RaiseAfterAnnotationMove(new PdfVisualAnnotationMoveEventArgs(annotation.VisualAnnotation, new System.Windows.Point(0.0, 0.0), null, null, originalRectangles[annotation.VisualAnnotation], annotation.VisualAnnotation.VisualRectangle));
        }
      }
    }

    private void OnAnnotationsRemoved(AnnotationChange change)
    {
      PageView pageView = this.activeActions[change.PageIndex].View as PageView;
      AnnotationEditAssistant selectionHandler = this.interactionHandler as AnnotationEditAssistant;
      // A null Annotations means every annotation on the page was removed, so the page, the
      // selection and the view are cleared as a whole.
      if (change.Annotations == null)
      {
        this.activeActions[change.PageIndex].ClearOverlays();
        if (selectionHandler != null)
        {
          selectionHandler.ClearSelection();
          selectionHandler.ActiveAnnotation = null;
        }
        if (pageView != null)
          pageView.RemoveAnnotationViews();
      }
      else
      {
        // The removed annotations are collected first so the page's list is not changed while it
        // is scanned.
        List<AnnotationElement> removedAnnotations = new List<AnnotationElement>();
        List<AnnotationElement> annotations = this.activeActions[change.PageIndex].Overlays;
        for (int index = 0; index < annotations.Count; ++index)
        {
          if (change.Annotations.ContainsKey(annotations[index].VisualAnnotation))
            removedAnnotations.Add(annotations[index]);
        }
        // Removed annotations leave the selection before their views are detached. They then lose
        // their view reference and are dropped from the page.
        if (selectionHandler != null)
        {
          for (int index = 0; index < removedAnnotations.Count; ++index)
            selectionHandler.SetSelected(removedAnnotations[index], false);
        }
        for (int index = 0; index < removedAnnotations.Count; ++index)
        {
          if (pageView != null && removedAnnotations[index].View != null)
            pageView.PageCanvas.Children.Remove((UIElement) removedAnnotations[index].View);
          removedAnnotations[index].View = null;
          this.activeActions[change.PageIndex].RemoveOverlay(removedAnnotations[index]);
        }
      }
    }

    private void RefreshAnnotations(AnnotationChange change)
    {
      // Rebuilds each listed annotation's view and parts in place; list positions do not change.
      foreach (KeyValuePair<PdfVisualAnnotation, int> pair in change.Annotations)
      {
        AnnotationElement annotation = this.activeActions[change.PageIndex].Overlays[pair.Value];
        AnnotationView annotationView = annotation.View as AnnotationView;
        if (annotationView != null)
          annotationView.ClearTiles();
        for (int index = 0; index < annotation.LayerCount; ++index)
          annotation.Refresh(index);
      }
    }

    private void RedrawAnnotations(AnnotationChange change)
    {
      foreach (KeyValuePair<PdfVisualAnnotation, int> pair in change.Annotations)
      {
        AnnotationElement annotation = this.activeActions[change.PageIndex].Overlays[pair.Value];
        AnnotationView annotationView = annotation.View as AnnotationView;
        if (annotationView != null)
          annotationView.ClearTiles();
        for (int index = 0; index < annotation.LayerCount; ++index)
          annotation.Refresh(index);
      }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Gets the current page index.
    /// 
    /// </summary>
    /// <param name="displayedPage">The displayed page.</param>
    /// <returns>
    /// The page index.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetPageIndex(object displayedPage)
    {
      // Returns -1 when the page is not in the list. A non-null argument of another type throws
      // InvalidCastException.
      return this.activeActions.IndexOf((PageContainer) displayedPage);
    }

    /// <summary>
    /// Gets or sets the horizontal space between pages.
    /// 
    /// </summary>
    /// <returns>
    /// The horizontal page space.
    /// </returns>
    internal int HorizontalPageSpace
    {
      get
      {
        return this.horizontalPageSpace;
      }
      set
      {
        this.horizontalPageSpace = value;
      }
    }

    /// <summary>
    /// Represents the method that converts a point from view's coordinates into screen coordinates.
    /// 
    /// </summary>
    /// <param name="point">A point in view's coordinates.</param>
    /// <returns>
    /// A point in screen coordinates that is the result of converting p from view's coordinates into screen coordinates.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public System.Windows.Point PointToScreenEx(System.Windows.Point point)
    {
      return this.PointToScreen(point);
    }

    /// <summary>
    /// Converts a screen point to a view's local point. 
    /// 
    /// </summary>
    /// <param name="point">A screen point to be converted into a local point on the control.</param>
    /// <returns>
    /// A view's local point corresponding to a the specified screen point.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public System.Windows.Point PointFromScreenEx(System.Windows.Point point)
    {
      return this.PointFromScreen(point);
    }

    /// <summary>
    /// Adjusts the size with screen DPI.
    /// 
    /// </summary>
    /// <param name="size">The size.</param>
    /// <returns>
    /// The size in device independent units.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int AdjustSizeWithScreenDpi(double size)
    {
      // Converts device pixels to device-independent units, rounded, so 150 at 144 dpi gives 150 ×
      // 96 / 144 = 100.
      return (int) (size * 96.0 / this.ScreenDpi + 0.5);
    }

    /// <summary>
    /// Gets data associated with this instance of PDF control.
    /// 
    /// </summary>
    /// <returns>
    /// User application defined data associated with this instance of PDF control.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object ExtraData
    {
      get
      {
        return (object) null;
      }
    }

    /// <summary>
    /// Gets the pages that are currently visible.
    /// 
    /// </summary>
    /// <returns>
    /// The visible pages.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object VisiblePages
    {
      get
      {
        // This is the live set, rebuilt on every scroll, not a copy.
        return (object) this.activePages;
      }
    }

    internal void ActivateAnnotation(AnnotationElement annotation, MouseButton button)
    {
      // Link, field and free text activation happens only for a left click in None, PanAndScan or
      // SelectContent. The three checks below are independent, so an annotation matching more than
      // one type gets each action.
      if (this.userInteractionMode != PdfUserInteractionMode.PanAndScan && this.userInteractionMode != PdfUserInteractionMode.None && this.userInteractionMode != PdfUserInteractionMode.SelectContent || button != MouseButton.Left)
        return;
      if (annotation.VisualAnnotation is PdfVisualLinkAnnotation)
        this.ExecuteLink(annotation.VisualAnnotation as PdfVisualLinkAnnotation);
      if (annotation.VisualAnnotation is PdfVisualFieldWidget)
        this.ActivateField(annotation);
      if (!(annotation.VisualAnnotation is PdfVisualFreeTextAnnotation))
        return;
      this.EditFreeTextAnnotation(annotation);
    }

    internal void ActivateField(AnnotationElement annotation)
    {
      // Any open field editor is closed first. Check boxes and radio buttons toggle on click.
      // Unknown, text box, combo box and list box fields open the editor over the widget's
      // bounds. Other field types fall through with no action.
      this.formFieldEditor.CommitEditor();
      PdfVisualFieldWidget genericField = annotation.VisualAnnotation as PdfVisualFieldWidget;
      switch (genericField.Widget.Field.Type)
      {
        case PdfFieldType.CheckBox:
        case PdfFieldType.RadioButton:
          ((PdfVisualCheckWidget) genericField).Checked = !((PdfVisualCheckWidget) genericField).Checked;
          break;
        case PdfFieldType.Unknown:
        case PdfFieldType.TextBox:
        case PdfFieldType.ComboBox:
        case PdfFieldType.ListBox:
          this.formFieldEditor.OpenEditor(annotation, genericField.Widget.Field.Type, new System.Windows.Rect(annotation.Left, annotation.Top, annotation.Width, (double) annotation.Height));
          break;
      }
    }

    internal void ShowPageContextMenu(PdfVisualPage visualPage)
    {
      ContextMenu contextMenu = this.Resources[(object) DockingPaneScope.BatchBuildMethod(4737)] as ContextMenu;
      for (int index = 0; index < contextMenu.Items.Count; ++index)
      {
        MenuItem menuItem = contextMenu.Items[index] as MenuItem;
        if (menuItem != null && menuItem.Command is DeletePageCommand)
        {
          // The first item bound to a DeletePageCommand is shown only when the document has more
          // than one page.
          menuItem.Visibility = this.documentView.Pages.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
          break;
        }
      }
      contextMenu.PlacementTarget = (UIElement) this;
      contextMenu.Placement = PlacementMode.MousePoint;
      contextMenu.DataContext = (object) new PageViewModel(this, visualPage);
      contextMenu.IsOpen = true;
    }

    /// <summary>
    /// Keeps the page views in step with activePages. Views of pages that are no longer visible are
    /// detached and pooled. Pages still visible are repositioned. Pages that became visible get a
    /// pooled view or a new one. Children that are not PageView are left in place.
    /// </summary>
    internal void UpdatePageViews(bool refresh)
    {
      // This starts as a copy of the visible set. Pages that already have a view are removed from
      // it, so only the pages that need one are left.
      HashSet<PageContainer> newPages = new HashSet<PageContainer>((IEnumerable<PageContainer>) this.activePages);
      List<PageView> reusableViews = new List<PageView>();
      // The loop runs backwards because RemoveAt shifts the later children, and a forward loop
      // would skip one.
      for (int index = this.uPdfPagesView.Children.Count - 1; index >= 0; --index)
      {
        PageView pageView = this.uPdfPagesView.Children[index] as PageView;
        if (pageView == null)
          continue;
        PageContainer page = (PageContainer) pageView.Item;
        if (!this.activePages.Contains(page))
        {
          // The view is released and unlinked from its page before it can be handed to another
          // page, so no page keeps a view it no longer owns.
          reusableViews.Add(pageView);
          pageView.CopyEmulator();
          page.View = null;
          page.CancelRendering();
          page.ClearPendingTiles(0);
          pageView.ReleaseTiles();
          pageView.Reset();
          this.uPdfPagesView.Children.RemoveAt(index);
        }
        else
        {
          // Page positions are in device pixels; AdjustSizeWithScreenDpi turns them into the
          // canvas's device-independent units.
          Canvas.SetLeft((UIElement) pageView, (double) this.AdjustSizeWithScreenDpi(page.Left));
          Canvas.SetTop((UIElement) pageView, (double) this.AdjustSizeWithScreenDpi(page.Top));
          pageView.UpdateSize();
          // refresh is true after a zoom change, so views that stay on screen redraw their content
          // rather than only moving.
          if (refresh)
            pageView.ScaleOldTiles();
          pageView.RequestTiles(this.Zoom, (int) this.activeLayoutSize.Width, (int) this.activeLayoutSize.Height);
          newPages.Remove(page);
        }
      }
      foreach (PageContainer page in newPages)
      {
        PageView pageView;
        // A pooled view is relinked in both directions, view to page and page to view, before it
        // is reused.
        if (reusableViews.Count > 0)
        {
          pageView = reusableViews[0];
          pageView.Item = page;
          page.View = pageView;
          reusableViews.RemoveAt(0);
        }
        else
          pageView = new PageView(page, false);
        pageView.UpdatePlacement();
        pageView.RequestTiles(this.Zoom, (int) this.activeLayoutSize.Width, (int) this.activeLayoutSize.Height);
        // Pages show the navigation state, true, only in None, PanAndScan and SelectContent. These
        // are the same modes in which ActivateAnnotation activates links and fields.
        page.ShowLinkCursors(this.userInteractionMode == PdfUserInteractionMode.None || this.userInteractionMode == PdfUserInteractionMode.PanAndScan || this.userInteractionMode == PdfUserInteractionMode.SelectContent);
        this.uPdfPagesView.Children.Add((UIElement) pageView);
      }
    }

    /// <summary>
    /// Pages are tracked by number in a set. Several starts for one page count once, so a single
    /// completion or cancellation clears that page. The indicator stays visible while any page
    /// remains in the set.
    /// </summary>
    private void UpdateBusyIndicator(int pageNumber, bool rendering)
    {
      if (rendering)
        this.renderingPages.Add(pageNumber);
      else
        this.renderingPages.Remove(pageNumber);
      this.busyIndicator.Visibility = this.renderingPages.Count > 0 ? Visibility.Visible : Visibility.Hidden;
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void OnPageRenderingStarted(int pageNumber)
    {
      this.UpdateBusyIndicator(pageNumber, true);
      if (this.PageRenderingStarted == null)
        return;
      // pageNumber is used as an index into activeActions and must be in range whenever a handler
      // is attached.
      this.PageRenderingStarted((object) this, new PdfVisualPageEventArgs(this.activeActions[pageNumber].VisualPage, pageNumber));
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void OnPageRenderingCompleted(int pageNumber)
    {
      this.UpdateBusyIndicator(pageNumber, false);
      if (this.PageRenderingCompleted == null)
        return;
      this.PageRenderingCompleted((object) this, new PdfVisualPageEventArgs(this.activeActions[pageNumber].VisualPage, pageNumber));
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void OnPageRenderingCancelled(int pageNumber)
    {
      this.UpdateBusyIndicator(pageNumber, false);
      if (this.PageRenderingCancelled == null)
        return;
      this.PageRenderingCancelled((object) this, new PdfVisualPageEventArgs(this.activeActions[pageNumber].VisualPage, pageNumber));
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void RenderingRequestsCompleted()
    {
    }

    #region ZoomChanged Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised when the zoom value changes.
    /// 
    /// </summary>
    [Description("The event that is fired when the zoom has changed")]
    [Category("PDF")]
    public event EventHandler<EventArgs> ZoomChanged;

    #endregion

    #region ZoomModeChanged Event declaration

    /// <summary>
    /// Occurs when the zoom mode changes.
    /// 
    /// </summary>
    [Description("The event that is fired when the ZoomMode has changed")]
    [Category("PDF")]
    public event EventHandler<EventArgs> ZoomModeChanged;

    #endregion

    #region UserInteractionModeChanged Event declaration

    /// <summary>
    /// Occurs when the user interaction mode changes.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired when the UesrInteractionMode has changed")]
    public event EventHandler<EventArgs> UserInteractionModeChanged;

    #endregion

    #region PageNumberChanged Event declaration

    /// <summary>
    /// Represents the method that will handle the event that is raised when the page number of the PDF control changes.
    /// 
    /// </summary>
    [Description("The event that is fired when the page number has changed")]
    [Category("PDF")]
    public event EventHandler<PdfVisualPageEventArgs> PageNumberChanged;

    #endregion

    #region PageClick Event declaration

    /// <summary>
    /// Represents the method that handles a PDF page click event.
    /// 
    /// </summary>
    [Description("The event that is fired when a page has been clicked")]
    [Category("PDF")]
    public event EventHandler<PdfVisualPageClickEventArgs> PageClick;

    #endregion

    #region PageDoubleClick Event declaration

    /// <summary>
    /// Represents the method that handles a PDF page double-click event.
    /// 
    /// </summary>
    [Description("The event that is fired when a page has been double clicked")]
    [Category("PDF")]
    public event EventHandler<PdfVisualPageClickEventArgs> PageDoubleClick;

    #endregion

    #region PageContextMenu Event declaration

    /// <summary>
    /// Represents the method that handles the PDF page context menu event.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired when a page context menu should be displayed")]
    public event EventHandler<PdfVisualPageClickEventArgs> PageContextMenu;

    #endregion

    #region BeforePageDelete Event declaration

    /// <summary>
    /// Represents the method that handles the event that is raised before the PDF page is deleted.
    /// 
    /// </summary>
    [Description("The event that is fired when a page is about to be deleted using the default page context menu")]
    [Category("PDF")]
    public event EventHandler<PdfVisualPageDeleteEventArgs> BeforePageDelete;

    #endregion

    #region AfterPageDelete Event declaration

    /// <summary>
    /// Represents the method that handles the event that is raised after the PDF page is deleted.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired after a page has been deleted")]
    public event EventHandler<PdfVisualPageDeleteEventArgs> AfterPageDelete;

    #endregion

    #region PageRenderingStarted Event declaration

    /// <summary>
    /// Represents the method that handles the event that is raised when the PDf page display of the PDF document control starts.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired when a page begins to be displayed")]
    public event EventHandler<PdfVisualPageEventArgs> PageRenderingStarted;

    #endregion

    #region PageRenderingCompleted Event declaration

    /// <summary>
    /// Represents the method that handles the event that is raised when the PDF page content is displayed completely.
    /// 
    /// </summary>
    [Description("The event that is fired when the page content for the page visible area is displayed in full")]
    [Category("PDF")]
    public event EventHandler<PdfVisualPageEventArgs> PageRenderingCompleted;

    #endregion

    #region PageRenderingCancelled Event declaration

    /// <summary>
    /// Represents the method that handles the event that is raised when the PDF page content display is canceled.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired when the page stops displaying content")]
    public event EventHandler<PdfVisualPageEventArgs> PageRenderingCancelled;

    #endregion

    #region AnnotationClick Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised when the PDF annotation is clicked.
    /// 
    /// </summary>
    [Description("The event that is fired when an annotation has been clicked")]
    [Category("PDF")]
    public event EventHandler<PdfVisualAnnotationClickEventArgs> AnnotationClick;

    #endregion

    #region AnnotationDoubleClick Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised when the PDF annotation is double clicked.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired when an annotation has been double clicked")]
    public event EventHandler<PdfVisualAnnotationClickEventArgs> AnnotationDoubleClick;

    #endregion

    #region AnnotationContextMenu Event declaration

    /// <summary>
    /// Represents the method that handles the event that is raised when the PDF annotation context menu is displayed.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired when an annotation context menu should be displayed")]
    public event EventHandler<PdfVisualAnnotationClickEventArgs> AnnotationContextMenu;

    #endregion

    #region AnnotationToolTipContentRequested Event declaration

    /// <summary>
    /// Represents the method that handles the event that is raised when the content to be displayed in the PDF annotation tooltip is requested.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired when content is needed for annotation tooltip")]
    public event EventHandler<PdfVisualAnnotationToolTipContentRequestedEventArgs> AnnotationToolTipContentRequested;

    #endregion

    #region AnnotationToolTipPopup Event declaration

    /// <summary>
    /// Represents the method that handles the event that is raised before PDF annotation tooltip is displayed.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired before an annotation tooltip is displayed")]
    public event EventHandler<PdfVisualAnnotationToolTipPopupEventArgs> AnnotationToolTipPopup;

    #endregion

    #region BeforeLinkExecute Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised before PDF link action is performed.
    /// 
    /// </summary>
    [Description("The event that is fired before a link is executed")]
    [Category("PDF")]
    public event EventHandler<PdfLinkExecuteEventArgs> BeforeLinkExecute;

    #endregion

    #region AfterLinkExecute Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised when the PDF link is executed.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired after a link has been executed")]
    public event EventHandler<PdfLinkExecuteEventArgs> AfterLinkExecute;

    #endregion

    #region AnnotationSelected Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised when the PDF annotation is selected on the PDF document control.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired when an annotation is selected in the PdfDocumentView control")]
    public event EventHandler<PdfVisualAnnotationEventArgs> AnnotationSelected;

    #endregion

    #region AnnotationDeselected Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised when the PDF annotation is deselected on the PDF document control.
    /// 
    /// </summary>
    [Description("The event that is fired when an annotation is deselected in the PdfDocumentView control")]
    [Category("PDF")]
    public event EventHandler<PdfVisualAnnotationEventArgs> AnnotationDeselected;

    #endregion

    #region BeforeAnnotationAdd Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised before the PDF annotation is added on the PDF document control.
    /// 
    /// </summary>
    [Description("The event that is fired before an annotation is added through the PdfDocumentView control")]
    [Category("PDF")]
    public event EventHandler<PdfVisualAnnotationAddEventArgs> BeforeAnnotationAdd;

    #endregion

    #region AfterAnnotationAdd Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised when the PDF annotation is added on the PDF document control.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired after an annotation has been added through the PdfDocumentView control")]
    public event EventHandler<PdfVisualAnnotationAddEventArgs> AfterAnnotationAdd;

    #endregion

    #region BeforeAnnotationMove Event declaration

    /// <summary>
    /// Represents the method that handles the event that is raised before the PDF annotation is moved.
    /// 
    /// </summary>
    [Description("The event that is fired when an annotation is about to be moved")]
    [Category("PDF")]
    public event EventHandler<PdfVisualAnnotationMoveEventArgs> BeforeAnnotationMove;

    #endregion

    #region AfterAnnotationMove Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised when the PDF annotation is moved.
    /// 
    /// </summary>
    [Description("The event that is fired after an annotation has been moved")]
    [Category("PDF")]
    public event EventHandler<PdfVisualAnnotationMoveEventArgs> AfterAnnotationMove;

    #endregion

    #region BeforeAnnotationResize Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised when the PDF annotation is about to be resized.
    /// 
    /// </summary>
    [Description("The event that is fired when an annotation is about to be resized")]
    [Category("PDF")]
    public event EventHandler<PdfVisualAnnotationResizeEventArgs> BeforeAnnotationResize;

    #endregion

    #region AfterAnnotationResize Event declaration

    /// <summary>
    /// Represents the method that handles the event that is raised after the PDF annotation has been resized.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired after an annotation has been resized")]
    public event EventHandler<PdfVisualAnnotationResizeEventArgs> AfterAnnotationResize;

    #endregion

    #region BeforeAnnotationDelete Event declaration

    /// <summary>
    /// Represents the method that handles the event that occurs when an annotation is deleted.
    /// 
    /// </summary>
    [Description("The event that is fired when an annotation is about to be deleted using the DEL key")]
    [Category("PDF")]
    public event EventHandler<PdfVisualAnnotationDeleteEventArgs> BeforeAnnotationDelete;

    #endregion

    #region AfterAnnotationDelete Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised when the PDF annotation is deleted.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired after an annotation has been deleted")]
    public event EventHandler<PdfVisualAnnotationDeleteEventArgs> AfterAnnotationDelete;

    #endregion

    #region ContentSelectEvent declaration

    /// <summary>
    /// Represents the method that handles a PDF content select event.
    /// 
    /// </summary>
    [Description("The event that is fired after content has been selected on the page")]
    [Category("PDF")]
    public event EventHandler<PdfContentSelectEventArgs> AfterContentSelect;

    #endregion

    #region SelectedContentContextMenu Event Handler

    /// <summary>
    /// Represents the method that handles the event that is raised to display the context menu for selected content.
    /// 
    /// </summary>
    [Description("The event that is fired when a context menu should be displayed for selected content")]
    [Category("PDF")]
    public event EventHandler<PdfContentSelectEventArgs> SelectedContentContextMenu;

    #endregion

    #region BeforeFieldAdd Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised before the form field is added on the PDF document control.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired before a form field is added through the PdfDocumentView control")]
    public event EventHandler<PdfVisualFieldAddEventArgs> BeforeFieldAdd;

    #endregion

    #region AfterFieldAdd Event declaration

    /// <summary>
    /// Represents the method that handles an event that is raised after the form field is added on the PDF document control.
    /// 
    /// </summary>
    [Category("PDF")]
    [Description("The event that is fired after a form field has been added through the PdfDocumentView control")]
    public event EventHandler<PdfVisualFieldAddEventArgs> AfterFieldAdd;

    #endregion

    #region BeforeFieldAddSupported property

    /// <summary>
    /// Gets a value indicating whether the BeforeFieldAdd event is supported.
    /// 
    /// </summary>
    /// <returns>
    /// <c>true</c> if BeforeFieldAdd event is supported; otherwise, <c>false</c>.
    ///                 
    /// </returns>
    internal bool BeforeFieldAddSupported
    {
      get
      {
        return this.BeforeFieldAdd != null;
      }
    }

    #endregion

    #region AfterFieldAddSupported property

    /// <summary>
    /// Gets a value indicating whether the AfterFieldAdd event is supported.
    /// 
    /// </summary>
    /// <returns>
    /// <c>true</c> if AfterFieldAdd event is supported; otherwise, <c>false</c>.
    ///                 
    /// </returns>
    internal bool AfterFieldAddSupported
    {
      get
      {
        return this.AfterFieldAdd != null;
      }
    }

    #endregion

    private static void ShowFormFieldsAfterChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((PdfDocumentView) d).ShowVisualElements(false, (bool) e.NewValue);
    }

    #region ShowFormFields

    /// <summary>
    /// Identifies the <see cref="ShowFormFields" /> dependency property.
    /// 
    /// </summary>
    /// <returns>
    /// The identifier for the <see cref="ShowFormFields" /> dependency property.
    /// </returns>
    public static DependencyProperty ShowFormFieldsProperty = DependencyProperty.Register("ShowFormFields", typeof (bool), typeof (PdfDocumentView), (PropertyMetadata) new FrameworkPropertyMetadata(true, PdfDocumentView.ShowFormFieldsAfterChange));

    /// <summary>
    /// Gets or sets whether to show form fields.
    /// 
    /// </summary>
    /// <returns>
    /// <c>true</c> if form fields must be shown; otherwise, <c>false</c>.
    ///                 
    /// </returns>
    [DefaultValue(true)]
    [Category("PDF Forms")]
    [Description("Shows or hides the form fields")]
    public bool ShowFormFields
    {
      get
      {
        return (bool) this.GetValue(PdfDocumentView.ShowFormFieldsProperty);
      }
      set
      {
        this.SetValue(PdfDocumentView.ShowFormFieldsProperty, (object) value);
      }
    }

    #endregion

    private PathVisualAppearance formFieldAppearance;

    /// <summary>
    /// Gets or sets the default form field appearance.
    /// 
    /// </summary>
    /// <returns>
    /// The default form field appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [DefaultValue(null)]
    [Browsable(false)]
    [Category("PDF Forms")]
    [Description("The default appearance of the form fields.")]
    public PathVisualAppearance DefaultFormFieldAppearance
    {
      get
      {
        return this.formFieldAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("DefaultFormFieldAppearance", "Default form field appearance cannot be null.");
        }
        this.formFieldAppearance = value;
      }
    }

    /// <summary>
    /// Gets the form designer, available when form fields are being edited.
    /// 
    /// </summary>
    /// <returns>
    /// The form designer.
    /// </returns>
    public PdfVisualFormDesigner FormDesigner
    {
      get
      {
        PdfVisualFormDesigner visualFormDesigner = (PdfVisualFormDesigner) null;
        // A new wrapper is created on each read; the value is null unless the mode is
        // EditFormFields.
        if (this.userInteractionMode == PdfUserInteractionMode.EditFormFields)
          visualFormDesigner = new PdfVisualFormDesigner(this.interactionHandler as AnnotationEditAssistant);
        return visualFormDesigner;
      }
    }

    internal void RaiseBeforeFieldAdd(PdfVisualFieldAddEventArgs e)
    {
      if (this.BeforeFieldAdd == null)
        return;
      this.BeforeFieldAdd((object) this, e);
    }

    internal void RaiseAfterFieldAdd(PdfVisualFieldAddEventArgs e)
    {
      if (this.AfterFieldAdd == null)
        return;
      this.AfterFieldAdd((object) this, e);
    }

    /// <summary>
    /// Determines whether the form field is active.
    /// 
    /// </summary>
    /// <returns>
    /// <c>true</c> if the form field is active; otherwise, <c>false</c>.
    ///                 
    /// </returns>
    internal bool IsFormFieldActive
    {
      get
      {
        return this.formFieldEditor.Editor != null;
      }
    }

    /// <summary>
    /// Runs after a new Zoom value is stored. Silent sets are skipped because their caller lays out
    /// and raises the events itself.
    /// </summary>
    private static void ZoomAfterChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      PdfDocumentView pdfDocumentView = (PdfDocumentView) d;
      if (pdfDocumentView.IsPropertySuppressed(PdfDocumentView.ZoomProperty))
        return;
      // Zoom values below 1 are rejected.
      if (pdfDocumentView.Zoom < 1)
        throw new ArgumentOutOfRangeException("Zoom");
      pdfDocumentView.ApplyZoom(false, new System.Windows.Point());
      // Any explicit zoom turns the mode to Custom. The mode event is raised with processZoomMode
      // false, so FitWidth does not recompute and overwrite the value.
      if (pdfDocumentView.ZoomMode == PdfZoomMode.Custom)
        return;
      pdfDocumentView.ZoomMode = PdfZoomMode.Custom;
      pdfDocumentView.OnZoomModeChanged(false);
    }

    #region PageDisplayLayout

    private PdfPageDisplayLayout activePageDisplayLayout;

    /// <summary>
    /// Gets or sets the PDF document page layout in viewer.
    /// 
    /// </summary>
    /// <returns>
    /// The PDF page display layout.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [DefaultValue(typeof (PdfPageDisplayLayout), "Single column")]
    [Category("PDF")]
    [TypeConverter(typeof (PageDisplayLayoutConverter))]
    [Description("The layout of the displayed pages")]
    public PdfPageDisplayLayout PageDisplayLayout
    {
      get
      {
        return this.activePageDisplayLayout;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("PageDisplayLayout");
        }
        if (this.activePageDisplayLayout == value)
          return;
        this.activePageDisplayLayout = value;
        this.ApplyPageDisplayLayout();
      }
    }

    #endregion

    #region Zoom

    /// <summary>
    /// Identifies the <see cref="Zoom" /> dependency property.
    /// 
    /// </summary>
    /// <returns>
    /// The identifier for the <see cref="Zoom" /> dependency property.
    /// </returns>
    public static DependencyProperty ZoomProperty = DependencyProperty.Register("Zoom", typeof (int), typeof (PdfDocumentView), (PropertyMetadata) new FrameworkPropertyMetadata((object) 100, new PropertyChangedCallback(PdfDocumentView.ZoomAfterChange)));

    /// <summary>
    /// Gets or sets the zoom level for the pages displayed in the PDF viewer.
    /// 
    /// </summary>
    /// <returns>
    /// The viewer zoom level.
    /// </returns>
    [DefaultValue(100)]
    [Category("PDF")]
    [Description("The zoom level for the pages displayed in the viewer")]
    public int Zoom
    {
      set
      {
        this.SetValue(PdfDocumentView.ZoomProperty, (object) value);
      }
      get
      {
        return (int) this.GetValue(PdfDocumentView.ZoomProperty);
      }
    }

    #endregion

    #region ZoomMode

    /// <summary>
    /// Gets or sets the zoom mode for the PDF that is displayed in the PDF viewer.
    /// 
    /// </summary>
    /// <returns>
    /// The viewer zoom mode.
    /// </returns>
    [Description("The viewer zoom mode")]
    [DefaultValue(PdfZoomMode.Custom)]
    [Category("PDF")]
    public PdfZoomMode ZoomMode
    {
      get
      {
        return this.activeZoom;
      }
      set
      {
        if (this.activeZoom == value)
          return;
        this.activeZoom = value;
        this.OnZoomModeChanged(true);
      }
    }

    #endregion

    #region Document

    private PdfVisualDocument documentView;

    /// <summary>
    /// Gets or sets the document.
    /// 
    /// </summary>
    /// <returns>
    /// The document.
    /// </returns>
    [Description("The document displayed in the viewer")]
    [Category("PDF")]
    [DefaultValue(null)]
    public PdfVisualDocument Document
    {
      get
      {
        return this.documentView;
      }
      set
      {
        // Null clears the view and resets the page number to 0. Assigning the same instance does
        // nothing, and a new instance registers this view with it through Views.
        if (value == null)
        {
          this.ClearDocument(true);
          this.documentView = (PdfVisualDocument) null;
        }
        else
        {
          if (this.documentView == value)
            return;
          this.documentView = value;
          this.documentView.Views.Add((IPdfView) this);
        }
      }
    }

    #endregion

    #region GraphicRendererFactory

    /// <summary>
    /// Gets the graphics rendering context factory.
    /// 
    /// </summary>
    /// <returns>
    /// The factory instance.
    /// </returns>
    [Browsable(false)]
    public IGraphicRendererFactory GraphicRendererFactory
    {
      get
      {
        // Null, and setting is ignored, while tileManager does not exist, which is the case in the
        // designer.
        if (this.tileManager == null)
          return (IGraphicRendererFactory) null;
        return this.tileManager.GraphicRendererFactory;
      }
      set
      {
        if (this.tileManager == null)
          return;
        this.tileManager.GraphicRendererFactory = value;
      }
    }

    #endregion

    #region ShowPageNumberIndicator

    private static void ShowPageNumberIndicatorAfterChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      PdfDocumentView pdfDocumentView = (PdfDocumentView) d;
      bool flag = (bool) e.NewValue;
      pdfDocumentView.SetPageNumberIndicatorVisibility(flag);
    }

    /// <summary>
    /// Identifies the <see cref="ShowPageNumberIndicator" /> dependency property.
    /// 
    /// </summary>
    /// <returns>
    /// The identifier for the <see cref="ShowPageNumberIndicator" /> dependency property.
    /// </returns>
    public static DependencyProperty ShowPageNumberIndicatorProperty = DependencyProperty.Register("ShowPageNumberIndicator", typeof (bool), typeof (PdfDocumentView), (PropertyMetadata) new FrameworkPropertyMetadata(true, new PropertyChangedCallback(PdfDocumentView.ShowPageNumberIndicatorAfterChange)));

    /// <summary>
    /// Gets or sets whether to show the page number indicator.
    /// 
    /// </summary>
    /// <returns> 
    /// <c>true</c> if page number indicator must be shown; otherwise, <c>false</c>.
    ///                 
    /// </returns>
    [Category("PDF")]
    [Description("Shows or hides the page number indicator")]
    [DefaultValue(true)]
    public bool ShowPageNumberIndicator
    {
      get
      {
        return (bool) this.GetValue(PdfDocumentView.ShowPageNumberIndicatorProperty);
      }
      set
      {
        this.SetValue(PdfDocumentView.ShowPageNumberIndicatorProperty, (object) value);
      }
    }

    #endregion

    #region ShowDefaultPageContextMenu

    /// <summary>
    /// Identifies the <see cref="ShowDefaultPageContextMenu" /> dependency property.
    /// 
    /// </summary>
    /// <returns>
    /// The identifier for the <see cref="ShowDefaultPageContextMenu" /> dependency property.
    /// </returns>
    public static DependencyProperty ShowDefaultPageContextMenuProperty = DependencyProperty.Register("ShowDefaultPageContextMenu", typeof (bool), typeof (PdfDocumentView));

    /// <summary>
    /// Gets or sets whether to show default page context menu when page is right clicked.
    /// 
    /// </summary>
    /// <returns> 
    /// <c>true</c> if default context menu must be shown; otherwise, <c>false</c>.
    ///                 
    /// </returns>
    [Category("PDF")]
    [DefaultValue(true)]
    [Description("Shows the default page context menu.")]
    public bool ShowDefaultPageContextMenu
    {
      get
      {
        return (bool) this.GetValue(PdfDocumentView.ShowDefaultPageContextMenuProperty);
      }
      set
      {
        this.SetValue(PdfDocumentView.ShowDefaultPageContextMenuProperty, (object) value);
      }
    }

    #endregion

    #region UserInteractionMode

    /// <summary>
    /// Gets or sets the user interaction mode used by PDF document view.
    /// 
    /// </summary>
    /// <returns>
    /// The user interaction mode.
    /// </returns>
    [DefaultValue(PdfUserInteractionMode.None)]
    [Category("PDF")]
    [Description("The end user interaction mode")]
    public PdfUserInteractionMode UserInteractionMode
    {
      get
      {
        return this.userInteractionMode;
      }
      set
      {
        if (this.userInteractionMode == value)
          return;
        this.userInteractionMode = value;
        // The outgoing handler is released before the new one is created for the mode. Visible
        // pages are switched before listeners are told.
        this.interactionHandler.Deactivate();
        this.interactionHandler = InteractionAssistant.Create(this.userInteractionMode, this);
        this.UpdateInteractionMode();
        if (this.UserInteractionModeChanged == null)
          return;
        this.UserInteractionModeChanged((object) this, EventArgs.Empty);
      }
    }

    #endregion

    private PathVisualAppearance selectionRectangleAppearance;

    /// <summary>
    /// Gets or sets the appearance of the selection rectangle.
    /// 
    /// </summary>
    /// <returns>
    /// The selection rectangle appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [Browsable(false)]
    [Category("PDF")]
    [Description("The appearance of the selection rectangle")]
    [DefaultValue(null)]
    public PathVisualAppearance SelectionRectangleAppearance
    {
      get
      {
        return this.selectionRectangleAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("SelectionRectangleAppearance", "Text selection appearance cannot be null.");
        }
        this.selectionRectangleAppearance = value;
      }
    }

    private PathVisualAppearance textSelectionAppearance;

    /// <summary>
    /// Gets or sets the appearance of the text selection.
    /// 
    /// </summary>
    /// <returns>
    /// The text selection appearance.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The value is null;
    /// </exception>
    [DefaultValue(null)]
    [Browsable(false)]
    [Category("PDF")]
    [Description("The appearance of the text selection")]
    public PathVisualAppearance TextSelectionAppearance
    {
      get
      {
        return this.textSelectionAppearance;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("TextSelectionAppearance", "Text selection appearance cannot be null.");
        }
        this.textSelectionAppearance = value;
      }
    }

    private PathVisualAppearance highlightTextAppearance;

    /// <summary>
    /// Gets or sets the highlight appearance for text search results.
    /// 
    /// </summary>
    /// <returns>
    /// The highlight text search result appearance.
    /// </returns>
    [Category("PDF")]
    [Description("The highlight appearance for text search results.")]
    public PathVisualAppearance TextSearchResultAppearance
    {
      get
      {
        return this.highlightTextAppearance;
      }
      set
      {
        this.highlightTextAppearance = value;
      }
    }

    /// <summary>
    /// Shows a single search result. The previously highlighted page is cleared, this page's list
    /// is reduced to this result, and the view scrolls to the result's top-left. It returns false,
    /// without highlighting or scrolling, when the page has no entry in activePaths, but the result
    /// is still recorded.
    /// </summary>
    internal bool HighlightSearchResult(PdfVisualTextSearchResult searchResult)
    {
      if (this.searchResultContent != null)
        this.searchResultContent.ClearSearchResults();
      if (this.searchResultsViewList.ContainsKey(searchResult.VisualPage))
      {
        this.searchResultsViewList[searchResult.VisualPage].Clear();
      }
      else
      {
        List<PdfVisualTextSearchResult> visualTextSearchResultList = new List<PdfVisualTextSearchResult>();
        this.searchResultsViewList[searchResult.VisualPage] = visualTextSearchResultList;
      }
      this.searchResultsViewList[searchResult.VisualPage].Add(searchResult);
      PageContainer pageContainer;
      if (!this.activePaths.TryGetValue(searchResult.VisualPage, out pageContainer))
        return false;
      this.searchResultContent = pageContainer;
      this.searchResultContent.SetSearchResult(searchResult);
      this.ScrollToPageLocation(searchResult.VisualPage, searchResult.VisualBounds.Left, searchResult.VisualBounds.Top);
      return true;
    }

    internal void HighlightSearchResults(List<PdfVisualTextSearchResult> searchResultsView)
    {
      // Lists are emptied rather than removed. A page that had results and now has none still gets
      // SetSearchResults with an empty list, so its old highlights go.
      foreach (KeyValuePair<PdfVisualPage, List<PdfVisualTextSearchResult>> keyValuePair in this.searchResultsViewList)
        keyValuePair.Value.Clear();
      for (int index = 0; index < searchResultsView.Count; ++index)
      {
        if (!this.searchResultsViewList.ContainsKey(searchResultsView[index].VisualPage))
        {
          List<PdfVisualTextSearchResult> visualTextSearchResultList = new List<PdfVisualTextSearchResult>();
          this.searchResultsViewList[searchResultsView[index].VisualPage] = visualTextSearchResultList;
        }
        this.searchResultsViewList[searchResultsView[index].VisualPage].Add(searchResultsView[index]);
      }
      foreach (KeyValuePair<PdfVisualPage, List<PdfVisualTextSearchResult>> keyValuePair in this.searchResultsViewList)
      {
        // Only pages present in activePaths are redrawn.
        if (this.activePaths.ContainsKey(keyValuePair.Key))
          this.activePaths[keyValuePair.Key].SetSearchResults(keyValuePair.Value);
      }
    }

    /// <summary>
    /// Gets the available client size.
    /// 
    /// </summary>
    /// <returns>
    /// The available client size.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public System.Windows.Size AvailableClientSize
    {
      get
      {
        return this.activeLayoutSize;
      }
    }

    /// <summary>
    /// Handles the mouse wheel: zooms while the Ctrl key is pressed, otherwise scrolls.
    /// 
    /// </summary>
    protected override void OnMouseWheel(MouseWheelEventArgs e)
    {
      base.OnMouseWheel(e);
      // With Ctrl held, the wheel zooms in steps of 10, never below 1. At 5 a step down gives 1,
      // and at 1 nothing changes. The zoom is set silently so ZoomAfterChange does not apply it a
      // second time without the mouse position. ApplyZoom then keeps the point under the mouse
      // fixed. Without Ctrl the raw Delta scrolls vertically, so one 120 notch moves the document
      // by 120 units.
      if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
      {
        int zoom = e.Delta < 0 ? this.Zoom - 10 : this.Zoom + 10;
        if (zoom < 1)
          zoom = 1;
        if (zoom == this.Zoom)
          return;
        this.SetZoomSilently(zoom);
        this.ApplyZoom(true, e.GetPosition((IInputElement) this));
        if (this.activeZoom == PdfZoomMode.Custom)
          return;
        this.activeZoom = PdfZoomMode.Custom;
        // The mode switches to Custom without recomputing the zoom, which would undo the value
        // just set.
        this.OnZoomModeChanged(false);
      }
      else
        this.ScrollBy(0.0, (double) e.Delta);
    }

    /// <summary>
    /// Called when a mouse button is released over the control.
    /// 
    /// </summary>
    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      base.OnMouseUp(e);
      this.formFieldEditor.CommitEditor();
    }

    /// <summary>
    /// Called when a manipulation starts.
    /// 
    /// </summary>
    protected override void OnManipulationStarted(ManipulationStartedEventArgs e)
    {
      base.OnManipulationStarted(e);
      // Pinch zoom accumulates in a double from this start value so small per-event factors are
      // not lost to rounding. Example: 100 × 1.004 applied five times gives 102, whereas rounding
      // after each step would stay at 100.
      this.manipulationZoom = (double) this.Zoom;
    }

    /// <summary>
    /// Occurs when behavior is being set.
    /// 
    /// </summary>
    protected override void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
    {
      base.OnManipulationInertiaStarting(e);
      e.TranslationBehavior = new InertiaTranslationBehavior();
      e.TranslationBehavior.InitialVelocity = new System.Windows.Vector(e.InitialVelocities.LinearVelocity.X, e.InitialVelocities.LinearVelocity.Y);
      // WPF reads these decelerations in device-independent units per millisecond squared. At
      // 0.00096, a flick of 1 unit per ms comes to rest after about 1 / 0.00096 ≈ 1042 ms.
      e.TranslationBehavior.DesiredDeceleration = 0.00096;
      e.ExpansionBehavior = new InertiaExpansionBehavior();
      e.ExpansionBehavior.InitialVelocity = e.InitialVelocities.ExpansionVelocity;
      e.ExpansionBehavior.DesiredDeceleration = 9.6E-06;
    }

    /// <summary>
    /// Occurs when the input system reports one or more of the following events: ManipulationStarting, ManipulationDelta, ManipulationInertiaStarting, ManipulationBoundaryFeedback, or ManipulationCompleted.
    /// 
    /// </summary>
    protected override void OnManipulationDelta(ManipulationDeltaEventArgs e)
    {
      base.OnManipulationDelta(e);
      // Both scale components must differ from 1 for the delta to count as a zoom; otherwise it is
      // a pan. Only the X factor is applied.
      if (e.DeltaManipulation.Scale.X != 1.0 && e.DeltaManipulation.Scale.Y != 1.0)
      {
        this.manipulationZoom *= e.DeltaManipulation.Scale.X;
        this.SetZoomSilently((int) (this.manipulationZoom + 0.5));
        this.ApplyZoom(true, e.ManipulationOrigin);
      }
      else
      {
        double delta1 = e.DeltaManipulation.Translation.X;
        double delta2 = e.DeltaManipulation.Translation.Y;
        // On each axis the pan is dropped, not clamped, when it would push the document's start
        // past the viewport's start or its end short of the viewport's end. As a result, an axis
        // on which the document is smaller than the viewport cannot be panned.
        if (this.documentSize.X + delta1 > 0.0)
          delta1 = 0.0;
        if (this.documentSize.Y + delta2 > 0.0)
          delta2 = 0.0;
        if (this.documentSize.X + delta1 + this.documentSize.Width < this.activeLayoutSize.Width)
          delta1 = 0.0;
        if (this.documentSize.Y + delta2 + this.documentSize.Height < this.activeLayoutSize.Height)
          delta2 = 0.0;
        this.SetDocumentOrigin(this.documentSize.X + delta1, this.documentSize.Y + delta2);
        this.UpdateScrollBars();
        this.UpdateVisiblePages();
        this.UpdateActivePage();
        this.UpdatePageViews(false);
      }
    }

    /// <summary>
    /// Occurs when the input system reports the ManipulationCompleted event.
    /// 
    /// </summary>
    protected override void OnManipulationCompleted(ManipulationCompletedEventArgs e)
    {
      base.OnManipulationCompleted(e);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Sets Zoom while ZoomProperty is listed in suppressedProperties, so ZoomAfterChange skips its
    /// ApplyZoom and its mode switch. The caller must lay out the document and raise ZoomChanged
    /// itself.
    /// </summary>
    private void SetZoomSilently(int value)
    {
      this.suppressedProperties.Add(ZoomProperty);
      this.Zoom = value;
      this.suppressedProperties.Remove(ZoomProperty);
    }

    private void HScroll_Scroll(object sender, ScrollEventArgs e)
    {
      // The scroll bar value is a positive offset, and the document origin is its negative.
      this.SetDocumentOrigin(-e.NewValue, this.documentSize.Y);
      this.UpdateVisiblePages();
      this.UpdateActivePage();
      this.UpdatePageViews(false);
    }

    private void VScroll_Scroll(object sender, ScrollEventArgs e)
    {
      this.SetDocumentOrigin(this.documentSize.X, -e.NewValue);
      this.UpdateVisiblePages();
      this.UpdateActivePage();
      this.UpdatePageViews(false);
    }

    /// <summary>
    /// Called when the rendered size of the control changes.
    /// 
    /// </summary>
    /// <param name="sizeInfo">The size change details.</param>
    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
      base.OnRenderSizeChanged(sizeInfo);
      // currentDpi is seeded on the first size change so that UpdateOnDpiChange reacts only to
      // later changes.
      if (this.currentDpi == 0.0)
        this.currentDpi = this.ScreenDpi;
      // activeLayoutSize is in device pixels, so a width of 800 units at 144 dpi gives 1200.
      this.activeLayoutSize.Width = this.uPdfPagesView.ActualWidth * this.ScreenDpi / 96.0;
      this.activeLayoutSize.Height = this.uPdfPagesView.ActualHeight * this.ScreenDpi / 96.0;
      int dpiAdjustedZoomValue = this.GetDpiAdjustedZoomValue();
      // Only FitWidth can change the zoom on resize. Page tiles are reset and the zoom is set
      // silently because RecomputeLayout follows here.
      if (dpiAdjustedZoomValue != this.Zoom)
      {
        foreach (PageContainer activePage in this.activePages)
          activePage.PendingTiles.RemoveLayer(0);
        this.SetZoomSilently(dpiAdjustedZoomValue);
        this.RecomputeLayout();
        if (this.ZoomChanged != null)
          this.ZoomChanged((object) this, new EventArgs());
      }
      this.CenterDocument();
      this.UpdateScrollBars();
      this.UpdateVisiblePages();
      this.UpdateActivePage();
      this.UpdatePageViews(false);
    }

    #endregion

    #region Internal methods

    /// <exclude />
    public void UpdateOnDpiChange()
    {
      double screenDpi = this.ScreenDpi;
      if (this.currentDpi == screenDpi)
        return;
      this.currentDpi = screenDpi;
      this.ApplyZoom(false, new System.Windows.Point());
    }

    /// <exclude />
    public void ScrollToPageLocation(PdfVisualPage visualPage, double x, double y)
    {
      // x and y are in page units and are clamped to the page. A page that is not in the document
      // is ignored.
      x = Math.Max(x, 0.0);
      y = Math.Max(y, 0.0);
      x = Math.Min(x, visualPage.Page.Width);
      y = Math.Min(y, visualPage.Page.Height);
      int index = this.documentView.Pages.IndexOf(visualPage);
      if (index == -1)
        return;
      System.Windows.Point point = this.activeActions[index].ToPixelPoint(x, y);
      point.X += (double) this.activeActions[index].Left;
      point.Y += (double) this.activeActions[index].Top;
      // The converted point, offset by the page's position, is scrolled to the top-left within
      // ScrollBy's limits.
      this.ScrollBy(-point.X, -point.Y);
    }

    /// <summary>
    /// Brings a page to the top-left. When the layout's IsPageInLayout returns false for the page, the
    /// layout is recomputed around it first, so documentSize is current.
    /// </summary>
    internal void ScrollToPage(int pageIndex)
    {
      if (!this.activePageDisplayLayout.IsPageInLayout(pageIndex))
      {
        IntegerSize layoutSize = this.activePageDisplayLayout.ArrangePages(this.activeActions, pageIndex, this.pageMargin, this.horizontalPageSpace, this.pageBorderWidth, this.shadowSize, ActionLoader.handlerHeader);
        this.documentSize.Size = new System.Windows.Size(layoutSize.Width, (double) layoutSize.Height);
      }
      // The origin places the page's PageX and PageY coordinates one unit inside the
      // viewport. A value of 250 gives -249, and CenterDocument then corrects any overshoot.
      this.documentSize.X = (double) -(this.activeActions[pageIndex].PageX - 1);
      this.documentSize.Y = (double) -(this.activeActions[pageIndex].PageY - 1);
      this.CenterDocument();
      this.UpdateScrollBars();
      this.UpdateVisiblePages();
      this.UpdatePageViews(false);
    }

    internal void ScrollToStart()
    {
      // A delta of a full document height always reaches the clamp, so this goes to the start and
      // ScrollToEnd goes to the end. It has an effect only when there is vertical range.
      this.ScrollBy(0.0, this.documentSize.Height);
    }

    internal void ScrollToEnd()
    {
      this.ScrollBy(0.0, -this.documentSize.Height);
    }

    /// <summary>
    /// Scrolls by a delta, but only on axes that have scroll range, and keeps the origin between
    /// viewport - document and 0. Example: a document 3000 high in an 800 viewport allows -2200 to
    /// 0. Positive deltas move toward the start of the document.
    /// </summary>
    internal void ScrollBy(double deltaX, double deltaY)
    {
      double x = this.documentSize.X;
      double y = this.documentSize.Y;
      if (this.verticalScrollBar.Maximum > 0.0)
      {
        y = this.documentSize.Y + deltaY;
        if (y > 0.0)
          y = 0.0;
        else if (y + this.documentSize.Height < this.activeLayoutSize.Height)
          y = this.activeLayoutSize.Height - this.documentSize.Height;
      }
      if (this.horizontalScrollBar.Maximum > 0.0)
      {
        x = this.documentSize.X + deltaX;
        if (x > 0.0)
          x = 0.0;
        else if (x + this.documentSize.Width < this.activeLayoutSize.Width)
          x = this.activeLayoutSize.Width - this.documentSize.Width;
      }
      // When the clamped origin equals the current one, nothing is laid out again.
      if (x == this.documentSize.X && y == this.documentSize.Y)
        return;
      this.SetDocumentOrigin(x, y);
      this.UpdateScrollBars();
      this.UpdateVisiblePages();
      this.UpdateActivePage();
      this.UpdatePageViews(false);
    }

    /// <summary>
    /// Scroll bars work in positive offsets while the origin is zero or negative, so Value is
    /// -origin. Maximum is document minus viewport, so 3000 - 800 = 2200. A Maximum of 0 marks an
    /// axis that needs no scrolling, and ScrollBy and ApplyZoom test for it. A viewport of size
    /// 0 also yields 0.
    /// </summary>
    private void UpdateScrollBars()
    {
      if (this.documentSize.Height > this.activeLayoutSize.Height && this.activeLayoutSize.Height > 0.0)
      {
        this.verticalScrollBar.Maximum = this.documentSize.Height - this.activeLayoutSize.Height;
        this.verticalScrollBar.LargeChange = this.activeLayoutSize.Height;
        this.verticalScrollBar.Value = -this.documentSize.Y;
        this.verticalScrollBar.ViewportSize = this.activeLayoutSize.Height;
      }
      else
      {
        this.verticalScrollBar.Maximum = 0.0;
        this.verticalScrollBar.ViewportSize = 0.0;
      }
      if (this.documentSize.Width > this.activeLayoutSize.Width && this.activeLayoutSize.Width > 0.0)
      {
        this.horizontalScrollBar.Maximum = this.documentSize.Width - this.activeLayoutSize.Width;
        this.horizontalScrollBar.LargeChange = this.activeLayoutSize.Width;
        this.horizontalScrollBar.Value = -this.documentSize.X;
        this.horizontalScrollBar.ViewportSize = this.activeLayoutSize.Width;
      }
      else
      {
        this.horizontalScrollBar.Maximum = 0.0;
        this.horizontalScrollBar.ViewportSize = 0.0;
      }
    }

    /// <summary>
    /// Does nothing without pages. The origin is kept as a double but passed to the layout
    /// truncated to int, so -10.7 places the pages at -10. formFieldEditor.UpdateEditorBounds runs after
    /// every origin change.
    /// </summary>
    internal void SetDocumentOrigin(double x, double y)
    {
      if (this.documentView == null || this.documentView.Pages.Count == 0)
        return;
      this.documentSize.X = x;
      this.documentSize.Y = y;
      this.activePageDisplayLayout.PositionPages(this.activeActions, (int) x, (int) y);
      this.formFieldEditor.UpdateEditorBounds();
    }

    internal void RecomputeLayout()
    {
      if (this.documentView == null || this.documentView.Pages.Count == 0)
        return;
      // Every page gets the new zoom, not only the visible ones, before the layout computes the
      // document size. Zoom 200 at 96 dpi gives a factor of 192.
      double newZoomFactor = this.ActiveDpi * (double) this.Zoom / 100.0;
      for (int index = 0; index < this.activeActions.Count; ++index)
        this.activeActions[index].SetZoom(this.Zoom, newZoomFactor);
      IntegerSize layoutSize = this.activePageDisplayLayout.ArrangePages(this.activeActions, this.activeVisiblePageIndex, this.pageMargin, this.horizontalPageSpace, this.pageBorderWidth, this.shadowSize, ActionLoader.handlerHeader);
      this.documentSize.Size = new System.Windows.Size(layoutSize.Width, (double) layoutSize.Height);
    }

    /// <summary>
    /// Both axes are handled alike. A document narrower than the viewport is centered, so viewport
    /// 1000 and document 600 give an origin of 200. Otherwise the origin is pulled back so no empty
    /// gap shows after the end or before the start.
    /// </summary>
    private void CenterDocument()
    {
      double originX = this.documentSize.X;
      double originY = this.documentSize.Y;
      if (this.documentSize.Width < this.activeLayoutSize.Width)
        originX = (this.activeLayoutSize.Width - this.documentSize.Width) / 2.0;
      else if (this.documentSize.X + this.documentSize.Width < this.activeLayoutSize.Width)
        originX = this.activeLayoutSize.Width - this.documentSize.Width;
      else if (this.documentSize.X > 0.0)
        originX = 0.0;
      if (this.documentSize.Height < this.activeLayoutSize.Height)
        originY = (this.activeLayoutSize.Height - this.documentSize.Height) / 2.0;
      else if (this.documentSize.Y + this.documentSize.Height < this.activeLayoutSize.Height)
        originY = this.activeLayoutSize.Height - this.documentSize.Height;
      else if (this.documentSize.Y > 0.0)
        originY = 0.0;
      this.SetDocumentOrigin(originX, originY);
    }

    private void UpdateActivePage()
    {
      int newactiveVisiblePageIndex = this.FindActivePage(this.activeVisiblePageIndex);
      // Nothing changes when FindActivePage keeps the index or when the layout's IsPageInLayout
      // returns false for the current index.
      if (newactiveVisiblePageIndex == this.activeVisiblePageIndex || !this.activePageDisplayLayout.IsPageInLayout(this.activeVisiblePageIndex))
        return;
      this.activeVisiblePageIndex = newactiveVisiblePageIndex;
      this.UpdatePageNumberIndicator();
      if (this.PageNumberChanged == null)
        return;
      this.PageNumberChanged((object) this, new PdfVisualPageEventArgs(this.activeActions[this.activeVisiblePageIndex].VisualPage, this.activeVisiblePageIndex));
    }

    /// <summary>
    /// Picks the page to report as current. The current page stays current when its GetVisibleFraction
    /// against the viewport is above 0.99. Otherwise later visible pages are tried first, in
    /// PageIndexComparer order, and the first that scores above the current page wins. Earlier pages
    /// are tried next, from the end of their sorted list. If none beats it, the index is kept. A
    /// current page that is not visible keeps a score of 0, so any visible page with a positive
    /// score replaces it.
    /// </summary>
    private int FindActivePage(int pageIndex)
    {
      List<PageContainer> pagesBefore = new List<PageContainer>();
      List<PageContainer> pagesAfter = new List<PageContainer>();
      double activePageFraction = 0.0;
      foreach (PageContainer activePage in this.activePages)
      {
        int index = this.activeActions.IndexOf(activePage);
        if (index == pageIndex)
        {
          activePageFraction = activePage.GetVisibleFraction(this.activeLayoutSize);
          if (activePageFraction > 0.99D)
            return pageIndex;
        }
        else if (index < pageIndex)
          pagesBefore.Add(activePage);
        else
          pagesAfter.Add(activePage);
      }
      pagesAfter.Sort((IComparer<PageContainer>) new PageContainer.PageIndexComparer());
      foreach (PageContainer page in pagesAfter)
      {
        if (page.GetVisibleFraction(this.activeLayoutSize) > activePageFraction)
          return this.activeActions.IndexOf(page);
      }
      pagesBefore.Sort((IComparer<PageContainer>) new PageContainer.PageIndexComparer());
      for (int index = pagesBefore.Count - 1; index >= 0; --index)
      {
        PageContainer page = pagesBefore[index];
        if (page.GetVisibleFraction(this.activeLayoutSize) > activePageFraction)
          return this.activeActions.IndexOf(page);
      }
      return pageIndex;
    }

    private void UpdateVisiblePages()
    {
      this.activePages.Clear();
      int computeResult1;
      int computeResult2;
      // The layout narrows the search to the half-open index range [first, last), and each
      // candidate then checks itself against the viewport. The set is rebuilt from scratch on
      // every call.
      this.activePageDisplayLayout.GetPageRange(this.activeActions, out computeResult1, out computeResult2);
      for (int index = computeResult1; index < computeResult2; ++index)
      {
        if (this.activeActions[index].IsVisible((int) this.activeLayoutSize.Width, (int) this.activeLayoutSize.Height))
          this.activePages.Add(this.activeActions[index]);
      }
    }

    internal void SetPageNumberIndicatorVisibility(bool showPageNumberIndicator)
    {
      if (showPageNumberIndicator)
      {
        this.pageNumberIndicatorRoot.Visibility = Visibility.Visible;
        Grid.SetColumn((UIElement) this.horizontalScrollBar, 1);
        Grid.SetColumnSpan((UIElement) this.horizontalScrollBar, 1);
      }
      else
      {
        // When the indicator is hidden, the horizontal scroll bar takes over its column. Hidden,
        // unlike Collapsed, still reserves the indicator's size in the row.
        this.pageNumberIndicatorRoot.Visibility = Visibility.Hidden;
        Grid.SetColumn((UIElement) this.horizontalScrollBar, 0);
        Grid.SetColumnSpan((UIElement) this.horizontalScrollBar, 2);
      }
    }

    private void OnPageNumberChanged()
    {
      PdfVisualPage pdfVisualPage = (PdfVisualPage) null;
      if (this.IsDocumentAvailable)
      {
        this.ScrollToPage(this.activeVisiblePageIndex);
        this.UpdatePageNumberIndicator();
        pdfVisualPage = this.activeActions[this.activeVisiblePageIndex].VisualPage;
      }
      // Without a document the event still fires, with a null page.
      if (this.PageNumberChanged == null)
        return;
      this.PageNumberChanged((object) this, new PdfVisualPageEventArgs(pdfVisualPage, this.activeVisiblePageIndex));
    }

    /// <summary>
    /// Rezooms while keeping one document point under the same spot of the viewport. The point's
    /// share of the document height and width is taken before RecomputeLayout changes the size, then
    /// mapped back afterwards. Example: scroll value 1000, anchor y 200 and height 4000 give (1000
    /// + 200) / 4000 = 0.3. Doubling the zoom makes the height 8000, 0.3 × 8000 = 2400, and the new
    /// origin is -(2400 - 200) = -2200, so the anchor is still 200 units below the top. With
    /// modifyDocumentViewPosition false the anchor is the top-left corner.
    /// </summary>
    private void ApplyZoom(bool modifyDocumentViewPosition, System.Windows.Point mouseWheelPosition)
    {
      if (this.IsDocumentAvailable)
      {
        this.formFieldEditor.CommitEditor();
        foreach (PageContainer activePage in this.activePages)
          activePage.PendingTiles.RemoveLayer(0);
        double x = 0.0;
        double y = 0.0;
        if (modifyDocumentViewPosition)
        {
          x = mouseWheelPosition.X;
          y = mouseWheelPosition.Y;
        }
        // A Maximum of 0 is what UpdateScrollBars sets when the document fits. The share then
        // stays 0 on that axis and CenterDocument places it afterwards.
        double num1 = 0.0;
        if (this.verticalScrollBar.Maximum > 0.0)
          num1 = (this.verticalScrollBar.Value + y) / this.documentSize.Height;
        double num2 = 0.0;
        if (this.horizontalScrollBar.Maximum > 0.0)
          num2 = (this.horizontalScrollBar.Value + x) / this.documentSize.Width;
        this.RecomputeLayout();
        // Adding 0.5 before the int cast rounds to the nearest unit for the non-negative products
        // here, so 2399.6 becomes 2400.
        this.documentSize.X = -((double) (int) (num2 * this.documentSize.Width + 0.5) - x);
        this.documentSize.Y = -((double) (int) (num1 * this.documentSize.Height + 0.5) - y);
        this.CenterDocument();
        this.UpdateScrollBars();
        this.UpdateVisiblePages();
        // True makes the page views that stay on screen redraw for the new zoom. The interaction
        // handler learns the new zoom only after the pages are laid out.
        this.UpdatePageViews(true);
        this.interactionHandler.OnZoomChanged(this.Zoom);
      }
      // ZoomChanged is raised even when no document is shown.
      if (this.ZoomChanged == null)
        return;
      this.ZoomChanged((object) this, new EventArgs());
    }

    /// <summary>
    /// ZoomModeChanged is raised first. processZoomMode is false when the mode changed because a
    /// zoom was set, and then the zoom is not recomputed.
    /// </summary>
    private void OnZoomModeChanged(bool processZoomMode)
    {
      if (this.ZoomModeChanged != null)
        this.ZoomModeChanged((object) this, new EventArgs());
      if (!this.IsDocumentAvailable || !processZoomMode)
        return;
      int adjustedZoomValue = this.GetDpiAdjustedZoomValue();
      if (adjustedZoomValue == this.Zoom)
        return;
      this.Zoom = adjustedZoomValue;
    }

    /// <summary>
    /// Only FitWidth derives a zoom from the layout width and DPI; every other mode returns the
    /// current Zoom unchanged.
    /// </summary>
    private int GetDpiAdjustedZoomValue()
    {
      int num = this.Zoom;
      if (this.IsDocumentAvailable && this.activeZoom == PdfZoomMode.FitWidth)
        num = this.activePageDisplayLayout.GetFitWidthZoom(this.activeActions, this.activeVisiblePageIndex, (int) this.activeLayoutSize.Width, this.pageMargin, this.horizontalPageSpace, this.ActiveDpi);
      return num;
    }

    /// <summary>
    /// After a layout switch the current page is brought to the top. Page views that stay on screen
    /// redraw only if the zoom changed.
    /// </summary>
    private void ApplyPageDisplayLayout()
    {
      if (!this.IsDocumentAvailable)
        return;
      bool flag = false;
      int dpiAdjustedZoomValue = this.GetDpiAdjustedZoomValue();
      if (dpiAdjustedZoomValue != this.Zoom)
      {
        this.SetZoomSilently(dpiAdjustedZoomValue);
        this.RecomputeLayout();
        flag = true;
        if (this.ZoomChanged != null)
          this.ZoomChanged((object) this, new EventArgs());
      }
      IntegerSize layoutSize = this.activePageDisplayLayout.ArrangePages(this.activeActions, this.activeVisiblePageIndex, this.pageMargin, this.horizontalPageSpace, this.pageBorderWidth, this.shadowSize, ActionLoader.handlerHeader);
      this.documentSize.Size = new System.Windows.Size(layoutSize.Width, (double) layoutSize.Height);
      // Only Y is set here, and X is left to CenterDocument. A PageY of 120 gives Y = -119.
      this.documentSize.Y = (double) -(this.activeActions[this.activeVisiblePageIndex].PageY - 1);
      this.CenterDocument();
      this.UpdateScrollBars();
      this.UpdateVisiblePages();
      this.UpdatePageViews(flag);
    }

    /// <summary>
    /// Sets the page index and raises PageNumberChanged without moving the view or updating the
    /// indicator. pageIndex must be valid for activeActions.
    /// </summary>
    internal void SetActivePageIndex(int pageIndex)
    {
      this.activeVisiblePageIndex = pageIndex;
      if (this.PageNumberChanged == null)
        return;
      this.PageNumberChanged((object) this, new PdfVisualPageEventArgs(this.activeActions[pageIndex].VisualPage, pageIndex));
    }

    internal void RaiseBeforePageDelete(PdfVisualPageDeleteEventArgs pageEventArgs)
    {
      if (this.BeforePageDelete == null)
        return;
      this.BeforePageDelete((object) this, pageEventArgs);
    }

    internal void RaiseAfterPageDelete(PdfVisualPageDeleteEventArgs pageEventArgs)
    {
      if (this.AfterPageDelete == null)
        return;
      this.AfterPageDelete((object) this, pageEventArgs);
    }

    internal bool IsPropertySuppressed(DependencyProperty property)
    {
      return this.suppressedProperties.Contains(property);
    }

    private void UpdatePageNumberIndicator()
    {
      // Shows the page number 1-based, next to the page count.
      this.pageNumberIndicatorTextBlock.Text = string.Format(DockingPaneScope.BatchBuildMethod(5084), (object) (this.activeVisiblePageIndex + 1), (object) this.activeActions.Count);
    }

    private void UpdateInteractionMode()
    {
      foreach (PageContainer activePage in this.activePages)
        activePage.ShowLinkCursors(this.userInteractionMode == PdfUserInteractionMode.None || this.userInteractionMode == PdfUserInteractionMode.PanAndScan || this.userInteractionMode == PdfUserInteractionMode.SelectContent);
    }

    #endregion

    #region IPdfView members

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DeletePageWithEvents(PdfVisualPage visualPage)
    {
      // The index is taken before removal, so both events report where the page was.
      int val1 = this.documentView.Pages.IndexOf(visualPage);
      PdfVisualPageDeleteEventArgs pageEventArgs = new PdfVisualPageDeleteEventArgs(visualPage, val1);
      this.RaiseBeforePageDelete(pageEventArgs);
      // The page is removed only when a BeforePageDelete handler sets AllowDelete. AfterPageDelete
      // gets a fresh args object.
      if (!pageEventArgs.AllowDelete)
        return;
      this.documentView.Pages.Remove(visualPage);
      PdfVisualPageDeleteEventArgs pageEventArgs1 = new PdfVisualPageDeleteEventArgs(visualPage, val1);
      this.RaiseAfterPageDelete(pageEventArgs1);
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void LoadNewDocument()
    {
      this.ClearDocument(false);
      // DocumentID cycles through 0 to 127, and after 127 comes 0.
      this.currentDocumentId = (this.currentDocumentId + 1) % 128;
      int pageCount = this.documentView.Pages.Count;
      for (int index = 0; index < pageCount; ++index)
      {
        PageContainer page = new PageContainer(this.documentView.Pages[index], this);
        this.activeActions.Add(page);
        this.activePaths[page.VisualPage] = page;
      }
      // The FitWidth zoom is computed before RecomputeLayout so the layout uses it. The set is silent,
      // so ZoomChanged is raised here.
      int dpiAdjustedZoomValue = this.GetDpiAdjustedZoomValue();
      if (dpiAdjustedZoomValue != this.Zoom)
      {
        this.SetZoomSilently(dpiAdjustedZoomValue);
        if (this.ZoomChanged != null)
          this.ZoomChanged((object) this, new EventArgs());
      }
      this.RecomputeLayout();
      if (this.activeVisiblePageIndex >= pageCount)
        this.activeVisiblePageIndex = 0;
      this.ScrollToPage(this.activeVisiblePageIndex);
      this.UpdatePageNumberIndicator();
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ClearDocument(bool resetPageNumber)
    {
      this.formFieldEditor.CommitEditor();
      this.interactionHandler.PageContainer = null;
      this.searchResultsViewList.Clear();
      this.uPdfPagesView.Children.Clear();
      this.activePaths.Clear();
      this.activePages.Clear();
      foreach (PageContainer page in this.activeActions)
      {
        if (page.View != null)
        {
          page.View.Reset();
          page.View = null;
        }
        page.Viewer = null;
      }
      this.activeActions.Clear();
      this.tileManager.Reset();
      this.pageNumberIndicatorTextBlock.Text = "";
      // With false, the page index is kept for the next load.
      if (resetPageNumber)
        this.PageNumber = 0;
      this.documentSize.Width = this.documentSize.Height = 0.0;
      this.documentSize.X = this.documentSize.Y = 0.0;
      this.UpdateScrollBars();
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Logger
    {
      get
      {
        return (object) this.logger;
      }
    }

    internal PagesCanvas PagesView
    {
      get
      {
        return this.uPdfPagesView;
      }
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object ActiveInteractionHandler
    {
      get
      {
        return (object) this.interactionHandler;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the view scrolls vertically.
    /// 
    /// </summary>
    /// <returns> 
    /// <c>true</c> if the view scrolls vertically; otherwise, <c>false</c>.
    ///                 
    /// </returns>
    internal bool IsVerticalScroll
    {
      get
      {
        return this.isVerticalScroll;
      }
    }

    #endregion

    #region Internal properties

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int DocumentID
    {
      get
      {
        return this.currentDocumentId;
      }
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object TileManager
    {
      get
      {
        return (object) this.tileManager;
      }
    }

    /// <summary>
    /// Gets the DPI scaling value used by the PDF control.
    /// 
    /// </summary>
    /// <returns>
    /// The DPI scaling value.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double ScreenDpi
    {
      get
      {
        // The value comes from the main window's device transform, using the horizontal factor
        // only, so a scale of 1.5 gives 144. In the designer, or with no main window or
        // presentation source, it is 96.
        double scaleFactor = 1.0;
        if (this.isRuntime && Application.Current != null && Application.Current.MainWindow != null)
        {
          PresentationSource presentationSource = PresentationSource.FromVisual((Visual) Application.Current.MainWindow);
          if (presentationSource != null && presentationSource.CompositionTarget != null)
            scaleFactor = presentationSource.CompositionTarget.TransformToDevice.M11;
        }
        return scaleFactor * 96.0;
      }
    }

    /// <summary>
    /// Gets the DPI value used by the PDF control.
    /// 
    /// </summary>
    /// <returns>
    /// The DPI value.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double ActiveDpi
    {
      get
      {
        // A Dpi of 0 means the control follows the screen DPI.
        if (this.dpi != 0.0)
          return this.dpi;
        return this.ScreenDpi;
      }
    }

    #endregion

    #region Public properties

    #region Dpi

    /// <summary>
    /// Gets or sets the DPI reference value for 100 percent zoom.
    /// 
    /// </summary>
    /// <returns>
    /// The DPI value.
    /// </returns>
    [Category("PDF")]
    [DefaultValue(0)]
    [Description("The reference dpi value for 100% zoom")]
    internal double Dpi
    {
      get
      {
        return this.dpi;
      }
      set
      {
        this.dpi = value;
      }
    }

    #endregion

    #region Pages

    /// <summary>
    /// Gets the collection of pages associated with <see cref="T:MivaFen.View.PdfDocumentView" />.
    /// 
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Collections.Generic.List`1" /> containing all
    /// of the pages associated with the <see cref="T:MivaFen.View.PdfDocumentView" />.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Pages
    {
      get
      {
        return (object) this.activeActions;
      }
    }

    internal bool IsDocumentAvailable
    {
      get
      {
        // This requires built page wrappers as well as document pages, so it is false while
        // activeActions is empty.
        if (this.documentView != null && this.documentView.Pages.Count > 0)
          return this.activeActions.Count > 0;
        return false;
      }
    }

    /// <summary>
    /// Gets the DPI adjusted zoom value.
    /// 
    /// </summary>
    /// <returns>
    /// The DPI adjusted zoom value.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int ScaledZoom
    {
      get
      {
        return this.Zoom;
      }
    }

    /// <summary>
    /// Gets the synchronization context for the thread in which the user interface runs.
    /// 
    /// </summary>
    /// <returns>
    /// The System.Threading.SynchronizationContext instance.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public SynchronizationContext UISyncContext
    {
      get
      {
        return this.syncContext;
      }
    }

    #endregion

    #region PageNumber

    /// <summary>
    /// Gets or sets the 0 based page number.
    /// 
    /// </summary>
    /// <returns>
    /// The 0 based page number.
    /// </returns>
    [Category("PDF")]
    [DefaultValue(0)]
    [Description("The current page number")]
    public int PageNumber
    {
      get
      {
        return this.activeVisiblePageIndex;
      }
      // The page number is clamped to the page range only while a document is shown. With 10
      // pages, 15 becomes 9 and -3 becomes 0. Without a document the value is stored as given, and
      // the next load uses it.
      set
      {
        if (this.IsDocumentAvailable)
        {
          if (value > this.activeActions.Count - 1)
            value = this.activeActions.Count - 1;
          if (value < 0)
            value = 0;
        }
        // Setting the current value raises nothing.
        if (this.activeVisiblePageIndex == value)
          return;
        this.activeVisiblePageIndex = value;
        this.OnPageNumberChanged();
      }
    }

    #endregion

    #endregion

    #region Destructor and IDisposable implementation

    /// <summary>
    /// Disposes this instance.
    /// 
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      // Calls after the first do nothing. The tile manager is disposed and cleared before the flag
      // is set.
      if (this.disposed)
        return;
      this.formFieldEditor.Deactivate();
      if (this.tileManager != null)
      {
        this.tileManager.Dispose();
        this.tileManager = (PdfVisualDocumentRenderingEngine) null;
      }
      this.interactionHandler.Deactivate();
      this.disposed = true;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// 
    /// </summary>
    ~PdfDocumentView()
    {
      this.Dispose(false);
    }

    /// <summary>
    /// Disposes the view
    /// 
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }

    #endregion

    #region ViewState class

    internal class ViewState
    {
      private int documentId;
      private int zoom;
      private double dpi;
      private System.Windows.Size clientSize;

      internal ViewState(
        int documentId,
        int zoom,
        double dpi,
        System.Windows.Size clientSize)
      {
        this.documentId = documentId;
        this.zoom = zoom;
        this.dpi = dpi;
        this.clientSize = clientSize;
      }

      internal int DocumentId
      {
        get
        {
          return this.documentId;
        }
      }

      internal int Zoom
      {
        get
        {
          return this.zoom;
        }
      }

      internal double Dpi
      {
        get
        {
          return this.dpi;
        }
      }

      internal System.Windows.Size ClientSize
      {
        get
        {
          return this.clientSize;
        }
      }
    }

    #endregion
  }
}
