/*
 * Holds a string, a TreeNodeDesigner and a blend mode that starts as Normal.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class GroupTable
	{
		internal string parentUserData;
		internal TreeNodeDesigner urlEnabled;
		internal PdfBlendMode categoryHeader;

		internal GroupTable()
		{
			this.categoryHeader = PdfBlendMode.Normal;
		}

		/// <summary>
		/// Copies the mode and builds a new TreeNodeDesigner from other's; parentUserData stays
		/// null.
		/// </summary>
		internal GroupTable(GroupTable other)
		{
			this.urlEnabled = new TreeNodeDesigner(other.urlEnabled);
			this.categoryHeader = other.categoryHeader;
		}
	}
}
