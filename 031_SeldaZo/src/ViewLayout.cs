/*
 * A NodeLoader that reads commands from a source loader and passes each figure through a
 * TreeNodeService before yielding that service's output. A three-state machine drives
 * GenerateView. Initial reads the first vertex. Accumulate feeds one figure to the generator, from
 * the saved start point up to the next kind-1 vertex, a close, or the end. Generate returns the
 * generator's output until it gives kind 0, then accumulates the next figure. ListPath must run
 * before SplitView, which rewinds the source and resets the state.
 */
namespace SeldaZo
{
	internal class ViewLayout : NodeLoader
	{
		private NodeLoader source;

		private TreeNodeService generator;

		private ViewLayout.Status status;

		private int lastCommand;

		private double startX;

		private double startY;

		internal ViewLayout()
		{
		}

		internal void ListPath(NodeLoader source, TreeNodeService generator)
		{
			this.source = source;
			this.generator = generator;
		}

		internal override void SplitView(int pathId)
		{
			this.source.SplitView(pathId);
			status = ViewLayout.Status.Initial;
		}

		internal override int GenerateView(ref double x, ref double y)
		{
			int command = 0;
			bool done = false;
			while (!done)
			{
				switch (status)
				{
					case ViewLayout.Status.Initial:
						{
							// The first vertex is stored as startX/startY with its kind in
							// lastCommand, and is fed later as a kind-1 point.
							lastCommand = this.source.GenerateView(ref startX, ref startY);
							status = ViewLayout.Status.Accumulate;
							break;
						}
					case ViewLayout.Status.Accumulate:
						{
							// Once the source has reached its end, lastCommand is 0 and the loader
							// keeps returning 0.
							if (DatabaseLayout.ConnectFile(lastCommand))
							{
								return 0;
							}
							this.generator.BatchBuildIcon();
							this.generator.BuildPage(startX, startY, 1);
							while (true)
							{
								command = this.source.GenerateView(ref x, ref y);
								if (DatabaseLayout.ListPath(command))
								{
									lastCommand = command;
									if (DatabaseLayout.DisconnectAspect(command))
									{
										startX = x;
										startY = y;
										break;
									}
									else
									{
										this.generator.BuildPage(x, y, command);
									}
								}
								else
								{
									if (DatabaseLayout.ConnectFile(command))
									{
										lastCommand = 0;
										break;
									}
									else
									{
										// A close is fed and ends the figure; any other value that
										// is neither kind 0 nor kind 1 to 14 is skipped.
										if (DatabaseLayout.RemoveDevice(command))
										{
											this.generator.BuildPage(x, y, command);
											break;
										}
									}
								}
							}
							this.generator.ReplaceDatabase(0);
							status = ViewLayout.Status.Generate;
							break;
						}
					case ViewLayout.Status.Generate:
						{
							command = this.generator.HideReference(ref x, ref y);
							if (DatabaseLayout.ConnectFile(command))
							{
								status = ViewLayout.Status.Accumulate;
							}
							else
							{
								done = true;
							}
							break;
						}
				}
			}
			return command;
		}

		private enum Status
		{
			Initial = 0,
			Accumulate = 1,
			Generate = 2,
		}
	}
}
