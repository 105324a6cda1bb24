/*
 * Handle thumb that supplies an Ellipse to the NodeDesigner base, which styles it from the given
 * appearance and shows it.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Ellipse node designer
	/// </summary>
	internal class EmulatorInvoker : NodeDesigner
	{
		internal EmulatorInvoker(PathVisualAppearance appearance)
			: base(appearance)
		{
		}

		protected override Shape ConnectPath()
		{
			return new Ellipse();
		}
	}
}
