using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;
using System.Xml;
using MivaFen.Core.Xml;
using System.Globalization;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents PDF annotation object RubberStamp.
    /// </summary>
    /// <remarks>
    /// Class represents PDF annotation object RubberStamp and defines its public API object methods and properties.
    /// </remarks>
    public class PdfRubberStampAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initializes new instance of the <see cref="PdfRubberStampAnnotation"/> class.
        /// </summary>
        /// <remarks>
        /// Parameterless constructor initializes default values of the PdfMarkupAnnotation.Subtype, PdfMarkupAnnotation.StampName, PdfMarkupAnnotation.Rect, PdfMarkupAnnotation.Color dictionary entries.
        /// </remarks>
        /// <example>
        /// This example shows how to read and print annotations in PDF file.
        /// <code>
        /// // open existing pdf document    
        /// PdfFixedDocument doc = new PdfFixedDocument("my_document.pdf");
        /// // get annotations in first page
        /// PdfAnnotationCollection annotations = doc.Pages[0].Annotations;
        /// // check collection for null
        /// if (annotations != null)
        /// {
        ///    // iterate through annotations 
        ///    foreach (PdfAnnotation annotation in annotations)
        ///    {
        ///       // get RubberStamp annotation
        ///       PdfRubberStampAnnotation stamp_annotation = annotation as PdfRubberStampAnnotation;
        ///       // check annotation for RubberStamp
        ///       if (stamp_annotation != null)
        ///       {
        ///          // print annotation contents to console
        ///          Console.WriteLine(
        ///             "StampName: {0}, Subject: {1}, Title: {2}, Contents: {3} Opacity: {4}, Creation Date: {5}, Comment: {6}, Reply Type: {7}", 
        ///             stamp_annotation.StampName,
        ///             stamp_annotation.MarkupSubject,
        ///             stamp_annotation.MarkupTitle,
        ///             stamp_annotation.Contents,
        ///             stamp_annotation.Opacity,
        ///             stamp_annotation.CreationDate,
        ///             stamp_annotation.MarkupComment,
        ///             stamp_annotation.MarkupReplyType);
        ///       }
        ///    }
        /// }    
        /// </code>
        /// </example>
        /// <example>
        /// This example shows how to create new PDF file and insert RubberStamp annotation to it.
        /// <code>
        /// // create new PDF document
        /// PdfFixedDocument doc = new PdfFixedDocument();
        /// // add page to document
        /// PdfPage page = doc.Pages.Add();
        /// // create RubberStamp annotation
        /// PdfRubberStampAnnotation stamp_annotation = new PdfRubberStampAnnotation();
        /// // set annotation title, subject, contents
        /// stamp_annotation.MarkupTitle = "John Sample";
        /// stamp_annotation.MarkupSubject = "New annotation";
        /// stamp_annotation.Contents = "Some text";
        /// // set annotation rectangle
        /// stamp_annotation.Rect = new PdfRectangle(20, page.Height - 60, page.Width - 20, page.Height - 20);
        /// // set annotation color
        /// stamp_annotation.Color = new PdfRgbColor(255, 0, 0); // red color
        /// // set color opacity
        /// stamp_annotation.Opacity = 0.5; // 50 percent
        /// // set stamp name
        /// stamp_annotation.StampName = "Draft";
        /// // insert annotation in the page
        /// page.Annotations.Add(stamp_annotation);
        /// // save file with name my_document.pdf in executable folder
        /// doc.Save("my_document.pdf");
        /// </code>
        /// </example>
        public PdfRubberStampAnnotation()
        {
            // set default values
            GenerateTreeNode[PdfNames.Subtype] = PdfNames.Stamp; // /Stamp
            // /Name is given as a PDF name, which the StampName getter reads back without its
            // slash.
            GenerateTreeNode[PdfNames.Name] = PdfNames.Draft; // /Draft
            // This placeholder 1 by 1 rectangle is expected to be replaced by the caller.
            GenerateTreeNode[PdfNames.Rect] = new PdfCosArray(new Double[] { 0, 0, 1, 1 }); // rectangle
            // The default colour is RGB red with components in [0, 1].
            GenerateTreeNode[PdfNames.C] = new PdfCosArray(new Double[] { 1, 0, 0 }); // red color
            annotationType = PdfAnnotationType.RubberStamp;
        }

        /// <summary>
        /// This constructor wraps a dictionary that already exists, so no defaults are written and
        /// the stored entries are kept.
        /// </summary>
        internal PdfRubberStampAnnotation(PdfCosDictionary versionCache)
            : base(versionCache)
        {
            annotationType = PdfAnnotationType.RubberStamp;
        }

        /// <summary>
        /// Gets or sets stamp name of the PdfRubberStampAnnotation.
        /// </summary>
        /// <remarks>
        /// Property gets or sets stamp name of the PdfRubberStampAnnotation. Standard names are: Approved, Experimental, NotApproved, Draft, Final, Completed, Confidential, ForPublicRelease, NotForPublicRelease, ForComment, PreliminaryResults, InformationOnly.
        /// </remarks>
        /// <example>
        /// This example shows how to read and print annotations in PDF file.
        /// <code>
        /// // open existing pdf document    
        /// PdfFixedDocument doc = new PdfFixedDocument("my_document.pdf");
        /// // get annotations in first page
        /// PdfAnnotationCollection annotations = doc.Pages[0].Annotations;
        /// // check collection for null
        /// if (annotations != null)
        /// {
        ///    // iterate through annotations 
        ///    foreach (PdfAnnotation annotation in annotations)
        ///    {
        ///       // get RubberStamp annotation
        ///       PdfRubberStampAnnotation stamp_annotation = annotation as PdfRubberStampAnnotation;
        ///       // check annotation for RubberStamp
        ///       if (stamp_annotation != null)
        ///       {
        ///          // print annotation contents to console
        ///          Console.WriteLine(
        ///             "StampName: {0}, Subject: {1}, Title: {2}, Contents: {3} Opacity: {4}, Creation Date: {5}, Comment: {6}, Reply Type: {7}", 
        ///             stamp_annotation.StampName,
        ///             stamp_annotation.MarkupSubject,
        ///             stamp_annotation.MarkupTitle,
        ///             stamp_annotation.Contents,
        ///             stamp_annotation.Opacity,
        ///             stamp_annotation.CreationDate,
        ///             stamp_annotation.MarkupComment,
        ///             stamp_annotation.MarkupReplyType);
        ///       }
        ///    }
        /// }    
        /// </code>
        /// </example>
        /// <example>
        /// This example shows how to create new PDF file and insert RubberStamp annotation to it.
        /// <code>
        /// // create new PDF document
        /// PdfFixedDocument doc = new PdfFixedDocument();
        /// // add page to document
        /// PdfPage page = doc.Pages.Add();
        /// // create RubberStamp annotation
        /// PdfRubberStampAnnotation stamp_annotation = new PdfRubberStampAnnotation();
        /// // set annotation title, subject, contents
        /// stamp_annotation.MarkupTitle = "John Sample";
        /// stamp_annotation.MarkupSubject = "New annotation";
        /// stamp_annotation.Contents = "Some text";
        /// // set annotation rectangle
        /// stamp_annotation.Rect = new PdfRectangle(20, page.Height - 60, page.Width - 20, page.Height - 20);
        /// // set annotation color
        /// stamp_annotation.Color = new PdfRgbColor(255, 0, 0); // red color
        /// // set color opacity
        /// stamp_annotation.Opacity = 0.5; // 50 percent
        /// // set stamp name
        /// stamp_annotation.StampName = "Draft";
        /// // insert annotation in the page
        /// page.Annotations.Add(stamp_annotation);
        /// // save file with name my_document.pdf in executable folder
        /// doc.Save("my_document.pdf");
        /// </code>
        /// </example>
        public String StampName
        {
            get
            {
                // The name is stored as a PDF name that starts with a slash, so the first
                // character is dropped. "/Draft" becomes "Draft", and the "/" default for a
                // missing entry becomes an empty string.
                String name = this.GenerateTreeNode.NavigateControl(PdfNames.Name, "/").Substring(1);
                return name.EnableMenu();
            }
            set
            {
                if (value == null || value == "")
                    throw new ArgumentNullException("value");

                // The new name is written before the standard-name branch because the colour
                // setter and PublishPartition read StampName back. Writing it later would build
                // the appearance from the old name.
                GenerateTreeNode[PdfNames.Name] = PdfNames.GetMatchingName("/" + value);
                // Only standard names get an automatic colour, size and appearance. A custom name
                // changes /Name only and keeps the current colour, rectangle and appearance.
                if (PdfRubberStampAnnotationName.IsStandardName(value))
                {
                    // The colour setter already rebuilds the appearance once. PublishPartition
                    // below runs again after the rectangle is resized so that the final appearance
                    // matches the new size.
                    this.Color = PdfRubberStampAnnotationName.GetDisplayColorForStandardName(value);
                    String display_name = PdfRubberStampAnnotationName.GetDisplayNameForStandardName(value);
                    PdfSize size = display_name.QuoteSolution();

                    if (this.visualRectangle != null)
                    {
                        // Left and top are kept, and width and height are replaced by the measured
                        // size of the display text, so the stamp grows or shrinks around its
                        // top-left corner.
                        this.visualRectangle = new PdfVisualRectangle(this.visualRectangle.Left, this.visualRectangle.Top, size.Width, size.Height);
                        // The page rectangle can only be recomputed once the annotation belongs to
                        // a page. Before that, only the visual rectangle is updated.
                        if (this.page != null)
                            base.NavigateControl = this.visualRectangle.OrderMenuItem(this.page);
                    }

                    PublishPartition(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets opacity of the PdfRubberStampAnnotation.
        /// </summary>
        /// <remarks>
        /// Property gets or sets opacity of the PdfRubberStampAnnotation. Opacity values is in range [0, 1], where 0 - means transparent and 1 - means opaque.
        /// </remarks>
        /// <example>
        /// This example shows how to read and print annotations in PDF file.
        /// <code>
        /// // open existing pdf document    
        /// PdfFixedDocument doc = new PdfFixedDocument("my_document.pdf");
        /// // get annotations in first page
        /// PdfAnnotationCollection annotations = doc.Pages[0].Annotations;
        /// // check collection for null
        /// if (annotations != null)
        /// {
        ///    // iterate through annotations 
        ///    foreach (PdfAnnotation annotation in annotations)
        ///    {
        ///       // get RubberStamp annotation
        ///       PdfRubberStampAnnotation stamp_annotation = annotation as PdfRubberStampAnnotation;
        ///       // check annotation for RubberStamp
        ///       if (stamp_annotation != null)
        ///       {
        ///          // print annotation contents to console
        ///          Console.WriteLine(
        ///             "StampName: {0}, Subject: {1}, Title: {2}, Contents: {3} Opacity: {4}, Creation Date: {5}, Comment: {6}, Reply Type: {7}", 
        ///             stamp_annotation.StampName,
        ///             stamp_annotation.MarkupSubject,
        ///             stamp_annotation.MarkupTitle,
        ///             stamp_annotation.Contents,
        ///             stamp_annotation.Opacity,
        ///             stamp_annotation.CreationDate,
        ///             stamp_annotation.MarkupComment,
        ///             stamp_annotation.MarkupReplyType);
        ///       }
        ///    }
        /// }    
        /// </code>
        /// </example>
        /// <example>
        /// This example shows how to create new PDF file and insert RubberStamp annotation to it.
        /// <code>
        /// // create new PDF document
        /// PdfFixedDocument doc = new PdfFixedDocument();
        /// // add page to document
        /// PdfPage page = doc.Pages.Add();
        /// // create RubberStamp annotation
        /// PdfRubberStampAnnotation stamp_annotation = new PdfRubberStampAnnotation();
        /// // set annotation title, subject, contents
        /// stamp_annotation.MarkupTitle = "John Sample";
        /// stamp_annotation.MarkupSubject = "New annotation";
        /// stamp_annotation.Contents = "Some text";
        /// // set annotation rectangle
        /// stamp_annotation.Rect = new PdfRectangle(20, page.Height - 60, page.Width - 20, page.Height - 20);
        /// // set annotation color
        /// stamp_annotation.Color = new PdfRgbColor(255, 0, 0); // red color
        /// // set color opacity
        /// stamp_annotation.Opacity = 0.5; // 50 percent
        /// // set stamp name
        /// stamp_annotation.StampName = "Draft";
        /// // insert annotation in the page
        /// page.Annotations.Add(stamp_annotation);
        /// // save file with name my_document.pdf in executable folder
        /// doc.Save("my_document.pdf");
        /// </code>
        /// </example>
        public override double Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                // Setting the same value returns early, which avoids rebuilding the appearance for
                // nothing.
                if (this.Opacity == value)
                    return;

                base.Opacity = value;
                // Only standard stamps have their appearance regenerated here. Custom stamps keep
                // whatever appearance they already have.
                if (PdfRubberStampAnnotationName.IsStandardName(this.StampName))
                    PublishPartition(true);
            }
        }

        /// <summary>
        /// Gets or sets color of the PdfRubberStampAnnotation.
        /// </summary>
        /// <remarks>
        /// Property gets or sets color of the PdfRubberStampAnnotation. Only Gray, RGB or CMYK color types are supported. Null is also accepted.
        /// </remarks>
        /// <example>
        /// This example shows how to read and print annotations in PDF file.
        /// <code>
        /// // open existing pdf document    
        /// PdfFixedDocument doc = new PdfFixedDocument("my_document.pdf");
        /// // get annotations in first page
        /// PdfAnnotationCollection annotations = doc.Pages[0].Annotations;
        /// // check collection for null
        /// if (annotations != null)
        /// {
        ///    // iterate through annotations 
        ///    foreach (PdfAnnotation annotation in annotations)
        ///    {
        ///       // get RubberStamp annotation
        ///       PdfRubberStampAnnotation stamp_annotation = annotation as PdfRubberStampAnnotation;
        ///       // check annotation for RubberStamp
        ///       if (stamp_annotation != null)
        ///       {
        ///          // print annotation contents to console
        ///          Console.WriteLine(
        ///             "StampName: {0}, Subject: {1}, Title: {2}, Contents: {3} Opacity: {4}, Creation Date: {5}, Comment: {6}, Reply Type: {7}", 
        ///             stamp_annotation.StampName,
        ///             stamp_annotation.MarkupSubject,
        ///             stamp_annotation.MarkupTitle,
        ///             stamp_annotation.Contents,
        ///             stamp_annotation.Opacity,
        ///             stamp_annotation.CreationDate,
        ///             stamp_annotation.MarkupComment,
        ///             stamp_annotation.MarkupReplyType);
        ///       }
        ///    }
        /// }    
        /// </code>
        /// </example>
        /// <example>
        /// This example shows how to create new PDF file and insert RubberStamp annotation to it.
        /// <code>
        /// // create new PDF document
        /// PdfFixedDocument doc = new PdfFixedDocument();
        /// // add page to document
        /// PdfPage page = doc.Pages.Add();
        /// // create RubberStamp annotation
        /// PdfRubberStampAnnotation stamp_annotation = new PdfRubberStampAnnotation();
        /// // set annotation title, subject, contents
        /// stamp_annotation.MarkupTitle = "John Sample";
        /// stamp_annotation.MarkupSubject = "New annotation";
        /// stamp_annotation.Contents = "Some text";
        /// // set annotation rectangle
        /// stamp_annotation.Rect = new PdfRectangle(20, page.Height - 60, page.Width - 20, page.Height - 20);
        /// // set annotation color
        /// stamp_annotation.Color = new PdfRgbColor(255, 0, 0); // red color
        /// // set color opacity
        /// stamp_annotation.Opacity = 0.5; // 50 percent
        /// // set stamp name
        /// stamp_annotation.StampName = "Draft";
        /// // insert annotation in the page
        /// page.Annotations.Add(stamp_annotation);
        /// // save file with name my_document.pdf in executable folder
        /// doc.Save("my_document.pdf");
        /// </code>
        /// </example>
        public PdfColor Color
        {
            get
            {
                PdfColor color = null;
                PdfCosArray array = this.GenerateTreeNode[PdfNames.C] as PdfCosArray;
                if (array != null)
                {
                    Double[] components = array.DeleteBuilder();

                    // The number of components decides the colour type: 1 is gray, 3 is RGB and 4
                    // is CMYK. Any other length makes the getter return null.
                    switch (components.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(components[0]);

                            break;

                        case 3:
                            // Components in [0, 1] are scaled to bytes, adding 0.5 before the cast
                            // so the value rounds instead of truncating. For example, 0.5 gives
                            // 255 * 0.5 + 0.5 = 128, and 1.0 gives 255.
                            color = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));

                            break;

                        case 4:
                            color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            break;
                    }
                }

                return color;
            }
            set
            {
                if (value != null)
                {
                    // Only these three colour spaces are accepted because the getter can rebuild a
                    // colour only from 1, 3 or 4 components. Anything else would fail to read
                    // back.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        throw new ArgumentOutOfRangeException("value", "Unsupported color space type.");

                    Double[] components = value.RegisterTreeNode;
                    GenerateTreeNode[PdfNames.C] = new PdfCosArray(components);
                }
                else
                    GenerateTreeNode[PdfNames.C] = null;

                PublishPartition(true);
            }
        }

        internal override PdfStandardRectangle NavigateControl
        {
            get
            {
                return base.NavigateControl;
            }
            set
            {
                base.NavigateControl = value;
                // Moving or resizing a standard stamp rebuilds its appearance so that the bounding
                // box and rotation matrix follow the new rectangle.
                if (PdfRubberStampAnnotationName.IsStandardName(this.StampName))
                    PublishPartition(true);
            }
        }

        private void ProcessAssistant(Boolean versionCache)
        {
            // While the annotation is still being initialised, no appearance is built, so reading
            // partly loaded entries is avoided.
            if (this.isInitialization)
                return;

            this.hasStandardAppearance = true;
            // A null name falls back to "NotApproved". The text is drawn in upper case.
            String stamp_name = (this.StampName ?? "NotApproved").ToUpper();

            // The text form is sized to the string width at 10 points by the font size, so its
            // width and height are the text's own measured box.
            PdfStandardFont font = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);
            PdfFormXObject x_container = new PdfFormXObject(font.NavigateDrive(stamp_name), font.Size);

            PdfStringAppearanceOptions string_options = new PdfStringAppearanceOptions();
            string_options.Font = font;
            string_options.Brush = new PdfBrush(this.Color);

            PdfStringLayoutOptions layout_options = new PdfStringLayoutOptions();
            layout_options.X = x_container.Width / 2;
            layout_options.Y = x_container.Height / 2;
            layout_options.HorizontalAlign = PdfStringHorizontalAlign.Center;
            layout_options.VerticalAlign = PdfStringVerticalAlign.Middle;

            x_container.Graphics.DrawString(stamp_name, string_options, layout_options);
            x_container.Graphics.CompressAndClose();

            // create annotation appearance
            PdfCosStream stream = new PdfCosStream();
            // Should contain: Type = /XObject, Subtype = /Form, FormType = 1, BBox = [x, y, width, height], Resources = (ColorSpace, ExtGState, etc)
            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Form;
            stream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosDictionary x_objects = new PdfCosDictionary();
            x_objects["TX"] = x_container.ContentStreamContainer;

            PdfCosArray procset_array = new PdfCosArray();
            procset_array.Add(PdfNames.PDF);

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procset_array;
            resources[PdfNames.XObject] = x_objects;

            String transparency_gs_name = "";
            // A transparency state is added only for opacity in [0, 1). At 1 nothing is needed,
            // and values outside the range add no state. CA sets stroking opacity and ca sets
            // non-stroking opacity, so the border and the fill both fade.
            if (this.Opacity < 1 && this.Opacity >= 0)
            {
                PdfCosDictionaryContainer gs_group = new PdfCosDictionaryContainer();
                gs_group[PdfNames.Type] = PdfNames.ExtGState;
                gs_group[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                gs_group[PdfNames.ca] = new PdfCosNumber(this.Opacity);
                PdfCosDictionary gstates = new PdfCosDictionary();
                gstates["GS"] = gs_group;
                resources[PdfNames.ExtGState] = gstates;

                transparency_gs_name = "/GS gs\n";
            }

            stream[PdfNames.Resources] = resources;

            stream.InternalStream = new PdfBlockStream();
            // The "/GS gs" operator has to come before any drawing so that the opacity applies to
            // everything drawn after it.
            stream.InternalStream.OpenNode(transparency_gs_name);

            Double[] rect = this.NavigateControl.NavigateMenuItem();
            // The box is taken from the rectangle's size, and the absolute values allow corners
            // given in reverse order. A rectangle of [20, 700, 120, 740] gives [0, 0, 100, 40].
            Double[] bbox = new double[] { 0, 0, Math.Abs(rect[2] - rect[0]), Math.Abs(rect[3] - rect[1]) };

            // A quarter turn swaps width and height so that the unrotated form fills the rotated
            // rectangle. [0, 0, 100, 40] becomes [0, 0, 40, 100].
            if (this.Rotation == 90 || this.Rotation == -90 || this.Rotation == 270 || this.Rotation == -270)
            {
                Double temp = bbox[2];
                bbox[2] = bbox[3];
                bbox[3] = temp;
            }

            stream[PdfNames.BBox] = new PdfCosArray(bbox);

            // apply rotation matrix
            Double[] matrix = bbox.NavigateMenuItem(this.Rotation);
            stream[PdfNames.Matrix] = new PdfCosArray(matrix);

            if (this.Color != null)
            {
                Int32 color_opacity = this.Color.AttachAspect(this.doubleBuffer, 0);
                stream.InternalStream.DisableOptions(this.Color.ColorSpace.PrintCommand);

                stream.InternalStream.TestOptions(this.Color.ColorSpace, this.doubleBuffer, 0, color_opacity);
                stream.InternalStream.SplitXmlFile(this.Color.ColorSpace.PrintCommand);
                stream.InternalStream.DisposeIcon(this.Color.ColorSpace, this.doubleBuffer, 0, color_opacity);
                stream.InternalStream.SortContext(1);
                stream.InternalStream.ReduceAction(1, 1, bbox[2] - 2, bbox[3] - 2, 5, 5, 0);
                stream.InternalStream.SearchConnection();

                stream.InternalStream.SortCommand(1, 0, 0, -1, 0, 10);
                // The text form is scaled to the box minus 8 units of width and placed 4 units in.
                // For example, a box 100 wide with text 50 wide scales by (100 - 8) / 50 = 1.84.
                stream.InternalStream.DeleteBuilder("TX", 4, 0, x_container.Width, x_container.Height, 0, ((bbox[2] - 8) / x_container.Width), bbox[3] / x_container.Height, 1, 1, false);

                // The stream is compressed only when content was drawn, and the /Filter entry is
                // set to match, so readers decode it with Flate.
                stream.InternalStream = Filter.RemoveStream(stream.InternalStream);
                stream[PdfNames.Filter] = PdfNames.FlateDecode;
            }

            PdfCosDictionary ap_dictionary = new PdfCosDictionary();
            ap_dictionary[PdfNames.N] = stream;
            // Any existing /AP dictionary is replaced, and only a normal appearance (/N) is
            // written.
            this.GenerateTreeNode[PdfNames.AP] = ap_dictionary;
            this.appearance = new PdfAnnotationAppearance(stream);
        }

        internal override void PublishPartition(Boolean versionCache)
        {
            // This method is skipped during initialisation so that loading a stamp does not
            // overwrite the appearance stored in the file.
            if (this.isInitialization)
                return;

            this.hasStandardAppearance = true;

            // A null name falls back to "NotApproved" before it is mapped to its display text.
            String name = PdfRubberStampAnnotationName.GetDisplayNameForStandardName(this.StampName ?? "NotApproved");

            PdfFormXObject appearance_stream;
            // With no colour there is nothing to paint, so an empty 10 by 10 form is used instead.
            if (this.Color != null)
                appearance_stream = WindowQueue.OrderMenuItem(name, this.Color.ToRgbColor(), this.Opacity);
            else
                appearance_stream = new PdfFormXObject(10, 10);

            Double[] rect = this.NavigateControl.NavigateMenuItem();
            // Unlike the rectangle, the box comes from the size of the generated form. The form's
            // Matrix maps the form onto the rectangle.
            Double[] bbox = new double[] { 0, 0, appearance_stream.Width, appearance_stream.Height };

            // Width and height are swapped for quarter turns, in the same way as when the
            // rectangle-based box is built.
            if (this.Rotation == 90 || this.Rotation == -90 || this.Rotation == 270 || this.Rotation == -270)
            {
                Double temp = bbox[2];
                bbox[2] = bbox[3];
                bbox[3] = temp;
            }

            // add bounding box and matrix for rotated document view
            appearance_stream.CosDictionary[PdfNames.BBox] = new PdfCosArray(bbox);

            // apply rotation matrix
            Double[] matrix = bbox.NavigateMenuItem(this.Rotation);
            appearance_stream.CosDictionary[PdfNames.Matrix] = new PdfCosArray(matrix);

            // create appearance dictionary
            PdfCosDictionary ap_dictionary = new PdfCosDictionary();
            // The form dictionary itself becomes the normal appearance entry.
            ap_dictionary[PdfNames.N] = appearance_stream.CosDictionary;

            this.GenerateTreeNode[PdfNames.AP] = ap_dictionary;

            this.appearance = new PdfAnnotationAppearance(appearance_stream.ContentStreamContainer as PdfCosStream);
        }

        protected override Boolean WriteXFDFStartElement(XmlWriter xtw)
        {
            // The XFDF element name for rubber stamps is "stamp". Returning true means an
            // element was started.
            xtw.WriteStartElement("stamp");
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            if (this.Color != null)
                xtw.WriteAttributeString("icon", this.Color.ToRgbColor().SplitTeltanex());
            xtw.WriteAttributeString("name", this.StampName);
            // Rotation is written with the current culture's formatting, but it is read back with
            // the invariant culture.
            xtw.WriteAttributeString("rotation", this.Rotation.ToString());
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, Int32 pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
        }

        internal override void ShowAspect(MivaFen.Core.Xml.XmlNode versionCache, XmlNameCache rootContainer)
        {
            base.ShowAspect(versionCache, rootContainer);


            String attribute_value;
            // The colour is applied before the name. Because a standard name then resets the
            // colour to its standard display colour, a stored colour is kept only for custom
            // names.
            if (versionCache.Attributes.TryGetValue(rootContainer.GetName("icon"), out attribute_value))
                this.Color = PdfRgbColor.EditFunction(attribute_value);

            if (versionCache.Attributes.TryGetValue(rootContainer.GetName("name"), out attribute_value))
                this.StampName = attribute_value;

            Int32 attribute_int;
            if (versionCache.Attributes.TryGetValue(rootContainer.GetName("rotation"), out attribute_value))
            {
                // When parsing fails, attribute_int is 0, so the rotation is set to 0.
                Boolean result = Int32.TryParse(attribute_value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out attribute_int);
                this.Rotation = attribute_int;
            }

            // Each "appearance" child replaces the normal appearance, so the last one wins.
            for (int i = 0; i < versionCache.ChildNodes.Count; i++)
            {
                if (versionCache.ChildNodes[i].Name.Value == "appearance")
                {
                    // The node content must be Base64. Invalid text throws FormatException.
                    Byte[] container = Convert.FromBase64String(versionCache.ChildNodes[i].Content);
                    // The appearance is sized from the current rectangle, so the rectangle has to
                    // be loaded first, which base.ShowAspect does above. The decoded bytes are
                    // written from position 0.
                    PdfAnnotationAppearance appearance = new PdfAnnotationAppearance(this.NavigateControl.Width, this.NavigateControl.Height);

                    ((PdfCosStream)appearance.ContentStreamContainer).InternalStream.Position = 0;
                    ((PdfCosStream)appearance.ContentStreamContainer).InternalStream.Write(container, 0, container.Length);
                    this.NormalAppearance = appearance;
                }
            }
        }
    }
}
