namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents standard PDF text annotation names.
	/// The name of an icon to be used in displaying the annotation. 
	/// Viewer applications should provide predefined icon appearances for at least the standard names. 
	/// </summary>
	public class PdfTextAnnotationName
	{
		/// <summary>
		/// Specifies name of the comment icon. 
		/// </summary>
		public const string Comment = "Comment";
		/// <summary>
		/// Specifies name of the check icon. 
		/// </summary>
		public const string Check = "Check";
		/// <summary>
		/// Specifies name of the circle icon. 
		/// </summary>
		public const string Circle = "Circle";
		/// <summary>
		/// Specifies name of the cross icon. 
		/// </summary>
		public const string Cross = "Cross";
		/// <summary>
		/// Specifies name of the help icon. 
		/// </summary>
		public const string Help = "Help";
		/// <summary>
		/// Specifies name of the insert icon. 
		/// </summary>
		public const string Insert = "Insert";
		/// <summary>
		/// Specifies name of the key icon. 
		/// </summary>
		public const string Key = "Key";
		/// <summary>
		/// Specifies name of the new paragraph icon. 
		/// </summary>
		public const string NewParagraph = "NewParagraph";
		/// <summary>
		/// Specifies name of the note icon. 
		/// </summary>
		public const string Note = "Note";
		/// <summary>
		/// Specifies name of the paragraph icon. 
		/// </summary>
		public const string Paragraph = "Paragraph";
		/// <summary>
		/// Specifies name of the right arrow icon. 
		/// </summary>
		public const string RightArrow = "RightArrow";
		/// <summary>
		/// Specifies name of the right pointer icon. 
		/// </summary>
		public const string RightPointer = "RightPointer";
		/// <summary>
		/// Specifies name of the star icon. 
		/// </summary>
		public const string Star = "Star";
		/// <summary>
		/// Specifies name of the up arrow icon. 
		/// </summary>
		public const string UpArrow = "UpArrow";
		/// <summary>
		/// Specifies name of the up left arrow icon. 
		/// </summary>
		public const string UpLeftArrow = "UpLeftArrow";

		/// <summary>
		/// Checks whether the name is one of the standard icon names.
		/// </summary>
		public static bool IsStandardName(string name)
		{
			// The comparison is ordinal and case-sensitive, so "note" or "Note " is not standard;
			// a null name returns false.
			return (name == Comment) || (name == Check) || (name == Circle) || (name == Cross) ||
				(name == Help) || (name == Insert) || (name == Key) || (name == NewParagraph) ||
				(name == Note) || (name == Paragraph) || (name == RightArrow) || (name == RightPointer) ||
				(name == Star) || (name == UpArrow) || (name == UpLeftArrow);
		}
	}
}
