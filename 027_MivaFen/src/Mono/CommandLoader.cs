using MivaFen.Core.Cos;


namespace MivaFen.Mono
{
    internal class CommandLoader : TreeNodeTree
    {
        #region Private fields

        /// <summary>
        /// Both flags live only in this object and start as false; setting them never writes to the
        /// wrapped dictionary, so a fresh loader over the same dictionary starts with both off.
        /// </summary>
        private bool hideSymbol;
        private bool exitEditor;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandLoader"/> class.
        /// </summary>
        /// this is the internal constructor
        internal CommandLoader(PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether [hide symbol].
        /// </summary>
        /// <value><c>true</c> if [hide symbol]; otherwise, <c>false</c>.</value>
        internal bool HideSymbol
        {
            get
            {
                return this.hideSymbol;
            }
            // Any value is accepted with no checks or side effects, so setting the flag does not
            // hide anything by itself.
            set
            {
                this.hideSymbol = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [exit editor].
        /// </summary>
        /// <value><c>true</c> if [exit editor]; otherwise, <c>false</c>.</value>
        internal bool ExitEditor
        {
            get
            {
                return this.exitEditor;
            }
            // Storing true here only records the request to end editing.
            set
            {
                this.exitEditor = value;
            }
        }
    }
}
