using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents pages Mark Information dictionary. Used in Tagged PDF documents.
    /// </summary>
    public class PdfMarkInformation
    {
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfMarkInformation"/> class.
        /// </summary>
        public PdfMarkInformation()
        {
            // This is a plain dictionary rather than a container, unlike the other structure
            // classes here.
            dictionary = new PdfCosDictionary();
        }

        /// <summary>
        /// The supplied dictionary is used directly, so changes made through this object change the
        /// document's own dictionary.
        /// </summary>
        internal PdfMarkInformation(PdfCosDictionary _dictionary)
        {
            dictionary = _dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return dictionary;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the page contains marked content.
        /// </summary>
        /// <value>
        /// <c>true</c> if the page contains marked content; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// <para>
        /// Default value is <c>false</c>.
        /// </para>
        /// </remarks>
        public bool IsTaggedPdf
        {
            get
            {
                // A missing Marked entry reads as false, which matches the documented default.
                return dictionary.GetKeyValueAsBool(PdfNames.Marked, false);
            }
            set
            {
                // The setter always writes an explicit boolean, even for false, so the key is
                // present after any assignment.
                dictionary[PdfNames.Marked] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the marked content contains additional user information.
        /// Like structure element IDs or table column index and row index.
        /// </summary>
        /// <value>
        /// <c>true</c> if the page content has additional user properties; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// <para>
        /// Default value is <c>false</c>.
        /// </para>
        /// </remarks>
        public bool HasUserProperties
        {
            get
            {
                // A missing UserProperties entry reads as false.
                return dictionary.GetKeyValueAsBool(PdfNames.UserProperties, false);
            }
            set
            {
                dictionary[PdfNames.UserProperties] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the marked content suspects.
        /// </summary>
        /// <value>
        /// <c>true</c> if the page content has suspects; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// <para>
        /// Default value is <c>false</c>.
        /// </para>
        /// </remarks>
        public bool HasTagSuspects
        {
            get
            {
                // A missing Suspects entry reads as false.
                return dictionary.GetKeyValueAsBool(PdfNames.Suspects, false);
            }
            set
            {
                dictionary[PdfNames.Suspects] = new PdfCosBoolean(value);
            }
        }
    }
}
