/*
 * Stores a character, an integer type and a byte array, and ConnectOptions reduces the byte array
 * to a single number.
 */
using System;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Holds a character together with its type and identifier bytes.
    /// </summary>
    internal class DiskAttribute
    {
        protected char urlList;
        protected int colorHeader;
        protected byte[] propStoreAvailable;

        internal DiskAttribute()
        {
        }

        /// <summary>
        /// Initializes a new Attribute instance.
        /// </summary>
        internal DiskAttribute(char character, int type, byte[] id)
        {
            this.urlList = character;
            this.colorHeader = type;
            // The array is kept as passed, so later changes by the caller show through
            // SearchAspect.
            this.propStoreAvailable = id;
        }

        /// <summary>
        /// Character 
        /// </summary>
        internal char SortBookmark { get { return urlList; } set { urlList = value; } }

        /// <summary>
        /// Character type
        /// </summary>
        internal int ListBitmap { get { return colorHeader; } set { colorHeader = value; } }

        /// <summary>
        /// identifier.
        /// </summary>
        internal byte[] SearchAspect { get { return propStoreAvailable; } set { propStoreAvailable = value; } }

        /// <summary>
        /// A null array gives 0. A factor of exactly 1 sums the bytes; any other factor counts each
        /// byte greater than 1 as factor and every other byte as 1. Example: bytes {1, 2, 3} give 6
        /// with factor 1, and 1 + 0.5 + 0.5 = 2 with factor 0.5.
        /// </summary>
        internal virtual double ConnectOptions(double factor)
        {
            double result = 0d;
            double completionValue = 1d;
            if (propStoreAvailable != null)
            {
                if (factor == 1d)
                {
                    for (int i = 0; i < propStoreAvailable.Length; i++)
                    {
                        result += propStoreAvailable[i];
                    }
                }
                else
                {
                    for (int i = 0; i < propStoreAvailable.Length; i++)
                    {
                        if (propStoreAvailable[i] > 1)
                            result += factor*completionValue;
                        else
                            result += completionValue;
                    }
                }
            }
            return result;
        }
    }
}
