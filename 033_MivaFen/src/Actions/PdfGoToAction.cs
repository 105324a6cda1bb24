/*
 * Wraps a go-to action dictionary and keeps its /D entry in step with a typed destination object.
 * The reading constructor turns an existing /D into one of three destination kinds. The
 * Destination setter writes the chosen destination back into the same dictionary, either as a name
 * string or as the destination's own object.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents an action that changes the view to a specified destination 
    /// (page,location, and magnification factor.) 
    /// </summary>
    public class PdfGoToAction : PdfAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfGoToAction" /> class.
        /// </summary>
        public PdfGoToAction()
            : base(PdfActionType.GoTo)
        {
            // The base constructor has just created an empty dictionary, so the subtype is the
            // first entry written and marks it as a go-to action.
            CosAction[PdfNames.S] = PdfNames.GoTo;
        }

        internal PdfGoToAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
            : base(PdfActionType.GoTo, cosAction, processedActions)
        {
            // The base constructor has already registered this action in processedActions and
            // built its Next chain before /D is examined here.
            PdfCosArray cosDestination = cosAction[PdfNames.D] as PdfCosArray;

            if (cosDestination != null)
            {
                // An array whose first element is a number names the page by index, as in [0
                // /Fit]. Any other first element is taken as a direct page reference.
                if (cosDestination[0] is PdfCosNumber)
                {
                    destination = new PdfPageNumberDestination(cosDestination);
                }
                else
                {
                    destination = new PdfPageDirectDestination(cosDestination);
                }
            }
            else
            {
                // A string /D is a destination name and becomes the CosName of a named
                // destination. Any other kind of /D leaves the destination null.
                PdfCosString cosStringDestination = cosAction[PdfNames.D] as PdfCosString;

                if (cosStringDestination != null)
                {
                    destination = new PdfNamedDestination();
                    (destination as PdfNamedDestination).CosName = cosStringDestination;
                }
            }
        }

        private PdfDestination destination;

        /// <summary>
        /// Gets or sets the destination to jump.
        /// </summary>
        public PdfDestination Destination
        {
            get
            {
                return destination;
            }
            set
            {
                // Assigning the same instance again does nothing, so the dictionary is only
                // rewritten when the reference changes.
                if (this.destination != value)
                {
                    this.destination = value;

                    if (destination != null)
                    {
                        // Named destinations are stored as their name string, and all others as
                        // their underlying object.
                        PdfNamedDestination namedLinkDestination = destination as PdfNamedDestination;

                        if (namedLinkDestination != null)
                        {
                            CosAction[PdfNames.D] = namedLinkDestination.CosName;
                        }
                        else
                        {
                            CosAction[PdfNames.D] = destination.cosObject;
                        }
                    }
                    else
                    {
                        // Clearing the destination also sets /D in the dictionary to null.
                        CosAction[PdfNames.D] = null;
                    }
                }
            }
        }
    }
}
