using System;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
	/// <summary>
	/// Represents direct destination with given page number.
	/// </summary>
	public class PdfPageNumberDestination : PdfPageDestination
	{
		/// <summary>
		/// Initialize new instance of PdfPageNumberDestination.
		/// </summary>
		public PdfPageNumberDestination()
		{
			type = PdfDestinationType.PageNumberDestination;
		}

		/// <summary>
		/// Initialize new instance of PdfPageNumberDestination.
		/// </summary>
		internal PdfPageNumberDestination(PdfCosArray destinationArray)
		{
			// Shares the caller's array, so edits go straight into the document's destination.
			PdfCosArray = destinationArray;
			type = PdfDestinationType.PageNumberDestination;
		}

		/// <summary>
		/// Gets or sets page number within document.
		/// </summary>
		public int PageNumber
		{
			get
			{
				// Throws if slot 0 is not a number, as with a default-built array whose page slot
				// is null.
				return (int)(PdfCosArray[0] as PdfCosNumber).Value;
			}
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value", "Page sequence number should be greater or equal than zero.");

				var pageCosNumber = PdfCosArray[0] as PdfCosNumber;

				if (pageCosNumber == null)
				{
					pageCosNumber = new PdfCosNumber();
					PdfCosArray[0] = pageCosNumber;
				}

				pageCosNumber.Value = value;
			}
		}
	}
}
