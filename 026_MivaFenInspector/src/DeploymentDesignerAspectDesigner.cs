/*
 * Plain record of five public ints, all zero until set, with no behavior.
 */
using System.Windows.Forms;
namespace MivaFen.Inspector
{
    internal class DeploymentDesignerAspectDesigner
    {
        public int firstContainer;
        public int activeAddress;
        public int userDataDisposed;
        public int currentNode;
        public int addressSet;
    }
}
