/*
 * Package adds nothing to PartitionQueue beyond passing the file string to its constructor.
 */
namespace MivaFen.Inspector
{
    public class Package : PartitionQueue
    {
        public Package(string file)
            : base(file)
        {
        }
    }
}
