using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure;

/// <summary>
/// Represents user properties structure element attribute.
/// </summary>
public class PdfUserProperties : PdfStructureElementAttribute
{
	/// <summary>
	/// Intializes new instance of the PdfUserProperties class.
	/// </summary>
	public PdfUserProperties()
	{
		CosDictionary[PdfNames.O] = PdfNames.UserProperties;
		properties = new PdfUserPropertyCollection();
		CosDictionary[PdfNames.P] = properties.CosArray;
	}
	/// <summary>
	/// When loaded from a dictionary, properties is never set, so Properties returns null.
	/// </summary>
	internal PdfUserProperties(PdfCosDictionary cosDictionary)
		: base(cosDictionary)
	{ }

	/// <summary>
	/// Gets properties collection.
	/// </summary>
	public PdfUserPropertyCollection Properties => properties;

	#region Private Fields

	private PdfUserPropertyCollection properties;

	#endregion
}
