/*
 * Holds an array of TreeNodeDesigner, two integers and two ToolbarSite values, each read and
 * written through an internal property that stores or returns its field with no checks.
 */
namespace MivaFen.Xamarin.Android
{
    internal class ClientContext
    {
        /// <summary>
        /// RemoveVector's setter keeps the array reference it is given rather than a copy, so
        /// element changes made by the caller show through this context too.
        /// </summary>
        private TreeNodeDesigner[] designers;

        private int firstValue;

        private int secondValue;

        private ToolbarSite startSite;

        private ToolbarSite endSite;

        internal TreeNodeDesigner[] RemoveVector
        {
            get
            {
                return this.designers;
            }
            set
            {
                this.designers = value;
            }
        }

        /// <summary>
        /// ViewServer maps to firstValue and SearchImage to secondValue; both are 0 until set.
        /// </summary>
        internal int ViewServer
        {
            get
            {
                return this.firstValue;
            }
            set
            {
                this.firstValue = value;
            }
        }

        internal int SearchImage
        {
            get
            {
                return this.secondValue;
            }
            set
            {
                this.secondValue = value;
            }
        }

        /// <summary>
        /// OpenImage reads and writes startSite, and CheckBookmark reads and writes endSite.
        /// </summary>
        internal ToolbarSite OpenImage
        {
            get
            {
                return this.startSite;
            }
            set
            {
                this.startSite = value;
            }
        }

        internal ToolbarSite CheckBookmark
        {
            get
            {
                return this.endSite;
            }
            set
            {
                this.endSite = value;
            }
        }
    }
}
