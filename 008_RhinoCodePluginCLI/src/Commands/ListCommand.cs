using System;
using System.Linq;
using System.Threading.Tasks;

using Rhino.Runtime.Code.Remote.Client;

namespace RhinoCodePluginCLI.Commands
{
    internal class ListCommand : Command
    {
        public ListCommand(ConsoleLogger logger) : base(logger) { }

        public override string Usage { get; } =
            @"Usage:  rhinocode [OPTIONS] list

List all running instances of Rhino3D
";

        /// <summary>
        /// Asks every running instance for its status and prints one line each, or a JSON array with -j.
        /// </summary>
        public override async Task ExecuteAsync(RCRPipeCLI.Args args)
        {
            RCRPipeClient.Logger = ConsoleLogger;
            var instances = (await RCRPipeClient.GetInstances()).ToList();

            if (args.OutputJson)
            {
                Console.WriteLine($"[{string.Join(",", instances.Select(i => i.Serialize()))}]");
                return;
            }

            if (!instances.Any())
            {
                Console.WriteLine("No running instances of Rhino3D");
                return;
            }

            const string format = "{0,-30} {1,-8} {2,-16} {3,-12} {4}";
            Console.WriteLine(format, "ID", "PID", "NAME", "VERSION", "DOCUMENT");
            foreach (var instance in instances)
                Console.WriteLine(format, instance.Id, instance.ProcessId, instance.ProcessName, instance.ProcessVersion, instance.ActiveDocument?.Title);
        }
    }
}
