/*
 * Holds a jump within the document and keeps a typed destination object in step with the D entry
 * of the action dictionary. The parsing constructor reads D once, and the Destination setter
 * writes it back.
 */
namespace MivaFen.Actions
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Destinations;

	/// <summary>
	/// Action for destination inside this document
	/// </summary>
	public class PdfGoToAction : PdfAction
	{
		private PdfDestination destination;

		public PdfGoToAction() : base(PdfActionType.GoTo)
		{
			CosAction[PdfNames.S] = PdfNames.GoTo;
		}

		internal PdfGoToAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.GoTo, cosAction, processedActions)
		{
			PdfCosArray destinationArray = cosAction[PdfNames.D] as PdfCosArray;

			// A D array whose first entry is a number becomes a page-number destination. Any other
			// first entry gives a direct page destination.
			if (destinationArray != null)
			{
				// the type of the first entry defines destination type
				if (destinationArray[0] is PdfCosNumber)
				{
					destination = new PdfPageNumberDestination(destinationArray);
				}
				else
				{
					destination = new PdfPageDirectDestination(destinationArray);
				}
			}
			else
			{
				// A string D becomes a named destination. Any other kind of D leaves destination
				// null.
				PdfCosString destinationName = cosAction[PdfNames.D] as PdfCosString;

				if (destinationName != null)
				{
					destination = new PdfNamedDestination();
					((PdfNamedDestination)destination).GenerateToolbar = destinationName;
				}
			}
		}

		public PdfDestination Destination
		{
			get
			{
				return destination;
			}

			set
			{
				// The comparison is by reference, so assigning the same instance again writes
				// nothing.
				if ((object)destination != (object)value)
				{
					destination = value;

					if (destination == null)
					{
						CosAction[PdfNames.D] = null;
					}
					else
					{
						PdfNamedDestination namedDest = destination as PdfNamedDestination;

						if(namedDest != null)
						{
							CosAction[PdfNames.D] = namedDest.GenerateToolbar;
						}
						else
						{
							CosAction[PdfNames.D] = destination.FindTemplate;
						}
					}
				}
			}
		}
	}
}
