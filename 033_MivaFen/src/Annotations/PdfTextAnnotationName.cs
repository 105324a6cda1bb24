/*
 * Lists fifteen icon names for text annotations as plain strings without a leading slash, and
 * IsStandardName tells whether a given string is one of them.
 */
namespace MivaFen.Annotations
{
	public class PdfTextAnnotationName
	{
		public const string Comment = "Comment";

		public const string Check = "Check";

		public const string Circle = "Circle";

		public const string Cross = "Cross";

		public const string Help = "Help";

		public const string Insert = "Insert";

		public const string Key = "Key";

		public const string NewParagraph = "NewParagraph";

		public const string Note = "Note";

		public const string Paragraph = "Paragraph";

		public const string RightArrow = "RightArrow";

		public const string RightPointer = "RightPointer";

		public const string Star = "Star";

		public const string UpArrow = "UpArrow";

		public const string UpLeftArrow = "UpLeftArrow";

		public static bool IsStandardName(string name)
		{
			// Matching is exact and case-sensitive, so "note" or "/Note" return false. A null name
			// matches no case and also returns false.
			switch (name)
			{
				case "Comment":
				case "Check":
				case "Circle":
				case "Cross":
				case "Help":
				case "Insert":
				case "Key":
				case "NewParagraph":
				case "Note":
				case "Paragraph":
				case "RightArrow":
				case "RightPointer":
				case "Star":
				case "UpArrow":
				case "UpLeftArrow":
					return true;
			}
			return false;
		}
	}
}
