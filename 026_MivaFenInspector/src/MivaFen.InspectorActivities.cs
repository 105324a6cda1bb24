/*
 * Declares ControlFactory: three integer constants, 0x00 to 0x02, and an empty public constructor.
 */
using System.Windows.Forms;
using MivaFen;
using MivaFen.Inspector;

namespace MivaFen.Inspector {
    internal class ControlFactory {
        internal const int lineAvailable = 0x00;
        internal const int managerInitialized = 0x01;
        internal const int activeMessage = 0x02;
        public ControlFactory () {
        }
    }
}
