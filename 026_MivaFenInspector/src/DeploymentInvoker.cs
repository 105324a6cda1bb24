using System.Diagnostics;

namespace MivaFen.Inspector
{
	/// <summary>
	/// A RegistryService that also carries an integer index.
	/// </summary>
	internal class DeploymentInvoker : RegistryService
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int messageCollection;
		public int Index { get => this.messageCollection; set => this.messageCollection = value; }

		public DeploymentInvoker(OptionsConverter lineAvailable, OptionsConverter managerInitialized, int activeMessage) : base(lineAvailable, managerInitialized)
		{
			this.Index = activeMessage;
			// The base constructor leaves Type unset, so it is assigned here after the base
			// constructor has run.
			this.Type = (char)PaneManagerContextEditor.SaveLine(2669020);
		}
	}
}
