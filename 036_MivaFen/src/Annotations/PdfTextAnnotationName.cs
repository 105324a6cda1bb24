namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a name of text annotation.
	/// </summary>
	public class PdfTextAnnotationName
	{
		/// <summary>
		/// Specifies "Comment" text annotation name.
		/// </summary>
		public const string Comment = "Comment";
		/// <summary>
		/// Specifies "Check" text annotation name.
		/// </summary>
		public const string Check = "Check";
		/// <summary>
		/// Specifies "Circle" text annotation name.
		/// </summary>
		public const string Circle = "Circle";
		/// <summary>
		/// Specifies "Cross" text annotation name.
		/// </summary>
		public const string Cross = "Cross";
		/// <summary>
		/// Specifies "Help" text annotation name.
		/// </summary>
		public const string Help = "Help";
		/// <summary>
		/// Specifies "Insert" text annotation name.
		/// </summary>
		public const string Insert = "Insert";
		/// <summary>
		/// Specifies "Key" text annotation name.
		/// </summary>
		public const string Key = "Key";
		/// <summary>
		/// Specifies "NewParagraph" text annotation name.
		/// </summary>
		public const string NewParagraph = "NewParagraph";
		/// <summary>
		/// Specifies "Note" text annotation name.
		/// </summary>
		public const string Note = "Note";
		/// <summary>
		/// Specifies "Paragraph" text annotation name.
		/// </summary>
		public const string Paragraph = "Paragraph";
		/// <summary>
		/// Specifies "RightArrow" text annotation name.
		/// </summary>
		public const string RightArrow = "RightArrow";
		/// <summary>
		/// Specifies "RightPointer" text annotation name.
		/// </summary>
		public const string RightPointer = "RightPointer";
		/// <summary>
		/// Specifies "Star" text annotation name.
		/// </summary>
		public const string Star = "Star";
		/// <summary>
		/// Specifies "UpArrow" text annotation name.
		/// </summary>
		public const string UpArrow = "UpArrow";
		/// <summary>
		/// Specifies "UpLeftArrow" text annotation name.
		/// </summary>
		public const string UpLeftArrow = "UpLeftArrow";

		/// <summary>
		/// Checks whether the specified text annotation name is standard text annotation name.
		/// </summary>
		/// <param name="name">A text annotation name to check.</param>
		/// <returns>Value indicating whether the specified text annotation name is standard text annotation name.</returns>
        public static bool IsStandardName(string name)
		{
			// A switch on string compares by ordinal value, so the match is case-sensitive: "note"
			// or "NOTE" is not standard. A null name matches no case and falls through to return
			// false without throwing.
			switch (name)
			{
				// These fifteen values are the full standard set; a name added as a constant above
				// is only treated as standard once it is also listed here.
				case Comment:
				case Check:
				case Circle:
				case Cross:
				case Help:
				case Insert:
				case Key:
				case NewParagraph:
				case Note:
				case Paragraph:
				case RightArrow:
				case RightPointer:
				case Star:
				case UpArrow:
				case UpLeftArrow:
					// All cases share this single return, so their order does not matter, and
					// listing the same constant twice would not compile.
					return true;
			}
			// Any other name, including an empty string or a custom icon name, is reported as
			// non-standard.
			return false;
		}
	}
}
