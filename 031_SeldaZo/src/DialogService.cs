/*
 * Plain holder of five doubles that DiskSet fills as a vertex's position and RGB colour.
 */
namespace SeldaZo
{
	internal class DialogService
	{
		internal double logPosition;
		internal double managerInitialized;
		internal double pathHeader;
		internal double firstWindow;
		internal double lockMap;
		public DialogService()
		{
		}
	}
}
