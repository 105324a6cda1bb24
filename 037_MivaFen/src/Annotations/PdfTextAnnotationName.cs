namespace MivaFen.Annotations
{
	using MivaFen.Wpf;

	/// <summary>
	/// Represents the standard names of <see cref="PdfTextAnnotation"/> icons.
	/// </summary>
	public class PdfTextAnnotationName
	{
		/// <summary>
		/// A balloon whose contents can be displayed by opening the annotation.
		/// </summary>
		public const string Comment = "Comment";

		/// <summary>
		/// A white panel containing a green check mark.
		/// </summary>
		public const string Check = "Check";

		/// <summary>
		/// A circle with a diagonal line crossing its lower-left and upper-right corners.
		/// </summary>
		public const string Circle = "Circle";

		/// <summary>
		/// An X drawn with a moderately thick line (compare with Circle).
		/// </summary>
		public const string Cross = "Cross";

		/// <summary>
		/// The letter H in a blue circle.
		/// </summary>
		public const string Help = "Help";

		/// <summary>
		/// A caret symbol (Insert symbol "Λ") signifying that text is to be inserted at the point of the annotation.
		/// </summary>
		public const string Insert = "Insert";

		/// <summary>
		/// A yellow tag with black-outlined text.
		/// </summary>
		public const string Key = "Key";

		/// <summary>
		/// A black circle enclosing a paragraph mark (¶) to signify that a new paragraph is to be inserted at the point of the annotation.
		/// </summary>
		public const string NewParagraph = "NewParagraph";

		/// <summary>
		/// A yellow rectangle icon containing text.
		/// </summary>
		public const string Note = "Note";

		/// <summary>
		/// A paragraph mark (¶).
		/// </summary>
		public const string Paragraph = "Paragraph";

		/// <summary>
		/// A right arrow.
		/// </summary>
		public const string RightArrow = "RightArrow";

		/// <summary>
		/// A small right-pointing arrow.
		/// </summary>
		public const string RightPointer = "RightPointer";

		/// <summary>
		/// A star or asterisk.
		/// </summary>
		public const string Star = "Star";

		/// <summary>
		/// An upward arrow.
		/// </summary>
		public const string UpArrow = "UpArrow";

		/// <summary>
		/// An arrow extending down and to the right starting from the upper-left corner.
		/// </summary>
		public const string UpLeftArrow = "UpLeftArrow";

		/// <summary>
		/// Initializes a new instance of <see cref="PdfTextAnnotationName"/> class.
		/// </summary>
		public PdfTextAnnotationName()
		{
		}

		/// <summary>
		/// Determines whether the specified name is a standard name.
		/// </summary>
		/// <param name="name">The name used for determine.</param>
		/// <returns>True if specified name is standard name; false otherwise.</returns>
		public static bool IsStandardName(string name)
		{
			// The check is exact and case-sensitive against the fixed set of icon names that
			// ShowNode can draw. Any other string counts as a custom name.
			return name == MemoryInfo.BatchBuildMethod(626048) || name == MemoryInfo.BatchBuildMethod(626024) || name == MemoryInfo.BatchBuildMethod(626035) || name == MemoryInfo.BatchBuildMethod(626080) || name == MemoryInfo.BatchBuildMethod(626091) || name == MemoryInfo.BatchBuildMethod(626100) || name == MemoryInfo.BatchBuildMethod(626113) || name == MemoryInfo.BatchBuildMethod(626120) || name == MemoryInfo.BatchBuildMethod(626145) || name == MemoryInfo.BatchBuildMethod(626154) || name == MemoryInfo.BatchBuildMethod(626173) || name == MemoryInfo.BatchBuildMethod(626194) || name == MemoryInfo.BatchBuildMethod(626219) || name == MemoryInfo.BatchBuildMethod(626228) || name == MemoryInfo.BatchBuildMethod(626243);
		}
	}
}
