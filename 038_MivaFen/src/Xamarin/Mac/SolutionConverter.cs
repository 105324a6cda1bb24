namespace MivaFen.Xamarin.Mac
{
    internal struct SolutionConverter
    {
        internal static readonly int fontHeader;

        internal static readonly int reasonPosition = 4096;

        internal static readonly int messageToken = 1024;

        internal static readonly int outputHeader = 4;

        internal static readonly int dataList = 2;

        internal static readonly int nodeCollection = 4;

        internal static readonly int variableList = 3;

        internal static readonly int valuesList = 1;

        internal static readonly int childSession = 16;

        internal static readonly int categoryEnabled = 2;

        internal static readonly int colorEnabled = 32;

        internal static readonly int childData = 4;

        internal static readonly int activeFilter = 8;

        internal static readonly int reasonCache = 4;

        static SolutionConverter()
        {
            fontHeader = variableList * nodeCollection - dataList;
        }
    }
}
