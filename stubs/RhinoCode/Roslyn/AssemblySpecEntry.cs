// Stand-in for the host's script runtime (Rhino.Runtime.Code): an assembly a script's reference line names,
// with the line it is on.
namespace Rhino.Runtime.Code.Environments
{
  public partial class AssemblySpecEntry
  {
    public string Id { get; }
    public int LineNumber { get; }

    public AssemblySpecEntry(string id, int lineNumber)
    {
      Id = id;
      LineNumber = lineNumber;
    }
  }
}
