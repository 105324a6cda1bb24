/*
 * Defines the cmd subcommand, which Main picks when any argument equals "cmd"; Main prints its
 * Usage for --help and otherwise awaits ExecuteAsync with the parsed arguments.
 */
using System;
using System.Threading.Tasks;

namespace RhinoCodePluginCLI.Commands
{
    internal class CmdCommand : Command
    {
        public CmdCommand(ConsoleLogger logger) : base(logger) { }

        public override string Usage { get; } =
            @"Usage:  rhinocode [OPTIONS] cmd COMMAND

Run given command in Rhino3D

Arguments:
  COMMAND     Rhino3D command and its arguments
";

        public override async Task ExecuteAsync(RCRPipeCLI.Args args)
        {
            Console.WriteLine("This command is not implemented yet");

            await Task.CompletedTask;
        }
    }
}
