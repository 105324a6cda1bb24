/*
 * ContextQueue's DeploySelection ignores its argument. It returns 14.8 when there is no byte
 * table, otherwise 26 times the table length minus 49, so a one-byte table gives -23.0.
 */
namespace MivaFen.Inspector {
    using System.Security.Policy;

    internal class ContextQueue : WindowSettings {
        internal ContextQueue() {
        }
        internal ContextQueue(char reasonMap, int childGenerator, byte[] propStoreAvailable) : base(reasonMap, childGenerator, propStoreAvailable) {
        }
        internal override double DeploySelection(double reasonMap) {
            double length = 14.8;
            if (propStoreAvailable != null) {
                length = 26.0 * propStoreAvailable.Length - 49.0;
            }
            return length;
        }
    }
}
