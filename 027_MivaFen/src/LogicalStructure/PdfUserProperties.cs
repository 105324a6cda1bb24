using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	#region class PdfUserProperties

	/// <summary>
	/// Represents list of user properties (key value pairs) associated with structure element object.
	/// </summary>
	public class PdfUserProperties : PdfStructureElementAttribute
	{
		private PdfUserPropertyCollection _properties;

		/// <summary>
		/// Initializes a new instance of the PdfUserProperties class. 
		/// </summary>
		public PdfUserProperties()
		{
			// O is set to the UserProperties owner, and P holds the property array.
			CosDictionary[PdfNames.O] = PdfNames.UserProperties;
			_properties = new PdfUserPropertyCollection();
			CosDictionary[PdfNames.P] = _properties.CosDictionary;
		}

		/// <summary>
		/// This constructor leaves _properties null, so Properties returns null for attributes read
		/// from a file.
		/// </summary>
		internal PdfUserProperties(PdfCosDictionary dictionary) : base(dictionary)
		{
		}

		/// <summary>
		/// Gets list of user properties.
		/// </summary>
		public PdfUserPropertyCollection Properties
		{
			get
			{
				return _properties;
			}
		}
	}

	#endregion
}
