using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents a structure element attribute that holds user properties.
	/// </summary>
	public class PdfUserProperties : PdfStructureElementAttribute
	{
		private PdfUserPropertyCollection properties;

		/// <summary>
		/// Initializes an instance of PdfUserProperties class.
		/// </summary>
		public PdfUserProperties()
		{
			// O is set to UserProperties, which marks this attribute as holding user properties.
			CosDictionary[PdfNames.O] = PdfNames.UserProperties;
			properties = new PdfUserPropertyCollection();
			CosDictionary[PdfNames.P] = properties.CosObject;
		}

		/// <summary>
		/// This constructor does not set the properties field, so Properties returns null for an
		/// attribute read from a file.
		/// </summary>
		internal PdfUserProperties(PdfCosDictionary cosDictionary)
			: base(cosDictionary)
		{
		}

		/// <summary>
		/// Gets value of user properties
		/// </summary>
		public PdfUserPropertyCollection Properties
		{
			get { return properties; }
		}
	}
}
