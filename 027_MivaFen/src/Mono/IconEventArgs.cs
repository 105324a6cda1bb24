/*
 * A plain holder for four integers, with a copy constructor and an in-place copy method that both
 * take every field from another instance.
 */
namespace MivaFen.Mono {
    internal class IconEventArgs {
        private int urlDisposed;
        private int dataWindow;
        private int servicePosition;
        private int lockHandle;

        internal IconEventArgs() {
        }

        /// <summary>
        /// The fields are all ints, so the new object shares no state with rootValue. A null
        /// rootValue throws NullReferenceException.
        /// </summary>
        internal IconEventArgs(IconEventArgs rootValue) {
            urlDisposed = rootValue.urlDisposed;
            dataWindow = rootValue.dataWindow;
            servicePosition = rootValue.servicePosition;
            lockHandle = rootValue.lockHandle;
        }

        internal int DisposeDomain {
            get {return urlDisposed;}
            set {urlDisposed = value;}
        }

        internal int CheckTemplate {
            get {return dataWindow;}
            set {dataWindow = value;}
        }

        internal int CloneView {
            get {return servicePosition;}
            set {servicePosition = value;}
        }

        internal int NavigateImage {
            get {return lockHandle;}
            set {lockHandle = value;}
        }

        /// <summary>
        /// Overwrites all four fields of this existing instance, whereas the copy constructor
        /// builds a new object. Any holder of a reference to this instance sees the new values.
        /// </summary>
        internal void SearchBitmap(IconEventArgs rootValue) {
            urlDisposed = rootValue.urlDisposed;
            dataWindow = rootValue.dataWindow;
            servicePosition = rootValue.servicePosition;
            lockHandle = rootValue.lockHandle;
        }
    }
}
