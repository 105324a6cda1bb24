/*
 * Holds per-context settings and resolves numeric values into fixed-width records by binary search
 * over sorted range tables. FreeMenu does the search and falls back to a default record.
 * ReduceTemplate and ClosePartition apply it to two table and default pairs. ExtractActivity maps
 * an index through ProcessGroup, SortRegistry.SaveView and TestConfig.
 */
namespace MivaFen.Render.Xamarin.Android
{
    class AddinContext
    {
        internal AddinContext ()
        {
            // Each default array's length sets the record width used to read its table: 3 ints
            // here, 5 for ToggleAssistant.
            FormatComponent = new int[] { 0, 65535, 1000 };
            ToggleAssistant = new int[] { 0, 65535, -1000, 500, 880 };
            FindPartition = new ushort[] { };
            ReplaceContext = true;
        }
        internal int RegisterAddin { get; set; }
        internal double ClearDevice { get; set; }
        internal double AttachMethod { get; set; }
        internal double DisposeDevice { get; set; }
        internal double FindSelection { get; set; }
        internal double AddOutline { get; set; }
        internal double FreeComponent { get; set; }
        internal DeploymentSite SortRegistry { get; set; }
        internal bool AllocateIcon { get; set; }
        internal bool ReplaceContext { get; set; }
        internal OutlineType ExitSymbol { get; set; }
        internal OutlineType ResolvePackage { get; set; }
        internal OutlineType ProcessGroup { get; set; }
        internal ushort[] TestConfig { get; set; }
        internal ushort[] FindPartition { get; set; }
        internal int[] FormatComponent { get; set; }
        internal int[] ConnectAction { get; set; }
        internal int[] ToggleAssistant { get; set; }
        internal int[] JoinPackage { get; set; }
        internal bool ReduceTemplate(int valueA, double[] valueB)
        {
            return FreeMenu(valueA, valueB, ConnectAction, FormatComponent);
        }
        internal void ClosePartition(int valueA, double[] valueB)
        {
            // valueB needs at least five slots. If valueA has no JoinPackage record, the five
            // defaults are copied and slot 3 is then replaced by half the third value of the
            // ConnectAction record, or 1000/2 = 500 when that lookup falls back too.
            if (!FreeMenu(valueA, valueB, JoinPackage, ToggleAssistant))
            {
                double[] metrics;
                metrics = new double[3];
                FreeMenu(valueA, metrics, ConnectAction, FormatComponent);
                valueB[3] = metrics[2] / 2;                
            }
        }
        /// <summary>
        /// ranges is a flat array of records, each defaults.Length ints long and starting with an
        /// inclusive low and high bound. Records must be sorted ascending and must not overlap. The
        /// matching record, or else defaults, is copied into valueB with int-to-double widening. A
        /// null table still copies defaults but returns false.
        /// </summary>
        internal bool FreeMenu(int valueA, double[] valueB, int[] ranges, int[] defaults)
        {
            int stride;
            stride = defaults.Length;
            bool found = false;
            if (ranges == null)
            {
	            System.Array.Copy(defaults, valueB, stride);
            }
            else
            {
                int low;
                low = 0;
                int high;
                // Example: six entries with stride 3 give high = 1. For {0,99,5, 100,199,7}, a
                // valueA of 150 skips record 0 because 150 > 99, then matches record 1.
                high = ranges.Length / stride - 1;
                while (low <= high)
                {
                    int middle;
                    // + binds tighter than >>, so this is (low + high) / 2.
                    middle = low + high >> 1;
                    if (valueA < ranges[stride * middle])
                    {
                        high = middle - 1;
                    }
                    else if (valueA > ranges[stride * middle + 1])
                    {
                        low = middle + 1;
                    }
                    else
                    {
                        System.Array.Copy(ranges, stride * middle, valueB, 0, stride);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    System.Array.Copy(defaults, valueB, stride);
                }
            }
            return found;
        }
        /// <summary>
        /// Without a SaveView the input comes back unchanged. Otherwise it is mapped through
        /// ProcessGroup and SaveView when ProcessGroup is set. The result is then replaced by its
        /// TestConfig entry only when it falls inside that array.
        /// </summary>
        internal int ExtractActivity(int valueA)
        {
            if (SortRegistry.SaveView != null)
            {
                if (ProcessGroup != null)
                {
                    valueA = ProcessGroup.CheckStore(valueA);
                    valueA = SortRegistry.SaveView.DisposeTemplate(valueA);
                }
                if (TestConfig != null && valueA < TestConfig.Length && valueA >= 0)
                    return TestConfig[valueA];
                return valueA;
            }
            return valueA;
        }
    }
}
