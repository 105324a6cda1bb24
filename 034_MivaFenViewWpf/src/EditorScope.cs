/*
 * AssemblyOptions subclass whose BatchBuild supplies a plain Rectangle as its shape. ToolboxEditor
 * uses it for its handle thumbs.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	internal class EditorScope : AssemblyOptions
	{
		internal EditorScope (PathVisualAppearance appearance)
      : base (appearance)
		{
		}
		//---------------------------------
		protected override Shape BatchBuild ()
		{
			return new Rectangle ();
		}
	}
}
