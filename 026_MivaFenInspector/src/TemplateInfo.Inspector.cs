namespace MivaFen.Inspector
{
	internal partial class TemplateInfo
	{
		/// <summary>
		/// The release half of EditSymbol (the public parameterless call passes a constant flag, the
		/// shape of a Dispose() / Dispose(bool) pair): with the flag set the template drops the items
		/// and nodes it read; either way it is marked released in m_option, the field nothing else
		/// reads.
		/// </summary>
		private void AttachNetwork(bool disposing)
		{
			if (disposing)
			{
				m_items = null;
				m_nodes = null;
			}
			m_option = true;
		}
	}
}
