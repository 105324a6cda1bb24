/*
 * Holds a MenuInfo array, two ints and two ReferenceService values, with no checks or logic. The
 * property names do not follow the fields: CheckProcess holds the items, NavigateDialog and
 * ChangeDialog hold the first and second int, and TestGroup and NavigateSelection hold the first
 * and second service.
 */
namespace MivaFen.Wpf
{
    internal class XmlFileOptions
    {
        private MenuInfo[] mItems;
        private int mFirstValue;
        private int mSecondValue;
        private ReferenceService mFirstService;
        private ReferenceService mSecondService;

        public XmlFileOptions() { }

        internal MenuInfo[] CheckProcess
        {
            get { return mItems; }
            set { mItems = value; }
        }

        internal int NavigateDialog
        {
            get { return mFirstValue; }
            set { mFirstValue = value; }
        }

        internal int ChangeDialog
        {
            get { return mSecondValue; }
            set { mSecondValue = value; }
        }

        internal ReferenceService TestGroup
        {
            get { return mFirstService; }
            set { mFirstService = value; }
        }

        internal ReferenceService NavigateSelection
        {
            get { return mSecondService; }
            set { mSecondService = value; }
        }
    }
}
