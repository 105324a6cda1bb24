/*
 * Holds the settings for Bates stamping and turns them either into an XML element or into the
 * label for one page. FormatNumber adds a zero-based index to the start number, pads the result
 * with zeros to the digit count, and wraps it in the prefix and suffix. GetXmlDefinition writes
 * the same four values, escaping the prefix and suffix for XML.
 */
using System.Globalization;

namespace MivaFen.Content
{
	/// <summary>
	/// Encapsulates information related to Bates Number stamping. 
	/// </summary>
	public class PdfBatesNumberProvider
	{

		private int m_StartNumber;
		private int m_NumberOfDigits;
		private string m_Prefix;
		private string m_Suffix;

		/// <summary>
		/// Create an instance of <see cref="PdfBatesNumberProvider"/>. 
		/// </summary>
		public PdfBatesNumberProvider()
		{
			m_StartNumber = 1;
			m_NumberOfDigits = 6;
			m_Prefix = "";
			m_Suffix = "";
		}

		/// <summary>
		/// Gets or sets the starting number. Starting from 1. 
		/// </summary>
		public int StartNumber {
			get {
				return m_StartNumber;
			}

			set {
				m_StartNumber = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimun number of digits to use. If the number of digits is smaller than the minimun required digits, leading 0 will be used to pad the digits. 
		/// </summary>
		/// <value>The minimun number of digits to use for displaying the number.</value>
		public int NumberOfDigits {
			get {
				return m_NumberOfDigits;
			}

			set {
				m_NumberOfDigits = value;
			}
		}

		/// <summary>
		/// Gets or sets the prefix to be prepended to the starting Bates number.
		/// </summary>
		public string Prefix {

			get {
				return m_Prefix;
			}

			set {
                // Null is stored as an empty string, so FormatNumber can concatenate and
                // GetXmlDefinition can escape without a null check.
                m_Prefix = value ?? "";
			}
		}

		/// <summary>
		/// Gets or sets the suffix to be appended after the Bates number.
		/// </summary>
		public string Suffix {

            get {
				return m_Suffix;
			}

			set {
				m_Suffix = value ?? "";
			}
		}

		internal string GetXmlDefinition()
		{
			// Invariant culture keeps both numbers free of locale-specific formatting in the XML
			// attributes.
			return string.Format(CultureInfo.InvariantCulture, "<Bates start=\"{0}\" ndigits=\"{1}\" prefix=\"{2}\" suffix=\"{3}\"/>", m_StartNumber, m_NumberOfDigits, System.Security.SecurityElement.Escape(m_Prefix), System.Security.SecurityElement.Escape(m_Suffix));
		}

		internal string FormatNumber(int index)
		{
			// Example: start 1, index 4 and six digits give "000005". PadLeft never truncates, so
			// a longer value stays whole. A negative sum such as -5 is padded before its sign,
			// giving "0000-5".
			string number = string.Format(CultureInfo.InvariantCulture, "{0}", m_StartNumber + index).PadLeft(m_NumberOfDigits, '0');
			return m_Prefix + number + m_Suffix;
		}
	}
}
