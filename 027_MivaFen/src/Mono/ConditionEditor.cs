/*
 * Singly linked list node: each editor points to the next through Next and carries one
 * DriveResolver in NodeProps, and both start null.
 */
namespace MivaFen.Mono
{
  internal class ConditionEditor
  {
    private ConditionEditor _next;
    private DriveResolver _nodeProps;

    internal ConditionEditor()
    {
      _next = null;
      _nodeProps = null;
    }

    internal ConditionEditor Next
    {
      get { return _next; }
      set { _next = value; }
    }

    internal DriveResolver NodeProps
    {
      get { return _nodeProps; }
      set { _nodeProps = value; }
    }
  }
}
