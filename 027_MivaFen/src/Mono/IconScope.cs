/*
 * Calls FindPlugin on the TemplateManager's DisconnectFile context, or on one built by
 * DomainEventArgs.UncheckNode when that is null. Returns false if ListPage is unset or no context
 * results.
 */
namespace MivaFen.Mono{
internal class IconScope : AssemblyProvider{
public IconScope(){
}
public bool Register(FormLoader syncObjectHandle,
MivaFen.Graphics.Fonts.Otf.OtfFont firstNode,TeltanexTree nodeInstance){
TemplateManager manager=(TemplateManager)syncObjectHandle.ReduceResource;
if(!manager.ListPage)return false;
bool retry=true;
DomainEventArgs context=null;
while(retry){
retry=false;
context=manager.DisconnectFile;
if(context==null){
context=DomainEventArgs.UncheckNode(syncObjectHandle,firstNode);
if(context==null)
return false;
}
}
context.FindPlugin(firstNode,nodeInstance);
return true;
}}
}
