/*
 * Table lookup that returns childVersion[i] when i is at most previousCaption, and 0 otherwise.
 */
namespace SeldaZo
{
	internal class PageAttribute
	{
		internal uint uriInitialized;
		internal ushort[] generatorDisposed, childVersion;
		internal uint previousCaption;

		public PageAttribute()
		{
		}

		internal ushort CloseDomain(ushort uriInitialized)
		{
			ushort ret = 0;

			// The bound is inclusive, so previousCaption itself must be a valid index into
			// childVersion.
			if (uriInitialized <= previousCaption)
			{
				ret = this.childVersion[(int)uriInitialized];
			}

			return ret;
		}
	}
}
