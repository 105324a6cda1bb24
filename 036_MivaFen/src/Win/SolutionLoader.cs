/*
 * Defines six distinct integer type codes: FREE_TYPE is 1, FIRST_TYPE is 0, and the rest run from
 * -1 to -4.
 */
namespace MivaFen.Win
{
    internal class SolutionLoader
    {
        internal const int FREE_TYPE = 1;
        internal const int FIRST_TYPE = 0;
        internal const int TYPE0_TYPE = -1;
        internal const int TYPE1_TYPE = -2;
        internal const int TYPE3_TYPE = -3;
        internal const int CID0_TYPE = -4;
    }
}
