/*
 * Answers two overridden FormEventArgs checks using a DeploymentDictionary given at construction.
 * ViewQueue tests the first ConnectStub entry only when CloneLine is 1. IncreaseControl finds the
 * index for the current TestDisk and hands the matching int array to LoadPackage, which applies a
 * single value directly, calls AddDomain for none, and otherwise disables each value before
 * RegisterFunction.
 */
namespace MivaFen.Xamarin.Android {
internal class EditorAttribute : FormEventArgs {
private DeploymentDictionary currentMessage;
internal EditorAttribute(DeploymentDictionary currentWindow)
{
currentMessage = currentWindow;
}
public override bool ViewQueue(DatabaseSerializer currentWindow)
{
if (currentWindow.CloneLine == 1) {
return currentMessage.IncreaseEditor.ExitAssistant(currentWindow.ConnectStub[0]);
}
return false;
}
public override bool IncreaseControl(MenuItemCollection currentWindow)
{
int index = currentMessage.IncreaseEditor.OrderConfig(currentWindow.SelectForm.AllocateVector().TestDisk);
// A result of -1 means no match, so nothing is changed.
if (index == -1) {
return false;
}
return LoadPackage(currentWindow, currentMessage.UncheckDeployment[index]);
}
private bool LoadPackage(MenuItemCollection currentWindow,int[] managerLength)
{
int count = managerLength.Length;
if (count == 1) {
currentWindow.UpdatePackage(managerLength[0]);
return true;
}
if (count == 0) {
currentWindow.SelectForm.AddDomain();
return true;
}
int mode = currentWindow.SelectForm.AllocateVector().SelectQueue() ? 2 : 0;
int existing = currentWindow.SelectForm.AllocateVector().PrintServer();
// SearchOptions(i) runs on every pass only when PrintServer gave 0 before the loop.
for (int i = 0; i < count; i++) { if (existing == 0) {
currentWindow.SelectForm.AllocateVector().SearchOptions(i); } currentWindow.DisableSelection(managerLength[i], mode); } currentWindow.SelectForm.RegisterFunction();
return true;
}
}
}
