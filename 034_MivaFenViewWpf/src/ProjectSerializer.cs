/*
 * Integer rectangle made of a ToolboxEventArgs position and an AssemblyList size. FindView and
 * EnableNetwork expose left and top, and TestAssembly and LoadDomain expose width and height.
 * RegisterQueue shrinks the rectangle to its intersection with another, ProcessBuilder tests for
 * overlap without changing anything, and OpenAddin returns the bounding box of two rectangles.
 */
using System;

namespace MivaFen.View.Wpf
{
	internal struct ProjectSerializer
	{
		private ToolboxEventArgs location;
    private AssemblyList size;
    //--------------------------------------
    public ProjectSerializer (int x, int y, int width, int height)
		{
			this.location = new ToolboxEventArgs (x, y);
      this.size = new AssemblyList (width, height);
		}
    //--------------------------------------
    public ProjectSerializer (ToolboxEventArgs location, AssemblyList size)
		{
			this.location = location;
			this.size = size;
		}
    //--------------------------------------
    internal ToolboxEventArgs BatchBuild
		{
			get { return location; }
			set { location = value; }
		}
    //--------------------------------------
    internal AssemblyList SortOutline
		{
      get { return size; }
      set { size = value; }
		}
    //--------------------------------------
    internal int FindView
		{
			get { return location.X; }
			set { location.X = value; }
		}

    //--------------------------------------
    internal int EnableNetwork
    {
			get { return location.Y; }
			set { location.Y = value; }
		}
    //--------------------------------------
    internal int TestAssembly
		{
      get { return size.Width; }
      set { size.Width = value; }
		}
    //--------------------------------------
    internal int LoadDomain
		{
      get { return size.Height; }
      set { size.Height = value; }
		}

    //--------------------------------------
    internal void RegisterQueue (ProjectSerializer other)
		{
			// Example: (0,0,10,10) with (5,5,10,10) gives left 5, top 5, right 10 and bottom 10,
			// so the result is (5,5,5,5).
			int left    = Math.Max (this.FindView, other.FindView);
      int top     = Math.Max (this.EnableNetwork, other.EnableNetwork);
			int right   = Math.Min (this.FindView + this.TestAssembly, other.FindView + other.TestAssembly);
			int bottom  = Math.Min (this.EnableNetwork + this.LoadDomain, other.EnableNetwork + other.LoadDomain);

      // Disjoint rectangles collapse to an empty rectangle at the origin. Rectangles that only
      // touch pass this test, since left equals right, and keep a zero-size result on the shared
      // edge.
      if ((left > right) || (top > bottom))
      {
        left = top = right = bottom = 0;
      }
      this.location.X = left;
      this.location.Y = top;
      size.Width = right - left;
      size.Height = bottom - top;
    }
    //--------------------------------------
    internal bool ProcessBuilder (ProjectSerializer other)
    {
      int left    = Math.Max (this.FindView, other.FindView);
      int top     = Math.Max (this.EnableNetwork, other.EnableNetwork);
      int right   = Math.Min (this.FindView + this.TestAssembly, other.FindView + other.TestAssembly);
      int bottom  = Math.Min (this.EnableNetwork + this.LoadDomain, other.EnableNetwork + other.LoadDomain);

      // Because the comparisons are strict, rectangles that share only an edge do not count as
      // overlapping.
      return ((left < right) && (top < bottom));
    }
    //--------------------------------------
    internal bool JoinReference
    {
      // True for zero width or height, as RegisterQueue produces for disjoint or touching
      // rectangles. Negative sizes are not counted as empty.
      get { return ((TestAssembly == 0) || (LoadDomain == 0)); }
    }
    //--------------------------------------
    internal static ProjectSerializer OpenAddin (ProjectSerializer first, ProjectSerializer second)
    {
      int left    = Math.Min (first.FindView, second.FindView);
      int top     = Math.Min (first.EnableNetwork, second.EnableNetwork);
      int right   = Math.Max (first.FindView + first.TestAssembly, second.FindView + second.TestAssembly);
      int bottom  = Math.Max (first.EnableNetwork + first.LoadDomain, second.EnableNetwork + second.LoadDomain);

      // Example: (0,0,2,2) and (5,5,1,1) give (0,0,6,6), so any gap between the two is covered.
      return new ProjectSerializer (left, top, right - left, bottom - top);
    }
	}
}
