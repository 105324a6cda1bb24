/*
 * Pairs a run's code points with its run info (DialogService). FindVector rebuilds the string from
 * the code points and splits it into words on space and line feed, dropping empty entries.
 */
using System;
using System.Text;

namespace MivaFen.Wpf
{
    internal class MenuList
    {
        #region Fields

        private readonly int[] codePoints;
        private readonly DialogService runInfo;

        #endregion Fields

        #region Constructors

        internal MenuList(int[] codePoints, DialogService runInfo)
        {
            this.codePoints = codePoints;
            this.runInfo = runInfo;
        }

        #endregion Constructors

        #region Properties

        internal int[] ConnectPath
        {
            get { return codePoints; }
        }

        internal DialogService SortImage
        {
            get { return runInfo; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Example: code points 72, 105, 32, 32, 10, 79 give "Hi  \nO" and the words "Hi" and "O".
        /// Char.ConvertFromUtf32 throws for values that are surrogate code points or lie above
        /// 0x10FFFF.
        /// </summary>
        internal string[] FindVector()
        {
            var sb = new StringBuilder();
            for (int i = 0; i < this.codePoints.Length; ++i)
            {
                sb.Append(Char.ConvertFromUtf32(this.codePoints[i]));
            }
            return sb.ToString().Split(new char[] { (char)32, (char)0xa }, StringSplitOptions.RemoveEmptyEntries);
        }

        #endregion Methods
    }
}
