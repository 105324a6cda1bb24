/*
 * Collection of ToolboxManager objects. CloseConnection sums the ViewOutline values of all items
 * on every read, and it yields 0 when the collection is empty.
 */
using System.Security.Cryptography;
using MivaFen;
using System.Collections.ObjectModel;

namespace MivaFen.Mono
{
    internal class DirectoryLoader : Collection<ToolboxManager>
    {
        internal DirectoryLoader()
        {
        }

        internal double CloseConnection
        {
            get
            {
                double a = 0d;
                int b = 0;
                while (b < Count)
                {
                    a += base[b].ViewOutline;
                    b++;
                }

                return a;
            }
        }
    }
}
