namespace MivaFen.Inspector
{
  internal class VectorInfo : VectorList
  {
    /// <summary>
    /// May be null; ToString then returns an empty string, which the DetachControl setter
    /// displays.
    /// </summary>
    private WindowLoader currentValue;

    internal VectorInfo(string name, string caption, 
      WindowLoader value): base(name, caption)
    {
      this.currentValue = value;
    }

    internal WindowLoader DetachControl
    {
      get
      {
        return this.currentValue;
      }
      set
      {
        // The field is updated before userDataDisposed is written, so the stored value and the
        // displayed text stay in step.
        this.currentValue = value;
        if (this.userDataDisposed != null)
        {
          this.userDataDisposed.SetValue(PaneScopeAspectDesigner.HideSolution(2667475), this.ToString());
        }
      }
    }

    public override string ToString()
    {
      return this.currentValue != null ? this.currentValue.ToString() : "";
    }
  }
}
