/*
 * Toolbar text box that edits the AttachConnection of a ToolbarTree; the text is loaded once on
 * construction and written back each time the box loses focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	internal class DomainSettings : ToolStripTextBox
	{
		internal DomainSettings(SymbolStack symbol) : base()
		{
			this.symbol = symbol;
			
			ToolbarTree layer = symbol as ToolbarTree;
			// Any other SymbolStack leaves the box unfilled, and its edits are never saved.
			if (layer != null)
			{
				TextBox.Text = layer.AttachConnection;
			}
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.Selected)
			{
				e.Graphics.Clear(this.BackColor);
			}
		}
		
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			ToolbarTree layer = symbol as ToolbarTree;
			if (layer != null)
			{
				layer.AttachConnection = TextBox.Text;
			}
		}

		private SymbolStack symbol;
	}
}
