/*
 * Fills versionList bytes of an array, starting at index firstCancel, with the value childSession.
 */
namespace MivaFen.Render.Uwp
{
	internal class AddinTree
	{
		public AddinTree()
		{
		}

		internal static void SelectNode(byte[] lockInstance, int firstCancel, byte childSession, int versionList)
		{
			for (int i = 0; i < versionList; i++)
			{
				lockInstance[firstCancel + i] = childSession;
			}
		}
	}
}
