/*
 * Text-selection interaction mode that picks a helper on each left-button press and forwards every
 * later event to that helper. If the press lands on a text fragment box of the page, an
 * XmlFileToken with this mode's appearance and markup type takes over. Otherwise a
 * TextFileConverter draws a selection rectangle. Before a new helper is made, any previous helper
 * is finished and disposed through SearchFunction.
 */
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Content;

namespace MivaFen.View.Win
{
	internal class Drive : QueueEventArgs
	{
		private QueueEventArgs user_data;
		private PathVisualAppearance appearance;
		private PdfTextMarkupAnnotationType annotation_type;
		internal Drive(PdfDocumentView process, PathVisualAppearance appearance, PdfTextMarkupAnnotationType annotation_type)
			: base(process)
		{
			this.appearance = appearance;
			this.annotation_type = annotation_type;
		}
		internal override bool ClearQueue(KeyEventArgs keys)
		{
			// With no helper yet, key input is accepted, as the base class does.
			if (this.user_data == null)
				return true;

			return this.user_data.ClearQueue(keys);
		}
		internal override bool DeleteProcess(Point point, MouseButtons buttons)
		{
			if (this.user_data == null)
				return true;

			return this.user_data.DeleteProcess(point, buttons);
		}

		internal override void LoadOutline(VectorSet color, Point point, MouseButtons buttons)
		{
			if (buttons == MouseButtons.Left)
			{
				if (color != null)
				{
					// Runs before change is replaced, so the previous helper is finished against
					// the page and origin it was started on.
					this.SearchFunction();
					this.change = color;

					PdfTextFragmentCollection selectable_text_fragments =
						this.process.Document.CheckContext(this.process, color.UncheckTeltanex.Page).HideTreeNode;

					int	text_fragment_index;
					int box_index = XmlFileToken.ListOptions(color, selectable_text_fragments,
										   	point, out text_fragment_index);
										   
					// A result of -1 means the press hit no fragment box of the page's selectable
					// text.
					if (box_index != -1)
					{
						this.user_data = new XmlFileToken(this.process, this.appearance, this.annotation_type);
					}
					else
					{
						this.user_data = new TextFileConverter(this.process, this.process.SelectionRectangleAppearance, true);						
					}

					this.user_data.LoadOutline(color, point, buttons);
				}
			}
		}

		internal override void ConnectMethod(VectorSet color, Point point, MouseButtons buttons)
		{
			if (this.user_data != null)
				this.user_data.ConnectMethod(color, point, buttons);
		}
		internal override void ExitTeltanex(VectorSet color, Point point, MouseButtons buttons)
		{
			if (this.user_data != null)
				this.user_data.ExitTeltanex(color, point, buttons);
		}

		internal override void DisposeContext(VectorSet color, Point point, MouseButtons buttons)
		{

			if (this.user_data != null)
				this.user_data.DisposeContext(color,point,buttons);
		}
		internal override void ToggleMenuItem(Graphics graphic)
		{
			if (this.user_data != null)
				this.user_data.ToggleMenuItem(graphic);
		}
		internal override void BatchBuildStream(int zoom)
		{
			if (this.user_data != null)
				this.user_data.BatchBuildStream(zoom);
		}
		protected override void Join()
		{
			this.SearchFunction();
		}
		/// <summary>
		/// Closes out the current helper by replaying a left press and release at the stored
		/// change's origin, then disposes it. The helper stays referenced until the next press
		/// replaces it.
		/// </summary>
		private void SearchFunction()
		{
			if (this.user_data != null)
			{
				Point point = new Point(this.change.Join, this.change.DisposeContext);
				this.user_data.LoadOutline(this.change, point, MouseButtons.Left);
				this.user_data.ExitTeltanex(this.change, point, MouseButtons.Left);
				this.user_data.Dispose();
			}
		}
	}

}
