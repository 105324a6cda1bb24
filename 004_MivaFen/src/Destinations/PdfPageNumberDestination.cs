/*
 * A page destination whose first array element is a page number rather than a page reference.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
	public class PdfPageNumberDestination : PdfPageDestination
	{
		public PdfPageNumberDestination()
		{
			this.type = PdfDestinationType.PageNumberDestination;
		}

		internal PdfPageNumberDestination(PdfCosArray cosArray)
		{
			this.CosArray = cosArray;
			this.type = PdfDestinationType.PageNumberDestination;
		}

		public int PageNumber
		{
			get
			{
				PdfCosNumber pageNumber = this.CosArray[0] as PdfCosNumber;

				// A non-number in element 0 reads as the value of a new number.
				if (pageNumber == null)
					pageNumber = new PdfCosNumber();

				// The cast truncates a fractional number toward zero.
				return (int)pageNumber.Value;
			}

			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value", "Must be greater or equal to zero.");

				PdfCosNumber pageNumber = this.CosArray[0] as PdfCosNumber;

				// A non-number in element 0 is replaced by a new number object, and an existing
				// number is updated in place.
				if (pageNumber == null)
				{
					pageNumber = new PdfCosNumber();
					CosArray[0] = pageNumber;
				}

				pageNumber.Value = value;
			}
		}
	}
}
