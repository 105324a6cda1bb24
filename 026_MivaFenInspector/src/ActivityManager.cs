/*
 * Five members with implicit values zero through four, in declaration order.
 */
using System.Security.Permissions;
using System.Security;


namespace MivaFen.Inspector
{
    public enum ActivityManager
    {
        firstContainer,
        activeAddress,
        userDataDisposed,
        currentNode,
        addressSet
    }
}
