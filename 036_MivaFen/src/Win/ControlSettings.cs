/*
 * Keeps a growing cache of DriveSite values built from one StubService. It uses them to compute a
 * block of trailing values for an int array, and writes that block in place over the array's last
 * entries.
 */
using System;
namespace MivaFen.Win
{
	internal sealed class ControlSettings
	{
		private StubService versionAvailable;

		/// <summary>
		/// Entry 0 is built from {1}; entry i is entry i-1 combined through ListProject with a
		/// DriveSite built from {1, DeployAction(i-1)}.
		/// </summary>
		private System.Collections.Generic.List<DriveSite> generator;

		internal ControlSettings(StubService versionAvailable)
		{
			this.versionAvailable = versionAvailable;
			generator = new System.Collections.Generic.List<DriveSite>();
			generator.Add(new DriveSite(versionAvailable, new int[]
			{
				1
			}));
		}

		/// <summary>
		/// Builds missing entries in order up to the requested index, so asking for 3 with one
		/// cached entry adds entries 1, 2 and 3.
		/// </summary>
		private DriveSite SplitDockingPane(int versionAvailable)
		{
			if (versionAvailable >= generator.Count)
			{
				DriveSite app = generator[generator.Count - 1];
				for (int i = generator.Count; i <= versionAvailable; i++)
				{
					DriveSite item = app.ListProject(new DriveSite(this.versionAvailable, new int[]
					{
						1,
						this.versionAvailable.DeployAction(i - 1)
					}));
					generator.Add(item);
					app = item;
				}
			}
			return generator[versionAvailable];
		}

		internal void IncreaseXmlFile(int[] versionAvailable, int generator)
		{
			if (generator == 0)
			{
				return;
			}
			// Example: with length 10 and generator 4, the first 6 values are the input; if the
			// result has 3 values, slot 6 is zeroed and slots 7 to 9 receive it.
			int num = versionAvailable.Length - generator;
			if (num <= 0)
			{
				return;
			}
			DriveSite charDeviceDrive = SplitDockingPane(generator);
			int[] array = new int[num];
			Array.Copy(versionAvailable, 0, array, 0, num);
			DriveSite preformattedText = new DriveSite(this.versionAvailable, array);
			int[] array2 = preformattedText.FormatBookmark(generator, 1).SaveNode(charDeviceDrive)[1].SplitDockingPane();
			int num2 = generator - array2.Length;
			for (int i = 0; i < num2; i++)
			{
				versionAvailable[num + i] = 0;
			}
			Array.Copy(array2, 0, versionAvailable, num + num2, array2.Length);
		}
	}
}
