/*
 * Two helpers for the page view. PaneQueue is a TypeConverter that lets a property grid choose one
 * of three page display layouts by name. EmulatorConverter is a mouse tool that places a file
 * attachment annotation at the clicked point. PaneQueue compares the incoming string with each
 * layout's ToString text and offers the same three objects as an exclusive list of standard
 * values. EmulatorConverter reads the view's default file attachment appearance once, in its
 * constructor, and uses its colors for every annotation it creates.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Layouts;

namespace MivaFen.View.Win
{
    internal class PaneQueue : System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// Each converter instance owns its own three layout objects, and ConvertFrom returns these
        /// exact instances.
        /// </summary>
        MivaFen.View.Layouts.PdfPageDisplayLayout[] layouts = new MivaFen.View.Layouts.PdfPageDisplayLayout[]
        {
            new MivaFen.View.Layouts.PdfColumnBasedPageDisplayLayout(),
            new MivaFen.View.Layouts.PdfRowBasedPageDisplayLayout(),
            new MivaFen.View.Layouts.PdfFixedGridPageDisplayLayout()
        };

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // The matcher carries the requested name into the LINQ predicate. A non-string value
            // leaves Name null.
            PaneQueue.LayoutNameMatcher matcher = new PaneQueue.LayoutNameMatcher()
            {
                Name = value as string
            };

            PdfPageDisplayLayout pdfPageLayout = this.layouts.Where(matcher.Matches).FirstOrDefault();

            if (pdfPageLayout != null)
            {
                return pdfPageLayout;
            }

            // No layout text matched, so the base TypeConverter handles the value and reports it
            // as unsupported if it cannot convert it.
            return base.ConvertFrom(context, culture, value);
        }

        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Exclusive means the editor offers only the values from GetStandardValues and accepts
            // no free text.
            return true;
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(this.layouts);
        }

        private sealed class LayoutNameMatcher
        {
            public string Name;

            internal bool Matches(PdfPageDisplayLayout layout)
            {
                // String equality here is ordinal and case-sensitive, so a name that differs only
                // in letter case finds nothing.
                return layout.ToString() == this.Name;
            }
        }
    }

    internal class EmulatorConverter : AspectEventArgs
    {
        PathVisualAppearance appearance = null;

        internal EmulatorConverter(PdfDocumentView documentView)
            : base(documentView)
        {
            // Only this one read is made, so a later reassignment of the view's default appearance
            // is not seen by this tool.
            this.appearance = documentView.DefaultFileAttachmentAnnotationAppearance;
        }

        internal override bool BatchBuildServer(System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
        {
            // Returns false only for the left button and true for every other button value.
            return ! (buttons == MouseButtons.Left);
        }

        internal override void CopyLine(PluginSerializer pageView, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
        {

        }

        internal override void LoadActivity(PluginSerializer pageView, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
        {

        }

        internal override void SaveForm(PluginSerializer pageView, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
        {
            if (pageView != null)
            {
                this.lastCancel = pageView;

                PdfFileAttachmentAnnotation fileAttachmentAnnotation = new PdfFileAttachmentAnnotation();
                // JoinPage on the page view turns the click coordinates into the annotation's
                // location.
                fileAttachmentAnnotation.Location = this.lastCancel.JoinPage(location.X, location.Y);

                var brush = this.appearance.Fill;

                if (brush != null)
                {
                    fileAttachmentAnnotation.InteriorColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);

                    // Opacity is set from the fill only when the fill is translucent. For example,
                    // alpha 128 gives 128 / 255 ≈ 0.502.
                    if (brush.Color.A < 255)
                    {
                        fileAttachmentAnnotation.Opacity = ((double)brush.Color.A / 255);
                    }
                }

                var pen = this.appearance.Outline;

                if (pen != null)
                {
                    fileAttachmentAnnotation.OutlineColor = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
                    // The outline sets Opacity from its alpha whenever a pen exists, overwriting
                    // any value the fill set. Alpha 255 gives 1.0.
                    fileAttachmentAnnotation.Opacity = ((double)pen.Color.A / 255);
                }

                // The finished annotation is handed to the base class's LoadBitmap.
                this.LoadBitmap(fileAttachmentAnnotation);
            }
        }
    }
}
