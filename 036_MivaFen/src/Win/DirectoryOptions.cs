/*
 * Holds two uint values read from a font by StreamManager.CleanDeployment, one for each of the
 * first two DomainList.activeFont entries, and compares instances by those values.
 */
using MivaFen.Graphics.Fonts.TrueType.Tables.Os2;
using MivaFen.Win;

namespace MivaFen.Win
{
	internal class DirectoryOptions
	{
		internal uint[] previousWindow = new uint[2];

		public DirectoryOptions()
		{
		}

		internal void AllocateConnection(MivaFen.Graphics.Fonts.Otf.OtfFont font, int[] values, uint position)
		{
			for (uint index = 0u; index < 2u; index += 1u)
			{
				// position is passed by ref, so the second read starts where the first one
				// stopped.
				bool found = StreamManager.CleanDeployment(font, DomainList.activeFont[(int)index], values, ref position, out this.previousWindow[(int)index]);
			}
		}

		/// <summary>
		/// True only when both stored values match pairwise.
		/// </summary>
		internal bool NavigateDomain(DirectoryOptions other)
		{
			return this.previousWindow[0] == other.previousWindow[0] && this.previousWindow[1] == other.previousWindow[1];
		}
	}
}
