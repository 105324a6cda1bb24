namespace MivaFen.Inspector
{
	/// <summary>
	/// Gives row access into a mask buffer, using the origin and stride it was configured with.
	/// </summary>
	internal class FileLayout
	{
		private int left;

		private int top;

		private int stride;

		private int component;

		internal MenuItemTable childVariable;

		internal FileLayout()
		{
			left = PaneManagerContextEditor.SaveLine(51661);
			top = PaneManagerContextEditor.SaveLine(51665);
			stride = PaneManagerContextEditor.SaveLine(51669);
			component = PaneManagerContextEditor.SaveLine(51673);
			childVariable = null;
		}

		internal FileLayout(MenuItemTable buffer, int left, int top, int stride, int component)
		{
			EditConfig(buffer, left, top, stride, component);
		}

		internal int AttachDrive(int x, int y)
		{
			return childVariable.CopyMethod(x, y, left, top, stride);
		}

		internal byte[] ToggleDatabase(int y)
		{
			return childVariable.DisposeGroup(y, top);
		}

		internal void EditConfig(MenuItemTable buffer, int left, int top, int stride, int component)
		{
			childVariable = buffer;
			this.left = left;
			this.top = top;
			this.stride = stride;
			this.component = component;
		}
	}
}
