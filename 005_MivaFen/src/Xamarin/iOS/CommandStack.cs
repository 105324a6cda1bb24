/*
 * Builds a list record of children of one kind, like AssistantFactory but with kinds 1 to 8. Kind
 * 7 goes through NetworkContext, which reports the kind it wraps, and kind 8 throws
 * NotImplementedException. Each child's JoinSymbol holds its real kind. The query methods pass a
 * value through the children in order, with each child's result becoming the next child's input.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal class CommandStack : SelectionAttribute
	{
		private StubContext[] childVersion;

		internal CommandStack ()
		{
		}

		internal StubContext[] LoadOptions {
			get { return this.childVersion; }
			set { this.childVersion = value; }
		}

		internal static CommandStack AttachView (Stream sessionCount, int activePath, ComponentService filterInitialized)
		{
			long num = sessionCount.Position;
			CommandStack commandStack = new CommandStack();

			if (activePath > 0) {
				commandStack.IsValid = (num + (long)activePath <= sessionCount.Length);
			}
			SelectionAttribute.EnableSelection(commandStack, sessionCount);
			ushort num2 = 0;
			commandStack.childVersion = new StubContext[commandStack.timer.Length];

			for (int i = 0; i < commandStack.timer.Length; i++) {
				long offset = sessionCount.Seek(num + (long)commandStack.timer[i], SeekOrigin.Begin);
				switch (commandStack.syncObjectID) {
				case 1:
					commandStack.childVersion [i] = PackageTree.AttachView (sessionCount);
					break;
				case 2:
					commandStack.childVersion [i] = GroupInfo.AttachView (sessionCount);
					break;
				case 3:
					commandStack.childVersion [i] = OutlineList.AttachView (sessionCount);
					break;
				case 4:
					commandStack.childVersion [i] = ConnectionList.AttachView (sessionCount);
					break;
				case 5:
					commandStack.childVersion [i] = Drive.AttachView (sessionCount, filterInitialized);
					break;
				case 6:
					commandStack.childVersion [i] = TeltanexSite.AttachView (sessionCount, filterInitialized);
					break;
				case 7:
					commandStack.childVersion [i] = NetworkContext.AttachView (sessionCount, filterInitialized, out num2);
					break;
				case 8:
					throw new NotImplementedException();
				}
				// For kind 7 the stored kind is the one NetworkContext returned through num2;
				// otherwise it is the list's own kind.
				commandStack.childVersion [i].JoinSymbol = ((commandStack.syncObjectID == 7) ? num2 : commandStack.syncObjectID);
			}
			return commandStack;
		}
        
		/// <summary>
		/// True for kind 8, or for a kind-7 list whose first child wraps kind 8; an empty kind-7
		/// list gives false.
		/// </summary>
		internal override bool AllocateTreeNode ()
		{
			if (this.syncObjectID == 7) {
				return this.childVersion.Length > 0 && this.childVersion [0].JoinSymbol == 8;
			}
			return this.syncObjectID == 8;
		}

		internal override bool BatchBuildImage (int sessionCount)
		{
			bool result = false;
			for (int i = 0; i < this.childVersion.Length; i++) {
				result = this.childVersion [i].BatchBuildImage (sessionCount);
				if (result) {
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Chains the value through the children: with two children the result is
		/// second.GenerateDeployment(first.GenerateDeployment(sessionCount)), and with none the
		/// input comes back unchanged.
		/// </summary>
		internal int GenerateDeployment (int sessionCount)
		{
			int num = sessionCount;
			for (int i = 0; i < this.childVersion.Length; i++) {
				num = this.childVersion [i].GenerateDeployment (num);
			}
			return num;
		}

		/// <summary>
		/// Threads the array through every child in the same way; each child may return the same
		/// array or a new one.
		/// </summary>
		internal ushort[] ShowGroup (ushort[] sessionCount)
		{
			ushort[] array = sessionCount;
			for (int i = 0; i < this.childVersion.Length; i++) {
				array = this.childVersion [i].ShowGroup (array);
			}
			return array;
		}

		/// <summary>
		/// Chooses the text by kind; kinds outside 1 to 8 keep the default.
		/// </summary>
		public override string ToString ()
		{
			string result = PaneToken.SplitClient (131197);
			switch (this.syncObjectID) {
			case 1:
				result = PaneToken.SplitClient (131236);
				break;
			case 2:
				result = PaneToken.SplitClient (131249);
				break;
			case 3:
				result = PaneToken.SplitClient (131266);
				break;
			case 4:
				result = PaneToken.SplitClient (131285);
				break;
			case 5:
				result = PaneToken.SplitClient (131302);
				break;
			case 6:
				result = PaneToken.SplitClient (131317);
				break;
			case 7:
				result = PaneToken.SplitClient (131348);
				break;
			case 8:
				result = PaneToken.SplitClient (131391);
				break;
			}
			return result;
		}
	}
}
