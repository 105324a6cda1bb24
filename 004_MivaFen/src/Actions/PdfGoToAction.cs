/*
 * Wraps a GoTo action, turning the D entry into a destination object when the action is read and
 * writing the chosen destination back into D when Destination is set. A D array becomes a
 * page-number or page-direct destination depending on its first element, and a D string becomes a
 * named destination.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;

namespace MivaFen.Actions
{
    public class PdfGoToAction : PdfAction
    {
        /// <summary>
        /// Left null when D is missing or is neither an array nor a string.
        /// </summary>
        private PdfDestination destination;

        /// <summary>
        /// Creates PdfGoToAction instance. 
        /// </summary>
        public PdfGoToAction() : base(PdfActionType.GoTo)
        {
            CosAction[PdfNames.S] = PdfNames.GoTo;
        }

        internal PdfGoToAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.GoTo, cosAction, processedActions)
        {
            var destArray = cosAction[PdfNames.D] as PdfCosArray;
            
            if (destArray != null)
            {
                // A number in the first position selects the page-number form; any other first
                // element selects the page-direct form.
                if (destArray[0] is PdfCosNumber)
                {
                    destination = new PdfPageNumberDestination(destArray);
                }
                else
                {
                    destination = new PdfPageDirectDestination(destArray);
                }
            }
            else
            {
                var dest = cosAction[PdfNames.D]  as PdfCosString;
                
                if (dest != null)
                {
                    // The named destination holds the same PdfCosString that sits under D.
                    destination = new PdfNamedDestination();
                    (destination as PdfNamedDestination).RebuildToolbar = dest;
                }
            }
        }

        /// <summary>
        /// Gets or sets PdfDestination.
        /// </summary>
        public PdfDestination Destination
        {
            get
            {
                return destination;
            }

            set
            {
                // Assigning a value equal to the current destination writes nothing to D.
                if (destination != value)
                {
                    destination = value;

                    if (destination == null)
                    {
                        CosAction[PdfNames.D] = null;
                    }
                    else
                    {
                        PdfNamedDestination dest = destination as PdfNamedDestination;

                        if (dest != null)
                        {
                            // Named destinations write their string back to D; every other kind
                            // writes its ExtractDisk value.
                            CosAction[PdfNames.D] = dest.RebuildToolbar;
                        }
                        else
                        {
                            CosAction[PdfNames.D] = destination.ExtractDisk;
                        }
                    }
                }
            }
        }
    }
}
