/*
 * Picks a sub-tool on each left-button press and forwards later input to it, so one mode can
 * either mark up text or drag a selection rectangle. A press on one of the page's text fragments
 * creates a NetworkTree with the stored markup appearance and type. Any other press creates a
 * CommandLoader that keeps its rectangle. The previous sub-tool is finished and disposed before a
 * new one is chosen, and with no sub-tool the key and ExtractCommand queries return true.
 */
namespace MivaFen.View.Win
{
	internal class ActionConverter : AssistantEditor
	{
		private PathVisualAppearance markupAppearance;

		private MivaFen.Annotations.PdfTextMarkupAnnotationType markupType;

		private AssistantEditor activeTool;

		internal ActionConverter(PdfDocumentView view, PathVisualAppearance appearance, MivaFen.Annotations.PdfTextMarkupAnnotationType type)
			: base(view)
		{
			markupAppearance = appearance;
			markupType = type;
		}

		internal override bool ShowActivity(System.Windows.Forms.KeyEventArgs e)
		{
			if (activeTool == null)
			{
				return true;
			}
			return activeTool.ShowActivity(e);
		}

		internal override bool ExtractCommand(System.Drawing.Point location, System.Windows.Forms.MouseButtons button)
		{
			if (activeTool == null)
			{
				return true;
			}
			return activeTool.ExtractCommand(location, button);
		}

		internal override void UnregisterDomain(DeviceDesigner pageView, System.Drawing.Point location, System.Windows.Forms.MouseButtons button)
		{
			if (button == System.Windows.Forms.MouseButtons.Left && pageView != null)
			{
				// The previous tool is finished before versionHandle is overwritten, so its
				// closing press and release go to the page it was working on.
				FinishActiveTool();
				versionHandle = pageView;
				MivaFen.Content.PdfTextFragmentCollection fragments = messageSet.Document.ChangePlugin(messageSet.UISyncContext, pageView.UpdatePane.Page).GenerateToolbar;
				int fragmentIndex;
				// A result other than -1 means the location hits one of the page's text fragments.
				if (NetworkTree.DeletePlugin(pageView, fragments, location, out fragmentIndex) != -1)
				{
					activeTool = new NetworkTree(messageSet, markupAppearance, markupType);
				}
				else
				{
					activeTool = new CommandLoader(messageSet, messageSet.SelectionRectangleAppearance, true);
				}
				// The new tool receives this same press so its gesture starts here.
				activeTool.UnregisterDomain(pageView, location, button);
			}
		}

		internal override void AllocateEmulator(DeviceDesigner pageView, System.Drawing.Point location, System.Windows.Forms.MouseButtons button)
		{
			activeTool?.AllocateEmulator(pageView, location, button);
		}

		internal override void GenerateDialog(DeviceDesigner pageView, System.Drawing.Point location, System.Windows.Forms.MouseButtons button)
		{
			AssistantEditor tool = activeTool;
			tool?.GenerateDialog(pageView, location, button);
		}

		internal override void PrintOptions(DeviceDesigner pageView, System.Drawing.Point location, System.Windows.Forms.MouseButtons button)
		{
			AssistantEditor tool = activeTool;
			tool?.PrintOptions(pageView, location, button);
		}

		internal override void RemoveNetwork(System.Drawing.Graphics graphics)
		{
			AssistantEditor tool = activeTool;
			tool?.RemoveNetwork(graphics);
		}

		internal override void OpenStore(int zoom)
		{
			AssistantEditor tool = activeTool;
			tool?.OpenStore(zoom);
		}

		protected override void TestEditor()
		{
			FinishActiveTool();
		}

		/// <summary>
		/// Closes an unfinished gesture by sending a left press and release at the page's offset
		/// point, then disposes the tool, which activeTool still refers to afterwards. It relies on
		/// versionHandle, which is set before activeTool first becomes non-null.
		/// </summary>
		private void FinishActiveTool()
		{
			if (activeTool != null)
			{
				System.Drawing.Point origin = new System.Drawing.Point(versionHandle.PrintOptions, versionHandle.ShowActivity);
				activeTool.UnregisterDomain(versionHandle, origin, System.Windows.Forms.MouseButtons.Left);
				activeTool.GenerateDialog(versionHandle, origin, System.Windows.Forms.MouseButtons.Left);
				activeTool.Dispose();
			}
		}
	}
}
