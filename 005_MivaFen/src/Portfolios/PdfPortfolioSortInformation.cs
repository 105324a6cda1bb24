/*
 * Wraps a collection sort dictionary that names the fields portfolio items are sorted by and
 * whether each field sorts ascending. Both properties read either a single value or an array from
 * the A and S entries. They return arrays, or null when the entry is absent, and both setters
 * write arrays. Field names are unescaped on read and escaped with a leading slash on write.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Portfolios
{
    public class PdfPortfolioSortInformation
    {
        /// <summary>
        /// A new dictionary carries the CollectionSort type; the loading constructor keeps the
        /// given dictionary unchanged.
        /// </summary>
        public PdfPortfolioSortInformation()
        {
            cosDictionary = new PdfCosDictionary();
            cosDictionary[PdfNames.Type] = PdfNames.CollectionSort;
        }

        internal PdfPortfolioSortInformation(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
        }

        private PdfCosDictionary cosDictionary;
        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
        }

        public bool[] Ascending
        {
            get
            {
                bool[] ascending = null;

                PdfCosArray cosAscending = cosDictionary[PdfNames.A] as PdfCosArray;

                // A single boolean in A is treated as an array of one, so true reads as { true }.
                if (cosAscending == null)
                {
                    PdfCosBoolean cosAscendingValue = cosDictionary[PdfNames.A] as PdfCosBoolean;

                    if (cosAscendingValue!=null)
                    {
                     
                        cosAscending = new PdfCosArray();
                        cosAscending.Add(cosAscendingValue);

                    }
                }
                
                if (cosAscending != null)
                {
                    ascending = new bool[cosAscending.Length];

                    for (int i = 0; i < ascending.Length; i++)
                    {
                        PdfCosBoolean ascendingValue = cosAscending[i] as PdfCosBoolean;

                        if (ascendingValue != null)
                        {
                            ascending[i] = ascendingValue.Value;
                        }
                        else
                        {
                            // An entry that is not a boolean defaults to ascending.
                            ascending[i] = true;
                        }
                    }
                }

                return ascending;
            }
            set
            {
                // Null or an empty array removes A rather than writing an empty array.
                if (value == null || value.Length == 0)
                {
                    cosDictionary[PdfNames.A] = null;
                }
                else
                {
                    PdfCosArray cosAscending = new PdfCosArray();

                    for (int i = 0; i < value.Length; i++)
                    {
                        cosAscending.Add(new PdfCosBoolean(value[i]));
                    }

                    cosDictionary[PdfNames.A] = cosAscending;
                }
            }
        }
        
        public string[] SortFields
        {
            get
            {
                string[] sortFields = null;
 
                PdfCosArray cosSortFields = cosDictionary[PdfNames.S] as PdfCosArray;

                // A single name in S is treated as a one-field list.
                if (cosSortFields == null)
                {
                    PdfCosName cosSortFieldValue = cosDictionary[PdfNames.S] as PdfCosName;

                    if(cosSortFieldValue!=null)
                    {
                        cosSortFields = new PdfCosArray();
                        cosSortFields.Add(cosSortFieldValue);
                    }
                }

                if (cosSortFields != null)
                {
                    sortFields = new string[cosSortFields.Length];
                    for (int i = 0; i < sortFields.Length; i++)
                    {
                        string field = cosSortFields.GetElementAsString(i);

                        // The leading slash of the name form is dropped and the rest unescaped, so
                        // a stored /Size reads back as Size.
                        if (field.StartsWith("/"))
                        {
                            field = field.Substring(1);
                        }

                        field = Core.EscapeHelper.UnescapeName(field);

                        sortFields[i] = field;
                    }
                }

                return sortFields;
            }
            set
            {
                if (value == null || value.Length == 0)
                {
                    // Unlike Ascending, an empty list is refused, and ArgumentNullException is
                    // thrown even for an empty array that is not null.
                    throw new ArgumentNullException("SortFields", "At least one value must be present in SortFields.");
                }
                else
                {
                    PdfCosArray cosSortFields = new PdfCosArray();

                    for (int i = 0; i < value.Length; i++)
                    {
                        // Each field is escaped and given a leading slash to form a name, so Size
                        // becomes /Size. The new array replaces any previous S, whether it was a
                        // single value or an array.
                        string field = "/" + Core.EscapeHelper.EscapeName(value[i]);
                        
                        cosSortFields.Add(new PdfCosName(field));
                    }

                    cosDictionary[PdfNames.S] = cosSortFields;
                }
            }
        }
    }
}
