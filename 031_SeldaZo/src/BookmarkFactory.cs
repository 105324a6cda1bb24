/*
 * Looks up parameter records for a position by binary search over inclusive ranges in flat integer
 * tables, and falls back to a default record when no range matches. DisposeImage and
 * IncreaseConfig both go through DeployStub, which writes the chosen record into the caller's
 * double array. IncreaseConfig runs a second lookup when its first one misses. CheckDevice is
 * separate: it maps a position through HideDomain, FormatStub and PublishComponent.
 */
namespace SeldaZo
{
    internal class BookmarkFactory
    {
        internal BookmarkFactory()
        {
            // Default record for DisposeImage: a range that spans the full ushort span, with 1000
            // as its third value.
            this.SortAddin = new[]
                             {
                                 0,
                                 ushort.MaxValue,
                                 1000
                             };
            // Default record for the ReplaceDisk lookup; its five entries set the record width for
            // that table.
            this.TestConnection = new[]
                                  {
                                      0,
                                      ushort.MaxValue,
                                      -1000,
                                      500,
                                      880
                                  };
            this.UncheckStore = new ushort[0];
            this.DetachOutline = true;
        }

        internal int ReduceControl { get; set; }

        internal double PublishCommand { get; set; }

        internal bool DisposeImage(int urlPosition, double[] filterEnabled)
        {
            return this.DeployStub(urlPosition, filterEnabled, this.TestStore, this.SortAddin);
        }

        internal double RemoveServer { get; set; }

        internal double CloneBuilder { get; set; }

        internal double ReduceTreeNode { get; set; }

        internal double ViewIcon { get; set; }

        internal double FreeConfig { get; set; }

        internal PackageSite ReplaceGroup { get; set; }

        internal bool DeleteDirectory { get; set; }
        internal bool DetachOutline { get; set; }

        internal DomainList DeleteClient { get; set; }

        internal DomainList DeleteNode { get; set; }

        internal DomainList HideDomain { get; set; }

        internal ushort[] PublishComponent { get; set; }

        internal ushort[] UncheckStore { get; set; }

        internal void IncreaseConfig(int urlPosition, double[] filterEnabled)
        {
            // On a miss, filterEnabled already holds the TestConnection defaults, and only element
            // 3 is replaced, with half the third value of the TestStore record. Example: a
            // TestStore record {100,200,1400} and position 150 give filterEnabled[3] = 700.
            // filterEnabled needs at least five elements.
            if (!this.DeployStub(urlPosition, filterEnabled, this.ReplaceDisk, this.TestConnection))
            {
                double[] destination = new double[3];
                bool flag = this.DeployStub(urlPosition, destination, this.TestStore, this.SortAddin);
                filterEnabled[3] = destination[2] / 2.0;
            }
        }

        internal int[] SortAddin { get; set; }

        internal int[] TestStore { get; set; }

        internal int[] TestConnection { get; set; }

        internal int[] ReplaceDisk { get; set; }

        /// <summary>
        /// Each table is a flat run of records, each versionID.Length long, whose first two entries
        /// are an inclusive [low, high] range. The records must be sorted and must not overlap for
        /// the search to work. Returns true only when a range holds urlPosition; otherwise it
        /// copies versionID and returns false.
        /// </summary>
        internal bool DeployStub(int urlPosition, double[] filterEnabled, int[] rootReason, int[] versionID)
        {
            int length = versionID.Length;
            bool flag = false;
            if (rootReason == null)
            {
                System.Array.Copy(versionID, filterEnabled, length);
            }
            else
            {
                int index = 0;
                // Index of the last whole record; for example, 6 entries with width 3 give records
                // 0 to 1. An empty versionID would divide by zero here.
                int num3 = (rootReason.Length / length) - 1;
                while (index <= num3)
                {
                    int num4 = (index + num3) >> 1;
                    if (urlPosition < rootReason[length * num4])
                    {
                        num3 = num4 - 1;
                        continue;
                    }
                    if (urlPosition > rootReason[(length * num4) + 1])
                    {
                        index = num4 + 1;
                        continue;
                    }
                    System.Array.Copy(rootReason, length * num4, filterEnabled, 0, length);
                    flag = true;
                    break;
                }
                if (!flag)
                {
                    System.Array.Copy(versionID, filterEnabled, length);
                }
            }
            return flag;
        }

        internal int CheckDevice(int urlPosition)
        {
            // ReplaceGroup must be non-null; without a FormatStub the position is returned
            // unchanged.
            var formatStub = ReplaceGroup.FormatStub;

            if (formatStub != null)
            {
                if (HideDomain != null)
                {
                    urlPosition = HideDomain.ReduceControl(urlPosition);
                    urlPosition = formatStub.ExtractFunction(urlPosition);
                }

                // A mapped position that is negative or past the table's end is returned as it is,
                // not looked up.
                if ((PublishComponent != null) && (urlPosition < PublishComponent.Length) && (urlPosition >= 0))
                {
                    return PublishComponent[urlPosition];
                }

                return urlPosition;
            }

            return urlPosition;
        }
    }
}
