using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents an action that changes the visibility of a group of annotation interactive fields. 
    /// </summary>
    public class PdfHideAction : PdfAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfHideAction" /> class.
        /// </summary>
        public PdfHideAction()
            : base(PdfActionType.Hide)
        {
            CosAction[PdfNames.S] = PdfNames.Hide;
        }

        internal PdfHideAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
            : base(PdfActionType.Hide, cosAction, processedActions)
        {

        }

        /// <summary>
        ///  Gets or sets the name of the form field whose visibility is changed by this action.
        /// </summary>
        public string FieldName
        {
            get
            {
                // A missing T reads as an empty string.
                return CosAction.GetStringValueOrDefault("/T", "");
            }
            set
            {
                // A null name is handed straight to PdfCosString with no check.
                CosAction[PdfNames.T] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the field is hidden or shown.
        /// </summary>
        public bool Hide
        {
            get
            {
                // A missing H reads as true, so the action hides the field by default.
                return CosAction.GetBooleanValueOrDefault("/H", true);
            }
            set
            {
                CosAction[PdfNames.H] = new PdfCosBoolean(value);
            }
        }
    }
}
