namespace MivaFen.Inspector
{
	/// <summary>
	/// Holds one value per context, filled by NavigateXmlFile.
	/// </summary>
	class BuilderSite
	{
		internal uint[] lineAvailable =
			new uint[PaneManagerContextEditor.SaveLine(1468030)];

		/// <summary>
		/// row is passed by ref, so each context's read continues from where the previous one
		/// stopped.
		/// </summary>
		internal void NavigateXmlFile(NetworkDictionary resourceReference,
			int[] volumeName, uint row)
		{
			for (uint cell =
				(uint)PaneManagerContextEditor.SaveLine(1467998);
				cell < (uint)PaneManagerContextEditor.SaveLine(1468006); cell += (uint)PaneManagerContextEditor.SaveLine(1468002))
			{
				LineHelper.ExitAssistant(resourceReference,
					StubLayout.childVariable[cell], volumeName, ref row,
					out lineAvailable[cell]);
			}
		}

		/// <summary>
		/// Compares two sites by their stored values at the indexes read here. Returns false as
		/// soon as the first compared pair differs.
		/// </summary>
		internal bool SaveLine(BuilderSite other)
		{
			return (lineAvailable[PaneManagerContextEditor.SaveLine(1468010)] != other.lineAvailable[PaneManagerContextEditor.SaveLine(1468014)]
				? PaneManagerContextEditor.SaveLine(1468026)
				: lineAvailable[PaneManagerContextEditor.SaveLine(1468018)] == other.lineAvailable[PaneManagerContextEditor.SaveLine(1468022)]
				? 1 : 0) != 0;
		}
	}
}
