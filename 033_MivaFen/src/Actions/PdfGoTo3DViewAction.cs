using System.Collections.Generic;

using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents a 3D viewport to be the current view of a target 3D annotation. 
    /// </summary>
    public class PdfGoTo3DViewAction : PdfAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfGoTo3DViewAction" /> class.
        /// </summary>
        public PdfGoTo3DViewAction()
            : base(PdfActionType.GoTo3DView)
        {
            CosAction[PdfNames.S] = PdfNames.GoTo3DView;
        }

        internal PdfGoTo3DViewAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
            : base(PdfActionType.GoTo3DView, cosAction, processedActions)
        {

        }

        private Pdf3DView view;

        /// <summary>
        /// Gets or sets <see cref="T:MivaFen.Annotations.Pdf3DView" /> to use.
        /// </summary>
        public Pdf3DView View
        {
            get
            {
                return view;
            }
            set
            {
                view = value;

                // View and ViewIndex and ViewName all write the same V entry, so the last one set
                // wins.
                if (value != null)
                {
                    CosAction[PdfNames.V] = value.cosObject;
                }
                else
                {
                    CosAction[PdfNames.V] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets index of 3D view in the <see cref="Pdf3DAnnotation.Views" />.
        /// </summary>
        public int ViewIndex
        {
            get
            {
                // A V that is not an integer, including a missing one, reads as -1.
                return CosAction.GetIntegerValueOrDefault("/V", -1);
            }
            set
            {
                // Negative indices remove V instead of storing a number.
                if (value >= 0)
                {
                    CosAction[PdfNames.V] = new PdfCosNumber(value);
                }
                else
                {
                    CosAction[PdfNames.V] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="T:MivaFen.Annotations.Pdf3DView" /> to use.
        /// </summary>
        public string ViewName
        {
            get
            {
                return CosAction.GetStringValueOrDefault("/V", "");
            }
            set
            {
                if (value != null)
                {
                    // These five values are written as PDF names and any other text as a string,
                    // so they are stored as keywords rather than view names.
                    if (value == "/F" || value == "/L" || value == "/N" || value == "/P" || value == "/D")
                    {
                        CosAction[PdfNames.V] = new PdfCosName(value);
                    }
                    else
                    {
                        CosAction[PdfNames.V] = new PdfCosString(value);
                    }
                }
                else
                {
                    CosAction[PdfNames.V] = null;
                }
            }
        }

        private Pdf3DAnnotation targetAnnotation;

        /// <summary>
        /// Gets or sets required <see cref="T:MivaFen.Annotations.Pdf3DAnnotation" /> to which the view is to be applied.
        /// </summary>
        public Pdf3DAnnotation TargetAnnotation
        {
            get
            {
                return targetAnnotation;
            }
            set
            {
                targetAnnotation = value;
                // TA refers to the annotation's own dictionary, not a copy.
                if (targetAnnotation != null)
                {
                    CosAction[PdfNames.TA] = targetAnnotation.CosAnnotation;
                }
                else
                {
                    CosAction[PdfNames.TA] = null;
                }
            }
        }
    }
}
