/*
 * Plain field holder with no behaviour; other code fills and reads its values.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class PackageOptions
	{
		internal uint urlPosition;
		internal int filterEnabled;
		internal int rootReason;
		internal uint versionID;
		internal int keywordsInstance;
		internal byte[] captionEnabled;
		internal int filterLength;

		public PackageOptions()
		{
		}
	}
}
