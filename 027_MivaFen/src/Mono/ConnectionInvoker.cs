/*
 * A StoreLayout variant that keeps its words in userDataSet, where right-to-left words are always
 * put at the front and reasonList marks where the next left-to-right word goes. Text reads the
 * list backwards. The width counts only the words between the first and the last entry whose
 * ReplaceSelection is false.
 */
using System.Text;

using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
    internal class ConnectionInvoker : StoreLayout
    {
        internal ConnectionInvoker()
            : base()
        { }

        #region Properties and Indexers

        /// <summary>
        /// Returns the text with the words in reverse of their stored order.
        /// </summary>
        public override string Text
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                for (int i = this.userDataSet.Count - 1; i >= 0; --i)
                    builder.Append(userDataSet[i].BatchBuildStub);

                return builder.ToString();
            }
        }

        /// <summary>
        /// False for an empty list; otherwise it compares the first entry's PublishOutline with
        /// ControlService.userDataSet.
        /// </summary>
        internal override bool ExitAssembly
        {
            get
            {
                return this.userDataSet.Count > 0 ?
                    this.userDataSet[0].PublishOutline == MivaFen.Mono.ControlService.userDataSet : false;
            }
        }

        /// <summary>
        /// Index of the first entry whose ReplaceSelection is false; it equals Count when every
        /// entry has it set or the list is empty.
        /// </summary>
        internal override int DisposeEmulator
        {
            get
            {
                int min = 0;
                while (min < userDataSet.Count && userDataSet[min].ReplaceSelection)
                    min++;
                return min;
            }
        }

        /// <summary>
        /// Index of the last entry whose ReplaceSelection is false, or -1 when none is.
        /// </summary>
        internal override int CheckIcon
        {
            get
            {
                int max = userDataSet.Count - 1;
                while (max >= 0 && userDataSet[max].ReplaceSelection)
                    max--;
                return max;
            }
        }

        #endregion

        /// <summary>
        /// Returns a new, empty instance of this same type.
        /// </summary>
        internal override StoreLayout FormatControl()
        {
            return new ConnectionInvoker();
        }

        /// <summary>
        /// When DisposeEmulator exceeds CheckIcon, as for an empty or fully flagged list, the loop
        /// does not run and the width is 0.
        /// </summary>
        internal override double GenerateGroup
        {
            get
            {
                double width = 0;
                int max = this.CheckIcon;
                for (int i = this.DisposeEmulator; i <= max; ++i)
                    width += this.userDataSet[i].FormatControl(false);
                return width;
            }
        }

        /// <summary>
        /// Adding left-to-right A then B gives [A,B] with reasonList 2. A right-to-left C then
        /// gives [C,A,B]. A left-to-right D after C goes to index 0 and resets reasonList to 1,
        /// giving [D,C,A,B].
        /// </summary>
        internal override void ReplaceSymbol(BookmarkConverter word)
        {
            if (word.ListSolution == PdfTextDirection.RightToLeft)
                userDataSet.Insert(0, word);
            else if (activeKeywords == null || activeKeywords.ListSolution == PdfTextDirection.RightToLeft)
            {
                userDataSet.Insert(0, word);
                reasonList = 1;
            }
            else
            {
                userDataSet.Insert(reasonList, word);
                reasonList++;
            }
            activeKeywords = word;
        }

    }
}
