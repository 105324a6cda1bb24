/*
 * Record holding an int, three uint values, a BitmapScopeContextEditor reference and an array of
 * OptionsServiceContextEditor entries; no logic.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class TextFileSiteContextEditor
  {
    public TextFileSiteContextEditor() { }

    public int lineAvailable;
    public uint managerInitialized;
    public BitmapScopeContextEditor activeMessage;
    public uint lastPropStore;
    public uint childVariable;
    public OptionsServiceContextEditor[] messageCollection;
  }
}
