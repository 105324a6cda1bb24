using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents embedded file stream.
    /// </summary>
    internal class EditorStream
    {
        /// <summary>
        /// The dictionary is held by reference. Every property reads and writes it directly, so
        /// changes appear in whatever else holds the same dictionary.
        /// </summary>
        private PdfCosDictionary reasonSet;

        private ServerConverter wrapperSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorStream"/> class.
        /// </summary>
        internal EditorStream()
        {
            this.reasonSet = new PdfCosDictionary();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorStream"/> class.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        internal EditorStream(PdfCosDictionary dictionary)
        {
            this.reasonSet = dictionary;

            // Only a stream stored under F is wrapped. If F is missing or of another type,
            // CloneStore stays null.
            PdfCosStream fileStream = this.reasonSet[PdfNames.F] as PdfCosStream;

            if (fileStream != null)
            {
                this.wrapperSet = new ServerConverter(fileStream);
            }
        }

        /// <summary>
        /// Gets the dictionary.
        /// </summary>
        /// <value>The dictionary.</value>
        internal PdfCosDictionary SortTeltanex
        {
            get
            {
                return this.reasonSet;
            }
        }

        /// <summary>
        /// Gets or sets the file stream.
        /// </summary>
        /// <value>The file stream.</value>
        internal ServerConverter CloneStore
        {
            get
            {
                return this.wrapperSet;
            }
            set
            {
                this.wrapperSet = value;

                // The wrapper and the F entry are kept in step. F gets the wrapper's JoinLine
                // object, or null when the wrapper is cleared.
                if (this.wrapperSet != null)
                {
                    this.reasonSet[PdfNames.F] = this.wrapperSet.JoinLine;
                }
                else
                {
                    this.reasonSet[PdfNames.F] = null;
                }
            }
        }
    }
}
