/*
 * Adds no members of its own: it is a ServerInfo built from a MethodManager, the wrapper that
 * ConditionStream's factory creates for link annotations, so all of its behaviour comes from
 * ServerInfo.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using MivaFen.View;
using MivaFen.View.Wpf.InteractivePanels;
using System.Runtime.CompilerServices;
using MivaFen.Rendering;
using MivaFen.View.Forms;
using MivaFen.Forms;
using MivaFen.View.Wpf.Forms.Fields;
using MivaFen.View.Wpf.Forms;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using MivaFen.View.Wpf.ApplicationSettings;
using System.Windows.Input.StylusPlugIns;
using MivaFen.View.Wpf.VisualElements;
using MivaFen.Navigation;
using System.Security.Permissions;

namespace MivaFen.View.Wpf
{
    internal class ReferenceSettings : ServerInfo
    {
        internal ReferenceSettings(MethodManager reference)
            : base(reference)
        {
        }
    }
}
