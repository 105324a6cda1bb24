/*
 * Holds two doubles that can be set together through the constructor or one at a time, with
 * ChangeAssistant reading and writing the first and DisconnectPage the second.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class BuilderInvoker
    {
        internal BuilderInvoker() {}

        internal BuilderInvoker(double first, double second)
        {
            this.first = first;
            this.second = second;
        }

        internal double ChangeAssistant
        {
            get { return first; }
            set { first = value; }
        }

        internal double DisconnectPage
        {
            get { return second; }
            set { second = value; }
        }

        private double first;

        private double second;
    }
}
