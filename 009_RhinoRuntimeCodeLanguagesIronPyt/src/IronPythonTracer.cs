/*
 * Turns IronPython trace callbacks into execution frames for a tracer registered per code Id.
 * Trace drops a callback unless a tracer exists and can trace, the frame's file name parses as a
 * URI, and the line maps through the transformer stack to a positive number. The event name then
 * selects a call, line, return or exception frame. Variables are supplied lazily, globals before
 * locals, wrapped in PyExecVariable. That wrapper filters out interpreter internals and can expand
 * an object into its dictionary entries or its members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using IronPython.Runtime;
using IronPython.Runtime.Exceptions;
using IronPython.Runtime.Types;
using Microsoft.Scripting.Actions;
using Microsoft.Scripting.Runtime;

using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Text;

using static Rhino.Runtime.Code.RhinoCode;
using static Rhino.Runtime.Code.Storage.StorageExtensions;

namespace Rhino.Runtime.Code.Languages.IronPython2;

/// <summary>
/// Encapsulates the logic for tracing Python code execution.
/// </summary>
public static class IronPythonTracer
{
  /// <summary>
  /// Execution variable for Python values; it decides which names and types to hide and how to list
  /// an object's children.
  /// </summary>
  private sealed class PyExecVariable : ExecVariable
  {
    /// <summary>
    /// Rejects by name prefix first, such as "$x", "__all__" or "exit". It then rejects by runtime
    /// type, so functions, modules, scopes and namespace trackers are hidden even under ordinary
    /// names. A null value passes the type test.
    /// </summary>
    public static bool IsValid(string id, object value)
    {
      var type = value?.GetType();
      if (id.StartsWith("$") || // python (and ironpython) internal
        id.StartsWith("__all") || // python __all__ attribute of a module
        id.StartsWith("__ironpy_") || // ironpython internal
        id.StartsWith("__id__") || // python internal
        id.StartsWith("__context__") ||
        id.StartsWith("__transformers__") || // custom transformer
        id.StartsWith("_scope") ||
        id.StartsWith("__dict") || // many PyObjects in CPython have this attribute
        id.StartsWith("__dict") || // getset_descriptors in CPython also have this...
        id == "exit") // exit function(s) injected by ironpython runtime
      {
        return false;
      }

      // skip any types known to be incorrectly
      // being exported by ironpython
      if (type != null)
      {
        if (typeof(PythonFunction).IsAssignableFrom(type) ||
          typeof(PythonModule).IsAssignableFrom(type) ||
          typeof(Scope).IsAssignableFrom(type) ||
          typeof(NamespaceTracker).IsAssignableFrom(type))
        {
          return false;
        }
      }
      return true;
    }

    public PyExecVariable(string id, object value,
      ExecVariableKind kind,
      ExecVariableAttribute attribs = ExecVariableAttribute.None) :
      base(id, value, kind, GetAttributes(attribs, id))
    {
    }

    /// <summary>
    /// Objects with an instance dictionary are listed from that dictionary; all other values fall
    /// back to the base member expansion. Both lists are built in full inside try blocks because C#
    /// forbids yield return in a try block that has a catch clause. Failures are logged and
    /// rethrown.
    /// </summary>
    public override IEnumerable<ExecVariable> Expand()
    {
      if (m_value is IPythonObject ipo)
      {
        if (ipo.Dict != null)
        {
          KeyValuePair<string, object>[] items;
          try
          {
            // Keys are converted to strings before the dictionary is built, so keys such as 1 and
            // "1" collide and make ToDictionary throw; the catch block logs that and rethrows.
            items = ipo.Dict
              .ToDictionary(p => p.Key.ToString(),
                p => p.Value)
              .Where(p => IsValid(p.Key, p.Value))
              .ToArray();
          }
          catch (Exception ex)
          {
            Logger.Error($"Error expanding items of dict \"{Id}\" | {ex}");
            throw;
          }

          foreach (var item in items)
          {
            yield return new PyExecVariable(item.Key, item.Value,
              ExecVariableKind.MemberEntry);
          }
        }
      }
      else
      {
        MemberInfo[] members;
        try
        {
          members = ExpandMembers().
            Where(m => IsValid(m.Name, m.Value)).ToArray();
        }
        catch (Exception ex)
        {
          Logger.Error($"Error expanding members of \"{Id}\" | {ex}");
          throw;
        }

        foreach (var member in members)
        {
          yield return new PyExecVariable(
            member.Name, member.Value,
            ExecVariableKind.MemberEntry,
            member.Attributes);
        }
      }
    }

    /// <summary>
    /// Names that begin with an underscore, such as "_x" or "__init__", get one more attribute flag
    /// added to whatever the caller passed.
    /// </summary>
    private static ExecVariableAttribute GetAttributes(ExecVariableAttribute attribs, string id)
    {
      if (id.StartsWith("_"))
        attribs |= ExecVariableAttribute.IsObfuscated;
      return attribs;
    }
  }

  /// <summary>
  /// Shared by every caller; Trace looks up the tracer by the code Id it receives.
  /// </summary>
  public static TracerTrackerByCodeId Tracker { get; } = new TracerTrackerByCodeId();

  /// <summary>
  /// Called for each interpreter event. It returns without producing a frame for any event name
  /// other than call, line, return or exception.
  /// </summary>
  public static void Trace(Guid id, ContextIdentity ctx,
    TraceBackFrame tbframe, string execEvent, string pythonFrameId,
    object c, TransformerStack transformerStack,
    string exceptId, string exceptMessage, string exceptTrace)
  {
    // NOTE: check if the tracer is already setup
    if (!Tracker.TryGetTracer(id, out var tracer) || !tracer.CanTrace)
    {
      return;
    }

    // skip frames whose file name is not a valid uri
    if (tbframe.f_code.co_filename.ToUri() is not Uri fileUri)
    {
      return;
    }

    var frameId = ctx.GetFrameId(pythonFrameId);
    var position = new TextPosition((int)tbframe.f_lineno);
    // Maps the interpreter's line through the transformer stack to a line in the source file. A
    // result of zero or less has no place there, so the event is dropped.
    var mappedPosition = transformerStack.ConvertPosition(SourceGroup.All, position);
    var lineNumber = mappedPosition.LineNumber;
    if (lineNumber <= 0)
    {
      return;
    }

    var codeRef = new CodeReference(fileUri, lineNumber, 0);
    var threadId = ctx.GetThreadId(Thread.CurrentThread);
    ExecFrame frame;
    switch (execEvent)
    {
      case "call":
        // Variables are passed as a callback, so they are gathered only if the frame asks for
        // them. Exception frames carry the exception details instead of variables.
        frame = ExecFrame.OnCall(ctx, threadId,
          frameId, codeRef, () => GetVariables(tbframe));
        break;
      case "line":
        frame = ExecFrame.OnLine(ctx, threadId,
          frameId, codeRef, () => GetVariables(tbframe));
        break;
      case "return":
        frame = ExecFrame.OnReturn(ctx, threadId,
          frameId, codeRef, () => GetVariables(tbframe));
        break;
      case "exception":
        frame = ExecFrame.OnException(ctx, threadId,
          frameId, codeRef, exceptId, exceptMessage, exceptTrace);
        break;
      default:
        return;
    }

    tracer.Trace(frame);
  }

  private static IEnumerable<ExecVariable> GetVariables(TraceBackFrame frame)
  {
    // Globals come first and are marked GlobalEntry. Locals follow only when f_locals is a
    // PythonDictionary; otherwise the cast yields null and no locals are listed.
    return GetVariables(frame.f_globals, true).
      Concat(GetVariables(frame.f_locals as PythonDictionary));
  }

  private static IEnumerable<ExecVariable> GetVariables(PythonDictionary? variables, bool global = false)
  {
    if (variables is null)
      yield break;

    var kind = global ? ExecVariableKind.GlobalEntry : ExecVariableKind.LocalEntry;
    foreach (var variable in variables)
    {
      var id = variable.Key.ToString();
      if (PyExecVariable.IsValid(id, variable.Value))
      {
        yield return new PyExecVariable(id, variable.Value!, kind);
      }
    }
  }
}
