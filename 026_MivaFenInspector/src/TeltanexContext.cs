/*
 * Wraps an ActionStack obtained from AssemblyResolver.outputMap under a name made of a fixed
 * prefix plus loggerName. It offers three format-and-arguments methods. Each one first runs a
 * BookmarkHelper check on the logger and forwards the message only when that check is true, so
 * nothing is formatted or passed on otherwise.
 */
namespace MivaFen.Inspector
{
    class TeltanexContext
    {
        string name;
        private readonly ActionStack logger;

        public TeltanexContext(string loggerName)
        {
            Name = loggerName;
            // The ActionStack name is a fixed PrintDrive prefix joined to loggerName, so contexts
            // with equal loggerName get the same name.
            logger = AssemblyResolver.outputMap(VectorTypePageScope.PrintDrive(709882) + loggerName);
        }

        public string Name { get => name;  private set => name = value; }

        ActionStack Logger { get => logger; }
        public void reasonMap(string format, params object[] args) 
        {
            if (BookmarkHelper.OpenResource(Logger))
                BookmarkHelper.TestResource(Logger, format, args);
        }

        public void childGenerator(string format, params object[] args)
        {
            if (BookmarkHelper.OrderVector(Logger))
                BookmarkHelper.DetachConnection(Logger, format, args);
        }

        public void ToggleSolution(string format, params object[] args)
        {
            if (BookmarkHelper.PrintDrive(Logger))
                BookmarkHelper.ConnectLine(Logger, format, args);
        }
    }
}
