/*
 * Sits between a command source and a PluginDictionary generator. It gathers one subpath of source
 * commands into the generator, then returns the generator's commands until the generator reports
 * an ending command, and repeats. SortDevice must set both ends, and CleanTemplate must rewind
 * them, before PublishBitmap is called.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class TreeNodeInvoker : OptionsSite
	{
		private enum Status
		{
			Initial,
			Accumulate,
			Generate
		}

		private OptionsSite source;

		private PluginDictionary generator;

		private Status status;

		private int lastCommand;

		private double startX;

		private double startY;

		internal TreeNodeInvoker()
		{
		}

		internal void SortDevice(OptionsSite source, PluginDictionary generator)
		{
			this.source = source;
			this.generator = generator;
		}

		internal override void CleanTemplate(int pathId)
		{
			source.CleanTemplate(pathId);
			status = Status.Initial;
		}

		internal override int PublishBitmap(ref double x, ref double y)
		{
			int command = 0;
			bool done = false;
			while (!done)
			{
				switch (status)
				{
				case Status.Initial:
					// The first command's point is read into startX, startY and kept as the
					// opening vertex of the subpath.
					lastCommand = source.PublishBitmap(ref startX, ref startY);
					status = Status.Accumulate;
					break;
				case Status.Accumulate:
				{
					if (ConfigLoader.ClearTextFile(lastCommand))
					{
						return 0;
					}
					generator.LoadDevice();
					generator.CloneStub(startX, startY, 1);
					// Feeds vertices until one of three commands arrives. A command matching
					// DeployIcon has its point kept as the next start. An ending command stops the
					// feed. One matching UpdateIcon is passed on to the generator before stopping.
					while (true)
					{
						command = source.PublishBitmap(ref x, ref y);
						if (ConfigLoader.SortDevice(command))
						{
							lastCommand = command;
							if (ConfigLoader.DeployIcon(command))
							{
								startX = x;
								startY = y;
								break;
							}
							generator.CloneStub(x, y, command);
						}
						else
						{
							if (ConfigLoader.ClearTextFile(command))
							{
								lastCommand = 0;
								break;
							}
							if (ConfigLoader.UpdateIcon(command))
							{
								generator.CloneStub(x, y, command);
								break;
							}
						}
					}
					generator.SplitDisk(0);
					status = Status.Generate;
					break;
				}
				case Status.Generate:
					command = generator.OrderVector(ref x, ref y);
					if (ConfigLoader.ClearTextFile(command))
					{
						status = Status.Accumulate;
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
