/*
 * Holds two long values and a long array as plain get/set properties, with no validation and no
 * defaults beyond zero and null.
 */
using MivaFen.Graphics;
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Blendings;
using MivaFen;

namespace MivaFen.Render.Win
{
    internal class NetworkSettings
    {
        private long buildProcess;
        private long exitGroup;
        private long[] saveNetwork;

        public NetworkSettings()
        {
        }

        internal long BuildProcess
        {
            get { return buildProcess; }
            set { buildProcess = value; }
        }

        internal long ExitGroup
        {
            get { return exitGroup; }
            set { exitGroup = value; }
        }

        /// <summary>
        /// The setter keeps the caller's array reference, so later changes to that array show
        /// through this property.
        /// </summary>
        internal long[] SaveNetwork
        {
            get { return saveNetwork; }
            set { saveNetwork = value; }
        }
    }
}
