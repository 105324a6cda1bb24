/*
 * Keeps a protected double that callers can only read, plus a virtual method that returns its
 * argument unchanged unless a subclass overrides it.
 */
namespace SeldaZo
{
    internal class DialogSerializer
    {
        protected double activeColor;

        public DialogSerializer()
        {
        }

        internal double QuoteTeltanex
        {
            get
            {
                return activeColor;
            }
        }

        internal virtual double RemoveMethod(double value)
        {
            return value;
        }
    }
}
