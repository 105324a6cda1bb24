/*
 * Gives the internal NodeToken class a public parameterless constructor that does no work.
 */
namespace MivaFen.Wpf
{
    internal partial class NodeToken
    {
        public NodeToken()
        {
        }
    }
}
