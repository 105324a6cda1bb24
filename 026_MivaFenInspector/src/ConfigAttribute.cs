/*
 * Two named values, one and three; no member holds zero or two.
 */
namespace MivaFen.Inspector
{
    public enum ConfigAttribute
    {
        reasonMap = 1,
        childGenerator = 3
    }
}
