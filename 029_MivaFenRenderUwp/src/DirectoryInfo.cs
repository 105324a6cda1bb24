/*
 * Holds two doubles, apparentFontSize and width, which are read and written through OrderDevice
 * and DisableProject. The parameterless constructor leaves both at zero.
 */
using System.IO;
using MivaFen.Core.Xfa;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class DirectoryInfo
    {
        double apparentFontSize;
        double width;

        internal DirectoryInfo()
        {
        }

        /// <summary>
        /// Stores both values as given, with no range checks.
        /// </summary>
        internal DirectoryInfo(double apparentFontSize, double width)
        {
            this.apparentFontSize = apparentFontSize;
            this.width = width;
        }

        internal double OrderDevice
        {
            get
            {
                return apparentFontSize;
            }
            set
            {
                apparentFontSize = value;
            }
        }

        internal double DisableProject
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }
    }
}
