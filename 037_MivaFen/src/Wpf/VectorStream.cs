/*
 * Holds an array of Unicode code points with an associated FunctionSettings and splits the decoded
 * text into words separated by spaces or newlines.
 */
using System;
using System.Text;

namespace MivaFen.Wpf
{
    internal class VectorStream
    {
        #region Private Fields

        private int[] activeCancel;
        private FunctionSettings optionsHandle;

        #endregion Private Fields

        #region Internal Constructors

        internal VectorStream(int[] activeCancel, FunctionSettings optionsHandle)
        {
            this.activeCancel = activeCancel;
            this.optionsHandle = optionsHandle;
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal int[] DeployPartition
        {
            get
            {
                return this.activeCancel;
            }
        }

        internal FunctionSettings DeleteBookmark
        {
            get
            {
                return this.optionsHandle;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        /// <summary>
        /// Converts each code point with Char.ConvertFromUtf32, which throws for surrogate or
        /// out-of-range values. It then splits on spaces and newlines and drops empty pieces.
        /// Example: 72, 105, 32, 32, 10, 79, 75 gives "Hi" and "OK".
        /// </summary>
        internal string[] DeleteConnection()
        {
            StringBuilder lUnicodeString = new StringBuilder();
            for (int index = 0; index < this.activeCancel.Length; index++)
            {
                lUnicodeString.Append(Char.ConvertFromUtf32(this.activeCancel[index]));
            }

            return lUnicodeString.ToString().Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        #endregion Internal Methods
    }
}
