using System.Collections.Generic;
using MivaFen.Core.Xml;

using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Inspector
{
    public partial class StubQueue
    {
        /// <summary>
        /// OrderComponent for a child list: finds the entry with the path's name in the list, or adds
        /// a new one, and overwrites its Content. It never returns null, so callers can chain on it.
        /// </summary>
        private XmlNode SelectProcess(List<XmlNode> lineAvailable, string managerInitialized, string activeMessage, XmlNameCache lastPropStore)
        {
            XmlName name = lastPropStore.GetName(managerInitialized);
            XmlNode node = lineAvailable.Find(n => name.Equals(n.Name));
            if (node == null)
            {
                node = new XmlNode(name);
                lineAvailable.Add(node);
            }

            node.Content = activeMessage;
            return node;
        }
    }
}
