/*
 * Builds a PDF content stream by emitting standard content-stream operators, each method writing
 * its operands and then its operator token. All output goes to
 * graphics.NavigateRegistry.InternalStream of the PdfGraphics given at construction, in call
 * order, so the caller must keep operator sequences valid, such as pairing BT with ET. Numbers go
 * through ActionDictionary.NavigateMenuItem and tokens through ActionDictionary.OpenNode. Colour
 * spaces, fonts, images, patterns, shadings and graphics states get their names from
 * graphics.RebuildToolbar methods first, while COS tags, property lists and text serialize
 * themselves through ResolveOutline into a new CommandConverter over the same stream.
 */
namespace MivaFen.Graphics
{
    public class PdfContentStream
	{
		/// <summary>
		/// This is the only state. Every method reaches the output stream and the resource-naming
		/// helpers through this reference, which is set once in the constructor and never
		/// reassigned.
		/// </summary>
		private PdfGraphics graphics;

		/// <summary>
		/// Rejecting null here makes a bad argument fail at construction rather than on the first
		/// operator call that dereferences graphics.
		/// </summary>
		public PdfContentStream(PdfGraphics graphics)
		{
			if (graphics == null)
			{
				throw new System.ArgumentNullException("graphics");
			}

			this.graphics = graphics;
		}

        /// <summary>
        /// Writes one raw byte with no operand formatting or separator, for content the operator
        /// methods do not cover, such as inline image dictionary entries or data.
        /// </summary>
        public void WriteByte(byte b)
        {
            graphics.NavigateRegistry.InternalStream.WriteByte(b);
        }

        /// <summary>
        /// Null is checked before Length is read; the call then delegates to the three-argument
        /// overload, so an empty array passes a count of zero.
        /// </summary>
        public void WriteBytes(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new System.ArgumentNullException("buffer");
            }

            WriteBytes(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Lets an operator object write itself: FindSolution receives the same internal stream, so
        /// its output interleaves in call order with this class's own methods.
        /// </summary>
        public void AddOperator(Operators.PdfContentStreamOperator op)
        {
            op.FindSolution(graphics.NavigateRegistry.InternalStream);
        }

        /// <summary>
        /// Delegates entirely to graphics.OrderMenuItem; nothing is written here.
        /// </summary>
        public void Clear()
        {
            graphics.OrderMenuItem();
        }

		/// <summary>
		/// Both coordinate-system methods only forward to graphics.RebuildToolbar, TestContext here
		/// and IncreaseIcon in RestoreVisualCoordinateSystem, and emit no operator themselves.
		/// </summary>
		public void ResetPdfCoordinateSystem()
		{
			graphics.RebuildToolbar.TestContext();
		}

		public void RestoreVisualCoordinateSystem()
		{
			graphics.RebuildToolbar.IncreaseIcon();
		}

        /// <summary>
        /// Passes straight to the stream's Write with no check here, so any validation of offset
        /// and count is left to the stream.
        /// </summary>
        public void WriteBytes(byte[] buffer, int offset, int count)
        {
            graphics.NavigateRegistry.InternalStream.Write(buffer, offset, count);
        }

		/// <summary>
		/// Emits b (close, fill and stroke) for NonZeroWinding and b* (even-odd) for any other
		/// PdfFillMode value; FillNonZeroStroke, FillPath and SetClipPath use the same two-way
		/// choice.
		/// </summary>
		public void CloseFillNonZeroStroke(PdfFillMode fillMode)
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, fillMode == PdfFillMode.NonZeroWinding ? "b" : "b*");
		}
		
