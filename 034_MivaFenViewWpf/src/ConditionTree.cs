/*
 * ToolboxToken subclass that overrides the SortPackage handle factory to build ClientOptions
 * thumbs, which ToolboxToken then uses as its start and end handles.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
  internal class ConditionTree : ToolboxToken
  {
    internal ConditionTree (ComponentDesigner element, int options, bool active)
      : base (element, options, active)
    {
    }
    //------------------------------
    internal override Thumb SortPackage (PathVisualAppearance appearance)
    {
      return new ClientOptions (appearance);
    }
  }
}
