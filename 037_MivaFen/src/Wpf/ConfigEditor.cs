/*
 * A list of ClientList entries; the constructor ignores its owner argument.
 */
using System.Collections.Generic;


namespace MivaFen.Wpf
{
    #pragma warning disable
    internal sealed class ConfigEditor : List<ClientList>
    {
        internal ConfigEditor(MemoryLoader owner)
            : base()
        {
        }
    }
}
