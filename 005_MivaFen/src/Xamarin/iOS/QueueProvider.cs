/*
 * Declares a contract with no behaviour: twelve read-only int properties plus operations on ints,
 * NodeStream and BuilderManager values. Calls on this interface reach whichever implementation
 * sits behind it.
 */
namespace MivaFen.Xamarin.iOS {
	interface QueueProvider {
		int ReduceMethod { get; }
		int HideTextFile { get; }
		int CloseProject { get; }
		int PublishView { get; }
		int CopyContext { get; }
		int DeleteSelection { get; }
		int CleanDatabase { get; }
		int IncreaseActivator { get; }
		int ExitStore { get; }
		int DisableConfig { get; }
		int NavigatePath { get; }
		int JoinTemplate { get; }

		int EnableMethod (int value);
		int NavigateLine(int value);
		int ReduceBitmap(int first, int second);
		int SelectWindow(int first, int second);
		int ShowDialog(int value);
		int EditNetwork(int value);
		int QuoteControl(int value);

		void FormatAssembly(int first, int second);
		void OrderFile ();
		NodeStream ViewNetwork(NodeStream stream);
		int BatchBuildActivator(int value);
		int DeploySelection(int value);

		/// <summary>
		/// FreeNetwork is overloaded: this form maps a NodeStream, and the parameterless form
		/// returns an int.
		/// </summary>
		NodeStream FreeNetwork(NodeStream stream);

		int FreeNetwork ();
		int FindConnection(int value);

		BuilderManager OrderProcess (BuilderManager builder, int value);
		BuilderManager TestReference(BuilderManager builder, int value);
	}
}
