/*
 * Holds a reference made of an address and an ID and prints it as "address:id". It serializes as
 * the two numbers written through BookmarkLoader.RebuildAddin, followed by ">". Two NodeTables
 * match under CheckAddin only when both parts are equal.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Globalization;

    /// <summary>
    /// NodeTable class
    /// </summary>
    public class NodeTable : OptionsConverter
    {
        #region Fields (2)

        private long addressAvailable;
        private int idAvailable;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// Create NodeTable
        /// </summary>
        public NodeTable()
        {
            // Tags the object as the lineAvailable kind for code that switches on ShowServer.
            lastUrl = ProcessDesigner.lineAvailable;
        }

        /// <summary>
        /// The address arrives as an int and is widened into the long field; SaveComponent can
        /// later set a value outside the int range.
        /// </summary>
        public NodeTable(int addr, int id) : this()
        {
            addressAvailable = addr;
            idAvailable = id;
        }

        #endregion Constructors

        #region Properties (2)

        /// <summary>
        /// Gets or sets address value
        /// </summary>
        public long SaveComponent
        {
            get
            {
                return addressAvailable;
            }
            set
            {
                addressAvailable = value;
            }
        }

        /// <summary>
        /// Gets or sets ID value
        /// </summary>
        public int NavigateActivity
        {
            get
            {
                return idAvailable;
            }
            set
            {
                idAvailable = value;
            }
        }

        #endregion Properties

        #region methods

        /// <summary>
        /// returns a string that represents the current object
        /// </summary>
        public override string ToString()
        {
            CultureInfo infoProvider = CultureInfo.InvariantCulture;
            string format = "{0}:{1}";
            object[] params1 = new object[2];
            params1[0] = addressAvailable;
            params1[1] = idAvailable;
            // Uses the invariant culture, so address 12 and ID 0 always give "12:0".
            return String.Format(infoProvider, format, params1);
        }

        /// <summary>
        /// Format data
        /// </summary>
        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
        {
            var stream = lineAvailable.DisposeMethod;
            // The ID is widened to long so both numbers go through one RebuildAddin call in a
            // single array.
            var tempVar1 = new long[2];
            tempVar1[0] = addressAvailable;
            tempVar1[1] = idAvailable;
            BookmarkLoader.RebuildAddin(stream, tempVar1);
            BookmarkLoader.NavigateXmlFile(lineAvailable.DisposeMethod, ">");
        }

        protected internal override bool CheckAddin(OptionsConverter lineAvailable)
        {
            NodeTable addr = lineAvailable as NodeTable;
            if (addr == null)
            {
                return false;
            }
            // Returns false as soon as either part differs; for example, 5:0 against 5:1 gives
            // false.
            return (addr.SaveComponent != SaveComponent || addr.NavigateActivity != NavigateActivity) ? false : true;
        }

        #endregion methods

    }
}
