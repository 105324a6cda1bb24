/*
 * IconFactory subclass whose SortPackage returns a Rectangle-shaped EditorScope thumb. Its
 * constructor passes the element, options and active flag straight to the base.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
  internal class ToolboxEditor : IconFactory
  {
    internal ToolboxEditor (ComponentDesigner element, int options, bool active)
      : base (element, options, active)
    {  }
    //------------------------------
    internal override Thumb SortPackage (PathVisualAppearance appearance)
    {
      return new EditorScope (appearance);
    }
  }
}
