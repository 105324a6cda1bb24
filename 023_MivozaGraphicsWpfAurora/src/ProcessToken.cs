/*
 * Holds four doubles in a sequential, unpadded struct and packs them into a single 32-bit value,
 * one byte each, for native calls such as the one in FileSite.SelectToolbar.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using System.Runtime.InteropServices;

    internal class ProcessToken
    {
        internal DeploymentEditor deploymentEditor;

        internal ProcessToken(double x, double y, double width, double height)
        {
            this.deploymentEditor = new DeploymentEditor();
            this.deploymentEditor.x = x;
            this.deploymentEditor.y = y;
            this.deploymentEditor.width = width;
            this.deploymentEditor.height = height;
        }

        internal uint ResolveXmlFile()
        {
            // Each value is scaled by 255 and rounded by adding 0.5 before truncation, then x, y,
            // width and height fill bytes from high to low: (0.5, 0, 1, 1) gives 128, 0, 255, 255,
            // which is 0x8000FFFF. A component a little above 1.0 can reach 256 and spill into the
            // next byte through the addition.
            return (uint)(((uint)((this.deploymentEditor.x * 255.0) + 0.5) << 24) + 
                           ((uint)((this.deploymentEditor.y * 255.0) + 0.5) << 16) + 
                           ((uint)((this.deploymentEditor.width * 255.0) + 0.5) << 8) + 
                            (uint)((this.deploymentEditor.height * 255.0) + 0.5));
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct DeploymentEditor
        {
            internal double x;
            internal double y;
            internal double width;
            internal double height;
        }
    }
}
