/*
 * Public interface kept out of IntelliSense by EditorBrowsableState.Never; its one method takes
 * three ints and a byte array.
 */
using System.ComponentModel;


namespace MivaFen.Inspector
{
    [ EditorBrowsable ( EditorBrowsableState.Never ) ]
    public interface ClientTable
    {
        void UpdateIcon ( int extendedMethodCount, byte[] extendedReasonCache,
            int extendedIndex, int extendedKeywordsCount );
    }
}
