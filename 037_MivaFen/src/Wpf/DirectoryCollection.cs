/*
 * Keeps ActionSite items in the inherited dataInitialized list, ordered by text direction as
 * SplitView adds them. Text reads the list back to front. GenerateView and ListPath trim items
 * with ConnectFile set from both ends, leaving the range that DetachTeltanex sums.
 */
using System.Linq;
using System.Text;

namespace MivaFen.Wpf
{
    internal class DirectoryCollection : StoreStack
    {
        internal DirectoryCollection()
        { }

        public override string Text
        {
            get
            {
                var queryToken = new StringBuilder();
                // Appends from the last item to the first.
                for (var i = dataInitialized.Count - 1; i >= 0; i--)
                {
                    queryToken = queryToken.Append(dataInitialized[i].AttachQueue);
                }

                return queryToken.ToString();
            }
        }

        internal override bool DeployCommand
        {
            get
            {
                return dataInitialized.Count > 0 && dataInitialized[0].InsertMenuItem == ProcessInfo.dataInitialized;
            }
        }

        internal override int GenerateView
        {
            get
            {
                var i = 0;
                // Counts the leading items with ConnectFile set. If every item has it set, the
                // result equals Count.
                while (i < dataInitialized.Count && dataInitialized[i].ConnectFile)
                {
                    i++;
                }

                return i;
            }
        }

        internal override int ListPath
        {
            get
            {
                // Index of the last item whose ConnectFile is false, or -1 if there is none.
                var i = dataInitialized.Count - 1;
                while(i >= 0 && dataInitialized[i].ConnectFile)
                {
                    i--;
                }

                return i;
            }
        }

        internal override StoreStack OrderVector()
        {
            return new DirectoryCollection();
        }


        /// <summary>
        /// Sums OrderVector(false) from GenerateView to ListPath inclusive. Flags [true, false,
        /// true, false, true] give the range 1..3. If every item has ConnectFile set, the range is
        /// empty and the sum is 0.
        /// </summary>
        internal override double DetachTeltanex
        {
            get
            {
                double dataInitialized = 0;
                var imax = ListPath;
                for (var i = GenerateView; i <= imax; i++)
                {
                    dataInitialized += this.dataInitialized[i].OrderVector(false);
                }

                return dataInitialized;
            }
        }

        /// <summary>
        /// Right-to-left items always go to the front. Any other item starts a run at the front
        /// when the previous item is null or right-to-left. Each later item in the run is inserted
        /// at nextTimer, after the earlier ones. Example: adding A (right-to-left), then B and C
        /// gives [B, C, A], which Text reads as A, C, B.
        /// </summary>
        internal override void SplitView(ActionSite queryToken)
        {
            if (queryToken.DisconnectAspect == Graphics.Text.PdfTextDirection.RightToLeft)
            {
                dataInitialized.Insert(0, queryToken);
            }
            else if (currentNames == null || currentNames.DisconnectAspect == Graphics.Text.PdfTextDirection.RightToLeft)
            {
                dataInitialized.Insert(0, queryToken);
                nextTimer = 1;
            }
            else
            {
                dataInitialized.Insert(nextTimer, queryToken);
                ++nextTimer;
            }

            currentNames = queryToken;
        }
    }
}
