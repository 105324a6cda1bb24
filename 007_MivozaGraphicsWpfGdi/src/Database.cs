using System;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi
{
  class Database
  {
static readonly Assembly resourceAssembly;
/// <summary>
/// The handlers are attached before Assembly.Load below, so that this load can be answered by
/// ResolveAssembly.
/// </summary>
static Database()  {      AppDomain currentDomain = AppDomain.CurrentDomain;
currentDomain.ResourceResolve += new ResolveEventHandler(
        ResolveResource);
currentDomain.AssemblyResolve += new ResolveEventHandler(
        ResolveAssembly);    
      Assembly executingAssembly = Assembly.GetExecutingAssembly();

      string id = GetResourceName(executingAssembly);      resourceAssembly = Assembly.Load(id);}  
    internal static void ExtractEditor()
    {
    }
    
private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
{
  Assembly executingAssembly = Assembly.GetExecutingAssembly();
 
  string id = GetResourceName(executingAssembly);
  
  // Only requests whose name begins with the derived id are served from the embedded stream;
  // others return null so other resolvers can try.
  if (args.Name.StartsWith(id))
{
      System.IO.Stream stream = executingAssembly.GetManifestResourceStream(id);    

var bsr = DialogSite.LoadSolution(97, stream);
     var r = Assembly.Load(bsr);

return r;
}
         
  return null;
}
    
private static string GetResourceName(Assembly assembly)
{
string paths = assembly.FullName;
 int i = paths.IndexOf(',');

 if (i >= 0)
   {
   paths = paths.Substring(0, i);
   }
    return paths + '&';
}    
    
private static Assembly ResolveResource(object sender, ResolveEventArgs args)
{
 // Returns null when the resource assembly did not load.
 if (Database.resourceAssembly == null)
  return Database.resourceAssembly;
    
foreach (string name in Database.resourceAssembly.GetManifestResourceNames())
 {
  if (name == args.Name)
      {
       return Database.resourceAssembly;
      }
 }

return null;
}
}}
