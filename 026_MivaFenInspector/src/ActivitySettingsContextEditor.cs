/*
 * Plain data record with four int arrays, whose lengths come from
 * PaneManagerContextEditor.SaveLine, plus scalar counters and arrays of
 * TeltanexStackContextEditor, DirectorySerializerContextEditor and QueueQueueContextEditor
 * entries; it declares no methods.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class ActivitySettingsContextEditor
  {
    public ActivitySettingsContextEditor() { }

    /// <summary>
    /// These initializers run on every construction, so SaveLine is called once per array for each
    /// new instance, and the array lengths are fixed from then on.
    /// </summary>
    public int[] messageCollection = new int[PaneManagerContextEditor.SaveLine(2702029)];
    public int[] activeManager = new int[PaneManagerContextEditor.SaveLine(2702033)];
    public int[] addressAvailable = new int[PaneManagerContextEditor.SaveLine(2702037)];
    public int[] lockMap = new int[PaneManagerContextEditor.SaveLine(2702041)];
    public double[] lineAvailable;
    public int managerInitialized;
    public int activeMessage;
    public int lastPropStore;
    public int childVariable;
    public TeltanexStackContextEditor[] rootUri;
    public int currentName;
    public double categoryEnabled;
    public int childAddress;
    public DirectorySerializerContextEditor[] logHeader;
    public int sessionEnabled;
    public int dataHeader;
    public QueueQueueContextEditor[] categorySet;
  }
}
