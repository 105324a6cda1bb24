/*
 * Stores two doubles, an integer code and a reference to another instance.
 */
namespace MivaFen.Render.Win
{
    internal class ControlEventArgs
    {
        internal int userDataCollection;
        internal double urlDisposed;
        internal double valuesAvailable;
        internal ControlEventArgs captionSet;
        /// <summary>
        /// The parameters land crosswise: the int goes to userDataCollection, the first double to
        /// urlDisposed and the second to valuesAvailable.
        /// </summary>
        internal ControlEventArgs(double userDataCollection, double urlDisposed, int valuesAvailable)
        {
            this.userDataCollection = valuesAvailable;
            this.urlDisposed = userDataCollection;
            this.valuesAvailable = urlDisposed;
        }
    }
}
