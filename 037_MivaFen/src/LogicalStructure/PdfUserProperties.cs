using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents the user properties attribute of the PdfStructureElement.
	/// </summary>
	public class PdfUserProperties : PdfStructureElementAttribute
	{
		private PdfUserPropertyCollection m_properties;

		/// <summary>
		/// Creates an instance of the PdfUserProperties.
		/// </summary>
		public PdfUserProperties()
		{
			// O names this attribute as user properties, and P holds the property array, which the
			// collection keeps filled.
			CosDictionary[PdfNames.O] = PdfNames.UserProperties;

			m_properties = new PdfUserPropertyCollection();
			CosDictionary[PdfNames.P] = m_properties.CosArray;
		}

		/// <summary>
		/// When built from a file, m_properties stays null, so Properties returns null.
		/// </summary>
		internal PdfUserProperties(PdfCosDictionary cDictionary)
			: base(cDictionary)
		{ }

		/// <summary>
		/// Gets the collection of user properties.
		/// </summary>
		public PdfUserPropertyCollection Properties
		{
			get
			{
				return m_properties;
			}
		}
	}
}
