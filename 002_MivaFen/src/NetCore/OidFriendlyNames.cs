/*
 * Gives the class a public constructor that takes no arguments and runs no code.
 */
namespace MivaFen.NetCore
{
    partial class OidFriendlyNames
    {
        public OidFriendlyNames()
        {
        }
    }
}
