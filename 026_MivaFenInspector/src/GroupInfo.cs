/*
 * Defines three named group constants: None 0, Other 1, Final 2.
 */
namespace MivaFen.Inspector
{
    internal class GroupInfo
    {
        internal const int None = 0;

        internal const int Other = 1;

        internal const int Final = 2;
    }
}
