/*
 * Holds one form-fill setting, a flag for padding multiline text box fields, which the constructor
 * turns on so it stays true unless set to false.
 */
using System;
namespace MivaFen.Forms
{
    public class PdfFormFillOptions
    {
        public PdfFormFillOptions()
        {
            paddingForMultilineTextBoxFields = true;
        }

        public bool PaddingForMultilineTextBoxFields
        {
            get
            {
                return paddingForMultilineTextBoxFields;
            }
            set
            {
                paddingForMultilineTextBoxFields = value;
            }
        }

        private Boolean paddingForMultilineTextBoxFields;
    }
}
