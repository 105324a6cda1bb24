/*
 * Declares a set of integer operations taking one to three ints, with six read-only int
 * properties. AllocateActivator and EditToolbox return nothing. QuoteCommand and the first
 * AllocateServer map one PathManager to another. AllocateLine builds a MethodSet from two ints.
 */
namespace MivaFen.Xamarin.iOS
{
	internal interface NodeEventArgs
	{
		int FreeEditor(int sessionCount);

		int ExitMethod(int sessionCount);

		int TestVector(int sessionCount);

		int RegisterActivator(int sessionCount);

		int JoinFunction(int sessionCount);

		int SplitPane(int sessionCount);

		int LoadMenuItem(int sessionCount, int activePath, int filterInitialized);

		int AddBitmap(int sessionCount, int activePath, int filterInitialized);

		int QuoteToolbox(int sessionCount, int activePath);

		int ChangePane(int sessionCount, int activePath);

		void AllocateActivator(int sessionCount, int activePath);

		void EditToolbox();

		PathManager QuoteCommand(PathManager sessionCount);

		int ListProject(int sessionCount, int activePath);

		int SplitAddin(int sessionCount, int activePath);

		int RebuildSymbol(int sessionCount);

		int SavePath(int sessionCount);

		/// <summary>
		/// AllocateServer is overloaded, and the compiler picks by argument: a PathManager argument
		/// selects this one, and no argument selects the int version.
		/// </summary>
		PathManager AllocateServer(PathManager sessionCount);

		int AllocateServer();

		MethodSet AllocateLine(int sessionCount, int activePath);

		int ToggleTreeNode { get; }

		int PrintAddin { get; }

		int ViewConfig { get; }

		int PrintStream { get; }

		int ReduceEmulator { get; }

		int ExitToolbar { get; }
	}
}
