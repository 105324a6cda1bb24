/*
 * Declares parameterless methods returning byte, short, int, long or double, and void methods
 * taking an int, long, double or byte. JoinDirectory takes a byte array with two int arguments.
 * Two int properties complete the contract.
 */
namespace MivaFen.Xamarin.iOS
{
	internal interface TreeNodeAttribute
	{
		byte CleanAssistant();

		byte ChangeTemplate();

		short HideClient();

		int CleanConfig();

		int ClearPackage();

		long DetachMethod();

		long ShowResource();

		double RemoveNetwork();

		double ReplaceClient();

		int ReplaceWindow(int sessionCount);

		void RegisterToolbox(int sessionCount);

		void UpdateOutline(int sessionCount);

		void SortDisk(int sessionCount);

		void ProcessBitmap(long sessionCount);

		void SaveTextFile(double sessionCount);

		void FormatSelection(double sessionCount);

		void ConnectAssistant();

		void EditDockingPane();

		int DisconnectDialog();

		void OrderToolbox(int sessionCount);

		byte OrderFile();

		/// <summary>
		/// The two ints are passed along with the array, so implementations presumably bound-check
		/// against its length.
		/// </summary>
		void JoinDirectory(byte[] sessionCount, int activePath, int filterInitialized);

		void SearchDialog(byte sessionCount);

		int UpdateAction { get; }

		int CheckFunction { get; }
	}
}
