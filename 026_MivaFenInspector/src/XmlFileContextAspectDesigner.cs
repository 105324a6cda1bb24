/*
 * Public data record with no methods; its array of ViewManagerAspectDesigner records stays null
 * until a caller assigns one.
 */
using System.Windows.Forms;
namespace MivaFen.Inspector
{
    internal class XmlFileContextAspectDesigner
    {
        public int firstContainer;
        public uint activeAddress;
        public BitmapScopeContextEditor userDataDisposed;
        public uint currentNode;
        public uint addressSet;
        public ViewManagerAspectDesigner[] queryHeader;
    }
}
