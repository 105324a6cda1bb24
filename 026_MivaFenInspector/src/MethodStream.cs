/*
 * Passes its string unchanged to the GroupConverter base constructor and adds nothing else.
 */
namespace MivaFen.Inspector
{
  public class MethodStream : GroupConverter
  {
    public MethodStream(string Data) : base(Data)
    {
    }
  }
}
