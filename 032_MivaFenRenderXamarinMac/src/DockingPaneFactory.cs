/*
 * Holds a group of internal numeric and array fields and has no behavior of its own. The empty
 * constructor leaves every array field null and every numeric field zero, so any reader must
 * handle null arrays until something assigns them.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    class DockingPaneFactory
    {
        internal double[] fontHeader;

        internal double[] reasonPosition;

        internal double[] messageToken;

        internal double[] outputHeader;

        internal double dataList;

        internal int nodeCollection;

        internal int variableList;

        internal int valuesList;

        internal int childSession;

        internal double[] categoryEnabled;

        internal double[] colorEnabled;

        internal double childData;

        internal double activeFilter;

        internal int reasonCache;

        internal int windowCollection;

        internal double nodeInstance;

        internal int childKeywords;

        internal uint messageCache;
        internal int containerSet;
        internal int valuesEnabled;

        internal DockingPaneFactory()
        {
        }
    }
}
