using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Rhino.Runtime.Code.Remote.Api.Requests;
using Rhino.Runtime.Code.Remote.Client;

namespace RhinoCodePluginCLI.Commands
{
    internal class ScriptCommand : Command
    {
        public ScriptCommand(ConsoleLogger logger) : base(logger) { }

        public override string Usage { get; } =
            @"Usage:  rhinocode [OPTIONS] script PATH

Run given script in Rhino3D

Arguments:
  PATH        Path of the script file
";

        /// <summary>
        /// Posts the script to the instance given by -r (a pipe id as 'list' prints it), or to the only
        /// running instance, and prints the id of the queued job.
        /// </summary>
        public override async Task ExecuteAsync(RCRPipeCLI.Args args)
        {
            RCRPipeClient.Logger = ConsoleLogger;

            var path = args.GetArgValue("script");
            if (path is null)
            {
                Console.WriteLine(Usage);
                return;
            }

            path = Path.GetFullPath(path);
            if (!File.Exists(path))
            {
                Console.WriteLine($"Script does not exist: {path}");
                return;
            }

            RCRPipeClient client;
            var rhino = args.GetArgValue("-r") ?? args.GetArgValue("--rhino");
            if (rhino is null)
            {
                var instances = (await RCRPipeClient.GetInstances()).ToList();
                if (instances.Count != 1)
                {
                    Console.WriteLine(instances.Any()
                        ? "Several instances of Rhino3D are running, choose one with --rhino"
                        : "No running instances of Rhino3D");
                    return;
                }
                rhino = instances[0].Id;
            }

            try
            {
                client = new RCRPipeClient(rhino);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return;
            }

            var response = await client.PostExecuteScriptAsync(new ScriptExecRequest { Location = path });
            if (response is null)
                Console.WriteLine($"Rhino3D instance {rhino} did not accept the script");
            else if (args.OutputJson)
                Console.WriteLine(response.Serialize());
            else
                Console.WriteLine(response.JobId);
        }
    }
}
