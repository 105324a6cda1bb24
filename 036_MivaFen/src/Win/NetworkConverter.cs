/*
 * Five-valued enum with explicit values 0 through 4.
 */
namespace MivaFen.Win
{
    internal enum NetworkConverter
    {
        previousFont = 0,
        containerToken = 1,
        reasonSet = 2,
        idInitialized = 3,
        sessionSet = 4
    }
}
