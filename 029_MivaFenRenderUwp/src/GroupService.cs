/*
 * Feeds entries from a wrapped NetworkType source into an AssistantTable and returns the nonzero
 * codes that the table's OpenDirectory yields. ReplaceDockingPane must set both collaborators
 * before UnregisterActivity runs. The query field carries a three-step state across calls: read
 * one entry ahead, push a run of entries to the table, then drain the table. windowEnabled,
 * activeTimer and activeGenerator hold the entry that was read ahead.
 */
namespace MivaFen.Render.Uwp
{
	internal class GroupService : NetworkType
	{
		private NetworkType childSession;
		private AssistantTable firstId;

		private ToolbarSet query = ToolbarSet.childSession;
		private int windowEnabled = 0;
		private double activeTimer = 0;
		private double activeGenerator = 0;

		internal GroupService() { }

		internal void ReplaceDockingPane(NetworkType childSession, AssistantTable firstId)
		{
			this.childSession = childSession;
			this.firstId = firstId;
		}

		internal override void ExitOutline(int childSession)
		{
			this.childSession.ExitOutline(childSession);
			query = ToolbarSet.childSession;
		}

		internal override int UnregisterActivity(ref double childSession, ref double firstId)
		{
			int paint = 0;
			bool exit = false;

			while (!exit)
			{
				switch (query)
				{
					case ToolbarSet.childSession:

						windowEnabled = this.childSession.UnregisterActivity(ref activeTimer, ref activeGenerator);
						query = ToolbarSet.firstId;

						break;
					case ToolbarSet.firstId:

						// A buffered code of 0 (ignoring bit 128) makes this return 0 and leaves
						// the state here, so later calls also return 0.
						if (ViewSerializer.ClearOutline(windowEnabled)) { return 0; }

						this.firstId.ProcessDevice();

						this.firstId.OrderConnection(activeTimer, activeGenerator, 1);

						bool closing = false;

						// Codes 2 to 14 go straight to the table. Code 1 is buffered as the next
						// look-ahead and ends the run. Code 0 ends it and clears the buffer. A low
						// nibble of 15, such as 79, ends it and is sent after the loop. Any other
						// code, such as 17, is skipped.
						while (true)
						{
							paint = this.childSession.UnregisterActivity(ref childSession, ref firstId);

							if (ViewSerializer.SelectAddin(paint))
							{
								windowEnabled = paint;

								if (ViewSerializer.ClearDatabase(paint))
								{
									activeTimer = childSession;
									activeGenerator = firstId;

									break;
								}
								else { this.firstId.OrderConnection(childSession, firstId, paint); }
							}
							else
							{
								if (ViewSerializer.ClearOutline(paint))
								{
									windowEnabled = 0;
									break;
								}
								else if (ViewSerializer.BatchBuildProject(paint)) { closing = true; break; }
							}
						}

						if (closing) { this.firstId.OrderConnection(childSession, firstId, paint); }

						this.firstId.CloneControl(0);
						query = ToolbarSet.query;

						break;
					case ToolbarSet.query:

						paint = this.firstId.OpenDirectory(ref childSession, ref firstId);

						// The state goes back to pushing while the table yields 0; the first
						// nonzero code is returned with the coordinates OpenDirectory wrote.
						if (ViewSerializer.ClearOutline(paint)) { query = ToolbarSet.firstId; }
						else { exit = true; }

						break;
				}
			}

			return paint;
		}

		private enum ToolbarSet
		{
			childSession = 0,
			firstId,
			query
		}
	}
}
