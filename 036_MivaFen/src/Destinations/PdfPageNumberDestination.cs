/*
 * Exposes a destination whose element 0 is a page given as a number rather than a page object,
 * reading and writing that slot in place.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
	public class PdfPageNumberDestination: PdfPageDestination
	{
		public PdfPageNumberDestination()
		{
			_type = PdfDestinationType.PageNumberDestination;
		}

		internal PdfPageNumberDestination(PdfCosArray destinationArray)
		{
			_destinationArray = destinationArray;
			_type = PdfDestinationType.PageNumberDestination;
		}

		public int PageNumber
		{
			get
			{
				PdfCosNumber number = _destinationArray[0] as PdfCosNumber;

				// The cast assumes element 0 is a number; if it is not, number is null and reading
				// Value throws.
				return (int)number.Value;
			}
			set
			{
				// Zero is accepted; only negative values throw.
				if (value < 0)
				{
					throw new System.ArgumentOutOfRangeException("value", "The argument must be positive integer.");
				}

				PdfCosNumber cosNumber = _destinationArray[0] as PdfCosNumber;

				// An existing number object is updated in place, and any other element 0 is
				// replaced with a new number.
				if (cosNumber == null)
				{
					cosNumber = new PdfCosNumber();
					_destinationArray[0] = cosNumber;
				}

				cosNumber.Value = value;
			}
		}
	}
}
