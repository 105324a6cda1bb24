/*
 * Control site variant whose handles are NetworkLoader diamond markers; the adorner, graph height
 * and angle flag pass unchanged to the base constructor.
 */
using System.Windows;

using MivaFen.View.Helpers;

namespace MivaFen.View.Wpf
{
    internal class DeviceType : ControlSite
    {
        internal DeviceType(PartitionScope adoner, int graphHeight, bool showAngles)
            : base(adoner, graphHeight, showAngles)
        {

        }

        internal override System.Windows.Controls.Primitives.Thumb ReplaceProcess(PathVisualAppearance scheme)
        {
            return new NetworkLoader(scheme);
        }
    }
}
