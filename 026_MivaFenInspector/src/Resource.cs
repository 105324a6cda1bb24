/*
 * Public subclass of PartitionCollection whose sole constructor forwards its string unchanged.
 */
namespace MivaFen.Inspector
{
    public class Resource
        : PartitionCollection
    {
        public Resource(string lineAvailable)
            : base(lineAvailable)
        {
        }
    }
}
