/*
 * Holds one coded point. The constructor reorders its arguments, storing the int code in
 * childSession, x in firstId and y in query.
 */
namespace MivaFen.Render.Uwp
{
	internal class GroupType
	{
		internal int childSession;

		internal double firstId;

		internal double query;

		internal GroupType windowEnabled;

		internal GroupType(double childSession, double firstId, int query)
		{
			this.childSession = query;
			this.firstId = childSession;
			this.query = firstId;
		}
	}
}
