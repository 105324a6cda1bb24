namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Reusable linked list of nodes: after ProcessToolbar rewinds it, ReduceTeltanex overwrites
	/// existing nodes instead of allocating new ones.
	/// </summary>
	internal class
PartitionStack
	{
		private
ConditionContext first;
		private
ConditionContext current;

		internal PartitionStack()
		{
			// Places an empty head node, so current is never null and the first real node is the
			// head's successor.
			FreeToolbar();
		}

		internal
ConditionContext ReduceTeltanex(
double x,
double y,
int kind)
		{
			ConditionContext node =
this.current.nodeDisposed;
			if (node == null)
			{
				node = new ConditionContext(
x,
y,
kind);
				this.current.nodeDisposed =
node;
			}
			else
			{
				node.lastVariable = x;
				node.activeSession = y;
				node.containerDisposed =
kind;
			}
			// Advances to the node just filled; nodes beyond it keep stale data until they are
			// overwritten.
			this.current =
this.current.nodeDisposed;
			return node;
		}

		internal void ProcessToolbar()
		{
			current = first;
		}

		internal void FreeToolbar()
		{
			// Drops the whole chain, so later calls allocate fresh nodes.
			first = current =
new ConditionContext(0, 0, 0);
		}
	}
}
