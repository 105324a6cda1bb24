/*
 * Stores pushed points as a chain of CommandToken nodes after a zero sentinel head; Rewind keeps
 * the chain so later Push calls overwrite existing nodes instead of allocating, while Reset
 * discards it.
 */
namespace MivaFen.Render.Win
{
	internal class PointStack
	{
		private CommandToken head;
		private CommandToken current;
		internal PointStack()
		{
			Reset();
		}
		internal CommandToken Push(double x,double y,int type)
		{
			CommandToken a=current.variableHeader;
			if(a==null) {
				a=new CommandToken(x,y,type);
				current.variableHeader=a;
			}
			else {
				a.urlDisposed=x;
				a.valuesAvailable=y;
				a.parentWrapper=type;
			}
			current=current.variableHeader;
			return a;
		}
		internal void Rewind()
		{
			current=head;
		}
		internal void Reset()
		{
			head=current=new CommandToken(0.0, 0.0, 0);
		}
	}
}
