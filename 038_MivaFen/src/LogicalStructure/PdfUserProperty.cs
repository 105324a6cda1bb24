using MivaFen.Core;
using MivaFen.Core.Cos;
using System;

namespace MivaFen.LogicalStructure
{
    public class PdfUserProperty
    {
        private PdfCosDictionary cosDictionary;

        /// <summary>
        ///  Initializes new instance of <see cref="PdfUserProperty"/> class.
        /// </summary>
        public PdfUserProperty()
        {
            // New properties start with the placeholder name and value "Name" and "Value".
            cosDictionary = new PdfCosDictionary();
            cosDictionary[PdfNames.N] = new PdfCosString("Name");
            cosDictionary[PdfNames.V] = new PdfCosString("Value");
        }

        internal PdfUserProperty(PdfCosDictionary dictionary)
        {
            this.cosDictionary = dictionary;
        }

        /// <summary>
        ///  Gets the underlying PDF object.
        /// </summary>
        internal PdfCosDictionary DetachQueue
        {
            get
            {
                return cosDictionary;
            }
        }

        /// <summary>
        ///  Gets or sets the property's name.
        /// </summary>
        public string Name
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.N, null);
            }
            set
            {
                // A name is required, so null and empty strings are rejected rather than stored.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Value cannot be null or empty string.");
                }

                cosDictionary[PdfNames.N] = new PdfCosString(value);
            }
        }

        /// <summary>
        ///  Gets or sets the property's value.
        /// </summary>
        public PdfCosObject Value
        {
            get
            {
                return cosDictionary[PdfNames.V];
            }
            set
            {
                // Null is rejected because V must be present; to leave a value out, remove the
                // property instead.
                if (value == null)
                {
                    throw new ArgumentNullException("Value can not be null.");
                }

                cosDictionary[PdfNames.V] = value;
            }
        }

        /// <summary>
        ///  Gets or sets the property's formatted value.
        /// </summary>
        public string FormattedValue
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.F, null);
            }
            set
            {
                // Null removes the F entry, so the getter then returns null.
                cosDictionary[PdfNames.F] = (value != null) ? new PdfCosString(value) : null;
            }
        }

        /// <summary>
        ///  Gets or sets the property's hidden setting.
        /// </summary>
        public bool Hidden
        {
            get
            {
                // A missing H entry reads as false.
                return cosDictionary.GetKeyValueAsBool(PdfNames.H, false);
            }
            set
            {
                cosDictionary[PdfNames.H] = new PdfCosBoolean(value);
            }
        }
    }
}
