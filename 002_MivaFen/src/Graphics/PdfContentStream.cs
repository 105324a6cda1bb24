using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a stream of content that is used when drawing on a PDF document.
    /// </summary>
    public class PdfContentStream
    {
        /// <summary>
        /// Every write goes through graphics.ContentStream.InternalStream on each call, so output
        /// follows whatever stream that property returns at the time of the call rather than one
        /// captured here.
        /// </summary>
        PdfGraphics graphics;

        /// <summary>
        /// Initializes a new instance of the PdfContentStream class. 
        /// </summary>
        /// <param name="graphics">Graphics where this object is going to be used.</param>
        public PdfContentStream(PdfGraphics graphics)
        {
            // The graphics object is the only route to the output stream and resource names, so a
            // null one is rejected at construction rather than on the first write.
            if (graphics == null)
            {
                throw new System.ArgumentNullException("graphics");
            }

            this.graphics = graphics;
        }

        /// <summary>
        /// Writes the byte b to the content stream.
        /// </summary>
        /// <param name="b">The byte to be written.</param>
        public void WriteByte(byte b)
        {
            // Bytes go out raw with no separator added, so the caller must supply any whitespace
            // needed between this and the next operator.
            this.graphics.ContentStream.InternalStream.WriteByte(b);
        }

        /// <summary>
        /// Writes the buffer bytes to the content stream.
        /// </summary>
        /// <param name="buffer">The bytes to be written.</param>
        public void WriteBytes(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new System.ArgumentNullException("buffer");
            }

            // An empty buffer writes nothing; a null one throws here before the three-argument
            // overload is reached.
            this.WriteBytes(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Adds a PDF operator to the content stream.
        /// </summary>
        /// <param name="op">The PDF operator being added.</param>
        public void AddOperator(PdfContentStreamOperator op)
        {
            // The operator serializes itself into the stream, so its text and trailing whitespace
            // depend on its own Write and are not checked here.
            op.Write(this.graphics.ContentStream.InternalStream);
        }

        /// <summary>
        /// Clears the content stream, removing all operators from it.
        /// </summary>
        public void Clear()
        {
            // Clearing is delegated entirely to the graphics object; this class keeps no operator
            // list of its own to reset.
            this.graphics.ClearContent();
        }

        /// <summary>
        /// Sets the current transformation matrix (CTM) to the PDF identity matrix, so that all content drawn after the graphic state has been loaded will use the native PDF coordinate system, where the origin is set at the bottom left corner of the page, the x axis is set to the right and the y axis is set to up. This is the default behavior.
        /// </summary>
        public void ResetPdfCoordinateSystem()
        {
            // The coordinate system is held by the graphics object, not written into the stream
            // here, so it takes effect as the graphics state is loaded, as the summary says.
            this.graphics.Container.ResetPdfCoordinateSystem();
        }

        /// <summary>
        /// Sets the default current transformation matrix (CTM) of the content stream matching the visual/graphic representation of the content stream on the PDF page. The origin is set at the top left corner of the page, the x axis is set to the right and the y axis is set to down - the way you would identify the x and y axis if you just look it as an image.
        /// </summary>
        public void RestoreVisualCoordinateSystem()
        {
            // This reverses ResetPdfCoordinateSystem through the same graphics object.
            this.graphics.Container.RestoreVisualCoordinateSystem();
        }

        /// <summary>
        /// Writes count bytes from the buffer, starting at the offset, to the content stream.
        /// </summary> 
        /// <param name="buffer">The bytes to be written.</param>
        /// <param name="offset">The zero-based byte offset in the buffer at which to begin writing.</param>
        /// <param name="count">The number of bytes to write.</param>
        public void WriteBytes(byte[] buffer, int offset, int count)
        {
            this.graphics.ContentStream.InternalStream.Write(buffer, offset, count);
        }

        /// <summary>
        /// Closes the current subpath, fills it with the fill mode and strokes it.
        /// </summary>
        /// <param name="fillMode">Indicates the algorithm to determine whether a point is within the filled area of a path.</param>
        public void CloseFillNonZeroStroke(PdfFillMode fillMode)
        {
            // Any fill mode other than NonZeroWinding gives the even-odd form "b*", so a new enum
            // value would silently fall into even-odd.
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, (fillMode==PdfFillMode.NonZeroWinding)?"b ":"b* ");
        }

        /// <summary>
        /// Fill and stroke the path using the fill mode to determine the region to fill.
        /// </summary>
        /// <param name="fillMode">Indicates the algorithm to determine whether a point is within the filled area of a path.</param>
        public void FillNonZeroStroke(PdfFillMode fillMode)
        {
            // Same mapping as CloseFillNonZeroStroke: only NonZeroWinding gives "B", everything
            // else gives "B*".
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, (fillMode==PdfFillMode.NonZeroWinding)?"B ":"B* ");
        }

        /// <summary>
        /// Begins a marked-content sequence with an associated property list, specified by a property list.
        /// </summary>
        /// <param name="tag">A name object indicating the role or significance of the point.</param>
        /// <param name="properties">A dictionary containing metadata of content stream.</param>
        public void BeginMarkedContentWithPropertyList(PdfCosName tag, PdfCosObject properties)
        {
            if (tag == null)
            {
                throw new System.ArgumentNullException("tag");
            }

            if (properties == null)
            {
                throw new System.ArgumentNullException("properties");
            }

            // Only a name or a dictionary is accepted as the property list; any other COS type is
            // rejected before anything is written, so a bad argument leaves the stream untouched.
            if (properties.Type != PdfCosObjectType.Name)
            {
                if (properties.Type != PdfCosObjectType.Dictionary)
                {
                    throw new System.ArgumentOutOfRangeException("properties", "properties must be either a dictionary or a name object.");
                }
            }

            // The tag and properties are serialized straight into the content stream by this
            // visitor, so they land as operands ahead of the operator text written below.
            MivaFen.NetCore.SaveContext visitor = new SaveContext(0, this.graphics.ContentStream.InternalStream, new PassThroughSecurityHandler(), false);

            tag.Save(visitor, 0);
            // The properties follow the tag with no separator written here, so any spacing between
            // them depends on how Save emits each object.
            properties.Save(visitor, 0);
            
            // The leading space keeps "BDC" from running into the last byte written by the
            // properties.
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, " BDC ");
        }

        /// <summary>
        /// Begins an inline image object.
        /// </summary>
        public void BeginInlineImage()
        {
            // This writes only the operator; the image dictionary entries, "ID", the data and "EI"
            // must be written in that order by the caller.
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "BI ");
        }

        /// <summary>
        /// Begins a marked-content sequence.
        /// </summary>
        /// <param name="tag">A name object indicating the role or significance of the point.</param>
        public void BeginMarkedContent(PdfCosName tag)
        {
            if (tag == null)
            {
                throw new System.ArgumentNullException("tag");
            }

            string tagName = tag.Value;
            // The raw tag value is passed through AttachToolbar before use, so the emitted operand
            // is that result, not tag.Value as given.
            tagName = MivaFen.NetCore.PdfSyntaxHelper.EncodeName(tagName, true);
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, tagName + " BMC ");
        }

        /// <summary>
        /// Begins a text containing one or more text showing operators.
        /// </summary>
        public void BeginText()
        {
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "BT ");
        }

        /// <summary>
        /// Begins a compatibility section. Unrecognized operators are ignored without error until compatibility section's end.
        /// </summary>
        public void BeginCompatibilitySection()
        {
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "BX ");
        }

        /// <summary>
        /// Appends a Bezier curve from the current point to the point (x3, y3), using (x1, y1) and (x2, y2) as the Bezier control points.
        /// </summary>
        /// <param name="x1">The x coordinate of the first control point.</param>
        /// <param name="y1">The y coordinate of the first control point.</param>
        /// <param name="x2">The x coordinate of the second control point.</param>
        /// <param name="y2">The y coordinate of the second control point.</param>
        /// <param name="x3">The x coordinate of the ending point of the curve.</param>
        /// <param name="y3">The y coordinate of the ending point of the curve.</param>
        public void CCurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // All six numbers are written as operands before the operator, in the order x1 y1 x2
            // y2 x3 y3 that "c" expects.
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { x1, y1, x2, y2, x3, y3 });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "c ");
        }

        /// <summary>
        /// Concatenates the matrix (a, b, c, d, e, f) to the current transformation matrix.
        /// </summary>
        /// <param name="a">The a matrix element.</param>
        /// <param name="b">The b matrix element.</param>
        /// <param name="c">The c matrix element.</param>
        /// <param name="d">The d matrix element.</param>
        /// <param name="e">The e matrix element.</param>
        /// <param name="f">The f matrix element.</param>
        public void ConcatenateMatrix(double a, double b, double c, double d, double e, double f)
        {
            // The six matrix elements are written in the order a b c d e f, the order "cm" reads
            // them.
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { a, b, c, d, e, f });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "cm ");
        }

        /// <summary>
        /// Sets the color space that is going to be used when painting operations are carried for the nonstroking color.
        /// </summary>
        /// <param name="colorSpace">The new color space.</param>
        public void SetFillColorSpace(PdfColorSpace colorSpace)
        {
            if (colorSpace == null)
            {
                throw new System.ArgumentNullException("colorSpace");
            }

            // The color space is registered through the graphics object, and the name it returns
            // is what the stream refers to, so the name depends on that registration.
            string colorSpaceName = this.graphics.Container.AddColorSpaceResource(colorSpace);
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, colorSpaceName + " cs ");
        }

        /// <summary>
        /// Sets the color space that is going to be used when painting operations are carried for the stroking color.
        /// </summary>
        /// <param name="colorSpace">The new color space.</param>
        public void SetStrokeColorSpace(PdfColorSpace colorSpace)
        {
            if (colorSpace == null)
            {
                throw new System.ArgumentNullException("colorSpace");
            }

            string colorSpaceName = this.graphics.Container.AddColorSpaceResource(colorSpace);
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, colorSpaceName + " CS ");
        }

        /// <summary>
        /// Sets the dash pattern to be used for stroking operations.
        /// </summary>
        /// <param name="dashPhase">Specifies the distance into the dash pattern at which to start the dash.</param>
        /// <param name="dashPattern">The Array parameter must be an array of numbers specifying the lengths of alternating dashes and gaps; the numbers must be nonnegative and not all zero.</param>
        public void SetLineDashPattern(double dashPhase, double[] dashPattern)
        {
            // The brackets are always written, so a null or empty pattern gives "[]", an empty
            // dash array.
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "[");
            if (dashPattern != null)
            {
                // An empty array is skipped here, so nothing is written between the brackets.
                if (dashPattern.Length > 0)
                {
                    MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, dashPattern);
                }
            }
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "]");

            // The phase is written after the closing bracket because "d" takes the array first and
            // the phase second.
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { dashPhase });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "d ");
        }

        /// <summary>
        /// Shows an image (an external object whose Subtype value is Image).
        /// </summary>
        /// <param name="image">The image to be shown.</param>
        public void ShowImage(PdfImage image)
        {
            // The image's dictionary is registered as a resource and referenced by the returned
            // name; a null image throws when CosDictionary is read, and nothing is written.
            string name = this.graphics.Container.AddXObjectResource(image.CosDictionary);
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, name + " Do ");
        }

        /// <summary>
        /// Shows a form xobject (an external object whose Subtype value is Form).
        /// </summary>
        /// <param name="xObject">The form xobject to be shown.</param>
        public void ShowFormXObject(PdfFormXObject xObject)
        {
            // Same resource path as ShowImage; form xobjects and images both end in "Do" and
            // differ only in the dictionary registered.
            string name = this.graphics.Container.AddXObjectResource(xObject.CosDictionary);
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, name + " Do ");
        }

        /// <summary>
        /// Defines a marked-content point with an associated property list.
        /// </summary>
        /// <param name="tag">A name object indicating the role or significance of the point.</param>
        /// <param name="properties">A dictionary containing metadata of content stream.</param>
        public void DefineMarkedContentPointWithPropertyList(PdfCosName tag, PdfCosObject properties)
        {
            if (tag == null)
            {
                throw new System.ArgumentNullException("tag");
            }

            if (properties == null)
            {
                throw new System.ArgumentNullException("properties");
            }

            // Same check as BeginMarkedContentWithPropertyList: only a name or dictionary may
            // follow the tag.
            if (properties.Type != PdfCosObjectType.Name)
            {
                if (properties.Type != PdfCosObjectType.Dictionary)
                {
                    throw new System.ArgumentOutOfRangeException("properties", "properties must be either a dictionary or a name object.");
                }
            }

            MivaFen.NetCore.SaveContext visitor = new SaveContext(0, this.graphics.ContentStream.InternalStream, new PassThroughSecurityHandler(), false);

            tag.Save(visitor, 0);
            properties.Save(visitor, 0);
            
            // The leading space separates "DP" from the serialized properties.
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, " DP ");
        }

        /// <summary>
        /// Ends an inline image.
        /// </summary>
        public void EndInlineImage()
        {
            // This writes only "EI"; the image data before it must already have been written by
            // the caller.
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "EI ");
        }

        /// <summary>
        /// Ends a marked-content sequence begun by a BMC or BDC operator.
        /// </summary>
        public void EndMarkedContent()
        {
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "EMC ");
        }

        /// <summary>
        /// Ends a text containing one or more text showing operators.
        /// </summary>
        public void EndText()
        {
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "ET ");
        }

        /// <summary>
        /// Ends a compatibility section started by a BX operator.
        /// </summary>
        public void EndCompatibilitySection()
        {
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "EX ");
        }
        
        /// <summary>
        /// Fills the path using the fill mode to determine the region to fill.
        /// </summary>
        /// <param name="fillMode">Indicates the algorithm to determine whether a point is within the filled area of a path.</param>
        public void FillPath(PdfFillMode fillMode)
        {
            // Only NonZeroWinding gives "f"; every other value gives the even-odd "f*".
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, (fillMode==PdfFillMode.NonZeroWinding)?"f ":"f* ");
        }
        
        /// <summary>
        /// Sets the nonstroking color space to DeviceGray (or the DefaultGray color space) and sets the gray level to use for nonstroking operations.
        /// </summary>
        /// <param name="g">A number between 0.0 (black) and 1.0 (white).</param>
        public void SetGrayFillColor(double g)
        {
            // Out-of-range levels are clamped instead of rejected, so -0.5 is written as 0 and 1.7
            // as 1.
            g = g < 0 ? 0 : g > 1 ? 1 : g;
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { g });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "g ");
        }

        /// <summary>
        /// Sets the stroking color space to DeviceGray (or the DefaultGray color space) and sets the gray level to use for stroking operations.
        /// </summary>
        /// <param name="g">A number between 0.0 (black) and 1.0 (white).</param>
        public void SetGrayStrokeColor(double g)
        {
            // Clamped the same way as the fill gray, so 2 is written as 1.
            g = g < 0 ? 0 : g > 1 ? 1 : g;
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { g });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "G ");
        }

        /// <summary>
        /// Sets the specified parameters in the graphics state. gs may include parameters not defined in PDF.
        /// </summary>
        /// <param name="gs">Extended Graphics State associated to the current graphic state.</param>
        public void SetExtendedGraphicsState(PdfExtendedGraphicState gs)
        {
            // The state is registered as a resource and its name is emitted; with a null state,
            // the outcome depends on FindAssembly.
            string name = this.graphics.Container.AddGraphicsStateResource(gs);
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, name + " gs ");
        }
        
        /// <summary>
        /// Close the current subpath by appending a straight line segment from the current point to the point of beginning of the subpath.
        /// </summary>
        public void CloseSubpath()
        {
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "h ");
        }

        /// <summary>
        /// Sets the flatness tolerance in the graphics state. Flatness is a number in the range 0 to 100; a value of 0 specifies the output device's default flatness tolerance. 
        /// </summary>
        /// <param name="flatness">The new value for flatness(tolerance). It must be between 0 and 100.</param>
        public void SetFlatnessTolerance(double flatness)
        {
            // Values are clamped to 0..100 instead of rejected, so 150 is written as 100 and -3 as
            // 0.
            flatness = flatness < 0 ? 0 : flatness > 100 ? 100 : flatness;
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { flatness });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "i ");
        }

        /// <summary>
        /// Begins the data (image samples) for an inline image object.
        /// </summary>
        public void BeginInlineImageData()
        {
            // The data written next is raw, so the caller must write it and then call
            // EndInlineImage.
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "ID ");
        }

        /// <summary>
        /// Sets the line join style to be used in stroke operations.
        /// </summary>
        /// <param name="lineJoin">Indicates the line join style being set.</param>
        public void SetLineJoin(PdfLineJoin lineJoin)
        {
            // The enum's integer value is the operand written for the join style, so reordering or
            // renumbering PdfLineJoin changes the output.
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { (int)lineJoin });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "j ");
        }

        /// <summary>
        /// Sets the line cap style to be used in stroke operations.
        /// </summary>
        /// <param name="lineCap">Indicates the line cap style being set.</param>
        public void SetLineCap(PdfLineCap lineCap)
        {
            // As with the join, the integer value of PdfLineCap is written directly as the
            // operand.
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { (int)lineCap });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "J ");
        }

        /// <summary>
        /// Sets the nonstroking color space to DeviceCMYK (or the DefaultCMYK color space) and sets the color to use for nonstroking operations.
        /// </summary>
        /// <param name="c">The cyan color component.</param>
        /// <param name="m">The magenta color component.</param>
        /// <param name="y">The yellow color component.</param>
        /// <param name="k">The black color component.</param>
        public void SetCmykFillColor(double c, double m, double y, double k)
        {
            // The CMYK components are written as given with no clamping, unlike the gray setters.
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { c, m, y, k });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "k ");
        }

        /// <summary>
        /// Sets the stroking color space to DeviceCMYK (or the DefaultCMYK color space) and sets the color to use for stroking operations.
        /// </summary>
        /// <param name="c">The cyan color component.</param>
        /// <param name="m">The magenta color component.</param>
        /// <param name="y">The yellow color component.</param>
        /// <param name="k">The black color component.</param>
        public void SetCmykStrokeColor(double c, double m, double y, double k)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { c, m, y, k });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "K ");
        }

        /// <summary>
        /// Appends a straight line segment from the current point to the point (x, y). The new current point is (x, y).
        /// </summary>
        /// <param name="x">The x coordinate of the point to be joined by this graphic path and the current point in the path.</param>
        /// <param name="y">The y coordinate of the point to be joined by this graphic path and the current point in the path.</param>
        public void LineTo(double x, double y)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { x, y });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "l ");
        }
        
        /// <summary>
        /// Begins a new subpath by moving the current point to coordinates(x, y), omitting any connecting line segment. This point will be the start point of the newly created graphic path. 
        /// </summary>
        /// <param name="x">The x coordinate of the point to be this path's start point. </param>
        /// <param name="y">The y coordinate of the point to be this path's start point. </param>
        public void MoveTo(double x, double y)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { x, y });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "m ");
        }

        /// <summary>
        /// Sets the miter limit in the graphics state.The miter limit controls stroke operation behavior when two connecting path segments meet at a sharp angle and miter joins have been specified as the line join style.
        /// </summary>
        /// <param name="miterLimit">The limit (the ratio of the miter length to the line width) to be set in the graphics state. The value of miter limit must be a number greater than zero(0). </param>
        public void SetMiterLimit(double miterLimit)
        {
            // No check is made here that the value is above zero, as the doc asks; the value is
            // written as given.
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { miterLimit });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "M ");
        }

        /// <summary>
        /// Defines a marked-content point.
        /// </summary>
        /// <param name="tag">A name object indicating the role or significance of the point.</param>
        public void DefineMarkedContentPoint(PdfCosName tag)
        {
            if (tag == null)
            {
                throw new System.ArgumentNullException("tag");
            }

            string tagName = tag.Value;
            // The tag goes through the same AttachToolbar step as in BeginMarkedContent, so both
            // operators emit the tag the same way.
            tagName = MivaFen.NetCore.PdfSyntaxHelper.EncodeName(tagName, true);
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, tagName + " MP ");
        }

        /// <summary>
        /// Ends a the current graphic path without any filling or stroking operation being performed.
        /// </summary>
        public void EndPath()
        {
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "n ");
        }

        /// <summary>
        /// Saves the current graphics state on the graphics state stack.
        /// </summary>
        public void SaveGraphicsState()
        {
            // Each "q" must be matched by a later "Q"; this class does not track the nesting.
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "q ");
        }

        /// <summary>
        /// Restore the most recently saved graphics state by popping from the stack and making it the current state. 
        /// </summary>
        public void RestoreGraphicsState()
        {
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "Q ");
        }

        /// <summary>
        /// Appends a rectangle to the current path as a complete subpath, with lower-left corner (x, y) and dimensions width and height in user space. 
        /// </summary>
        /// <param name="x">The x coordinater of the rectangle's lower-left corner. </param>
        /// <param name="y">The y coordinater of the rectangle's lower-left corner. </param>
        /// <param name="width">The rectangle's width in user space. </param>
        /// <param name="height">The rectangle's height in user space. </param>
        public void Rectangle(double x, double y, double width, double height)
        {
            // The operands are x, y, width and height in that order; negative sizes are passed
            // through unchanged.
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { x, y, width, height });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "re ");
        }
        
        /// <summary>
        /// Sets the nonstroking color space to DeviceRGB (or the DefaultRGB color space) and sets the color to use for nonstroking operations. 
        /// </summary>
        /// <param name="r">The red color component. </param>
        /// <param name="g">The green color component. </param>
        /// <param name="b">The blue color component. </param>
        public void SetRgbFillColor(double r, double g, double b)
        {
            // The RGB components are written unclamped, in r g b order.
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { r, g, b });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "rg ");
        }

        /// <summary>
        /// Sets the stroking color space to DeviceRGB (or the DefaultRGB color space) and sets the color to use for stroking operations. 
        /// </summary>
        /// <param name="r">The red color component. </param>
        /// <param name="g">The green color component. </param>
        /// <param name="b">The blue color component. </param>
        public void SetRgbStrokeColor(double r, double g, double b)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { r, g, b });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "RG ");
        }

        /// <summary>
        /// Closes and strokes the current path.
        /// </summary>
        public void CloseAndStrokePath()
        {
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "s ");
        }

        /// <summary>
        /// Strokes the current path.
        /// </summary>
        public void StrokePath()
        {
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "S ");
        }

        /// <summary>
        /// Sets the nonstroking color in the current color space.
        /// </summary>
        /// <param name="color">An array containing the color components to be set.</param>
        public void SetFillColor(double[] color)
        {
            // The number of components must match the current fill color space; no count check is
            // made here.
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, color);
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "sc ");
        }

        /// <summary>
        /// Sets the stroking color in the current color space.
        /// </summary>
        /// <param name="color">An array containing the color components to be set.</param>
        public void SetStrokeColor(double[] color)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, color);
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "SC ");                 
        }

        /// <summary>
        /// Sets the nonstroking color in the current color space.
        /// </summary>
        /// <param name="color">An array containing the color components to be set, this can be null if the current color space is a name based color space(Pattern, Separation, or DeviceN).</param>
        public void SetFillColorN(double[] color)
        {
            this.SetFillColorN(color, null);
        }

        /// <summary>
        /// Sets the color and pattern to be used for nonstroking operations, including non-colored tiling patterns.
        /// </summary>
        /// <param name="pattern">The pattern to be set.</param>
        public void SetFillColorN(PdfPattern pattern)
        {
            this.SetFillColorN(null, pattern);
        }

        /// <summary>
        /// Sets the nonstroking color in the current color space.
        /// </summary>
        /// <param name="color">An array containing the color components to be set, this can be null if the current color space is a name based color space(Pattern, Separation, or DeviceN).</param>
        /// <param name="pattern">The pattern to be set in addition to the nonstroking color.</param>
        public void SetFillColorN(double[] color, PdfPattern pattern)
        {
            // With a null color, no operands are written, which suits name-based spaces where only
            // the pattern name comes before "scn".
            if (color != null)
            {
                MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, color);
            }
            // The pattern name is written after any components, as "scn" expects for uncolored
            // tiling patterns: components first, then the name.
            if (pattern != null)
            {
                string patternName = this.graphics.Container.AddPatternResource(pattern);
                MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, patternName + " ");
            }
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "scn ");
        }

        /// <summary>
        /// Sets the stroking color in the current color space.
        /// </summary>
        /// <param name="color">An array containing the color components to be set, this can be null if the current color space is a name based color space(Pattern, Separation, or DeviceN).</param>
        public void SetStrokeColorN(double[] color)
        {
            this.SetStrokeColorN(color, null);
        }

        /// <summary>
        /// Sets the color and pattern to be used for stroking operations, including non-colored tiling patterns.
        /// </summary>
        /// <param name="pattern">The pattern to be set.</param>
        public void SetStrokeColorN(PdfPattern pattern)
        {
            this.SetStrokeColorN(null, pattern);
        }

        /// <summary>
        /// Sets the stroking color in the current color space.
        /// </summary>
        /// <param name="color">An array containing the color components to be set, this can be null if the current color space is a name based color space(Pattern, Separation, or DeviceN).</param>
        /// <param name="pattern">The pattern to be set in addition to the stroking color.</param>
        public void SetStrokeColorN(double[] color, PdfPattern pattern)
        {
            // The stroking counterpart of SetFillColorN, with the same order: components, then the
            // pattern name, then "SCN".
            if (color != null)
            {
                MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, color);
            }
            if (pattern != null)
            {
                string patternName = this.graphics.Container.AddPatternResource(pattern);
                MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, patternName + " ");
            }
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "SCN ");
        }

        /// <summary>
        /// Paints the shape and color shading described by a shading dictionary.
        /// </summary>
        /// <param name="sh">Shading to paint.</param>
        public void ShowShading(PdfShading sh)
        {
            if (sh == null)
            {
                throw new System.ArgumentNullException("sh");
            }

            // The shading is registered as a resource and painted by name; the current path and
            // clip are not changed here.
            string name = this.graphics.Container.AddShadingResource(sh);
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, name + " sh ");
        }

        /// <summary>
        /// Moves to the start of the next line, offset from the start of the current line by 0 and -leading, where a value of leading indicates the leading parameter in the text state. 
        /// </summary>
        public void MoveToStartOfNextTextLine()
        {
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "T* ");
        }

        /// <summary>
        ///Sets the character spacing, characterSpacing, which shall be a number expressed in unscaled text space units(Character Spacing).
        /// </summary>
        public void SetCharacterSpacing(double characterSpacing)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { characterSpacing });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "Tc ");
        }

        /// <summary>
        /// Moves the start of the next line by tx and ty units.  
        /// </summary>
        public void MoveTextPosition(double tx, double ty)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { tx, ty });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "Td ");
        }

        /// <summary>
        /// Moves to the start of the next line, offset from the start of the current line by tx and ty. The operator also sets the leading parameter in the text state.
        /// </summary>
        /// <param name="tx">The horizontal offset of the next line.</param>
        /// <param name="ty">The vertical offset of the next line.</param>
        public void MoveTextPositionAndSetLeading(double tx, double ty)
        {       
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { tx, ty });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "TD ");
        }

        /// <summary>
        ///Sets the text font, font, and the text font size, size, to be used for showing text.
        ///Note: This operator shall be the only way to set the text font in the text state.
        /// </summary>
        /// <param name="font">One of the fonts specified in the Font subdictionary of the current resource dictionary.</param>
        /// <param name="size">A number representing a scale factor</param>
        public void SetTextFontAndSize(PdfFont font, double size)
        {
            if (font == null)
            {
                throw new System.ArgumentNullException("font");
            }
            // The font is registered as a resource, and the returned name comes before the size,
            // giving "name size Tf".
            string fontName = this.graphics.Container.AddFontResource(font);
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, fontName + " ");

            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { size });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "Tf ");
        }

        /// <summary>
        ///Shows a text string.
        /// </summary>
        /// <param name="text">A text string to be shown</param>
        public void ShowText(PdfCosBinaryString text)
        {
            if (text == null)
            {
                throw new System.ArgumentNullException("text");
            }

            // The string is serialized through the COS visitor so its encoding follows
            // PdfCosBinaryString.Save, not any conversion done here.
            MivaFen.NetCore.SaveContext visitor = new SaveContext(0, this.graphics.ContentStream.InternalStream, new PassThroughSecurityHandler(), false);

            text.Save(visitor, 0);

            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "Tj ");
        }

        /// <summary>
        ///  Shows text, allowing individual glyph positioning.
        /// </summary>
        /// <param name="textArray">An array of numbers and text strings.</param>
        public void ShowTextArray(PdfCosArray textArray)
        {
            if (textArray == null)
            {
                throw new System.ArgumentNullException("textArray");
            }

            // The array of strings and kerning numbers is written as one COS array operand for
            // "TJ".
            MivaFen.NetCore.SaveContext visitor = new SaveContext(0, this.graphics.ContentStream.InternalStream, new PassThroughSecurityHandler(), false);

            textArray.Save(visitor, 0);

            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "TJ ");
        }

        /// <summary>
        /// Sets the text leading, leading, which is a number expressed in unscaled text space units.
        /// </summary>
        /// <param name="textLeading">Specify an amount of space to be increased.</param>
        public void SetTextLeading(double textLeading)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { textLeading });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "TL ");
        }

        /// <summary>
        /// Sets the text matrix, Tm, and the text line matrix, Tlm.
        /// </summary>
        /// <param name="a">The a matrix element.</param>
        /// <param name="b">The b matrix element.</param>
        /// <param name="c">The c matrix element.</param>
        /// <param name="d">The d matrix element.</param>
        /// <param name="e">The e matrix element.</param>
        /// <param name="f">The f matrix element.</param>
        public void SetTextMatrix(double a, double b, double c, double d, double e, double f)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { a, b, c, d, e, f });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "Tm ");
        }

        /// <summary>
        /// Sets the text rendering mode, Tmode, which shall determine whether showing text has the effect of filling, stroking, both, or neither.
        /// </summary>
        /// <param name="textRenderingMode">An integer between 0 to 7 indicating the text rendering mode.</param>
        public void SetTextRendering(MivaFen.Graphics.Text.PdfTextRenderingMode textRenderingMode)
        {
            // The rendering mode is written through the integer path rather than the double one
            // used elsewhere, so it appears as a whole number.
            MivaFen.NetCore.ContentStreamWriter.WriteIntegers(this.graphics.ContentStream.InternalStream, new long[] { (int)textRenderingMode });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "Tr ");
        }

        /// <summary>
        /// Sets the text rise, trise, which is a number expressed in unscaled text space units.
        /// </summary>
        public void SetTextRise(double textRise)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { textRise });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "Ts ");
        }

        /// <summary>
        /// Sets the word spacing, wordSpacing, which is a number expressed in unscaled text space units.
        /// </summary>
        /// <param name="wordSpacing">specify an amount of space to be increased</param>
        public void SetWordSpacing(double wordSpacing)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { wordSpacing });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "Tw ");
        }

        /// <summary>
        /// Sets the horizontal scaling, horizontalScaling, which shall be a number specified as a percentage of the normal width. 
        /// </summary>
        /// <param name="horizontalScaling">A value specify the percentage of normal width</param>
        public void SetTextHorizontalScaling(double horizontalScaling)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { horizontalScaling });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "Tz ");
        }
        
        /// <summary>
        /// Appends a curved segment to the path, with the current point serving as the first control point. 
        /// </summary>
        public void VCurveTo(double x2, double y2, double x3, double y3)
        {
            // "v" takes only the second control point and the end point; the current point is the
            // first control point.
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { x2, y2, x3, y3 });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "v ");
        }

        /// <summary>
        /// Sets the line width in the graphics state width to the value specified.Line width is the thickness of the line used to stroke a path.
        /// </summary>
        /// <param name="lineWidth">Line width (thickness) in user space units. </param>
        public void SetLineWidth(double lineWidth)
        {
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { lineWidth });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "w ");
        }

        /// <summary>
        /// Modifies the current clipping path by intersecting it with the current path. The clipping path establishes conditions for clipping new objects to be painted on the page, so it can be used to mask out objects that lie outside it.
        /// </summary>
        /// <param name="fillMode">Inidicates the algorithm to determine whether a point is within the filled area of a path.</param>
        public void SetClipPath(PdfFillMode fillMode)
        {
            // Any mode but NonZeroWinding gives "W*"; the clip only takes effect after the next
            // path-painting operator such as "n".
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, (fillMode == PdfFillMode.NonZeroWinding) ? "W " : "W* ");
        }

        /// <summary>
        /// Appends a curved segment to the path, with the final point serving as the second control point
        /// </summary>
        public void YCurveTo(double x1, double y1, double x3, double y3)
        {
            // "y" takes only the first control point and the end point; the end point also serves
            // as the second control point.
            MivaFen.NetCore.ContentStreamWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { x1, y1, x3, y3 });
            MivaFen.NetCore.ContentStreamWriter.WriteText(this.graphics.ContentStream.InternalStream, "y ");
        }
    }
}
