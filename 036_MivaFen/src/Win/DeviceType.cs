/*
 * Declares DeviceType's three int constants, valued 0, 1 and 2, under the same names as
 * DatabaseCollection.
 */
using System.Security;
using MivaFen.Win;

namespace MivaFen.Win
{
    internal class DeviceType
    {
        internal const int reasonSet = 0;

        internal const int wrapperSet = 1;

        internal const int queryID = 2;
    }
}
