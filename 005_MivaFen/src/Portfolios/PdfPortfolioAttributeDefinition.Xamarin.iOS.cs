using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents portfolio attribute definition.
    /// </summary>
    public class PdfPortfolioAttributeDefinition
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPortfolioAttributeDefinition"/> class.
        /// </summary>
        public PdfPortfolioAttributeDefinition()
        {
            // Starts as a bare dictionary typed as a collection field; Subtype, name and order are
            // set later through the properties.
            innerDictionary = new Core.Cos.PdfCosDictionary();
            innerDictionary[Core.PdfNames.Type] = Core.PdfNames.CollectionField;
        }

        /// <summary>
        /// Wraps an existing dictionary without copying, so every setter writes straight into that
        /// dictionary.
        /// </summary>
        internal PdfPortfolioAttributeDefinition(Core.Cos.PdfCosDictionary cosDictionary)
        {
            innerDictionary = cosDictionary;
        }

        #endregion

        #region Fields

        Core.Cos.PdfCosDictionary innerDictionary;

        /// <summary>
        /// Position in this array is the numeric value of PdfPortfolioAttributeDefinitionType, so
        /// the getter and setter rely on it matching the enum order.
        /// </summary>
        static string[] typeStrings = new string[] { SelectionResolver.NavigateProcess(496), SelectionResolver.NavigateProcess(24223), SelectionResolver.NavigateProcess(16535), SelectionResolver.NavigateProcess(463), SelectionResolver.NavigateProcess(485), SelectionResolver.NavigateProcess(277), SelectionResolver.NavigateProcess(250), SelectionResolver.NavigateProcess(26693) };

        #endregion

        #region Properties

        internal Core.Cos.PdfCosDictionary Internals
        {
            get { return innerDictionary; }
        }

        /// <summary>
        /// Gets or sets the type of the attribute definition. See <see cref="PdfPortfolioAttributeDefinitionType"/> for details.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">value - not valid type.</exception>
        public PdfPortfolioAttributeDefinitionType Type
        {
            get
            {
                // With no Subtype entry the result is NoType.
                var type = PdfPortfolioAttributeDefinitionType.NoType;

                var subtypeString = innerDictionary.ReplaceContext(SelectionResolver.NavigateProcess(439), (string)null);

                if (subtypeString != null)
                {
                    // A Subtype missing from typeStrings gives IndexOf -1, which comes back cast
                    // to the enum rather than raising an error.
                    type = (PdfPortfolioAttributeDefinitionType)Array.IndexOf(typeStrings, subtypeString);
                }

                return type;
            }
            set
            {
                // Negative values are rejected here; a value at or beyond the array length instead
                // raises IndexOutOfRangeException on the lookup below.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(541), SelectionResolver.NavigateProcess(26545));
                }

                string subtypeString = typeStrings[(int)value];

                innerDictionary[Core.PdfNames.Subtype] = Core.PdfNames.GetMatchingName(subtypeString);
            }
        }

        /// <summary>
        /// Gets or sets the name of the attribute.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">value.</exception>
        public string Name
        {
            get
            {
                return innerDictionary.ReplaceContext(SelectionResolver.NavigateProcess(16535), (string)null);
            }
            set
            {
                // An empty name is rejected with the same exception as null.
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(14332), SelectionResolver.NavigateProcess(26624));
                }

                innerDictionary[Core.PdfNames.N] = new Core.Cos.PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        public int Order
        {
            // An absent entry reads as order 0.
            get { return (int)innerDictionary.ListActivator(SelectionResolver.NavigateProcess(12787), 0); }
            set { innerDictionary[Core.PdfNames.O] = new Core.Cos.PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PdfPortfolioAttributeDefinition"/> is visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                // An absent entry reads as visible.
                return innerDictionary.ResolveAssistant(SelectionResolver.NavigateProcess(26683), true);
            }
            set
            {
                innerDictionary[Core.PdfNames.V] = new Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PdfPortfolioAttributeDefinition"/> is editable.
        /// </summary>
        public bool Editable
        {
            get
            {
                // An absent entry reads as editable.
                return innerDictionary.ResolveAssistant(SelectionResolver.NavigateProcess(26688), true);
            }
            set
            {
                innerDictionary[Core.PdfNames.E] = new Core.Cos.PdfCosBoolean(value);
            }
        }

        #endregion
    }
}
