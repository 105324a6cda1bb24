/*
 * Wraps one dictionary that defines a single portfolio attribute field, exposing its type, name,
 * order, visibility and editability. Each getter reads the dictionary with a default for a missing
 * entry, and each setter writes a new COS value. The field type comes from an eight-entry string
 * table: an enum value is used directly as an index into it, and a stored subtype is turned back
 * into an enum value by its position in that table.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents attribute definition.
    /// </summary>
    public class PdfPortfolioAttributeDefinition
    {
        /// <summary>
        /// The dictionary passed in by PdfPortfolioAttributeDefinitions is kept by reference, so
        /// setters change the portfolio's schema directly.
        /// </summary>
        PdfCosDictionary cosObject;

        /// <summary>
        /// Initializes a new instance of a PdfPortfolioAttributeDefinition class.
        /// </summary>
        public PdfPortfolioAttributeDefinition()
        {
            this.cosObject = new PdfCosDictionary();
            this.cosObject[PdfNames.Type] = PdfNames.CollectionField;
        }

        internal PdfPortfolioAttributeDefinition(PdfCosDictionary cosObject)
        {
            this.cosObject = cosObject;
        }

        /// <summary>
        /// Positions must match the numeric values of PdfPortfolioAttributeDefinitionType, since
        /// the Type getter and setter convert between them by index.
        /// </summary>
        static string[] types = new string[]
        {
            MemoryInfo.BatchBuildMethod(662),
            MemoryInfo.BatchBuildMethod(23570),
            MemoryInfo.BatchBuildMethod(15867),
            MemoryInfo.BatchBuildMethod(534),
            MemoryInfo.BatchBuildMethod(556),
            MemoryInfo.BatchBuildMethod(348),
            MemoryInfo.BatchBuildMethod(321),
            MemoryInfo.BatchBuildMethod(25905),
        };

        internal PdfCosDictionary GenerateIcon
        {
            get
            {
                return this.cosObject;
            }
        }

        /// <summary>
        /// Gets/sets a type of a field.
        /// </summary>
        public PdfPortfolioAttributeDefinitionType Type
        {
            get
            {
                var type = PdfPortfolioAttributeDefinitionType.NoType;

                // A missing subtype gives NoType; a present one is cast from its index in types.
                var subType = this.cosObject.DetachIcon(MemoryInfo.BatchBuildMethod(510), null);
                if (subType != null)
                {
                    type = (PdfPortfolioAttributeDefinitionType)Array.IndexOf(types, subType);
                }

                return type;
            }
            set
            {
                // Negative values are rejected before indexing into types.
                if ((int)value < 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(707), MemoryInfo.BatchBuildMethod(25757));
                }

                var subType = types[(int)value];

                this.cosObject[PdfNames.Subtype] = PdfNames.GetMatchingName(subType);
            }
        }

        /// <summary>
        /// Gets/sets a value indicating name of a field.
        /// </summary>
        public string Name
        {
            get
            {
                return this.cosObject.DetachIcon(MemoryInfo.BatchBuildMethod(15867), null);
            }
            set
            {
                // Null and empty names both throw.
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(567), MemoryInfo.BatchBuildMethod(25836));
                }

                this.cosObject[PdfNames.N] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets/sets a value indicating order of a field.
        /// </summary>
        public int Order
        {
            get
            {
                // Defaults to 0 when the entry is absent.
                return this.cosObject.AddQueue(MemoryInfo.BatchBuildMethod(13336), 0);
            }
            set
            {
                this.cosObject[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets/sets a value indicating visibility of a field.
        /// </summary>
        public bool Visible
        {
            get
            {
                // An absent entry reads as true, and so does Editable below.
                return this.cosObject.RemoveContext(MemoryInfo.BatchBuildMethod(25895), true);
            }
            set
            {
                this.cosObject[PdfNames.V] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets/sets a value indicating editability of a field.
        /// </summary>
        public bool Editable
        {
            get
            {
                return this.cosObject.RemoveContext(MemoryInfo.BatchBuildMethod(25900), true);
            }
            set
            {
                this.cosObject[PdfNames.E] = new PdfCosBoolean(value);
            }
        }
    }
}
