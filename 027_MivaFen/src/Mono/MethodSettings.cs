/*
 * Plain mutable holder for three settings: an integer LastId, a MenuContext reference and the
 * NoNameSpaceCheck flag; with no constructor they start as 0, null and false.
 */
namespace MivaFen.Mono
{
  internal class MethodSettings
  {
    private int _lastId;
    private MenuContext _menuContext;
    private bool _noNameSpaceCheck;

    internal int LastId
    {
      get { return _lastId; }
      set { _lastId = value; }
    }

    internal MenuContext MenuContext
    {
      get { return _menuContext; }
      set { _menuContext = value; }
    }

    internal bool NoNameSpaceCheck
    {
      get { return _noNameSpaceCheck; }
      set { _noNameSpaceCheck = value; }
    }
  }
}
