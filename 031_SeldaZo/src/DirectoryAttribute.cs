/*
 * Looks up a code in rootReason, returning 0 for any code above versionID, which is an inclusive
 * limit.
 */
namespace SeldaZo
{
	internal class DirectoryAttribute
	{
		internal uint urlPosition;
		internal ushort[] filterEnabled;
		internal ushort[] rootReason;
		internal uint versionID;

		public DirectoryAttribute()
		{
		}

		internal ushort ShowSymbol(ushort code)
		{
			ushort result = 0;

			if (code <= this.versionID)
			{
				result = this.rootReason[code];
			}

			return result;
		}
	}
}
