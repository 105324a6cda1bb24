/*
 * Holds an ActivatorTable in a protected field that only this class and its subclasses can assign;
 * OpenPath exposes it read-only and gives null until it is assigned.
 */
namespace MivaFen.Xamarin.Android
{
    internal class Teltanex
    {
        protected ActivatorTable type;
        public Teltanex()
        {
        }

        internal ActivatorTable OpenPath {
            get {
                return type;
            }
        }
    }
}
