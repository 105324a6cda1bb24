/*
 * Reads and writes a portfolio sort dictionary with an A entry for sort directions and an S entry
 * for sort field names. Both entries may be stored either as a single value or as an array. The
 * getters turn either form into an array, and the setters always write the array form.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represent PDF portfolio sort information.
    /// </summary>
    public class PdfPortfolioSortInformation
    {
        #region var..
        PdfCosDictionary m_cosDictionary;
        #endregion

        #region ..constructors..
        public PdfPortfolioSortInformation()
        {
            m_cosDictionary = new PdfCosDictionary();
            m_cosDictionary[PdfNames.Type] = PdfNames.CollectionSort;
        }

        internal PdfPortfolioSortInformation(PdfCosDictionary cosObject)
        {
            m_cosDictionary = cosObject;
        }
        #endregion

        #region ..properties..
        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return m_cosDictionary;
            }
        }

        public bool[] Ascending
        {
            get
            {
                // Returns null when A is absent or is neither an array nor a boolean. A single
                // boolean becomes a one-element array, so A = true reads as [true].
                bool[] result = null;

                PdfCosArray array = m_cosDictionary[PdfNames.A] as PdfCosArray;

                if (array == null)
                {
                    PdfCosBoolean value = m_cosDictionary[PdfNames.A] as PdfCosBoolean;

                    if (value != null)
                    {
                        array = new PdfCosArray();
                        array.Add(value);
                    }
                }

                if (array != null)
                {
                    result = new bool[array.Length];

                    for (int i = 0; i < result.Length; i++)
                    {
                        PdfCosBoolean value = array[i] as PdfCosBoolean;

                        if (value != null)
                        {
                            result[i] = value.Value;
                        }
                        else
                        {
                            // A non-boolean element reads as true. For example, an array holding
                            // true followed by a number reads as [true, true].
                            result[i] = true;
                        }
                    }
                }

                return result;
            }

            set
            {
                // A null or empty array writes null under A instead of an empty array.
                if ((value == null) || (value.Length == 0))
                {
                    m_cosDictionary[PdfNames.A] = null;
                    return;
                }

                PdfCosArray array = new PdfCosArray();

                for (int i = 0; i < value.Length; i++)
                {
                    array.Add(new PdfCosBoolean(value[i]));
                }

                m_cosDictionary[PdfNames.A] = array;
            }
        }

        public string[] SortFields
        {
            get
            {
                // A single name under S is treated as a one-element array; an absent S gives null.
                string[] result = null;
                PdfCosArray sfArray = m_cosDictionary[PdfNames.S] as PdfCosArray;

                if (sfArray == null)
                {
                    PdfCosName value = m_cosDictionary[PdfNames.S] as PdfCosName;

                    if (value != null)
                    {
                        sfArray = new PdfCosArray();
                        sfArray.Add(value);
                    }
                }

                if (sfArray != null)
                {
                    result = new string[sfArray.Length];

                    for (int i = 0; i < result.Length; i++)
                    {
                        string value = sfArray.GetElementAsString(i);

                        // The leading slash of the name form is stripped before the value is
                        // converted by PdfSyntaxHelper.DecodeName.
                        if (value.StartsWith("/"))
                        {
                            value = value.Substring(1);
                        }

                        value = PdfSyntaxHelper.DecodeName(value);
                        result[i] = value;
                    }
                }

                return result;
            }

            set
            {
                // Unlike Ascending, an empty value is rejected here rather than clearing the
                // entry.
                if ((value == null) || (value.Length == 0))
                {
                    throw new System.ArgumentNullException("SortFields", "SortFields property cannot be null or empty.");
                }

                PdfCosArray array = new PdfCosArray();

                for (int i = 0; i < value.Length; i++)
                {
                    // Each field is converted by PdfSyntaxHelper.EncodeName and prefixed with a
                    // slash to form a name.
                    string name = "/" + PdfSyntaxHelper.EncodeName(value[i]);
                    array.Add(new PdfCosName(name));
                }

                m_cosDictionary[PdfNames.S] = array;
            }
        }
        #endregion
    }
}
