/*
 * Handle thumb that supplies a Rectangle to the NodeDesigner base, which styles it from the given
 * appearance and shows it.
 */
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Rectangle node designer
	/// </summary>
	internal class Queue : NodeDesigner
	{
		internal Queue(PathVisualAppearance appearance)
			: base(appearance)
		{
		}

		protected override Shape ConnectPath()
		{
			return new Rectangle();
		}
	}
}
