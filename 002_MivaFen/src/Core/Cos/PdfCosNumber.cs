/*
 * Wraps a double as a PDF number, with copying, equality and hashing all based on that value.
 */
using System.Globalization;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
	public class PdfCosNumber : PdfCosObject
	{
		private double m_value;

		public double Value
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
			}
		}

		public PdfCosNumber()
		{
			objectType = PdfCosObjectType.Number;
		}

		public PdfCosNumber(double value)
			: this()
		{
			m_value = value;
		}

		public override string ToString()
		{
			// At most nine decimals, invariant culture, trailing zeros dropped: 2.0 prints "2",
			// 1.25 prints "1.25", 0.1234567891 prints "0.123456789".
			return m_value.ToString("0.#########", CultureInfo.InvariantCulture);
		}

		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			ContentStreamWriter.WriteNumbers(saveContext.Stream, new double[1]
			{
				m_value
			});
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosNumber pdfCosNumber = objectToMatch as PdfCosNumber;
			if (pdfCosNumber == null)
			{
				return false;
			}
			// Values are compared exactly, so 0.1 + 0.2 does not match 0.3.
			return pdfCosNumber.Value == Value;
		}

		internal override PdfCosObject DeepCopy()
		{
			return new PdfCosNumber(m_value);
		}

		public override bool Equals(object obj)
		{
			PdfCosNumber pdfCosNumber = obj as PdfCosNumber;
			if (pdfCosNumber == null)
			{
				return false;
			}
			return m_value == pdfCosNumber.Value;
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}
	}
}
