using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// This class represents a user property.
    /// </summary>
    public class PdfUserProperty
    {
        private PdfCosDictionary cosDictionary;
        /// <summary>
        /// Represents a user property.
        /// </summary>
        public PdfUserProperty()
        {
            // The defaults make sure that N and V are both present in a new property.
            cosDictionary = new PdfCosDictionary();
            cosDictionary[PdfNames.N] = new PdfCosString("NoName");
            cosDictionary[PdfNames.V] = new PdfCosString("No Value");
        }

        internal PdfUserProperty(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
        }

        internal PdfCosDictionary CosDictionary => cosDictionary;

        /// <summary>
        /// Gets or sets the property name.
        /// </summary>
        public string Name
        {
            get => cosDictionary.GetKeyValueAsString(PdfNames.N, null);
            set
            {
                // An empty name is rejected as well, and both cases throw ArgumentNullException.
                if (string.IsNullOrEmpty(value))
                    throw new System.ArgumentNullException("Name cannot be null.");
                cosDictionary[PdfNames.N] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the property value (natural type).
        /// </summary>
        public PdfCosObject Value
        {
            get => cosDictionary[PdfNames.V];
            set
            {
                // V must stay present, so null is rejected instead of removing the entry.
                if (value == null)
                    throw new System.ArgumentNullException("Value cannot be null.");
                cosDictionary[PdfNames.V] = value;
            }
        }

        /// <summary>
        /// Gets or sets string formatted value for displaying property value.
        /// </summary>
        public string FormattedValue
        {
            get => cosDictionary.GetKeyValueAsString(PdfNames.F, null);
            // Null removes F from the dictionary.
            set => cosDictionary[PdfNames.F] = value == null ? null : new PdfCosString(value);
        }

        /// <summary>
        /// Gets or sets whether display of property value should be suppressed.
        /// </summary>
        public bool Hidden
        {
            // A missing H reads as false.
            get => cosDictionary.GetKeyValueAsBool(PdfNames.H, false);
            set => cosDictionary[PdfNames.H] = new PdfCosBoolean(value);
        }
    }
}
