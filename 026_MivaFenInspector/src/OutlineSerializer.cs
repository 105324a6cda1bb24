/*
 * Holds one boolean under a name and caption. Setting CleanEditor stores the value and, when the
 * inherited userDataDisposed is set, passes the value's text to SetValue. ToString returns that
 * same text.
 */
namespace MivaFen.Inspector
{
  internal class OutlineSerializer : VectorList
  {
    private bool boolValue;

    internal OutlineSerializer(string name, string caption, 
      bool value): base(name, caption)
    {
      this.boolValue = value;
    }

    internal bool CleanEditor
    {
      get
      {
        return this.boolValue;
      }
      set
      {
        this.boolValue = value;
        // With no userDataDisposed attached, only the field changes.
        if (this.userDataDisposed != null)
        {
          this.userDataDisposed.SetValue(PaneScopeAspectDesigner.HideSolution(2667483), value.ToString());
        }
      }
    }

    public override string ToString()
    {
      return this.boolValue.ToString();
    }
  }
}
