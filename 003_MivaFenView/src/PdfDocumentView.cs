/*
 * Templated control that shows a PDF page view inside a scroll viewer and passes its settings on
 * to that view. The template supplies both parts by name. Once they are found, each dependency
 * property callback forwards the new value to the page view, and the document is kept here so it
 * can be handed over whenever the page view exists. Until the template is applied, the page view
 * field is null and the callbacks only update the property store.
 */
using System.Diagnostics.CodeAnalysis;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

#nullable enable

namespace MivaFen.View
{
    public sealed class PdfDocumentView : Control
    {

        /// <summary>
        /// The part named "PdfScroller" from the template. It is null before the template is
        /// applied, or if that part is missing or has another type.
        /// </summary>
        private ScrollViewer? pdfScroller;
        private PdfVisualDocument? document;
        /// <summary>
        /// The page view part. It follows the same null rule, and every forwarding path checks it
        /// before use.
        /// </summary>
        private PdfCoreView? pdfPageView;

        public PdfDocumentView()
        {
            // Ties the control to its default style, whose template must provide the two named
            // parts.
            DefaultStyleKey = typeof(PdfDocumentView);
        }

        /// <summary>
        /// Registered with a default of 0. The dependency property system calls the callback only
        /// when the value actually changes, so setting the same zoom again is not forwarded.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register(nameof(Zoom), typeof(double), typeof(PdfDocumentView), new PropertyMetadata(default(double), OnZoomChanged));

        public static readonly DependencyProperty ZoomModeProperty =
            DependencyProperty.Register(nameof(ZoomMode), typeof(PdfZoomMode), typeof(PdfDocumentView), new PropertyMetadata(default(PdfZoomMode), OnZoomModeChanged));

        public static readonly DependencyProperty PageNumberProperty =
            DependencyProperty.Register(nameof(PageNumber), typeof(int), typeof(PdfDocumentView), new PropertyMetadata(default(int), OnPageNumberChanged));

        public static DependencyProperty FitWidthOnDoubleClickProperty =
            DependencyProperty.Register(nameof(FitWidthOnDoubleClick), typeof(bool), typeof(PdfDocumentView), new PropertyMetadata(default(bool), OnFitWidthOnDoubleClickChanged));


        public double Zoom
        {
            get => (double)GetValue(ZoomProperty);
            set => SetValue(ZoomProperty, value);
        }

        public PdfZoomMode ZoomMode
        {
            get => (PdfZoomMode)GetValue(ZoomModeProperty);
            set => SetValue(ZoomModeProperty, value);
        }

        public int PageNumber
        {
            get => (int)GetValue(PageNumberProperty);
            set => SetValue(PageNumberProperty, value);
        }

        public bool FitWidthOnDoubleClick
        {
            get => (bool)GetValue(FitWidthOnDoubleClickProperty);
            set => SetValue(FitWidthOnDoubleClickProperty, value);
        }

        public PdfVisualDocument? Document
        {
            get => document;
            set
            {
                // The document is always stored. It reaches the page view now if the template has
                // already been applied, otherwise when the template is applied.
                if (document != value)
                {
                    document = value;

                    if (pdfPageView != null)
                        pdfPageView.Document = value;
                }
            }
        }

        public PdfCoreView? PageView
        {
            get => pdfPageView;
        }

        /// <inheritdoc />
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            pdfScroller = GetTemplateChild("PdfScroller") as ScrollViewer;
            // The `as` cast gives null when the part is absent or of another type. Nothing is then
            // forwarded and the control shows no pages.
            pdfPageView = GetTemplateChild("PdfPageView") as PdfCoreView;

            if (pdfPageView != null)
            {
                // Passes the scroller found above, which may be null, to the page view.
                pdfPageView.Scroller = pdfScroller;
                // This value and the document are the only ones the template step copies across.
                // Zoom, ZoomMode and PageNumber set before this point stay only on this control.
                pdfPageView.FitWidthOnDoubleClick = FitWidthOnDoubleClick;
                pdfPageView.Document = document;
            }
        }

        /// <summary>
        /// Copies the scroller's current offsets and viewport size into the page view. It then
        /// removes itself from CompositionTarget.Rendering, so each time it is attached it runs for
        /// a single frame only.
        /// </summary>
        private void ContentRendering(object sender, object e)
        {
            if (pdfPageView == null || pdfScroller == null)
                return;

            pdfPageView.SetContentViewport(
                pdfScroller.HorizontalOffset,
                pdfScroller.VerticalOffset,
                pdfScroller.ViewportWidth,
                pdfScroller.ViewportHeight);

            CompositionTarget.Rendering -= ContentRendering;
        }

        private static void OnZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as PdfDocumentView;

            // Changes made before the template is applied are kept on the property but are not
            // passed on here. OnApplyTemplate only copies FitWidthOnDoubleClick and the document across.
            if (control.pdfPageView != null)
            {
                // Switching to Custom first raises OnZoomModeChanged, which sends Custom to the
                // page view before the new zoom value arrives. For example, setting Zoom to 1.5
                // while in another mode sends ZoomMode Custom, then Zoom 1.5. If the mode is
                // already Custom, no mode callback fires.
                control.ZoomMode = PdfZoomMode.Custom;
                control.pdfPageView.Zoom = (double)e.NewValue;
            }
        }

        private static void OnZoomModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as PdfDocumentView;

            // The cast matches the property's registered type PdfZoomMode.
            if (control.pdfPageView != null)
                control.pdfPageView.ZoomMode = (PdfZoomMode)e.NewValue;
        }

        private static void OnPageNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as PdfDocumentView;

            // The page number goes through unchanged, because this control does no range check.
            if (control.pdfPageView != null)
                control.pdfPageView.PageNumber = (int)e.NewValue;
        }

        private static void OnFitWidthOnDoubleClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as PdfDocumentView;

            // Keeps the page view in step with later changes after the template step has copied
            // the initial value.
            if (control.pdfPageView != null)
                control.pdfPageView.FitWidthOnDoubleClick = (bool)e.NewValue;
        }
    }

}
