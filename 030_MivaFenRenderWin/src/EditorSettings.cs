/*
 * Holds a plain set of internal fields (one short, two ints and two ushort arrays) with no
 * behaviour or initialisation of its own.
 */
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// EditorSettings
    /// </summary>
    internal class EditorSettings
    {
        internal short firstSession;
        internal int categoryAvailable;
        internal int pathPosition;
        internal ushort[] filterList;
        internal ushort[] versionInitialized;
    }
}
