using System;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents the PDF boolean object.
	/// </summary>
	public class PdfCosBoolean : PdfCosObject
	{
		bool m_Value;
		/// <summary>
		/// Shared instances, but Value can still be set, so changing one changes it for every user.
		/// </summary>
		static PdfCosBoolean s_True = new PdfCosBoolean(true);
		static PdfCosBoolean s_False = new PdfCosBoolean(false);

		/// <summary>
		/// Initializes a new instance of the PdfCosBoolean class.
		/// </summary>
		public PdfCosBoolean()
		{
			Type = PdfCosObjectType.Bool;
		}

		/// <summary>
		/// Initializes a new instance of the PdfCosBoolean class.
		/// </summary>
		/// <param name="value">The boolean value.</param>
		public PdfCosBoolean(bool value) : this()
		{
			m_Value = value;
		}

		/// <summary>
		/// Gets true instance of the PdfCosBoolean.
		/// </summary>
		/// <value>True instance of the PdfCosBoolean.</value>
		public static PdfCosBoolean True
		{
			get {
				if (s_True == null) {
					s_True = new PdfCosBoolean(true);
				}
				return s_True;
			}
		}

		/// <summary>
		/// Gets false instance of the PdfCosBoolean.
		/// </summary>
		/// <value>False instance of the PdfCosBoolean.</value>
		public static PdfCosBoolean False
		{
			get {
				if (s_False == null) {
					s_False = new PdfCosBoolean(false);
				}
				return s_False;
			}
		}

		/// <summary>
		/// Gets booolean value.
		/// </summary>
		public bool Value
		{
			get {
				return m_Value;
			}

			set {
				m_Value = value;
				// Unlike the constructor, setting the value registers the object for update.
				PerformUpdateInUpdateList();
			}
		}

		/// <summary>
		/// Gets information about the object.
		/// </summary>
		/// <returns>Object type and Bool type.</returns>
		public override string ToString()
		{
			if (m_Value == false) {
				return ApplicationStrings.False;
			}
			else {
				return ApplicationStrings.True;
			}
		}

		internal override void PerformUpdateWriteToFile(PdfWriter writer, long objectNumber)
		{
			StreamWriterHelper.WriteString(writer.FileStream, m_Value ? ApplicationStrings.True : ApplicationStrings.False);
		}

		/// <summary>
		/// Check the two objects to be same.
		/// </summary>
		/// <param name="objectToMatch">Object to match with current object instance.</param>
		/// <returns>Trun in case if objects are same, flase otherwise.</returns>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosBoolean boolToMatch = objectToMatch as PdfCosBoolean;
			if (boolToMatch == null) {
				return false;
			}
			else {
				if (boolToMatch.Value != Value) {
					return false;
				}
			}
			return true;
		}

		internal override PdfCosObject Clone()
		{
			return new PdfCosBoolean(m_Value);
		}
	}
}
