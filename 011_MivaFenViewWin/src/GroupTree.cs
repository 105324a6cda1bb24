/*
 * Holds one version string as three constants: one private, one internal, and an internal form
 * with a fourth component.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Drawing.Imaging;
namespace MivaFen.View.Win
{
    internal class GroupTree
    {
        private const string productVersion = "14.0.6";

        internal const string previousUrl = "14.0.6.0";

         internal const string childCancel = "14.0." + "6";
    }
}
