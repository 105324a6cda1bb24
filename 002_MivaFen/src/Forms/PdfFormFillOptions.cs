namespace MivaFen.Forms {

    /// <summary>
    /// Utility class containing all the available options for <see cref="PdfFormFill"/>.
    /// </summary>
    public class PdfFormFillOptions {
        private bool paddingForMultilineTextBoxFields;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormFillOptions"/> class.
        /// </summary>
        public PdfFormFillOptions() {
            // Padding for multiline text boxes is on by default.
            paddingForMultilineTextBoxFields = true;
        }

        /// <summary>
        /// Indicates if an iterative text writer should be used to add a padding around text for multiline textbox fields. True by default.
        /// </summary>
        /// <value>
        ///   <c>true</c> if we should use an iterative text writer; otherwise, <c>false</c>.
        /// </value>
        public bool PaddingForMultilineTextBoxFields {
            get { return paddingForMultilineTextBoxFields; }
            set { paddingForMultilineTextBoxFields = value; }
        }
    }
}