		/// <summary>
		/// B fills and strokes without first closing the current subpath, unlike b.
		/// </summary>
		public void FillNonZeroStroke(PdfFillMode fillMode)
		{	
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, fillMode == PdfFillMode.NonZeroWinding ? "B" : "B*");
		}

		/// <summary>
		/// PDF requires the operands before the operator: tag, then property list, then BDC. A
		/// property list may be an inline dictionary or a resource name, and these are the only two
		/// types the check below accepts.
		/// </summary>
		public void BeginMarkedContentWithPropertyList(Core.Cos.PdfCosName tag, Core.Cos.PdfCosObject properties)
		{
			if (tag == null)
			{
				throw new System.ArgumentNullException("tag");
			}

			if (properties == null)
			{
				throw new System.ArgumentNullException("properties");
			}

			if (properties.Type != Core.Cos.PdfCosObjectType.Name && properties.Type != Core.Cos.PdfCosObjectType.Dictionary)
			{
				throw new System.ArgumentOutOfRangeException("properties", "properties must be type of Core.Cos.PdfCosObjectType.Dictionary or Core.Cos.PdfCosObjectType.Name");
			}

			// A new CommandConverter with a fresh ResourceProvider is built on each call, so no
			// converter from an earlier call is reused.
			var writer = new Xamarin.Android.CommandConverter(0, graphics.NavigateRegistry.InternalStream, new Xamarin.Android.ResourceProvider(), false);

			// The tag must be serialized before the properties so the operands appear in the order
			// BDC expects.
			tag.ResolveOutline(writer, 0);
			properties.ResolveOutline(writer, 0);

			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "BDC");
		}

		/// <summary>
		/// An inline image is BeginInlineImage, then dictionary entries written raw with
		/// WriteBytes, then BeginInlineImageData, the data bytes and EndInlineImage; this class
		/// writes only the three keywords.
		/// </summary>
		public void BeginInlineImage()
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "BI");
		}

		public void BeginMarkedContent(Core.Cos.PdfCosName tag)
		{
			if (tag == null)
			{
				throw new System.ArgumentNullException("tag");
			}

            string value = tag.Value;
            // The tag's Value passes through FunctionSettings.ExtractDisk and is then joined to
            // BMC with no separator added here; DefineMarkedContentPoint does the same for MP.
            value = Xamarin.Android.FunctionSettings.ExtractDisk(value, true);

			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, value + "BMC");
		}

        /// <summary>
        /// Text operators such as Tf, Tj, Td and Tm belong between BeginText and EndText; nothing
        /// here enforces that pairing.
        /// </summary>
        public void BeginText()
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "BT");
		}

		/// <summary>
		/// Operators between BX and EX that a reader does not recognise are ignored rather than
		/// treated as errors; EndCompatibilitySection must close each section.
		/// </summary>
		public void BeginCompatibilitySection()
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "BX");
		}

		/// <summary>
		/// Cubic Bézier with both control points given: the six values are written as one operand
		/// list, then c. VCurveTo and YCurveTo are the shortened forms.
		/// </summary>
		public void CCurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
		{	
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { x1, y1, x2, y2, x3, y3 });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "c");
		}

		/// <summary>
		/// Multiplies the current transformation matrix by [a b c d e f]. For example, (1, 0, 0, 1,
		/// 50, 100) shifts later drawing 50 units right and 100 up. Only a surrounding
		/// SaveGraphicsState/RestoreGraphicsState pair undoes it.
		/// </summary>
		public void ConcatenateMatrix(double a, double b, double c, double d, double e, double f)
		{
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { a, b, c, d, e, f });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "cm");
		}

		public void SetFillColorSpace(PdfColorSpace colorSpace)
		{
			if (colorSpace == null)
			{
				throw new System.ArgumentNullException("colorSpace");
			}

			// ReduceAction supplies the colour space's name. Its result is prefixed directly to
			// cs, whereas the pattern and font paths append a space themselves.
			var resource = graphics.RebuildToolbar.ReduceAction(colorSpace);

			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, resource + "cs");
		}

		public void SetStrokeColorSpace(PdfColorSpace colorSpace)
		{
			if (colorSpace == null)
			{
				throw new System.ArgumentNullException("colorSpace");
			}
    
            // Same lookup as SetFillColorSpace; only the operator case differs, with CS selecting
            // the stroking colour space.
            var resource = graphics.RebuildToolbar.ReduceAction(colorSpace);

            Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, resource + "CS");
		}

		/// <summary>
		/// Writes the bracketed dash array, then the phase, then d. A null or empty pattern gives
		/// an empty array, which draws a solid line; (0, {3, 2}) gives 3 units on and 2 off from
		/// the start of the pattern.
		/// </summary>
		public void SetLineDashPattern(double dashPhase, double[] dashPattern)
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "[ ");

			// For an empty pattern the number writer is skipped, leaving only the two bracket
			// tokens.
			if (dashPattern != null && dashPattern.Length > 0)
			{
				Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, dashPattern);
			}

			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, " ] ");

			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { dashPhase });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "d");
        }

		public void ShowImage(PdfImage image)
		{
            // ConnectToolbar receives the image's COS dictionary and returns the name placed
            // before Do. ShowFormXObject uses the same path, so images and form XObjects share one
            // lookup.
            var resource = graphics.RebuildToolbar.ConnectToolbar(image.CosDictionary);

			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, resource + "Do");
		}

        public void ShowFormXObject(PdfFormXObject xObject)
        {
            var resource = graphics.RebuildToolbar.ConnectToolbar(xObject.CosDictionary);

            Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, resource + "Do");
        }

		/// <summary>
		/// Validation and serialization order are the same as BeginMarkedContentWithPropertyList,
		/// but DP marks a single point and opens no sequence, so no EndMarkedContent follows.
		/// </summary>
		public void DefineMarkedContentPointWithPropertyList(Core.Cos.PdfCosName tag, Core.Cos.PdfCosObject properties)
		{
			if (tag == null)
			{
				throw new System.ArgumentNullException("tag");
			}

			if (properties == null)
			{
				throw new System.ArgumentNullException("properties");
			}

			if (properties.Type != Core.Cos.PdfCosObjectType.Name && properties.Type != Core.Cos.PdfCosObjectType.Dictionary)
			{
				throw new System.ArgumentOutOfRangeException("properties", "properties must be type of Core.Cos.PdfCosObjectType.Dictionary or Core.Cos.PdfCosObjectType.Name");
			}

			var writer = new Xamarin.Android.CommandConverter(0, graphics.NavigateRegistry.InternalStream, new Xamarin.Android.ResourceProvider(), false);

			tag.ResolveOutline(writer, 0);
			properties.ResolveOutline(writer, 0);

			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "DP");
		}

		public void EndInlineImage()
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "EI");
		}

		/// <summary>
		/// Closes the innermost sequence opened by either BeginMarkedContent overload.
		/// </summary>
		public void EndMarkedContent()
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "EMC");
		}

		public void EndText()
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "ET");
		}

		public void EndCompatibilitySection()
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "EX");
		}

		/// <summary>
		/// Fills without stroking: NonZeroWinding gives f and every other mode gives f* (even-odd).
		/// </summary>
		public void FillPath(PdfFillMode fillMode)
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, fillMode == PdfFillMode.NonZeroWinding ? "f" : "f*");
		}

		public void SetGrayFillColor(double g)
		{
			// Clamps to the gray range 0 to 1, so 1.7 becomes 1 and -0.2 becomes 0. A NaN passes
			// through unchanged because both comparisons are false.
			g = g < 0d ? 0d : g > 1d ? 1d : g;

			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { g });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "g");
		}

		public void SetGrayStrokeColor(double g)
		{
			// Same clamp as SetGrayFillColor; G sets the stroking gray.
			g = g < 0d ? 0d : g > 1d ? 1d : g;

			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { g });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "G");
		}

		public void SetExtendedGraphicsState(PdfExtendedGraphicState gs)
		{
			// ListEditor maps the graphics state object to the name written before gs.
			var resource = graphics.RebuildToolbar.ListEditor(gs);

			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, resource + "gs");
		}

		/// <summary>
		/// Closes the subpath with a straight line back to its start point; painting still needs a
		/// separate fill or stroke call.
		/// </summary>
		public void CloseSubpath()
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "h");
		}

		public void SetFlatnessTolerance(double flatness)
		{
			// Clamped to PDF's allowed flatness range of 0 to 100, so 150 becomes 100 and -5
			// becomes 0.
			flatness = flatness < 0d ? 0d : flatness > 100d ? 100d : flatness;

			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { flatness });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "i");
		}

		/// <summary>
		/// Must follow the inline image dictionary entries and come directly before the raw data
		/// bytes, which are written through WriteBytes.
		/// </summary>
		public void BeginInlineImageData()
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "ID");
		}

		public void SetLineJoin(PdfLineJoin lineJoin)
		{
			// The enum's underlying integer is the operand; it is widened to double because the
			// number writer takes a double array.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { (int)lineJoin });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "j");
		}

		public void SetLineCap(PdfLineCap lineCap)
		{
			// Same enum-to-double conversion as SetLineJoin.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { (int)lineCap });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "J");
		}

		public void SetCmykFillColor(double c, double m, double y, double k)
		{
			// CMYK components are written unclamped, unlike the gray setters; in PDF, k also sets
			// the fill colour space to DeviceCMYK.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { c, m, y, k });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "k");
		}

		public void SetCmykStrokeColor(double c, double m, double y, double k)
		{
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { c, m, y, k });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "K");
		}

		public void LineTo(double x, double y)
		{
			// Appends a straight segment from the current point; a path must already be started,
			// for example with MoveTo, and this is not checked here.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { x, y });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "l");
		}

		public void MoveTo(double x, double y)
		{
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { x, y });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "m");
		}

		public void SetMiterLimit(double miterLimit)
		{
			// The miter limit is written as given, with no range check.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { miterLimit });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "M");
		}

		public void DefineMarkedContentPoint(Core.Cos.PdfCosName tag)
		{
			if (tag == null)
			{
				throw new System.ArgumentNullException("tag");
			}

            string value = tag.Value;
            value = Xamarin.Android.FunctionSettings.ExtractDisk(value, true);

            Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, value + "MP");
		}

		public void EndPath()
		{
			// Ends the path without painting; after SetClipPath this makes the clip take effect
			// without drawing anything.
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "n");
		}

		public void SaveGraphicsState()
		{
			// Each q needs a later RestoreGraphicsState; the caller is responsible for the
			// pairing.
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "q");
		}

		public void RestoreGraphicsState()
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "Q");
		}

		/// <summary>
		/// Adds a closed rectangle subpath starting at corner (x, y). With positive sizes, (10, 20,
		/// 100, 50) spans x from 10 to 110 and y from 20 to 70.
		/// </summary>
		public void Rectangle(double x, double y, double width, double height)
		{
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { x, y, width, height });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "re");
		}

		public void SetRgbFillColor(double r, double g, double b)
		{
			// RGB components are not clamped; in PDF, rg also switches the fill colour space to
			// DeviceRGB.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { r, g, b });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "rg");
		}

		public void SetRgbStrokeColor(double r, double g, double b)
		{
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { r, g, b });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "RG");
		}

		public void CloseAndStrokePath()
		{
			// s closes and then strokes, whereas StrokePath's S strokes the path as it stands.
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "s");
		}

		public void StrokePath()
		{
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "S");
		}

		public void SetFillColor(double[] color)
		{
			// The component count must suit the current fill colour space; the array goes to the
			// number writer unchecked.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, color);
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "sc");
		}

		public void SetStrokeColor(double[] color)
		{
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, color);
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "SC");
		}

		public void SetFillColorN(double[] color)
		{
			SetFillColorN(color, null);
		}

		public void SetFillColorN(PdfPattern pattern)
		{
			SetFillColorN(null, pattern);
		}

		/// <summary>
		/// Writes the components, then the pattern name with a trailing space, then scn, which is
		/// PDF's operand order for patterns. With both arguments null, only the bare scn token is
		/// written.
		/// </summary>
		public void SetFillColorN(double[] color, PdfPattern pattern)
		{
			if (color != null)
			{
				Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, color);
			}

			if (pattern != null)
			{
                // DeleteLine supplies the pattern's name; the space appended below keeps it apart
                // from the operator.
                var resource = graphics.RebuildToolbar.DeleteLine(pattern);

				Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, resource + " ");
			}

			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "scn");
		}

		public void SetStrokeColorN(double[] color)
		{
			SetStrokeColorN(color, null);
		}

		public void SetStrokeColorN(PdfPattern pattern)
		{
			SetStrokeColorN(null, pattern);
		}

        /// <summary>
        /// Stroking counterpart of SetFillColorN(double[], PdfPattern) with the same operand order,
        /// ending in SCN.
        /// </summary>
        public void SetStrokeColorN(double[] color, PdfPattern pattern)
		{
			if (color != null)
			{
				Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, color);
			}

			if (pattern != null)
			{
				var resource = graphics.RebuildToolbar.DeleteLine(pattern);

				Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, resource + " ");
			}

			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "SCN");
		}

		public void ShowShading(PdfShading sh)
		{
			if (sh == null)
			{
				throw new System.ArgumentNullException("sh");
			}

            // DeleteMemory supplies the shading's name for sh, which paints the shading across the
            // current clip.
            var resource = graphics.RebuildToolbar.DeleteMemory(sh);

			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, resource + "sh");
		}

		public void MoveToStartOfNextTextLine()
		{
			// T* moves to the next line using the current leading, which SetTextLeading or
			// MoveTextPositionAndSetLeading sets.
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "T*");
		}

		public void SetCharacterSpacing(double characterSpacing)
		{
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { characterSpacing });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "Tc");
		}

		public void MoveTextPosition(double tx, double ty)
		{
            // The offsets are relative to the start of the current line, not absolute positions.
            Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { tx, ty });
            Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "Td");
        }

		public void MoveTextPositionAndSetLeading(double tx, double ty)
		{
			// Like MoveTextPosition, but TD also sets the leading to -ty; (0, -14) moves down one
			// line and sets a leading of 14 for later T* calls.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { tx, ty });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "TD");
		}

		public void SetTextFontAndSize(PdfFont font, double size)
		{
			if (font == null)
			{
				throw new System.ArgumentNullException("font");
			}

			// ReplacePath supplies the font's name. The output is the name, a space, the size,
			// then Tf, so size 12 yields the name followed by 12 and Tf.
			var resource = graphics.RebuildToolbar.ReplacePath(font);

			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, resource + " ");

			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { size });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "Tf");
		}

		public void ShowText(Core.Cos.PdfCosBinaryString text)
		{
			if (text == null)
			{
				throw new System.ArgumentNullException("text");
			}

			// The string serializes itself through a fresh converter, and Tj then shows it in the
			// current font.
			var writer = new Xamarin.Android.CommandConverter(0, graphics.NavigateRegistry.InternalStream, new Xamarin.Android.ResourceProvider(), false);

			text.ResolveOutline(writer, 0);
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "Tj");
		}

		public void ShowTextArray(Core.Cos.PdfCosArray textArray)
		{
			if (textArray == null)
			{
				throw new System.ArgumentNullException("textArray");
			}

			var writer = new Xamarin.Android.CommandConverter(0, graphics.NavigateRegistry.InternalStream, new Xamarin.Android.ResourceProvider(), false);
			
			// TJ takes an array mixing strings and numeric position adjustments; the array is
			// written as given, with no check of its elements.
			textArray.ResolveOutline(writer, 0);
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "TJ");
		}

		public void SetTextLeading(double textLeading)
		{
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { textLeading });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "TL");
		}

		public void SetTextMatrix(double a, double b, double c, double d, double e, double f)
		{
			// Tm replaces the text matrix and text line matrix outright, whereas ConcatenateMatrix
			// multiplies into the current transformation.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { a, b, c, d, e, f });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "Tm");
		}

		public void SetTextRendering(Graphics.Text.PdfTextRenderingMode textRenderingMode)
		{
			// Only this setter uses OrderMenuItem with a long array; the mode is cast to int and
			// widened to long rather than written through the double path.
			Xamarin.Android.ActionDictionary.OrderMenuItem(graphics.NavigateRegistry.InternalStream, new long[] { (int)textRenderingMode });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "Tr");
		}

		public void SetTextRise(double textRise)
		{
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { textRise });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "Ts");
		}

		public void SetWordSpacing(double wordSpacing)
		{
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { wordSpacing });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "Tw");
		}

		public void SetTextHorizontalScaling(double horizontalScaling)
		{
			// The value is passed as given; PDF reads it as a percentage, with 100 meaning normal
			// width.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { horizontalScaling });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "Tz");
		}

		public void VCurveTo(double x2, double y2, double x3, double y3)
		{
			// v uses the current point as the first control point, so only the second control
			// point and the end point are passed.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { x2, y2, x3, y3 });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "v");
		}

		public void SetLineWidth(double lineWidth)
		{
			// Line width is not validated; in PDF a width of 0 draws the thinnest line the device
			// can render.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { lineWidth });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "w");
		}

		public void SetClipPath(PdfFillMode fillMode)
		{
			// W marks the current path for clipping. The clip takes effect after the next painting
			// or EndPath call, so SetClipPath must come before that call.
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, fillMode == PdfFillMode.NonZeroWinding ? "W" : "W*");
		}

		public void YCurveTo(double x1, double y1, double x3, double y3)
		{
			// y uses the end point (x3, y3) as the second control point, so only the first control
			// point and the end point are passed.
			Xamarin.Android.ActionDictionary.NavigateMenuItem((System.IO.Stream)graphics.NavigateRegistry.InternalStream, new double[] { x1, y1, x3, y3 });
			Xamarin.Android.ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "y");
		}
    }
}
