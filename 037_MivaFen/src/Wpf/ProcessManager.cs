/*
 * Abstract base for handlers that answer three boolean checks. Subclasses read the protected
 * DirectorySettings field, and OpenAssistant exposes it read-only.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Wpf
{
	internal abstract class ProcessManager
	{
		public ProcessManager()
		{
		}

		internal DirectorySettings OpenAssistant
		{
			get
			{
				return this.currentManager;
			}
		}

		internal abstract bool FindVector(AssistantToken generator);

		internal abstract bool ConnectPath(RegistryQueue generator);

		internal abstract bool SortImage(int generator);

		protected DirectorySettings currentManager;
	}
}
