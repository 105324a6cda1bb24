using System.Windows.Forms;
using System.Threading;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Stack node: the event of a waiting thread and the next node.
    /// </summary>
    internal class FileAttributeAspectDesigner
    {
        public EventWaitHandle firstContainer;
        public FileAttributeAspectDesigner activeAddress;
    }
}
