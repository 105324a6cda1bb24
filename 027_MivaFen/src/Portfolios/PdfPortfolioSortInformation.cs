/*
 * Wraps a sort dictionary and converts its A and S entries to and from .NET arrays. Each getter
 * accepts either an array or a single value and returns an array, or null when the entry is
 * absent. Setters always write arrays. CloneDirectory shares the dictionary itself, so any holder
 * sees every change.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents portfolio sort information dictionary which specifies sort information for client applications.
    /// </summary>
    public class PdfPortfolioSortInformation
    {
        private PdfCosDictionary m_sortDict;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPortfolioSortInformation"/> class.
        /// </summary>
        public PdfPortfolioSortInformation()
        {
            // A new dictionary starts with only its Type entry; the setters add A and S.
            m_sortDict = new PdfCosDictionary();
            m_sortDict[PdfNames.Type] = PdfNames.CollectionSort;
        }

        internal PdfPortfolioSortInformation(PdfCosDictionary sortDict)
        {
            // Uses the given dictionary as is, so edits through this object change it in place.
            m_sortDict = sortDict;
        }

        internal PdfCosDictionary CloneDirectory
        {
            get
            {
                return m_sortDict;
            }
        }

        /// <summary>
        /// Gets or sets the array specifies whether given sort field should be ascending or descending.
        /// If the value of this parameter is false, the sort field should be ordered in inverse order (from last to first).
        /// </summary>
        /// <value>The ascending/descending array.</value>
        public bool[] Ascending
        {
            get
            {
                bool[] result = null;
                PdfCosArray srt_A = m_sortDict[PdfNames.A] as PdfCosArray;
                if (srt_A == null)
                {
                    // A single boolean is read as a one-element array.
                    var A = m_sortDict[PdfNames.A] as PdfCosBoolean;
                    if (A != null)
                    {
                        srt_A = new PdfCosArray();
                        srt_A.Add(A);
                    }
                }
                if (srt_A != null)
                {
                    result = new bool[srt_A.Length];
                    for (int i = 0; i < result.Length; i++)
                    {
                        var b = srt_A[i] as PdfCosBoolean;
                        if (b != null)
                        {
                            result[i] = b.Value;
                        }
                        else
                        {
                            // An entry that is not a boolean reads as true. Example: [false, 5]
                            // gives {false, true}.
                            result[i] = true;
                        }
                    }
                }
                return result;
            }
            set
            {
                // Null or an empty array removes A instead of writing an empty array.
                if (value == null || value.Length == 0)
                {
                    m_sortDict[PdfNames.A] = null;
                    return;
                }
                var array = new PdfCosArray();
                for (int i = 0; i < value.Length; i++)
                {
                    array.Add(new PdfCosBoolean(value[i]));
                }
                m_sortDict[PdfNames.A] = array;
            }
        }

        /// <summary>
        /// Gets or sets the sort fields. Names of sort fields in the same order are given in this array.
        /// </summary>
        /// <value>The sort fields.</value>
        /// <exception cref="T:System.ArgumentNullException">Raised when trying to set the property value to null or to an empty array.</exception>
        public string[] SortFields
        {
            get
            {
                string[] result = null;
                PdfCosArray srtS = m_sortDict[PdfNames.S] as PdfCosArray;
                if (srtS == null)
                {
                    var S = m_sortDict[PdfNames.S] as PdfCosName;
                    if (S != null)
                    {
                        srtS = new PdfCosArray();
                        srtS.Add(S);
                    }
                }
                if (srtS != null)
                {
                    result = new string[srtS.Length];
                    for (int i = 0; i < result.Length; i++)
                    {
                        string sortField = srtS.GetElementAsString(i);
                        // Name values read as strings with a leading slash. The slash is dropped
                        // before ComponentTable.DisconnectFile is applied.
                        if (sortField.StartsWith("/"))
                        {
                            sortField = sortField.Substring(1);
                        }
                        sortField = ComponentTable.DisconnectFile(sortField);
                        result[i] = sortField;
                    }
                }
                return result;
            }
            set
            {
                if (value == null || value.Length == 0)
                {
                    // Unlike Ascending, an empty value is an error rather than a removal.
                    // ArgumentNullException is thrown even for an empty, non-null array.
                    throw new ArgumentNullException("SortFields", "One or more Sort Fields are needed.");
                }
                var srtC = new PdfCosArray();
                for (int i = 0; i < value.Length; i++)
                {
                    // Passes each field through ComponentTable.ListPage and adds a slash prefix
                    // before making it a name object.
                    string name = "/" + ComponentTable.ListPage(value[i]);
                    srtC.Add(new PdfCosName(name));
                }
                m_sortDict[PdfNames.S] = srtC;
            }
        }
    }
}
