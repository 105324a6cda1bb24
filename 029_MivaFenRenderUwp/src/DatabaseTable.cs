/*
 * Holds two double values, EnableClient and ToggleView, set through the two-argument constructor
 * or the matching read-write properties; the parameterless constructor leaves both at zero.
 */
using SD = System.Diagnostics;

namespace MivaFen.Render.Uwp
{
    internal class DatabaseTable
    {
        private double enableClient;
        private double toggleView;

        internal DatabaseTable()
        {
        }

        internal DatabaseTable(double enableClient, double toggleView)
        {
            this.enableClient = enableClient;
            this.toggleView = toggleView;
        }

        internal double EnableClient
        {
            get { return enableClient; }
            set { enableClient = value; }
        }
        internal double ToggleView
        {
            get { return toggleView; }
            set { toggleView = value; }
        }
    }
}
