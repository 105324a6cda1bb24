/*
 * Entry point of the rhinocode tool: wraps the raw arguments in Args, handles the version flag,
 * sets logger verbosity, then picks a subcommand by keyword and either prints its help or runs it
 * to completion. The same Args instance goes to the chosen command, which can read option values
 * from it by position, and a single logger is shared by all commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Runtime.Code;
using Rhino.Runtime.Code.IO;
using Rhino.Runtime.Code.Versions;

using RhinoCodePluginCLI.Commands;

namespace RhinoCodePluginCLI
{
    class RCRPipeCLI
    {
        /// <summary>
        /// Read from the executing assembly's metadata.
        /// </summary>
        public static Version Version { get; } = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

        public static string Usage { get; } =
@"Usage:  rhinocode [OPTIONS] COMMAND

RhinoCode command line interface

Options:
  -V, --version            Print version of this utility
  -v, --verbose            Enable verbose reporting
  -r, --rhino string       Use this instance of Rhino3D
  -j, --json               JSON output for robots

Commands:
  list        List all running instances of Rhino3D
  script      Run given script in Rhino3D
  cmd         Run given command in Rhino3D

Run 'rhinocode COMMAND --help' for more information on a command";

        static ConsoleLogger ConsoleLogger { get; } = new ConsoleLogger();

        static void Main(string[] args)
        {
            var cmdArgs = new Args(args);

            // Checked before any logging setup, so -V or --version wins over every other argument
            // and exits with code 0.
            if (cmdArgs.PrintVersion)
            {
                Console.WriteLine($"{Version.Major}.{Version.Minor}.{Version.Build}");
                Environment.Exit(0);
            }

            ConsoleLogger.Level = ConsoleLogger.ParseLogLevel(cmdArgs);
            ConsoleLogger.Debug($"Arguments: {string.Join(";", args)}");

            // With no arguments at all, the general usage is printed and the process exits with
            // code 0.
            if (args.Any())
            {
                Command cmd;
                // Keywords are matched at any position and in this fixed order, so "script list"
                // selects list because list is checked first.
                if (args.Contains("list"))
                {
                    cmd = new ListCommand(ConsoleLogger);
                }
                else if (args.Contains("script"))
                {
                    cmd = new ScriptCommand(ConsoleLogger);
                }
                else if (args.Contains("cmd"))
                {
                    cmd = new CmdCommand(ConsoleLogger);
                }
                else
                {
                    Console.WriteLine(Usage);
                    return;
                }

                // --help may appear anywhere; it prints the chosen command's usage instead of
                // running it.
                if (args.Contains("--help"))
                {
                    Console.WriteLine(cmd.Usage);
                    return;
                }

                // Main is synchronous, so it blocks here until the command's task finishes.
                cmd.ExecuteAsync(cmdArgs).GetAwaiter().GetResult();
                return;
            }

            Console.WriteLine(Usage);
            Environment.Exit(0);
        }
        internal class Args
        {
            private readonly IList<string> _args;

            public bool PrintVersion { get; }
            public bool IsVerbose { get; }

            public bool OutputJson { get; }

            public Args(IList<string> args)
            {
                _args = args;

                // Flags are exact, case-sensitive matches anywhere in the list; combined short
                // flags such as -vj match neither.
                PrintVersion = new string[] { "-V", "--version" }.Any(x => _args.Contains(x));
                IsVerbose = new string[] { "-v", "--verbose" }.Any(x => _args.Contains(x));
                OutputJson = new string[] { "-j", "--json" }.Any(x => _args.Contains(x));
            }

            /// <summary>
            /// Returns the index of the first exact match, or -1 when absent.
            /// </summary>
            public int GetArg(string argName)
            {
                return _args.IndexOf(argName);
            }

            public string GetArgValue(string argName)
            {
                // For ["-r", "rhino1", "list"], GetArgValue("-r") gives "rhino1"; if the name is
                // the last item, ElementAtOrDefault yields null.
                var i = GetArg(argName);
                if (i >= 0)
                    return _args.ElementAtOrDefault(i + 1);

                return null;
            }
        }
    }
}
