/*
 * Derives from SelectionCollection and adds only an empty constructor.
 */
using System.Net.Sockets;
using System.Security;

namespace MivaFen.Mono
{
    internal class ServerScope : SelectionCollection
    {
        public ServerScope()
        {
        }
    }
}
