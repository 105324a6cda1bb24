/*
 * Holds ten values that start unset (null or -1): a MethodSet, a CommandResolver, seven integers
 * and an AssemblyInvoker. Setter methods fill them one at a time and matching getter methods read
 * them back. OpenContext checks that every value has been set and that the values agree with one
 * another. ToString renders all of them as text. SaveSelection forwards to the AssemblyInvoker, so
 * CleanTeltanex must have run before it is called.
 */
namespace MivaFen.Xamarin.Android
{
	internal sealed class ServerQueue
	{
		/// <summary>
		/// ExitBookmark hard-codes this same bound as the literal 8 when it checks generatorCount.
		/// </summary>
		internal const int currentWindow = 8;

		private MethodSet managerLength;

		private CommandResolver currentMessage;

		private int caption;

		private int colorSet;

		private int generatorCount;

		private int keywords;

		private int idCollection;

		private int versionCount;

		private int rootSyncObject;

		private AssemblyInvoker activeValues;

		/// <summary>
		/// OpenContext treats -1 and null as "not yet set", so a newly built instance never passes
		/// validation.
		/// </summary>
		internal ServerQueue()
		{
			this.managerLength = null;
			this.currentMessage = null;
			this.caption = -1;
			this.colorSet = -1;
			this.generatorCount = -1;
			this.keywords = -1;
			this.idCollection = -1;
			this.versionCount = -1;
			this.rootSyncObject = -1;
			this.activeValues = null;
		}

		/// <summary>
		/// Each getter returns its field unchanged, including the -1 or null marker when its setter
		/// has not run.
		/// </summary>
		internal MethodSet SplitDomain()
		{
			return this.managerLength;
		}

		internal CommandResolver ToggleStore()
		{
			return this.currentMessage;
		}

		internal int TestDisk()
		{
			return this.caption;
		}

		internal int NavigateTextFile()
		{
			return this.colorSet;
		}

		internal int JoinFile()
		{
			return this.generatorCount;
		}

		internal int ProcessXmlFile()
		{
			return this.keywords;
		}

		internal int ToggleDisk()
		{
			return this.idCollection;
		}

		internal int SelectNode()
		{
			return this.versionCount;
		}

		internal int SelectForm()
		{
			return this.rootSyncObject;
		}

		internal AssemblyInvoker NavigateClient()
		{
			return this.activeValues;
		}

		/// <summary>
		/// Calls through activeValues without a null check, so this throws NullReferenceException
		/// until CleanTeltanex has assigned it.
		/// </summary>
		internal int SaveSelection(int currentWindow, int managerLength)
		{
			int num = this.activeValues.ViewQueue(currentWindow, managerLength);
			return num;
		}

		internal bool OpenContext()
		{
			// Passes only when no field still holds its marker and generatorCount lies in 0..7.
			// keywords must equal idCollection plus versionCount: 3 and 4 require 7. colorSet,
			// activeValues.IncreaseControl() and activeValues.ViewConnection() must all be equal.
			// Short-circuiting means the invoker is called only after its null check passes.
			return this.managerLength != null && this.currentMessage != null && (this.caption != -1 && this.colorSet != -1 && this.generatorCount != -1 && this.keywords != -1 && this.idCollection != -1 && this.versionCount != -1 && this.rootSyncObject != -1) && ServerQueue.ExitBookmark(this.generatorCount) && this.keywords == this.idCollection + this.versionCount && this.activeValues != null && this.colorSet == this.activeValues.IncreaseControl() && this.activeValues.IncreaseControl() == this.activeValues.ViewConnection();
		}

		public override string ToString()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(200);
			// Interleaves fixed text from ReferenceFactory with every field in declaration order;
			// the capacity of 200 is only a starting size.
			stringBuilder.Append(ReferenceFactory.SelectSymbol(81146));
			stringBuilder.Append(ReferenceFactory.SelectSymbol(81153));
			stringBuilder.Append(this.managerLength);
			stringBuilder.Append(ReferenceFactory.SelectSymbol(81168));
			stringBuilder.Append(this.currentMessage);
			stringBuilder.Append(ReferenceFactory.SelectSymbol(81191));
			stringBuilder.Append(this.caption);
			stringBuilder.Append(ReferenceFactory.SelectSymbol(81214));
			stringBuilder.Append(this.colorSet);
			stringBuilder.Append(ReferenceFactory.SelectSymbol(81245));
			stringBuilder.Append(this.generatorCount);
			stringBuilder.Append(ReferenceFactory.SelectSymbol(81276));
			stringBuilder.Append(this.keywords);
			stringBuilder.Append(ReferenceFactory.SelectSymbol(81311));
			stringBuilder.Append(this.idCollection);
			stringBuilder.Append(ReferenceFactory.SelectSymbol(81344));
			stringBuilder.Append(this.versionCount);
			stringBuilder.Append(ReferenceFactory.SelectSymbol(81373));
			stringBuilder.Append(this.rootSyncObject);
			// A null invoker gets its own fixed text in place of a ToString call.
			if (this.activeValues == null)
			{
				stringBuilder.Append(ReferenceFactory.SelectSymbol(81404));
			}
			else
			{
				stringBuilder.Append(ReferenceFactory.SelectSymbol(81435));
				stringBuilder.Append(this.activeValues.ToString());
			}
			stringBuilder.Append(ReferenceFactory.SelectSymbol(81456));
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Setters store values without any checks, so they may run in any order; consistency is
		/// tested only later, by OpenContext.
		/// </summary>
		internal void ListPartition(MethodSet currentWindow)
		{
			this.managerLength = currentWindow;
		}

		internal void OrderQueue(CommandResolver currentWindow)
		{
			this.currentMessage = currentWindow;
		}

		internal void SearchFile(int currentWindow)
		{
			this.caption = currentWindow;
		}

		internal void ChangeDomain(int currentWindow)
		{
			this.colorSet = currentWindow;
		}

		internal void DeleteMenu(int currentWindow)
		{
			this.generatorCount = currentWindow;
		}

		internal void LoadPackage(int currentWindow)
		{
			this.keywords = currentWindow;
		}

		internal void CleanPage(int currentWindow)
		{
			this.idCollection = currentWindow;
		}

		internal void BatchBuildDockingPane(int currentWindow)
		{
			this.versionCount = currentWindow;
		}

		internal void DisableMenu(int currentWindow)
		{
			this.rootSyncObject = currentWindow;
		}

		internal void CleanTeltanex(AssemblyInvoker currentWindow)
		{
			this.activeValues = currentWindow;
		}

		/// <summary>
		/// Accepts 0 through 7, so 7 passes while 8 and -1 fail.
		/// </summary>
		internal static bool ExitBookmark(int currentWindow)
		{
			return 0 <= currentWindow && currentWindow < 8;
		}
	}
}
