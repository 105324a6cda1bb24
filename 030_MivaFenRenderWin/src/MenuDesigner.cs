/*
 * Holds two doubles exposed through the CloseStore and ResolveDrive properties; the parameterless
 * constructor leaves both at zero and the other sets them from its arguments in order.
 */
namespace MivaFen.Render.Win
{
    internal class MenuDesigner
    {
        private double firstValue;
        private double secondValue;

        internal MenuDesigner()
        {
        }

        internal MenuDesigner(double firstValue, double secondValue)
        {
            this.firstValue = firstValue;
            this.secondValue = secondValue;
        }

        internal double CloseStore
        {
            get { return firstValue; }
            set { firstValue = value; }
        }

        internal double ResolveDrive
        {
            get { return secondValue; }
            set { secondValue = value; }
        }
    }
}
