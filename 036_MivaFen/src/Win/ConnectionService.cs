/*
 * A name that writes its raw value directly, without the PaneAttribute.DisconnectMemory step that
 * PdfCosName uses.
 */
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Win
{
    internal class ConnectionService : PdfCosName
    {
        public ConnectionService(string value) : base(value) { }

        internal override void OrderTemplate(MenuItemContext saveContext, long knownObjectNumber)
        {
            DirectoryInvoker.ConnectActivity(saveContext.FindComponent, value);
        }
    }
}
