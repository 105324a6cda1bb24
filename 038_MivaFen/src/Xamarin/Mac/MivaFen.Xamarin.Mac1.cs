/*
 * Plain holder of an integer, a ConditionContext and a flag, each read and written through its own
 * property with no checks or side effects.
 */
namespace MivaFen.Xamarin.Mac {
    
    
    internal class BitmapSet {
        
        private int firstGenerator;

        private ConditionContext childData;

        private bool addressDisposed;

        /// <summary>
        /// The empty constructor leaves the fields at their defaults of 0, null and false.
        /// </summary>
        public BitmapSet() {
        }
        
        internal int PrintBookmark {
            get {
                return this.firstGenerator;
            }
            set {
                this.firstGenerator = value;
            }
        }
        
        internal ConditionContext RebuildRegistry {
            get {
                return this.childData;
            }
            set {
                this.childData = value;
            }
        }
        
        internal bool RemoveEditor {
            get {
                return this.addressDisposed;
            }
            set {
                this.addressDisposed = value;
            }
        }
    }
}
