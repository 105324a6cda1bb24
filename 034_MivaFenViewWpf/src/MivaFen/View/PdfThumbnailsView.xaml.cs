/*
 * Builds the thumbnails control: it loads the resource dictionary and markup, places a
 * ThumbnailsCanvas inside the outer element, and creates the page collections, selection objects,
 * scroll handlers and loading indicator that the rest of the class relies on. The rendering engine
 * is created only outside the designer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MivaFen.View.Wpf;

namespace MivaFen.View
{
    public partial class PdfThumbnailsView : System.Windows.Controls.UserControl, System.IDisposable, MivaFen.View.Wpf.IPdfView
    {
        /// <summary>
        /// Initializes a new instance of the PdfThumbnailsView class.
        /// </summary>
        public PdfThumbnailsView()
        {
            // The dictionary is assigned before InitializeComponent so the markup can resolve
            // resources from it. Named parts such as outer, the scroll bars and loadingImage exist
            // only after that call.
            this.Resources = new System.Windows.ResourceDictionary { Source = new Uri(DockingPaneScope.BatchBuildMethod(536), UriKind.RelativeOrAbsolute) };
            InitializeComponent();

            this.Focusable = true;

            this.container = new ThumbnailsCanvas(this);
            outer.Child = container;

            isVerticalScroll = true;

            ShowPageNumbers = true;
            Zoom = 100;

            pageAppearances = new List<PageContainer>();
            visiblePages = new HashSet<PageContainer>();
            pageAppearanceMap = new Dictionary<PdfVisualPage, PageContainer>();
            renderingPages = new HashSet<int>();
            // Captures the context of the constructing thread, which is exposed as UISyncContext.
            uiContext = SynchronizationContext.Current;

            container.SnapsToDevicePixels = true;

            Color highlightColor = SystemColors.HighlightColor;
            // The fill is the system highlight color at alpha 64 of 255. This appearance must
            // exist before the selection assistant, which receives it.
            selectionRectangleAppearance = new PathVisualAppearance(new Pen(SystemColors.HighlightBrush, 1),
                new SolidColorBrush(Color.FromArgb(64, highlightColor.R, highlightColor.G, highlightColor.B)));
            interactionHandler = new ThumbnailsSelectionAssistant(this, selectionRectangleAppearance);
            selectionManager = new ThumbnailsSelectionManager(this);
            ShowDefaultPageContextMenu = true;

            isRuntime = !DesignerProperties.GetIsInDesignMode(this);
            if (isRuntime)
            {
                // In design mode tileManager stays null.
                tileManager = new PdfVisualDocumentRenderingEngine(this);
            }

            verticalScrollBar.Scroll += VScroll_Scroll;
            horizontalScrollBar.Scroll += HScroll_Scroll;
            this.IsManipulationEnabled = true;

            // animated rendering indicator
            BitmapImage loadingAnimation = new BitmapImage();
            loadingAnimation.BeginInit();
            loadingAnimation.UriSource = new Uri(DockingPaneScope.BatchBuildMethod(5259));
            loadingAnimation.EndInit();
            GifAnimation.SetAnimatedSource(loadingImage, loadingAnimation);

            ResetAnnotationsVisibility();

            logger = new ViewerLog();
        }
    }
}
