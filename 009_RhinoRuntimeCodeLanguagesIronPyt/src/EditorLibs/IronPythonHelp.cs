/*
 * Builds a browsable tree of IronPython's built-in module for the editor. Expanding the root
 * clears it, then reads each item of the built-in scope. Built-in functions become Function
 * entries directly under the root. Types are split into a Built-in Exceptions group or a Built-in
 * Types group by their name suffix. Skipped names and every other kind of value are left out, and
 * either group is removed again if nothing landed in it. Reduce on the root clears its children,
 * and both calls raise OnLibraryChanged afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IronPython.Hosting;
using IronPython.Runtime.Exceptions;
using IronPython.Runtime.Types;

using Microsoft.Scripting.Hosting;

using Rhino.Runtime.Code;
using Rhino.Runtime.Code.Editing;
using Rhino.Runtime.Code.Extensions;

namespace Rhino.Runtime.Code.Languages.IronPython2.EditorLibs
{
  internal sealed class IronPythonHelp : IronPythonEditorLibrary
  {
    /// <summary>
    /// Dunder names dropped from the listing; matched by exact name only.
    /// </summary>
    private static readonly string[] s_skip = ["__doc__", "__class__", "__name__"];

    // NOTE: Not all Error and Exception names will match patterns
    private static readonly string[] s_errors = ["Error", "Exception", "Warning"];

    /// <summary>
    /// Serves both as the library name and as the path segment of its base URI, which is
    /// RhinoCode.Base plus "&lt;python&gt;/".
    /// </summary>
    private const string BUILTIN_NAME = "<python>";

    public IronPythonHelp(IronPythonRuntime runtime) : base(runtime,
      new Uri(RhinoCode.Base, $"{BUILTIN_NAME}/"), BUILTIN_NAME)
    {
      Name = BUILTIN_NAME;
      Version = new Version(IronPythonRuntime.PythonMajorVersion, IronPythonRuntime.PythonMinorVersion, IronPythonRuntime.PythonPatchVersion);
    }

    public override void Expand(EditorLibraryPath path)
    {
      Expand(path, EditorLibraryFilter.AnyEntry);
    }
    /// <summary>
    /// The filter is widened first (see FixFilter). Only the root path is handled; any other path
    /// is ignored and no change is raised.
    /// </summary>
    public override void Expand(EditorLibraryPath path, EditorLibraryFilter filter)
    {
      filter = FixFilter(filter);
      if (path.Kind == EditorLibraryKind.Root)
      {
        ExpandRoot(filter);
        OnLibraryChanged();
      }
    }

    public override void Reduce(EditorLibraryPath path)
    {
      if (path.Kind == EditorLibraryKind.Root)
      {
        ((IEditorLibraryPath)path).Reset();
        OnLibraryChanged();
      }
    }

    /// <summary>
    /// The scope is the engine's built-in module, so its items are the Python builtins.
    /// </summary>
    protected override ScriptScope CreateScope(IronPythonRuntime runtime)
    {
      return Python.GetBuiltinModule(runtime.ScriptEngine);
    }

    void ExpandRoot(EditorLibraryFilter filter)
    {
      ((IEditorLibraryPath)m_root).Reset();

      var typesPathUri = new Uri("builtintypes/", UriKind.Relative);
      var types = new EditorLibraryPath(EditorLibraryKind.Package,
        typesPathUri, "Built-in Types");

      var exceptionsPathUri = new Uri("builtinexcepts/", UriKind.Relative);
      var exceptions = new EditorLibraryPath(EditorLibraryKind.Package,
        exceptionsPathUri, "Built-in Exceptions");

      ((IEditorLibraryPath)m_root).Add(types);
      ((IEditorLibraryPath)m_root).Add(exceptions);

      // Reading m_scope may rebuild the cached scope here if the runtime has changed since the
      // scope was last created.
      foreach (var pair in m_scope.GetItems())
      {
        var name = pair.Key;
        if (s_skip.Contains(name))
          continue;

        Uri? entryUri;
        var obj = pair.Value;
        if (obj is BuiltinFunction bf)
        {
          if (!filter.Matches(name))
            continue;

          // Function entries resolve against Base rather than a group path, and they carry the
          // function's docstring.
          var card = new EditorLibraryCard(name, bf.__doc__);
          var function = new EditorLibraryEntry(
            EditorLibraryKind.Function, new Uri(Base, name), name, card);
          ((IEditorLibraryPath)m_root).Add(function);
        }
        else if (obj is PythonType ptype)
        {
          if (!filter.Matches(name))
            continue;

          var card = new EditorLibraryCard(name, null);
          // This is a suffix test only: "ValueError" or "UserWarning" goes under exceptions, while
          // "int" or "dict" goes under types.
          if (s_errors.Any(e => name.EndsWith(e)))
          {
            // Relative URI inside the group, for example "builtinexcepts/ValueError".
            entryUri = new Uri(exceptionsPathUri + name, UriKind.Relative);
            var exception = new EditorLibraryEntry(
              EditorLibraryKind.Package, entryUri,
              name, card);
            ((IEditorLibraryPath)exceptions).Add(exception);
          }
          else // Assume everything else is a type
          {
            entryUri = new Uri(typesPathUri + name, UriKind.Relative);
            var type = new EditorLibraryEntry(
              EditorLibraryKind.Package, entryUri,
              name, card);
            ((IEditorLibraryPath)types).Add(type);
          }
        }
        else if (obj is Ellipsis || obj is NotImplementedType)
          continue;
        else
        {
          continue;
        }
      }

      // Remove empty entries
      if (!types.Entries.Any())
        ((IEditorLibraryPath)m_root).Remove(types);
      if (!exceptions.Entries.Any())
        ((IEditorLibraryPath)m_root).Remove(exceptions);
    }
  }
}
