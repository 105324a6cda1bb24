/*
 * Declares a six-name enum and the ActivatorContext interface, whose twelve read-only integer
 * properties and seventeen methods are declared here without bodies.
 */
namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// containerSet takes 4 by counting on from sessionLength 3, and syncObjectSet is set to 4
	/// explicitly, so the two names have the same value.
	/// </summary>
	internal enum ActionHelper
	{
		nodeInitialized
		,nextData
		,childId
		,sessionLength
		,containerSet
		,syncObjectSet = 4
	}
	internal interface ActivatorContext
	{
		int LoadAction
		{
			get;
		}
		int DisposeTreeNode
		{
			get;
		}
		int DetachTeltanex
		{
			get;
		}
		int TestForm
		{
			get;
		}
		int DeployControl
		{
			get;
		}
		int TestBookmark
		{
			get;
		}
		int FindComponent
		{
			get;
		}
		int SearchToolbar
		{
			get;
		}
		int AllocateTreeNode
		{
			get;
		}
		int DisposeImage
		{
			get;
		}
		int JoinDevice
		{
			get;
		}
		int CopySymbol
		{
			get;
		}
		int EnableTemplate(int nodeInitialized);
		int CloneDirectory(int nodeInitialized);


		int AttachToolbar(int nodeInitialized, int nextData);
		int IncreaseStub(int nodeInitialized, int nextData);
		int JoinDatabase(int nodeInitialized);
		int AllocateConfig(int nodeInitialized);
		int ExitPackage(int nodeInitialized);
		void CopyVector(int nodeInitialized, int nextData);
		void RebuildGroup();
		SolutionInfo AddDevice(SolutionInfo nodeInitialized);
		int ConnectMenuItem(int nodeInitialized);
		int DeployContext(int nodeInitialized);
		/// <summary>
		/// SearchStream is overloaded: this form maps a SolutionInfo to a SolutionInfo, and the
		/// next one takes nothing and returns an int.
		/// </summary>
		SolutionInfo SearchStream(SolutionInfo nodeInitialized);
		int SearchStream();
		int UncheckEmulator(int nodeInitialized);
		/// <summary>
		/// IncreaseTemplate and ProcessPane share one signature, taking a StubSettings and an int
		/// and returning a StubSettings.
		/// </summary>
		StubSettings IncreaseTemplate(StubSettings nodeInitialized, int nextData);
		StubSettings ProcessPane(StubSettings nodeInitialized, int nextData);
	}
}
