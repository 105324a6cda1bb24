/*
 * Holds three ushort values that are set at construction and can each be read and written through
 * its own property.
 */
namespace MivaFen.Render.Xamarin.Mac {
    internal class ReferenceQueue {
        private ushort first;
        private ushort second;
        private ushort third;
        internal ReferenceQueue(ushort first, ushort second, ushort third) {
            this.first = first;
            this.second = second;
            this.third = third;
        }
        /// <summary>
        /// The properties map in declaration order: JoinPlugin to first, PrintDockingPane to second
        /// and ChangeNode to third.
        /// </summary>
        internal ushort JoinPlugin {
            get {
                return first;
            }
            set {
                first = value;
            }
        }
        internal ushort PrintDockingPane {
            get {
                return second;
            }
            set {
                second = value;
            }
        }
        internal ushort ChangeNode {
            get {
                return third;
            }
            set {
                third = value;
            }
        }
    }
}
