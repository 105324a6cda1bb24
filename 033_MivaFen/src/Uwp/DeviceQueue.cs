/*
 * A list of EditorLayout entries; the constructor ignores its argument.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    sealed class DeviceQueue : List<MivaFen.Uwp.EditorLayout>
    {
        internal DeviceQueue(MivaFen.Uwp.DeploymentEditor captionPosition)
        {
        }
    }
}
