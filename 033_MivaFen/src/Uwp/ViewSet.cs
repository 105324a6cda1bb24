/*
 * Declares a contract for reading and writing primitive values. The parameterless methods return a
 * byte, short, int, long or double, while most void methods take a single such value.
 */
namespace MivaFen.Uwp
{
	/// <summary>
	/// Defines read and write operations on binary values.
	/// </summary>
	internal interface ViewSet
	{
		int ToggleGroup { get; }
		int BatchBuildForm { get; }

		byte ProcessStream();

		byte ChangeMenuItem();

		short FindAddin();

		int CopyCommand();

		int FormatBuilder();

		long HideRegistry();

		long DetachPlugin();

		double PublishRegistry();

		double AttachDockingPane();

		int RegisterTemplate(int counterIndex);

		void SaveDatabase(int counterIndex);

		void PrintCondition(int counterIndex);

		void GenerateDevice(int counterIndex);

		void ClosePartition(long counterIndex);        

		void DisposeToolbar(double counterIndex);

		void PublishDatabase(double counterIndex);

		void UpdateComponent();

		void PrintMemory();

		int ResolveGroup();

		void RegisterWindow(int counterIndex);

		byte DisableProject();

        /// <summary>
        /// The only member that takes an array; it also takes two int values.
        /// </summary>
        void ListMenuItem(byte[] counterIndex, int syncObject, int nextTimer);

		void DeployAspect(byte counterIndex);
	}
}
