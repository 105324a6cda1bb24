/*
 * Holds two integers, set once by the constructor, that travel together as one argument object.
 */
namespace MivaFen.View.Win
{
    internal class ActionEventArgs
    {
        // Fields
        internal int firstSession;
        internal int categoryAvailable;

        // Constructors
        internal ActionEventArgs(int firstValue, int secondValue)
        {
            this.firstSession = firstValue;
            this.categoryAvailable = secondValue;
        }
    }
}
