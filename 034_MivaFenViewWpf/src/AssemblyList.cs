/*
 * Mutable value type holding an integer width and height. Being a struct, it is copied on
 * assignment, so changing a copy leaves the original unchanged.
 */
namespace MivaFen.View.Wpf
{
  internal struct AssemblyList
  {
    private int width;
    private int height;

    //-------------------------------
    public AssemblyList (int width, int height)
      : this ()
    {
      Width = width;
      Height = height;
    }

    //-------------------------------
    internal int Width
    {
      get { return width; }
      set { width = value; }
    }

    //-------------------------------
    internal int Height
    {
      get { return height; }
      set { height = value; }
    }
  }
}
