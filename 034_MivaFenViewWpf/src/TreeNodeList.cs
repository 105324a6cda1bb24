/*
 * Adds nothing to ComponentDesigner; it only passes an ActivityList, which EditorSet.Add creates
 * for link annotations, to the base.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using MivaFen.Core.Actions;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf {
    internal class TreeNodeList : ComponentDesigner {
        internal TreeNodeList(ActivityList serializer)
            : base(serializer) {
        }
    }
}
