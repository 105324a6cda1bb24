/*
 * Field-only record of integers and one byte array, with no behavior; callers use the fields
 * directly.
 */
namespace MivaFen.Win
{
    internal class DeploymentScope
    {
        internal uint previousFont;
        internal int containerToken;
        internal int reasonSet;
        internal uint idInitialized;
        internal int sessionSet;
        internal byte[] queryMap;
        internal int outputMap;
    }
}
