/*
 * Identifies a server pipe by the process id embedded in its name. The parameterless constructor
 * describes the current process's own pipe. GetPipes scans the platform's pipe directory and
 * parses each matching entry back into a name and pid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Rhino.Runtime.Code.Remote.Client
{
  public class RCPPipeInfo
  {
    public static IEnumerable<RCPPipeInfo> GetPipes()
    {
      var pattern = $"*{s_namePrefix}*";
      var files = Directory.GetFiles(GetPipesDirectory(), pattern);
      var pipes = new List<RCPPipeInfo>();
      foreach (var file in files)
      {
        // The glob can match entries with no digits after the prefix; the regex keeps only those
        // the path constructor accepts, because it would throw on the rest.
        if (!s_pipeNameParser.IsMatch(file)) continue;
        pipes.Add(new RCPPipeInfo(file));
      }
      return pipes;
    }

    public string Name { get; }
    public int ProcessId { get; }
    public string Location { get; }
    
    public RCPPipeInfo()
    {
      ProcessId = Process.GetCurrentProcess().Id;
      Name = $"{s_namePrefix}_{ProcessId}";
      Location = GetPipePath(Name);
    }

    public RCPPipeInfo(string pipePath)
    {
      var match = s_pipeNameParser.Match(pipePath);
      if (match.Success)
      {
        // If the digits overflow int, ProcessId stays 0 and the name ends in "_0". A path ending
        // in "rhinocode_remotepipe_4321" gives pid 4321 and that same name.
        if (int.TryParse(match.Groups["pid"].Value, out var processId)) ProcessId = processId;
        Name = $"{s_namePrefix}_{ProcessId}";
        Location = pipePath;
        return;
      }
      
      throw new Exception($"Incompatible pipe at \"{pipePath}\"");
    }

    private static string GetPipePath(string pipeName) => Path.Combine(GetPipesDirectory(), pipeName);
    // Off Windows, .NET makes a pipe a Unix socket in the temp folder, named with a prefix before the pipe name.
    private static string GetPipesDirectory() => OperatingSystem.IsWindows() ? @"\\.\pipe\" : Path.GetTempPath();

    /// <summary>
    /// Initialised before the regex below, because static initialisers run in order and the regex
    /// reads this prefix.
    /// </summary>
    private static string s_namePrefix { get; } = "rhinocode_remotepipe";
    private static Regex s_pipeNameParser { get; } = new Regex(s_namePrefix + "_(?<pid>\\d+)");
  }
}
