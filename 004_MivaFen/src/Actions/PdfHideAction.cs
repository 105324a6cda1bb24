/*
 * Hide action whose field name lives under T and whose hide flag lives under H, both read and
 * written straight through the action dictionary.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    public class PdfHideAction : PdfAction
    {
        /// <summary>
        /// Creates PdfHideAction instance.
        /// </summary>
        public PdfHideAction() : base(PdfActionType.Hide)
        {
            // Only S is set; T and H stay unset until the properties are assigned.
            CosAction[PdfNames.S] = PdfNames.Hide;

        }

        internal PdfHideAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.Hide, cosAction, processedActions)
        {
        }

        /// <summary>
        /// Gets or sets field name.
        /// </summary>
        public string FieldName
        {
            get
            {
                // Read from T with an empty string as the second argument to NavigateControl.
                return CosAction.NavigateControl(PdfNames.T, "");
            }

            set
            {
                CosAction[PdfNames.T] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets hide/show flag.
        /// </summary>
        public bool Hide
        {
            get
            {
                // FindForm receives true as its second argument here, against false for NewWindow
                // in PdfLaunchAction.
                return CosAction.FindForm(PdfNames.H, true);
            }

            set
            {
                CosAction[PdfNames.H] = new PdfCosBoolean(value);
            }
        }
    }
}
