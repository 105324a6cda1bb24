/*
 * Holds a mutable record of three 16-bit values and a VectorContext reference, set through the
 * constructor or the properties. JoinSelection adds two of the values, and DisposeDrive compares
 * two instances by UnregisterDirectory so that they can be sorted.
 */
namespace MivaFen.Win
{
    internal class StubSite
    {
        #region Private Fields

        private ushort userDataCollection;
        private ushort captionSet;
        private ushort urlDisposed;
        private VectorContext valuesAvailable;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Leaves all three numbers at 0 and EditMethod null.
        /// </summary>
        internal StubSite()
        {
        }

        /// <summary>
        /// The last argument sets ConnectGroup, so the argument order differs from the field order.
        /// </summary>
        internal StubSite(ushort userDataCollection, ushort urlDisposed, VectorContext valuesAvailable, ushort captionSet)
        {
            this.userDataCollection = userDataCollection;
            this.urlDisposed = urlDisposed;
            this.valuesAvailable = valuesAvailable;
            this.captionSet = captionSet;
        }

        #endregion Constructors

        #region Internal Properties

        internal ushort UnregisterDirectory
        {
            get
            {
                return this.userDataCollection;
            }
            set
            {
                this.userDataCollection = value;
            }
        }
        internal ushort TogglePage
        {
            get
            {
                return this.urlDisposed;
            }
            set
            {
                this.urlDisposed = value;
            }
        }
        internal ushort JoinSelection
        {
            get
            {
                // The sum is computed as an int and cast back, so in an unchecked context it wraps
                // past 65535: 65000 + 1000 = 66000 becomes 464.
                return (ushort)(this.userDataCollection + this.urlDisposed);
            }
        }
        internal VectorContext EditMethod
        {
            get
            {
                return this.valuesAvailable;
            }
            set
            {
                this.valuesAvailable = value;
            }
        }
        internal ushort ConnectGroup
        {
            get
            {
                return this.captionSet;
            }
            set
            {
                this.captionSet = value;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static int DisposeDrive(StubSite userDataCollection, StubSite urlDisposed)
        {
            // Both ushorts widen to int, so the difference cannot overflow and lies between -65535
            // and 65535. For example, 10 versus 300 gives -290, which orders the first instance
            // earlier.
            return userDataCollection.UnregisterDirectory - urlDisposed.UnregisterDirectory;
        }

        #endregion Internal Methods
    }
}
