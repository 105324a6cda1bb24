/*
 * Holds shared numeric state: six double arrays plus double, int and uint scalars. All are
 * internal fields with no logic of their own, so any code in the assembly reads and writes them
 * directly.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class OptionsResolver
    {
        internal double[] parentReason;

        internal double[] sessionEnabled;

        internal double[] activeAddress;

        internal double[] childCaption;

        internal double lineInitialized;

        internal int queryAvailable;

        internal int nextWindow;

        internal int filterCollection;

        internal int containerCollection;

        internal double[] session;

        internal double[] optionsMap;

        internal double rootMessage;

        internal double wrapper;

        internal int versionHeader;

        internal int categorySet;

        internal double variableEnabled;

        internal int versionInstance;

        internal uint valuesSet;

        internal int activeContainer;

        internal int childId;

        /// <summary>
        /// The constructor assigns nothing, so every array field starts null and every number
        /// starts at zero. Callers must assign an array before indexing it.
        /// </summary>
        internal OptionsResolver()
        {
        }
    }
}
