namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Linked list of points that reuses its nodes
	/// </summary>
	internal class WindowAttribute
	{
		#region fields

		ViewEditor referentbaseEntry;
		ViewEditor head;

		#endregion

		internal WindowAttribute()
		{
			FormatActivity();
		}

		/// <summary>
		/// Appends a point after the current one, reusing an existing node when available
		/// </summary>
		internal ViewEditor ClearPlugin(double x, double y, int textColor)
		{
			ViewEditor prev = this.head.rootVersion;

			if (prev == null)
			{
				prev = new ViewEditor(x, y, textColor);
				this.head.rootVersion = prev;
			}
			else
			{
				prev.x = x;
				prev.y = y;
				prev.textColor = textColor;
			}

			this.head = this.head.rootVersion;

			return prev;
		}

		/// <summary>
		/// Moves the current position back to the first node
		/// </summary>
		internal void OpenPackage()
		{
			// Later nodes are kept for reuse, not freed.
			head = referentbaseEntry;
		}

		/// <summary>
		/// Clear the list.
		/// </summary>
		internal void FormatActivity()
		{
			// The head is a sentinel at the origin; real points start at the node after it.
			referentbaseEntry = head = new ViewEditor(0, 0, 0);
		}
	}

	/// <summary>
	/// Point with color linked to the next point
	/// </summary>
	internal class ViewEditor : RegistryDictionary
	{
		#region fields

		internal int textColor;
		internal ViewEditor rootVersion;

		#endregion

		internal ViewEditor(double x, double y, int textColor) : base(x, y)
		{
			this.textColor = textColor;
		}
	}
}
