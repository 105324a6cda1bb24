using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>Represents a PDF form or transparency group XObject.</summary>
	public class PdfGroupXObject
	{
		/// <summary>
		/// A value representing the form or transparency group dictionary.
		/// </summary>
		protected PdfCosDictionary cosGroup;

		/// <summary>
		/// Initializes an instance of the PdfGroupXObject class.
		/// </summary>
		internal PdfGroupXObject()
		{
			// A new group starts as an empty dictionary typed as a Group, so it can be written out
			// without further setup.
			cosGroup = new PdfCosDictionaryContainer();
			cosGroup[PdfNames.Type] = PdfNames.Group;
		}

		/// <summary>
		/// Initializes an instance of the PdfGroupXObject class with the specified Form or Transparency Group dictionary.
		/// </summary>
		/// <param name="groupDictionary">Form or group dictionary.</param>
		internal PdfGroupXObject(PdfCosDictionary groupDictionary)
		{
			// The given dictionary is kept by reference; changes made through this object affect
			// it.
			cosGroup = groupDictionary;
		}

		internal PdfCosDictionary OpenNode => cosGroup;

		internal static PdfGroupXObject NavigateMenuItem(PdfCosDictionary groupDictionary)
		{
			PdfGroupXObject groupXObject = null;
			// Only an S entry equal to Transparency yields a transparency group; a missing S falls
			// back to the plain group type.
			if (groupDictionary.GetKeyValueAsString(PdfNames.S, "") == "Transparency")
			{
				groupXObject = new PdfTransparencyGroup(groupDictionary);
			}
			else
			{
				groupXObject = new PdfGroupXObject(groupDictionary);
			}

			return groupXObject;
		}
	}
}
