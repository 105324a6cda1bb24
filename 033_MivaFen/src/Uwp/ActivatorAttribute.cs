/*
 * Holds a fixed seven-row, six-column table of DirectoryService entries, each a triple of two byte
 * values and a short that the constructor stores and three getter-only properties return. Callers
 * index the table by row and then by column and read the triple. Nothing in this class changes an
 * entry after the static initialiser builds the table.
 */
namespace MivaFen.Uwp {
    internal class ActivatorAttribute {

        /// <summary>
        /// Every row has six entries and begins with the same two, (7, 7, 0) and then (7, 0, 2), so
        /// rows differ only from the third column on. In the data shown, the first value ranges
        /// from 0 to 7, the second from 0 to 3 outside the shared first column, and the third from
        /// 0 to 6. Reading parentLine[1][4] gives 7, 2 and 5.
        /// </summary>
        internal static DirectoryService[][] parentLine =
        {
			new DirectoryService[] { new DirectoryService(7, 7, 0), new DirectoryService(7, 0, 2), new DirectoryService(7, 0, 1), new DirectoryService(7, 0, 2), new DirectoryService(7, 0, 1), new DirectoryService(7, 0, 6) },
			new DirectoryService[] { new DirectoryService(7, 7, 0), new DirectoryService(7, 0, 2), new DirectoryService(7, 0, 1), new DirectoryService(7, 0, 2), new DirectoryService(7, 2, 5), new DirectoryService(7, 0, 6) },
			new DirectoryService[] { new DirectoryService(7, 7, 0), new DirectoryService(7, 0, 2), new DirectoryService(6, 1, 1), new DirectoryService(6, 1, 3), new DirectoryService(6, 1, 4), new DirectoryService(6, 1, 6) },
			new DirectoryService[] { new DirectoryService(7, 7, 0), new DirectoryService(7, 0, 2), new DirectoryService(4, 1, 1), new DirectoryService(4, 1, 3), new DirectoryService(4, 1, 4), new DirectoryService(4, 1, 6) },
			new DirectoryService[] { new DirectoryService(7, 7, 0), new DirectoryService(7, 0, 2), new DirectoryService(5, 0, 1), new DirectoryService(5, 0, 2), new DirectoryService(5, 2, 5), new DirectoryService(5, 0, 6) },
			new DirectoryService[] { new DirectoryService(7, 7, 0), new DirectoryService(7, 0, 2), new DirectoryService(0, 0, 1), new DirectoryService(0, 0, 2), new DirectoryService(0, 2, 5), new DirectoryService(0, 0, 6) },
			new DirectoryService[] { new DirectoryService(7, 7, 0), new DirectoryService(7, 0, 2), new DirectoryService(7, 0, 1), new DirectoryService(7, 0, 2), new DirectoryService(7, 3, 5), new DirectoryService(7, 0, 6) }
        };

        /// <summary>
        /// Has no setters: the three fields are assigned only in the constructor, so an entry keeps
        /// its values for the life of the table.
        /// </summary>
        internal class DirectoryService {

            private byte previousAction;
            private byte currentAction;
            private short nextState;

            internal DirectoryService(byte previousAction, byte currentAction, short nextState) {

                this.previousAction = previousAction;
                this.currentAction = currentAction;
                this.nextState = nextState;

            }

            /// <summary>
            /// Maps to the first constructor argument. The property names do not follow the field
            /// names, so go by this mapping when reading the table.
            /// </summary>
            internal byte QuotePlugin {

                get {

                    return previousAction;

                }

            }

            /// <summary>
            /// Maps to the second constructor argument.
            /// </summary>
            internal byte RegisterMemory {

                get {

                    return currentAction;

                }

            }

            /// <summary>
            /// Maps to the third constructor argument, the only value stored as a short rather than
            /// a byte.
            /// </summary>
            internal short ReduceOptions {

                get {

                    return nextState;

                }

            }

        }

    }

}
