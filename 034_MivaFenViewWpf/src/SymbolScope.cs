/*
 * Annotation-creating tools. SymbolScope builds a square or cloud square annotation, taking its
 * interior color and border from messagePosition, then passes it to RebuildMenu and
 * RegisterDatabase. BookmarkInvoker creates a text annotation on button release at the page
 * position, using the view's default text annotation appearance. BookmarkAttribute holds an
 * appearance and a PathManager callback for derived classes.
 */
using MivaFen.Content;
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using MivaFen.View.Wpf;
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Provides way of creating square or cloud square annotations.
    /// </summary>
    internal class SymbolScope : DomainInfo
    {
        /// <summary>
        /// Picks PdfCloudSquareAnnotation over PdfSquareAnnotation; both fit the
        /// PdfSquareAnnotation variable.
        /// </summary>
        private bool isCloud;
        /// <summary>
        /// Initializes new instance of the class.
        /// </summary>
        internal SymbolScope(PdfDocumentView view, bool cloud, PathVisualAppearance appearance) : base(view, appearance, new Rectangle())
        {
            this.isCloud = cloud;
        }

        /// <summary>
        /// Creates rectangular annotation.
        /// </summary>
        protected override void ConnectMemory()
        {
            PdfSquareAnnotation annotation = this.isCloud ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();
            double opacity = 1.0;
            annotation.InteriorColor = this.UnregisterActivator(this.messagePosition, out opacity);
            if (annotation.InteriorColor != null)
            {
                annotation.Opacity = opacity;
            }
            // When a border exists its opacity overwrites the one set from the interior color.
            annotation.Border = this.TestCommand(this.messagePosition, out opacity);
            if (annotation.Border != null)
            {
                annotation.Opacity = opacity;
            }

            this.RebuildMenu(annotation);
            this.RegisterDatabase(annotation);
        }
    }

    internal class BookmarkInvoker : ConditionList
    {
        internal BookmarkInvoker(PdfDocumentView view)
            : base(view)
        {
            this.messagePosition = view.DefaultTextAnnotationAppearance;
        }

        internal override bool QuoteCommand(Point position, System.Windows.Input.MouseButton button)
        {
            // Returns false only for the left button.
            return button != System.Windows.Input.MouseButton.Left;
        }

        internal override void OpenEmulator(ConnectionEditor pageView, Point position, Point pagePosition, System.Windows.Input.MouseButton button)
        {
            // With no page, no annotation is created.
            if (pageView != null)
            {
                this.dataAvailable = pageView;

                PdfTextAnnotation annotation = new PdfTextAnnotation();
                annotation.Location = this.LoadImage(pagePosition.X, pagePosition.Y);

                double opacity = 1.0;
                annotation.InteriorColor = this.UnregisterActivator(this.messagePosition, out opacity);
                if (annotation.InteriorColor != null)
                {
                    annotation.Opacity = opacity;
                }

                Pen pen = this.messagePosition.Outline;
                if (pen != null)
                {
                    SolidColorBrush brush = pen.Brush as SolidColorBrush;

                    if (brush != null)
                    {
                        annotation.OutlineColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                        // Alpha 0–255 becomes 0–1, for example 128 gives about 0.502, and this
                        // overwrites the opacity taken from the interior color.
                        annotation.Opacity = brush.Color.A / 255.0;
                    }
                }

                this.RegisterDatabase(annotation);
            }

            // Cleared after every release, including releases with no page.
            this.dataAvailable = null;
        }
    }

    /// <summary>
    /// Provides way of creating markup text annotation.
    /// </summary>
    internal class BookmarkAttribute : ClientToken
    {
        protected PathVisualAppearance messagePosition;
        protected PathManager lineCollection;
        /// <summary>
        /// Initializes new instance of the class.
        /// </summary>
        internal BookmarkAttribute(PdfDocumentView view) : base(view) { }

        /// <summary>
        /// Gets or sets shape callback.
        /// </summary>
        internal PathManager HideMenu
        {
            get { return this.lineCollection; }
            set { this.lineCollection = value; }
        }
    }
}
