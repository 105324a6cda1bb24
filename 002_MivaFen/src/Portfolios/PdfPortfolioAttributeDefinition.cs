/*
 * Wraps one field dictionary of a portfolio's attribute schema: either a new one typed
 * CollectionField, or an existing dictionary handed in by the library. Each property reads or
 * writes one key of that dictionary directly, with a default when the key is missing, so every
 * change shows up in the dictionary exposed by CosDictionary.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents PDF portfolio attribute definition.
    /// </summary>
    public class PdfPortfolioAttributeDefinition
    {
        #region Constructors

        /// <summary>
        /// Initializes a new PdfPortfolioAttributeDefinition instance.
        /// </summary>
        public PdfPortfolioAttributeDefinition()
        {
            this.dictionary = new PdfCosDictionary();
            this.dictionary[PdfNames.Type] = PdfNames.CollectionField;
        }

        internal PdfPortfolioAttributeDefinition(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        #endregion

        private PdfCosDictionary dictionary;

        /// <summary>
        /// A name's position in this table equals its PdfPortfolioAttributeDefinitionType value.
        /// Type reads and writes by that index, so the order of entries is what links each name to
        /// its enum value.
        /// </summary>
        private static String[] fieldTypeNames = new String[] { "/S", "/D", "/N", "/F", "/Desc", "/ModDate", "/CreationDate", "/Size" };
        internal PdfCosDictionary CosDictionary
        {
            get { return this.dictionary; }
        }

        /// <summary>
        /// Gets or sets type of the field.
        /// </summary>
        public PdfPortfolioAttributeDefinitionType Type
        {
            get
            {
                PdfPortfolioAttributeDefinitionType ret = PdfPortfolioAttributeDefinitionType.NoType;
                // A missing Subtype gives NoType. A subtype not in the table makes Array.IndexOf
                // return -1, which is cast to the enum as -1. For example "/N" is at index 2 and
                // gives the enum value 2.
                String sType = this.dictionary.GetKeyValueAsString("/Subtype", null);
                if (sType != null)
                {
                    ret = (PdfPortfolioAttributeDefinitionType)Array.IndexOf(fieldTypeNames, sType);
                }

                return ret;
            }
            set
            {
                // Negative values are refused because they have no table entry. The chosen string
                // is turned into a PDF name through GetMatchingName.
                if ((int)value < 0)
                {
                    throw new ArgumentOutOfRangeException("Type", "Field type cannot be NoType or Unknown.");
                }
                String sType = fieldTypeNames[(int)value];
                this.dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName(sType);
            }
        }

        /// <summary>
        /// Gets or sets name displayed in the portfolio.
        /// </summary>
        public String Name
        {
            get
            {
                return this.dictionary.GetKeyValueAsString("/N", null);
            }
            set
            {
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException("Name", "Name cannot be null or empty.");
                }
                this.dictionary[PdfNames.N] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets order in which the field is placed.
        /// </summary>
        public int Order
        {
            get
            {
                // Missing entries read as defaults: Order gives 0, and Visible and Editable give
                // true.
                return this.dictionary.GetKeyValueAsInteger("/O", 0);
            }
            set
            {
                this.dictionary[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Indicates whether field is visible in the item details view.
        /// </summary>
        public bool Visible
        {
            get
            {
                return this.dictionary.GetKeyValueAsBool("/V", true);
            }
            set
            {
                this.dictionary[PdfNames.V] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Indicates whether field is editable.
        /// </summary>
        public bool Editable
        {
            get
            {
                return this.dictionary.GetKeyValueAsBool("/E", true);
            }
            set
            {
                this.dictionary[PdfNames.E] = new PdfCosBoolean(value);
            }
        }
    }
}
