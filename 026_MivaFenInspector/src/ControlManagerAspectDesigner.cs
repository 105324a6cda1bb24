/*
 * Assembly-internal exception type that carries a message and can wrap the exception that caused
 * it.
 */
namespace MivaFen.Inspector
{
    class ControlManagerAspectDesigner : System.Exception
    {
        public ControlManagerAspectDesigner(string message) : base(message)
        {

        }

        /// <summary>
        /// Keeps the causing exception as InnerException so its details stay available.
        /// </summary>
        public ControlManagerAspectDesigner(string message, System.Exception innerException) : base(message, innerException)
        {

        }
    }
}
