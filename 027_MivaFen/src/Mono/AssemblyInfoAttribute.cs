/*
 * Declares an attribute whose single string argument is accepted and ignored.
 */
namespace MivaFen.Mono
{
    class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
