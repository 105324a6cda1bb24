/*
 * Base for byte-array transforms: the whole-array overload forwards to the ranged virtual
 * overload, which subclasses override.
 */
namespace MivaFen.Win
{
    internal abstract class DataTransform
    {
       protected DataTransform()
        { }
 
        internal byte[] Transform(byte[] data)
        {
            // Covers the full array; a null array throws when reading Length.
            return Transform(data, 0, data.Length);
        }

        internal virtual byte[] Transform(byte[] data, int offset, int count)
        {
            return null;
        }
    }
}
