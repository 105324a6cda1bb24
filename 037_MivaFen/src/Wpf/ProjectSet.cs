/*
 * Declares seven internal enum members, implicitly numbered 0 through 6 in declaration order.
 */
namespace MivaFen.Wpf
{
    internal enum ProjectSet
    {
        /// <summary>
        /// As the first member, this is 0 and the default value.
        /// </summary>
        nextPath,
        userDataHeader,
        variableHandle,
        categoryAvailable,
        currentPropStore,
        firstContainer,
        activeUserData
    }
}
