/*
 * Internal interface of twelve read-only int properties and seventeen methods, most taking and
 * returning ints; CopyActivator is overloaded, with one form mapping a BuilderManager to a
 * BuilderManager and one taking nothing and returning an int.
 */
namespace MivaFen.Mono
{
internal interface AspectFactory
{
int ConnectEditor { get; }
int JoinPackage { get; }
int ReplaceOptions { get; }
int ClearReference { get; }
int DetachView { get; }
int ConnectDrive { get; }
int UncheckMenu { get; }
int GenerateEditor { get; }
int FormatPlugin { get; }
int EditAspect { get; }
int LoadSymbol { get; }
int BatchBuildActivity { get; }

int ReplaceConfig(int syncObjectHandle);
int QuoteCommand(int syncObjectHandle);
int ResolveAssistant(int syncObjectHandle, int firstNode);
int NavigateNode(int syncObjectHandle, int firstNode);
int SaveAssembly(int syncObjectHandle);
int LoadToolbar(int syncObjectHandle);
int FreeDeployment(int syncObjectHandle);
void DisposeCommand(int syncObjectHandle, int firstNode);
void ViewRegistry();
BuilderManager FormatDatabase(BuilderManager syncObjectHandle);
int DisconnectClient(int syncObjectHandle);
int SelectMethod(int syncObjectHandle);
BuilderManager CopyActivator(BuilderManager syncObjectHandle);
int CopyActivator();
int GenerateToolbar(int syncObjectHandle);
/// <summary>
/// EditDrive and CopyControl share one signature, taking a ResourceList and an int and returning a
/// ResourceList.
/// </summary>
ResourceList EditDrive(ResourceList syncObjectHandle, int firstNode);
ResourceList CopyControl(ResourceList syncObjectHandle, int firstNode);
}
}
