/*
 * Holds a pair of doubles, read and written through SaveOptions and BuildProcess; the
 * parameterless constructor leaves both at 0.
 */
namespace MivaFen.Render.Win
{
	internal class SolutionList
	{
		private double nodeDisposed;
		private double rootVariable;
		internal SolutionList() { }
		internal SolutionList(double nodeDisposed, double rootVariable)
		{
			this.nodeDisposed = nodeDisposed;
			this.rootVariable = rootVariable;
		}

		internal double SaveOptions
		{
			get { return nodeDisposed; }
			set { nodeDisposed = value; }
		}
		internal double BuildProcess
		{
			get { return rootVariable; }
			set { rootVariable = value; }
		}
	}
}
