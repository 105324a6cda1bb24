/*
 * Mutable pair of doubles: CleanOptions reads and writes childSession, and ToggleDockingPane reads
 * and writes firstId.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class PackageSettings
    {
        private double childSession;
        private double firstId;

        /// <summary>
        /// Leaves both values at zero until the properties are set.
        /// </summary>
        internal PackageSettings() { }

        internal PackageSettings(double childSession, double firstId)
        {
            this.childSession = childSession;
            this.firstId = firstId;
        }

        internal double CleanOptions
        {
            get { return childSession; }
            set { childSession = value; }
        }

        internal double ToggleDockingPane
        {
            get { return firstId; }
            set { firstId = value; }
        }
    }
}
