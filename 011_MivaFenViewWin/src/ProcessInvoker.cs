/*
 * Holds two version string constants: the prefix, and the same prefix with a zero component
 * appended.
 */
using MivaFen.Rendering;

namespace MivaFen.View.Win
{
    class ProcessInvoker
    {
        const string versionPrefix = "13.2.3";
        internal const string userDataEnabled = versionPrefix + ".0";
        internal const string childPath = versionPrefix;
    }
}
