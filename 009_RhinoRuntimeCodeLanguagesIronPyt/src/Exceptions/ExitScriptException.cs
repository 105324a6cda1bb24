using System;

namespace Rhino.Runtime.Code.Languages.IronPython2.Exceptions;

/// <summary>
/// Represents an exception that is thrown when a script execution exits.
/// </summary>
internal sealed class ExitScriptException : Exception
{
  /// <summary>
  /// Used to end a script run early without reporting it as an error from the script itself.
  /// </summary>
  public ExitScriptException() { }
}
