/*
 * Wraps a GoTo action dictionary and exposes its D entry as a destination object. When read from a
 * document, the base constructor first registers the action and its Next chain, then D is mapped:
 * an array whose first element is a number becomes a page-number destination, another array a
 * direct page destination, and a string a named destination. The Destination setter writes the
 * chosen object back into D.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;

namespace MivaFen.Actions
{
	/// <summary>
	/// Represents PDF GoTo action.
	/// </summary>
	public class PdfGoToAction : PdfAction
	{
		private PdfDestination destination;

		/// <summary>
		/// Initializes a new instance of PdfGoTo class.
		/// </summary>
		public PdfGoToAction() :
			base(PdfActionType.GoTo)
		{
			CosAction[PdfNames.S] = PdfNames.GoTo;
		}

		/// <summary>
		/// Initializes a new instance of PdfGoTo class.
		/// </summary>
		internal PdfGoToAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) :
			base(PdfActionType.GoTo, cosAction, processedActions)
		{
            PdfCosArray cosDa = cosAction[PdfNames.D] as PdfCosArray;

			if (cosDa != null)
			{
                // The first element decides the kind: a number means a page index, anything else a
                // page reference.
                if (cosDa[0] is PdfCosNumber)
				{
                    destination = new PdfPageNumberDestination(cosDa);
				}
				else
				{
                    destination = new PdfPageDirectDestination(cosDa);
				}
			}
			else
			{
                // A D value that is neither array nor string leaves destination null.
                PdfCosString nd = cosAction[PdfNames.D] as PdfCosString;

                if (nd != null)
				{
					destination = new PdfNamedDestination();

                    (destination as PdfNamedDestination).CosDestinationName = nd;
				}
			}
		}

		/// <summary>
		/// Gets or sets destination of GoTo action.
		/// </summary>
		public PdfDestination Destination
		{
			get
			{
				return destination;
			}

			set
			{
				// Assigning the same object again skips rewriting D.
				if (destination != value)
				{
					destination = value;

					if (destination == null)
					{
                        CosAction[PdfNames.D] = null;
					}
					else
					{
						PdfNamedDestination astd = destination as PdfNamedDestination;

                        // A named destination stores its name string in D, other kinds their COS
                        // array.
                        if (astd != null)
						{
                            CosAction[PdfNames.D] = astd.CosDestinationName;
						}
						else
						{
							CosAction[PdfNames.D] = destination.CosDestination;
						}
					}
				}
			}
		}
	}
}
