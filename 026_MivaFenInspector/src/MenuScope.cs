/*
 * Keeps an integer supplied at construction next to the base string and exposes it read-only
 * through AttachDrive.
 */
namespace MivaFen.Inspector
{
	public class MenuScope : PathProvider
	{
		private int activeMessage;
		public MenuScope(string lineAvailable, int managerInitialized) : base(lineAvailable)
		{
			activeMessage = managerInitialized;
		}

		public int AttachDrive
		{
			get { return activeMessage; }
		}
	}
}
