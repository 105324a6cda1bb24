/*
 * Loads and stores the IronPython runtime configuration as JSON at a given path. Both operations
 * share one static lock, so reads and writes from this process never interleave. Both log any
 * exception and return a failure value instead of throwing.
 */
using System;
using System.IO;
using System.Text.Json;

using Rhino.Runtime.Code.Serialization;
using Rhino.Runtime.Code.Serialization.Json;

#pragma warning disable CS8618

namespace Rhino.Runtime.Code.Languages.IronPython2;

/// <summary>
/// Represents the configurations for the IronPython runtime.
/// </summary>
public sealed class IronPythonRuntimeConfigs : RuntimeConfigs<IronPythonRuntimeInfo, RuntimePackageInfo>
{
  public string ConfigFile { get; private set; }

  public IronPythonRuntimeConfigs() { }
  public IronPythonRuntimeConfigs(string cfgFile, int patch)
  {
    ConfigFile = cfgFile;
    RuntimeInfo = new IronPythonRuntimeInfo(patch);
  }


  private static readonly object s_ioLock = new();
  /// <summary>
  /// Returns null when the file does not exist or when reading or parsing fails. The path passed in
  /// is attached to the loaded result.
  /// </summary>
  public static IronPythonRuntimeConfigs? LoadConfigs(string cfgFile)
  {
    lock (s_ioLock)
    {
      try
      {
        if (File.Exists(cfgFile))
        {
          string json = File.ReadAllText(cfgFile);
          var configs = JsonStream.Read<IronPythonRuntimeConfigs>(json);

          // Since this is not serialized, it's safe to set it here.
          configs.ConfigFile = cfgFile;
          return configs;
        }
      }
      catch (Exception ex)
      {
        RhinoCode.Logger.Error($"Error reading ironpython runtime configs from {cfgFile}" +
          $" | {ex.Message}\n{ex.StackTrace}");
      }
      return default;
    }
  }

  /// <summary>
  /// Writes indented JSON to ConfigFile, replacing any existing file, and returns false on any
  /// failure. ConfigFile must already be set, either by the two-argument constructor or by
  /// LoadConfigs.
  /// </summary>
  public static bool TryStoreConfigs(IronPythonRuntimeConfigs configs)
  {
    lock (s_ioLock)
    {
      try
      {
        var json = JsonStream.Write(configs, new JsonSerializerOptions()
        {
          WriteIndented = true
        });
        File.WriteAllText(configs.ConfigFile, json);
        return true;
      }
      catch (Exception ex)
      {
        RhinoCode.Logger.Error($"Error writing ironpython runtime configs to {configs.ConfigFile}" +
          $" | {ex.Message}\n{ex.StackTrace}");
      }
      return false;
    }
  }
}
