namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Defines the type of the PDF operator.
	/// </summary>
	public enum PdfContentStreamOperatorType
	{
		/// <summary>
		/// Specifies operator that closes, fills with non zero rule and then strokes the path being constructed.
		/// </summary>
		CloseFillNonZeroStroke = 'b',

		/// <summary>
		/// Specifies operator that fills with non zero rule and then strokes the path being constructed.
		/// </summary>
		FillNonZeroStroke = 'B',

		/// <summary>
		/// Specifies operator that closes, fills with even-odd rule and then strokes the path being constructed.
		/// </summary>
		CloseFillEvenOddStroke = 'b' * 256 + '*',

		/// <summary>
		/// Specifies operator that fills with even-odd rule and then strokes the path being constructed.
		/// </summary>
		FillEvenOddStroke = 'B' * 256 + '*',

		/// <summary>
		/// Specifies operator that begins a marked content sequence with a property list.
		/// </summary>
		BeginMarkedContentPropertyList = 'B' * 65536 + 'D' * 256 + 'C',

		/// <summary>
		/// Specifies operator that begins an inline image object.
		/// </summary>
		BeginImage = 'B' * 256 + 'I',

		/// <summary>
		/// Specifies operator that begins a marked content sequence.
		/// </summary>
		BeginMarkedContent = 'B' * 65536 + 'M' * 256 + 'C',

		/// <summary>
		/// Specifies operator that begins a text object.
		/// </summary>
		BeginText = 'B' * 256 + 'T',

		/// <summary>
		/// Specifies operator that begins a compatibility section.
		/// </summary>
		BeginCompatibilitySection = 'B' * 256 + 'X',

		/// <summary>
		/// Specifies operator that appends a cubic Bézier curve to the current path.
		/// </summary>
		CCurveTo = 'c',

		/// <summary>
		/// Specifies operator that concatenates the specified matrix with the current transformation matrix of the current graphics state.
		/// </summary>
		ConcatenateMatrix = 'c' * 256 + 'm',

		/// <summary>
		/// Specifies operator that sets the current nonstroking (fill) color space.
		/// </summary>
		SetFillColorSpace = 'c' * 256 + 's',

		/// <summary>
		/// Specifies operator that sets the current stroking color space.
		/// </summary>
		SetStrokeColorSpace = 'C' * 256 + 'S',

		/// <summary>
		/// Specifies operator that sets the line dash pattern in the current graphics state.
		/// </summary>
		SetLineDashPattern = 'd',

		/// <summary>
		/// Specifies operator that informs PDF viewer application and interpreter content stream contains information related to type 3 font glyph disabling caching.
		/// </summary>
		SetType3GlyphWidth = 'd' * 256 + '0',

		/// <summary>
		/// Specifies operator that informs PDF viewer application and interpreter content stream contains information related to type 3 font glyph enabling caching.
		/// </summary>
		SetType3GlyphWidthAndBoundingBox = 'd' * 256 + '1',

		/// <summary>
		/// Specifies operator that paints the specified XObject.
		/// </summary>
		DisplayXObject = 'D' * 256 + 'o',

		/// <summary>
		/// Specifies operator that designates a marked-content point with an associated property list.
		/// </summary>
		DefineMarkedContentPropertyList = 'D' * 256 + 'P',

		/// <summary>
		/// Specifies operator that ends inline image object.
		/// </summary>
		EndImage = 'E' * 256 + 'I',

		/// <summary>
		/// Specifies operator that ends a marked-content sequence.
		/// </summary>
		EndMarkedContent = 'E' * 65536 + 'M' * 256 + 'C',

		/// <summary>
		/// Specifies operator that ends a text object.
		/// </summary>
		EndText = 'E' * 256 + 'T',

		/// <summary>
		/// Specifies operator that ends a compatibility section.
		/// </summary>
		EndCompatibilitySection = 'E' * 256 + 'X',

		/// <summary>
		/// Specifies operator that fills with non zero rule the path being constructed.
		/// </summary>
		FillNonZero = 'f',

		/// <summary>
		/// Specifies backward compatibility operator that fills with non zero rule the path being constructed.
		/// </summary>
		FillNonZero2 = 'F',

		/// <summary>
		/// Specifies operator that fills with even-odd rule the path being constructed.
		/// </summary>
		FillOddEven = 'f' * 256 + '*',

		/// <summary>
		/// Specifies operator that sets the gray value for filling paths.
		/// </summary>
		SetGrayFill = 'g',

		/// <summary>
		/// Specifies operator that sets the gray value for stroking paths.
		/// </summary>
		SetGrayStroke = 'G',

		/// <summary>
		/// Specifies operator that sets the specified parameters in the graphics state.
		/// </summary>
		SetGraphicsState = 'g' * 256 + 's',

		/// <summary>
		/// Specifies operator that closes current subpath.
		/// </summary>
		CloseSubpath = 'h',

		/// <summary>
		/// Specifies operator that sets the flatness tolerance value in the graphics state.
		/// </summary>
		SetFlatnessTolerance = 'i',

		/// <summary>
		/// Specifies operator that begins a data section of an inline image object.
		/// </summary>
		BeginImageData = 'I' * 256 + 'D',

		/// <summary>
		/// Specifies operator that sets the line join parameter in the graphics state.
		/// </summary>
		SetLineJoin = 'j',

		/// <summary>
		/// Specifies operator that sets the line cap parameter in the graphics state.
		/// </summary>
		SetLineCap = 'J',

		/// <summary>
		/// Specifies operator that sets the values for filling cyan (C), magenta (M), yellow (Y) and key (K) color space.
		/// </summary>
		SetCmykFill = 'k',

		/// <summary>
		/// Specifies operator that sets the values for stroking cyan (C), magenta (M), yellow (Y) and key (K) color space.
		/// </summary>
		SetCmykStroke = 'K',

		/// <summary>
		/// Specifies operator that appends a straight line segment to the current path.
		/// </summary>
		LineTo = 'l',

		/// <summary>
		/// Specifies operator that begins a new subpath.
		/// </summary>
		MoveTo = 'm',

		/// <summary>
		/// Specifies operator that sets the miter limit value in the graphics state.
		/// </summary>
		SetMiterLimit = 'M',

		/// <summary>
		/// Specifies operator that designates a marked-content point.
		/// </summary>
		DefineMarkedContent = 'M' * 256 + 'P',

		/// <summary>
		/// Specifies operator that ends the current path without filling nor stroking.
		/// </summary>
		EndPath = 'n',

		/// <summary>
		/// Specifies operator that saves the current graphics state.
		/// </summary>
		SaveGraphicsState = 'q',

		/// <summary>
		/// Specifies backward compatibility operator that saves the current graphics state.
		/// </summary>
		SaveGraphicsState2 = 'q' * 256 + 'q',

		/// <summary>
		/// Specifies operator that restores the current graphics state.
		/// </summary>
		RestoreGraphicsState = 'Q',

		/// <summary>
		/// Specifies operator that appends a rectangle to the current path.
		/// </summary>
		Rectangle = 'r' * 256 + 'e',

		/// <summary>
		/// Specifies operator that sets the red (R), green (G), blue (B) values for filling color space.
		/// </summary>
		SetRgbFill = 'r' * 256 + 'g',

		/// <summary>
		/// Specifies operator that sets the red (R), green (G), blue (B) values for stroking color space.
		/// </summary>
		SetRgbStroke = 'R' * 256 + 'G',

		/// <summary>
		/// Specifies operator that sets the rendering intent parameter in the graphics state.
		/// </summary>
		SetRenderingIntent = 'r' * 256 + 'i',

		/// <summary>
		/// Specifies operator that closes and strokes the path being currently constructed.
		/// </summary>
		CloseStroke = 's',

		/// <summary>
		/// Specifies operator that strokes the path being currently constructed.
		/// </summary>
		Stroke = 'S',

		/// <summary>
		/// Specifies operator that sets color for filling.
		/// </summary>
		SetFillColor = 's' * 256 + 'c',

		/// <summary>
		/// Specifies operator that sets color for stroking.
		/// </summary>
		SetStrokeColor = 'S' * 256 + 'C',

		/// <summary>
		/// Specifies operator that sets color for filling for Pattern, Separation, DeviceN or ICCBased color spaces.
		/// </summary>
		SetFillColorN = 's' * 65536 + 'c' * 256 + 'n',

		/// <summary>
		/// Specifies operator that sets color for stroking for Pattern, Separation, DeviceN or ICCBased color spaces.
		/// </summary>
		SetStrokeColorN = 'S' * 65536 + 'C' * 256 + 'N',

		/// <summary>
		/// Specifies operator that paints the shape and color defined by shading pattern or dictionary.
		/// </summary>
		SetShading = 's' * 256 + 'h',

		/// <summary>
		/// Specifies operator that moves current text position to the start of the next line.
		/// </summary>
		MoveStartNextTextLine = 'T' * 256 + '*',

		/// <summary>
		/// Specifies operator that sets the character spacing in the graphics state.
		/// </summary>
		SetCharacterSpacing = 'T' * 256 + 'c',

		/// <summary>
		/// Specifies operator that moves current text position.
		/// </summary>
		MoveTextPosition = 'T' * 256 + 'd',

		/// <summary>
		/// Specifies operator that moves current text position for specified parameters and sets text leading.
		/// </summary>
		MoveTextPositionSetLeading = 'T' * 256 + 'D',

		/// <summary>
		/// Specifies operator that sets the text font and size in the graphics state.
		/// </summary>
		SetTextFontAndSize = 'T' * 256 + 'f',

		/// <summary>
		/// Specifies operator that shows a text.
		/// </summary>
		ShowText = 'T' * 256 + 'j',

		/// <summary>
		/// Specifies operator that shows a text.
		/// </summary>
		ShowText2 = 'T' * 256 + 'J',

		/// <summary>
		/// Specifies operator that sets the text leading in the graphics state.
		/// </summary>
		SetTextLeading = 'T' * 256 + 'L',

		/// <summary>
		/// Specifies operator that sets the text matrix and the text line matrix.
		/// </summary>
		SetTextMatrix = 'T' * 256 + 'm',

		/// <summary>
		/// Specifies operator that sets the text rendering parameter in the graphics state.
		/// </summary>
		SetTextRendering = 'T' * 256 + 'r',

		/// <summary>
		/// Specifies operator that sets the text rise in the graphics state.
		/// </summary>
		SetTextRise = 'T' * 256 + 's',

		/// <summary>
		/// Specifies operator that sets the word spacing in the graphics state.
		/// </summary>
		SetWordSpacing = 'T' * 256 + 'w',

		/// <summary>
		/// Specifies operator that sets the horizontal scaling in the graphics state.
		/// </summary>
		SetTextHorizontalScaling = 'T' * 256 + 'z',

		/// <summary>
		/// Specifies operator that appends a cubic Bézier curve to the current path.
		/// </summary>
		VCurveTo = 'v',

		/// <summary>
		/// Specifies operator that sets the line width in the graphics state.
		/// </summary>
		SetLineWidth = 'w',

		/// <summary>
		/// Specifies operator that sets nonzero winding number rule as the current clipping path.
		/// </summary>
		SetClipNonZero = 'W',

		/// <summary>
		/// Specifies operator that sets even-odd rule as the current clipping path.
		/// </summary>
		SetClipEvenOdd = 'W' * 256 + '*',

		/// <summary>
		/// Specifies operator that appends a cubic Bézier curve to the current path.
		/// </summary>
		YCurveTo = 'y',

		/// <summary>
		/// Specifies operator that moves to the next line and shows a text.
		/// </summary>
		ShowText3 = '\'',

		/// <summary>
		/// Specifies operator that sets word spacing, moves to the next line and shows a text.
		/// </summary>
		ShowText4 = '\"'
	}
}
