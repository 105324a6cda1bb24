/*
 * Keeps two uint values that ListAssembly fills from a font and InsertPackage compares pairwise.
 */
namespace MivaFen.Mono
{
	internal class ConditionHelper
	{
		internal uint[] nameDisposed = new uint[2];

		public ConditionHelper()
		{
		}

		internal void ListAssembly(Graphics.Fonts.Otf.OtfFont nameDisposed, int[] filterAvailable, uint reasonDisposed)
		{
			for (uint i = 0; i < 2; ++i)
			{
				// reasonDisposed goes by ref, so any change in the first pass carries into the
				// second.
				bool x = TeltanexDesigner.ToggleToolbar(nameDisposed, EmulatorResolver.lockDisposed[i], filterAvailable, ref reasonDisposed, out this.nameDisposed[i]);
			}
		}

		internal bool InsertPackage(ConditionHelper nameDisposed)
		{
			return (this.nameDisposed[0] == nameDisposed.nameDisposed[0] && this.nameDisposed[1] == nameDisposed.nameDisposed[1]);
		}
	}
}
