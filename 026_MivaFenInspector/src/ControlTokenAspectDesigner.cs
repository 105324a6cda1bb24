/*
 * Public data record with no methods; four int arrays get fixed lengths when the object is built
 * (512, 256, 2 and 32), while the scalars start at zero and the three arrays of other record types
 * stay null until callers assign them.
 */
using System.Windows.Forms;
namespace MivaFen.Inspector
{
    internal class ControlTokenAspectDesigner
    {
        public double[] firstContainer;
        public int activeAddress;
        public int userDataDisposed;
        public int currentNode;
        public int addressSet;
        public int[] queryHeader = new int[512];
        /// <summary>
        /// Unlike the int arrays around it, this array is not preallocated and must be assigned
        /// before use.
        /// </summary>
        public AssistantSerializerAspectDesigner[] previousContainer;
        public int[] addressMap = new int[256];
        public int generatorCache;
        public int[] timer = new int[2];
        public double userDataID;
        public int handler;
        public int[] managerInstance = new int[32];
        public MenuItemHelperAspectDesigner[] lockAvailable;
        public int lastColor;
        public int managerLength;
        public DeploymentDesignerAspectDesigner[] valuesPosition;
    }
}
