/*
 * Feeds vertices from a source stream into a generator in groups and returns the generator's
 * output vertices instead. IncreaseIcon must attach both before use, and FindFile rewinds the
 * source and restarts the state machine. BatchBuildServer moves through three states. Initial
 * reads the first vertex. Accumulate clears the generator, adds vertices until a DeviceLoader test
 * ends the group, then rewinds it. Generate hands out the generated vertices.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class IconStream : AssemblyEventArgs
	{
		private AssemblyEventArgs source;

		private OptionsType generator;

		private IconStream.Status status;

		private int lastCommand;

		private double startX;

		private double startY;

		private enum Status
		{
			Initial,
			Accumulate,
			Generate
		}

		internal IconStream()
		{
		}

		internal void IncreaseIcon(AssemblyEventArgs source, OptionsType generator)
		{
			this.source = source;
			this.generator = generator;
		}

		internal override void FindFile(int pathId)
		{
			this.source.FindFile(pathId);
			this.status = IconStream.Status.Initial;
		}

		internal override int BatchBuildServer(ref double x, ref double y)
		{
			int command = 0;
			bool done = false;
			while (!done)
			{
				switch (this.status)
				{
				case IconStream.Status.Initial:
					this.lastCommand = this.source.BatchBuildServer(ref this.startX, ref this.startY);
					this.status = IconStream.Status.Accumulate;
					break;
				case IconStream.Status.Accumulate:
				{
					if (DeviceLoader.RegisterDirectory(this.lastCommand))
					{
						// While the stored command passes RegisterDirectory, the state stays
						// Accumulate, so every later call also returns 0.
						return 0;
					}
					this.generator.ConnectAction();
					this.generator.HideAspect(this.startX, this.startY, 1);
					while (true)
					{
						command = this.source.BatchBuildServer(ref x, ref y);
						if (DeviceLoader.AttachMenuItem(command))
						{
							this.lastCommand = command;
							if (DeviceLoader.AddPlugin(command))
							{
								// Such a vertex is kept as the next group's start instead of being
								// added to this group.
								this.startX = x;
								this.startY = y;
								break;
							}
							this.generator.HideAspect(x, y, command);
						}
						else
						{
							if (DeviceLoader.RegisterDirectory(command))
							{
								this.lastCommand = 0;
								break;
							}
							if (DeviceLoader.SelectStream(command))
							{
								this.generator.HideAspect(x, y, command);
								break;
							}
						}
					}
					this.generator.RegisterPlugin(0);
					this.status = IconStream.Status.Generate;
					break;
				}
				case IconStream.Status.Generate:
					command = this.generator.Detach(ref x, ref y);
					if (DeviceLoader.RegisterDirectory(command))
					{
						this.status = IconStream.Status.Accumulate;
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
	}
}
