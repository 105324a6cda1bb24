/*
 * Holds a pair of uint values filled by two DirectorySet.ReplacePane calls, and compares pairs
 * element by element.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
	internal class GroupOptions
	{
		internal uint[] rootPath = new uint[2];

		public GroupOptions()
		{
		}

		internal void FindBuilder(OtfFont rootPath, int[] captionCollection, uint addressHeader)
		{
			for (uint index = 0u; index < 2; index++)
			{
				// addressHeader is passed by ref, so the second call sees whatever value the first
				// left in it.
				DirectorySet.ReplacePane(rootPath, IconSet.nextWrapper[(int)index], captionCollection, ref addressHeader, out this.rootPath[(int)index]);
			}
		}

		internal bool FindCommand(GroupOptions rootPath)
		{
			if (this.rootPath[0] == rootPath.rootPath[0])
			{
				return this.rootPath[1] == rootPath.rootPath[1];
			}
			return false;
		}
	}
}
