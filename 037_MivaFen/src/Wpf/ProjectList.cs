/*
 * Holds a code-point array and its settings object; ShowSymbol turns the code points into a string
 * and splits it into words.
 */
using System;
using System.Linq;
using System.Text;

namespace MivaFen.Wpf
{
    internal class ProjectList
    {
        int[] codePoints;
        DirectorySettings settings;

        internal ProjectList(int[] codePoints, DirectorySettings settings)
        {
            this.codePoints = codePoints;
            this.settings = settings;
        }

        internal int[] OrderActivity
        {
            get
            {
                return codePoints;
            }
        }

        internal DirectorySettings OpenPackage
        {
            get
            {
                return settings;
            }
        }

        /// <summary>
        /// Only spaces and newlines separate words, and empty pieces are dropped; ConvertFromUtf32
        /// throws for surrogate or out-of-range values.
        /// </summary>
        internal string[] ShowSymbol()
        {
            StringBuilder query = new StringBuilder();

            for (int i = 0; i < codePoints.Length; i++)
            {
                query.Append(Char.ConvertFromUtf32(codePoints[i]));
            }

            return query.ToString().Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
