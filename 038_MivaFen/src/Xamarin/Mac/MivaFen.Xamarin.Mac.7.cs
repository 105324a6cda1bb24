/*
 * Describes an inclusive span of a ReferenceSerializer array, where two indices pick its first and
 * last elements and the span length is derived from them. The array can be swapped through
 * LoadDevice while the indices stay fixed, so the element getters then read the new array at the
 * old positions. Each instance also carries a link to another AspectProvider, three integer slots
 * and two ConnectionStack slots, which callers read and write through properties and which no
 * computation here uses.
 */
namespace MivaFen.Xamarin.Mac {
    using MivaFen.Graphics;
    
    
    internal class AspectProvider {
        
        private AspectProvider firstGenerator;

        private ReferenceSerializer[] childData;

        /// <summary>
        /// Index of the span's first element in childData, set only by the constructor and read
        /// back through OrderView; sessionList holds the last index the same way and is read
        /// through SortToolbar.
        /// </summary>
        private int addressDisposed;

        private int sessionList;

        private int nextOptions;

        private int currentNames;

        /// <summary>
        /// Always starts at 0, and only DisableMethod changes it.
        /// </summary>
        private int childManager;

        private int rootMessage;

        private ConnectionStack nextVariable;

        private ConnectionStack captionID;

        private ReferenceSerializer[] lineToken;

        /// <summary>
        /// Parameters are not stored under their own names: firstGenerator goes to ListTeltanex,
        /// nextOptions to BatchBuildDatabase and currentNames to the field nextOptions. The
        /// parameter named firstGenerator is an int and never sets the linked AspectProvider, which
        /// starts null.
        /// </summary>
        internal AspectProvider(int firstGenerator, ReferenceSerializer[] childData, int addressDisposed, int sessionList, int nextOptions, int currentNames) {
            this.currentNames = firstGenerator;
            this.childData = childData;
            this.addressDisposed = addressDisposed;
            this.sessionList = sessionList;
            this.rootMessage = nextOptions;
            this.nextOptions = currentNames;
            this.childManager = 0;
            // Both ConnectionStack slots start at the same static ConnectionStack.childData value
            // rather than null.
            this.nextVariable = ConnectionStack.childData;
            this.captionID = ConnectionStack.childData;
            // The second array slot starts null and is only set through ReduceMemory.
            this.lineToken = null;
            this.firstGenerator = null;
        }
        
        internal AspectProvider DeleteOptions {
            get {
                return this.firstGenerator;
            }
            set {
                this.firstGenerator = value;
            }
        }
        
        internal ReferenceSerializer[] LoadDevice {
            get {
                return this.childData;
            }
            set {
                this.childData = value;
            }
        }
        
        internal int OrderView {
            get {
                return this.addressDisposed;
            }
        }
        
        internal ReferenceSerializer DeleteFile {
            get {
                if ((this.childData == null)) {
                    return null;
                }
                // A null array gives null; otherwise the index is not checked, so a span outside
                // the array throws IndexOutOfRangeException.
                return this.childData[this.addressDisposed];
            }
        }
        
        internal int SortToolbar {
            get {
                return this.sessionList;
            }
        }
        
        internal ReferenceSerializer ListTemplate {
            get {
                if ((this.childData == null)) {
                    return null;
                }
                return this.childData[this.sessionList];
            }
        }
        
        internal int PublishVector {
            get {
                // Inclusive count of the span: indices 3 and 5 give 5 - 3 + 1 = 3, equal indices
                // give 1, and a last index below the first gives zero or a negative number.
                return ((this.sessionList - this.addressDisposed) 
                            + 1);
            }
        }
        
        internal int ListTeltanex {
            get {
                return this.currentNames;
            }
            set {
                this.currentNames = value;
            }
        }
        
        internal int DisableMethod {
            get {
                return this.childManager;
            }
            set {
                this.childManager = value;
            }
        }
        
        internal int BatchBuildDatabase {
            get {
                return this.rootMessage;
            }
            set {
                this.rootMessage = value;
            }
        }
        
        internal ConnectionStack TestCondition {
            get {
                return this.nextVariable;
            }
            set {
                this.nextVariable = value;
            }
        }
        
        internal ConnectionStack PrintMemory {
            get {
                return this.captionID;
            }
            set {
                this.captionID = value;
            }
        }
        
        internal ReferenceSerializer[] ReduceMemory {
            get {
                return this.lineToken;
            }
            set {
                this.lineToken = value;
            }
        }
    }
}
