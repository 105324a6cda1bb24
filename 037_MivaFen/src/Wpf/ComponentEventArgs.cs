/*
 * Holds three integers, set either all at once through the three-argument constructor or one field
 * at a time after the empty constructor.
 */
namespace MivaFen.Wpf
{
    internal class ComponentEventArgs
    {
        internal int uriInitialized;
        internal int generatorDisposed;
        internal int childVersion;

        internal ComponentEventArgs()
        { }

        internal ComponentEventArgs(int uriInitialized, int generatorDisposed, int childVersion)
        {
            this.uriInitialized = uriInitialized;
            this.generatorDisposed = generatorDisposed;
            this.childVersion = childVersion;
        }
    }
}
