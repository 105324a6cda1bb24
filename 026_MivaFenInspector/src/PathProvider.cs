/*
 * Subclasses PartitionCollection, adding only a constructor that passes its string argument to the
 * base constructor.
 */
namespace MivaFen.Inspector
{
    public class PathProvider : PartitionCollection
    {
        public PathProvider(string lineAvailable) : base(lineAvailable)
        {
        }
    }
}
