/*
 * Builds one EmulatorScope per entry of a DialogLoader's AllocateDialog array, picking each
 * scope's type from the entry's DisposeDevice code. Queries then ask the scopes in array order
 * until one reports a match. The loader, kept in valuesInitialized, also gates SearchProject
 * through EnablePackage.
 */
namespace MivaFen.Xamarin.Mac
{
internal class StoreLoader : ConnectionDesigner
{
private EmulatorScope[] keywords;
public StoreLoader(DialogLoader keywords)
{
valuesInitialized = keywords;
// Scope i is built from entry i, so the two arrays line up by index.
this.keywords = new EmulatorScope[keywords.AllocateDialog.Length];
for (int index = 0; index < this.keywords.Length; index++)
{
switch (keywords.AllocateDialog[index].DisposeDevice)
{
case 1:
this.keywords[index] = new PluginStack((WindowSite)keywords.AllocateDialog[index]);
break;
case 2:
this.keywords[index] = new AssistantLoader((LineQueue)keywords.AllocateDialog[index]);
break;
case 3:
this.keywords[index] = new ClientInfo((PathList)keywords.AllocateDialog[index]);
break;
case 4:
this.keywords[index] = new DriveDesigner((AssemblySet)keywords.AllocateDialog[index]);
break;
case 5:
this.keywords[index] = new DeploymentSet((ActionType)keywords.AllocateDialog[index]);
break;
case 6:
// Codes 1 to 5 call a constructor; code 6 goes through AssistantDictionary.SelectMenuItem instead.
this.keywords[index] = AssistantDictionary.SelectMenuItem((FileEventArgs)keywords.AllocateDialog[index]);
break;
}
}
}
internal override bool DisconnectDomain(OutlineStream keywords)
{
bool matched = false;
// Stops at the first scope returning true; with no scopes the result is false.
for (int index = 0; index < this.keywords.Length; index++)
{
matched = this.keywords[index].UnregisterForm(keywords);
if (matched) break;
}
return matched;
}
internal override bool SearchProject(LineStream keywords)
{
bool matched = false;
// A zero FreeAssistant, or a first ConnectStub value rejected by EnablePackage, returns false
// before any scope is asked.
if (keywords.FreeAssistant == 0) return false;
if (!EnablePackage(keywords.ConnectStub[0])) return false;
for (int index = 0; index < this.keywords.Length; index++)
{
matched = this.keywords[index].ProcessFile(keywords);
if (matched) break;
}
return matched;
}
internal override bool EnablePackage(int keywords)
{
return valuesInitialized.ChangeControl(keywords);
}
}
}
