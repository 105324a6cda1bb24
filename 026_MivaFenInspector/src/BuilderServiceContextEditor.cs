/*
 * Holds two uint fields; every ServerEditorContextEditor creates one of these as its categorySet.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class BuilderServiceContextEditor
  {
    public BuilderServiceContextEditor() { }

    public uint lineAvailable;
    public uint managerInitialized;
  }
}
