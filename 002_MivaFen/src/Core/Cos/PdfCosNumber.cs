using System.Globalization;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// PDF number kept as a double for both integers and reals.
	/// </summary>
	public class PdfCosNumber : PdfCosObject
	{
		private double filterCollection;

		public double Value
		{
			get
			{
				return filterCollection;
			}
			set
			{
				filterCollection = value;
			}
		}

		public PdfCosNumber()
		{
			objectType = PdfCosObjectType.Number;
		}

		public PdfCosNumber(double value)
			: this()
		{
			filterCollection = value;
		}

		public override string ToString()
		{
			// Up to nine decimals with invariant culture, for example 1.5 gives "1.5" and 2.0
			// gives "2".
			return filterCollection.ToString("0.#########", CultureInfo.InvariantCulture);
		}

		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			ContentStreamWriter.WriteNumbers(saveContext.Stream, new double[1]
			{
				filterCollection
			});
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosNumber pdfCosNumber = objectToMatch as PdfCosNumber;
			if (pdfCosNumber == null)
			{
				return false;
			}
			// Exact double comparison, so values differing by rounding do not match.
			return pdfCosNumber.Value == Value;
		}

		internal override PdfCosObject DeepCopy()
		{
			return new PdfCosNumber(filterCollection);
		}

		public override bool Equals(object obj)
		{
			PdfCosNumber pdfCosNumber = obj as PdfCosNumber;
			if (pdfCosNumber == null)
			{
				return false;
			}
			return filterCollection == pdfCosNumber.Value;
		}

		public override int GetHashCode()
		{
			return filterCollection.GetHashCode();
		}
	}
}
