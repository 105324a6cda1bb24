/*
 * Record pairing unsigned scalars with arrays of CommandServiceContextEditor,
 * DirectorySerializerContextEditor and TeltanexStackContextEditor entries; it has no methods, so
 * callers fill and read every field directly.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class PackageQueueContextEditor
  {
    public PackageQueueContextEditor() { }

    public uint lineAvailable;
    public uint managerInitialized;
    public uint activeMessage;
    public uint lastPropStore;
    public CommandServiceContextEditor[] childVariable;
    public uint messageCollection;
    public DirectorySerializerContextEditor[] activeManager;
    public uint addressAvailable;
    public uint lockMap;
    public TeltanexStackContextEditor[] rootUri;
  }
}
