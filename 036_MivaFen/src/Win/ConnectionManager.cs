/*
 * Gives ConnectionManager a public parameterless constructor whose body runs no code.
 */
namespace MivaFen.Win
{
    partial class ConnectionManager
    {
        public ConnectionManager() 
        {

        }
    }
}
