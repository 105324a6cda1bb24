/*
 * Base for every subcommand: each gets the shared logger at construction, gives help text through
 * Usage, and runs through ExecuteAsync.
 */
using System.Threading.Tasks;

namespace RhinoCodePluginCLI.Commands
{
    internal abstract class Command
    {
        protected ConsoleLogger ConsoleLogger { get; }

        public Command(ConsoleLogger logger)
        {
            ConsoleLogger = logger;
        }

        public abstract string Usage { get; }

        public abstract Task ExecuteAsync(RCRPipeCLI.Args args);
    }
}
