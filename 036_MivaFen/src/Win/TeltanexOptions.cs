/*
 * Holds a mutable singly linked node carrying two ints. JoinIcon is the next link and is null
 * after construction, while FormatGroup and ViewForm start as the constructor's first and second
 * arguments.
 */
namespace MivaFen.Win {
    internal class TeltanexOptions {
        TeltanexOptions namesList;
        int nextUri;
        int nameInstance;

        /// <summary>
        /// The first argument goes into the field behind FormatGroup and the second into the one
        /// behind ViewForm.
        /// </summary>
        internal TeltanexOptions(int namesList, int nextUri) {
            this.nextUri = namesList;
            this.nameInstance = nextUri;
        }

        internal TeltanexOptions JoinIcon {
            get {
                return namesList;
            }
            set {
                namesList = value;
            }
        }

        internal int FormatGroup {
            get {
                return nextUri;
            }

            set {
                nextUri = value;
            }
        }

        internal int ViewForm {
            get {
                return nameInstance;
            }
            set {
                nameInstance = value;
            }
        }
    }
}
