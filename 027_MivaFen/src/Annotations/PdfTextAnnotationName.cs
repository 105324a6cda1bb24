/*
 * Lists the standard icon names for text annotations as string constants. A static check tells
 * PdfTextAnnotation whether a name is one of the names it can draw.
 */
using MivaFen.Mono;

namespace MivaFen.Annotations
{
	/**
	 * @description: Provides the names of the PdfTextAnnotation predefined icons that may be used when displaying instances of a text annotation
	 */
	public class PdfTextAnnotationName
	{
		/**
		*@descriptionen Initializes a new instance of the PdfTextAnnotationName class.
		*/
		public PdfTextAnnotationName()
		{
		}

		/**
        *@descriptionen Represents the "Comment" icon.
        */
		public const string Comment = "Comment";

		/// <summary>
		/// Each value is the same as its constant name and can be assigned to
		/// PdfTextAnnotation.IconName.
		/// </summary>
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

		/// <summary>
		/// Checks against 15 looked-up strings with ordinal, case-sensitive equality. Null or any
		/// other value returns false, which makes IconName store the name through
		/// ComponentTable.ListPage and skip the appearance rebuild.
		/// </summary>
		public static bool IsStandardName(string name)
		{
			if (name == ClientSettings.CloneDirectory(637402) ||
				name == ClientSettings.CloneDirectory(637378) ||
				name == ClientSettings.CloneDirectory(637389) ||
				name == ClientSettings.CloneDirectory(637434) ||
				name == ClientSettings.CloneDirectory(637445) ||
				name == ClientSettings.CloneDirectory(637454) ||
				name == ClientSettings.CloneDirectory(637467) ||
				name == ClientSettings.CloneDirectory(637474) ||
				name == ClientSettings.CloneDirectory(637499) ||
				name == ClientSettings.CloneDirectory(637508) ||
				name == ClientSettings.CloneDirectory(637527) ||
				name == ClientSettings.CloneDirectory(637548) ||
				name == ClientSettings.CloneDirectory(637573) ||
				name == ClientSettings.CloneDirectory(637582) ||
				name == ClientSettings.CloneDirectory(637597))
			{
				return true;
			}

			return false;
		}
	}
}
