/*
 * Holds version-style string constants in Plugin and defines an attribute class that accepts one
 * string.
 */
using System;

namespace Mivoza.Graphics.Uwp.Skia
{
  #region Plugin

  class Plugin
  {
    private const string versionID = "15.4.1";
    internal const string lastData = "15.4.1.0";
    internal const string colorInitialized = "15.4.1";
  }

  #endregion

  class AssemblyInfoAttribute : Attribute
  {
    /// <summary>
    /// The constructor stores nothing from its string argument.
    /// </summary>
    public AssemblyInfoAttribute(string str)
    {
    }
  }
}
