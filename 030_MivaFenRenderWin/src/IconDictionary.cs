/*
 * Stores two doubles with no logic: RegisterClient reads and writes lastFont, OrderDockingPane
 * reads and writes lastPath, and the parameterless constructor leaves both at 0.
 */
using System.Linq.Expressions;

namespace MivaFen.Render.Win
{
    internal class IconDictionary
    {
        private double lastFont;

        private double lastPath;

        internal IconDictionary() { }

        internal IconDictionary(double lastFont, double lastPath)
        {
            this.lastFont = lastFont;
            this.lastPath = lastPath;
        }

        internal double RegisterClient
        {
            get { return lastFont; }
            set { lastFont = value; }
        }

        internal double OrderDockingPane
        {
            get { return lastPath; }
            set { lastPath = value; }
        }
    }
}
