/*
 * Lists the standard text-annotation icon names as string constants and answers whether a given
 * name is one of the standard ones. PdfTextAnnotation uses that check to decide whether a new icon
 * name rebuilds its appearance.
 */
namespace MivaFen.Annotations
{
	using MivaFen.Xamarin.Android;

	/// <summary>
	/// Holds only constants and a static check; its constructor does nothing.
	/// </summary>
	public class PdfTextAnnotationName
	{
		#region Constants declarations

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

		#endregion

		#region Constructors

		public PdfTextAnnotationName()
		{
		}
		#endregion

		#region public methods

		/// <summary>
		/// Compares the name against fifteen fixed strings with ordinal equality; a null name or
		/// any other string returns false.
		/// </summary>
		public static bool IsStandardName(string name)
		{
			if (name == FunctionResolver.OpenNode(637731) ||
				name == FunctionResolver.OpenNode(637707) ||
				name == FunctionResolver.OpenNode(637718) ||
				name == FunctionResolver.OpenNode(637763) ||
				name == FunctionResolver.OpenNode(637774) ||
				name == FunctionResolver.OpenNode(637783) ||
				name == FunctionResolver.OpenNode(637796) ||
				name == FunctionResolver.OpenNode(637803) ||
				name == FunctionResolver.OpenNode(637828) ||
				name == FunctionResolver.OpenNode(637837) ||
				name == FunctionResolver.OpenNode(637856) ||
				name == FunctionResolver.OpenNode(637877) ||
				name == FunctionResolver.OpenNode(637902) ||
				name == FunctionResolver.OpenNode(637911) ||
				name == FunctionResolver.OpenNode(637926))
			{
				return true;
			}

			return false;
		}

		#endregion
	}
}
