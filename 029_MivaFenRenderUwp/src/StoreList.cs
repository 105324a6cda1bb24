/*
 * A path source that sits between an input path and a CommandProvider. QuoteIcon rewinds the
 * input, and each ShowDockingPane call returns the provider's next output vertex. A three-state
 * machine drives this: Initial reads the first vertex. Ready loads one subpath into the provider.
 * Output drains the provider until it reports a stop, then falls back to Ready for the next
 * subpath. SaveConnection must run before QuoteIcon.
 */
namespace MivaFen.Render.Uwp
{
    internal class StoreList : PluginType
    {
        internal StoreList()
        {

        }

        internal void SaveConnection(PluginType input, CommandProvider va)
        {
            m_input = input;
            m_va = va;
        }

        internal override void QuoteIcon(int path_id)
        {
			m_input.QuoteIcon(path_id);
            m_status = Status.Initial;
        }

        internal override int ShowDockingPane(ref double x, ref double y)
		{
			int cmd = 0;
			bool done = false;
			while(!done)
			{
				switch(m_status)
				{
				case Status.Initial:
					m_vertex = m_input.ShowDockingPane(ref m_x, ref m_y);
                    m_status = Status.Ready;
					break;

				case Status.Ready:
					// A stored stop command ends the whole stream with 0.
					if(VectorEditor.RemoveSymbol(m_vertex)) return 0;
					m_va.RemoveVector();
					m_va.CloseDatabase(m_x, m_y, 1);

					bool addLast = false;
					for(;;)
					{
						cmd = m_input.ShowDockingPane(ref x, ref y);

						if (VectorEditor.ProcessSelection(cmd))
						{
							m_vertex = cmd;
							// A move starts the next subpath, so it is kept in m_x and m_y for the
							// next Ready pass instead of being added now.
							if (VectorEditor.ShowWindow(cmd))
							{
								m_x = x;
								m_y = y;
								break;
							}

							m_va.CloseDatabase(x, y, cmd);

						}
						else
						{
							if (VectorEditor.RemoveSymbol(cmd))
							{
								m_vertex = 0;
								break;
							}

							// This command ends collection, but it is still passed to the provider
							// after the loop, so the provider sees it last.
							if (VectorEditor.UnregisterConnection(cmd))
							{
								addLast = true;
								break;
							}
						}
					}

					if (addLast)
						m_va.CloseDatabase(x, y, cmd);

					m_va.InsertBookmark(0);
                    m_status = Status.Output;
					break;

				case Status.Output:
					cmd = m_va.BatchBuildForm(ref x, ref y);
					if(VectorEditor.RemoveSymbol(cmd))
					{
                        m_status = Status.Ready;
					}
					else
					{
						done = true;
					}
					break;
				}
			}
			return cmd;
        }

        private PluginType m_input;
        private CommandProvider m_va;
        private StoreList.Status m_status;
        private int m_vertex;
        private double m_x, m_y;

		private enum Status 
		{
			Initial,
			Ready,
			Output,
		};
    }
}
