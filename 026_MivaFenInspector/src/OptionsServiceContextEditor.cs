/*
 * Record of unsigned counters and four uint arrays; TextFileSiteContextEditor keeps an array of
 * these.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class OptionsServiceContextEditor
  {
    public OptionsServiceContextEditor() { }

    /// <summary>
    /// Each array length comes from a SaveLine call made on every construction; assigning a new
    /// array is the only way to change a length later.
    /// </summary>
    public uint[] lockMap = new uint[PaneManagerContextEditor.SaveLine(2702013)];
    public uint[] rootUri = new uint[PaneManagerContextEditor.SaveLine(2702017)];
    public uint[] childAddress = new uint[PaneManagerContextEditor.SaveLine(2702021)];
    public uint[] logHeader = new uint[PaneManagerContextEditor.SaveLine(2702025)];
    public uint lineAvailable;
    public uint managerInitialized;
    public uint activeMessage;
    public uint lastPropStore;
    public uint childVariable;
    public uint messageCollection;
    public uint activeManager;
    public uint addressAvailable;
    public uint currentName;
    public int categoryEnabled;
  }
}
