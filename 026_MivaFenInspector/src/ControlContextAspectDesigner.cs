/*
 * Plain mutable settings holder for a precision and a mode; the setters do no validation, and
 * unset fields keep their type defaults.
 */
namespace MivaFen.Inspector
{
  public class ControlContextAspectDesigner
  {
    public ControlContextAspectDesigner()
    {
    }

    public int Precision
    {
      get => precision;
      set => precision = value;
    }

    public ActivatorConverterAspectDesigner Mode
    {
      get => mode;
      set => mode = value;
    }

    private int precision;
    private ActivatorConverterAspectDesigner mode;
  }
}
