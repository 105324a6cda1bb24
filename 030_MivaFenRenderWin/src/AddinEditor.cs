/*
 * Flattens a stream of path commands read from a wrapped QueueInfo source by routing each run of
 * commands through an AspectProvider builder and handing back whatever the builder yields.
 * UnregisterResource must supply the source and builder before any other call. DisposeResource
 * runs a three-state machine: Begin reads the first command, Collect feeds one run into the
 * builder, and Emit drains the builder's output. Coordinates carry over between runs in
 * startX/startY.
 */
namespace MivaFen.Render.Win
{
	internal class AddinEditor : QueueInfo
	{
		private QueueInfo source;
		private AspectProvider builder;
		/// <summary>
		/// Defaults to Begin, so DisposeResource works without a prior ExitIcon.
		/// </summary>
		private State state;
		/// <summary>
		/// The command that opens the next run; in Collect, a value that passes ProcessPackage ends
		/// the whole stream.
		/// </summary>
		private int pendingCommand;
		private double startX;
		private double startY;

		internal AddinEditor()
		{
		}

		internal void UnregisterResource(QueueInfo source, AspectProvider builder)
		{
			this.source = source;
			this.builder = builder;
		}

		/// <summary>
		/// Forwards to the source and rewinds the state machine, so the next DisposeResource reads
		/// a new first command.
		/// </summary>
		internal override void ExitIcon(int value)
		{
			source.ExitIcon(value);
			state = State.Begin;
		}

		internal override int DisposeResource(ref double x, ref double y)
		{
			int command = 0;
			bool done = false;
			while (!done)
			{
				switch (state)
				{
				case State.Begin:
					pendingCommand = source.DisposeResource(ref startX, ref startY);
					state = State.Collect;
					break;
				case State.Collect:
					if (ClientCollection.ProcessPackage(pendingCommand))
					{
						return 0;
					}
					builder.HideGroup();
					builder.ConnectReference(startX, startY, 1);
					// Reads until a run closes; commands that match none of the three tests are
					// skipped without reaching the builder.
					while (true)
					{
						command = source.DisposeResource(ref x, ref y);
						if (ClientCollection.SelectNetwork(command))
						{
							pendingCommand = command;
							// A command passing PrintOutline opens the next run, so its point is
							// kept as the next start rather than added to this run.
							if (ClientCollection.PrintOutline(command))
							{
								startX = x;
								startY = y;
								break;
							}
							builder.ConnectReference(x, y, command);
							continue;
						}
						if (ClientCollection.ProcessPackage(command))
						{
							pendingCommand = 0;
							break;
						}
						if (ClientCollection.ListFunction(command))
						{
							builder.ConnectReference(x, y, command);
							break;
						}
					}
					// Emit then pulls the builder's results one at a time through QuoteTextFile.
					builder.UnregisterTextFile(0);
					state = State.Emit;
					break;
				case State.Emit:
					command = builder.QuoteTextFile(ref x, ref y);
					// When the builder's output is exhausted, control returns to Collect to start
					// the next run; otherwise the command and the x/y set by the builder are
					// returned.
					if (ClientCollection.ProcessPackage(command))
					{
						state = State.Collect;
					}
					else
					{
						done = true;
					}
					break;
				}
			}
			return command;
		}

		private enum State
		{
			Begin,
			Collect,
			Emit
		}
	}
}
