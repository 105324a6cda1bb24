/*
 * Builds a browsable editor-library tree for one Python module. It runs an import of that module,
 * keeps the resulting scope, and then walks the module's __dict__. Submodules whose names start
 * with the parent's name become child paths and are stored in _modules under their URI, so a later
 * Expand of that path can find the module again. Functions defined in the module become entries,
 * each showing a signature built from its code object together with its docstring. Every Expand or
 * Reduce call ends by raising the library-changed notification.
 */
using IronPython.Hosting;
using IronPython.Runtime;
using Microsoft.Scripting.Hosting;
using Rhino.Runtime.Code.Editing;
using Rhino.Runtime.Code.Execution;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Rhino.Runtime.Code.Languages.IronPython2.EditorLibs
{
    /// <summary>
    /// Provides lookup for Python modules.
    /// </summary>
    internal sealed class IronPythonModuleHelp : IronPythonEditorLibrary
    {
        /// <summary>
        /// Filled once from sys.builtin_module_names when the object is built; used to skip
        /// built-in modules, and also functions whose name matches a built-in module name.
        /// </summary>
        private readonly string[] _builtins;
        /// <summary>
        /// Maps child-path URIs to the module objects found during expansion; entries are
        /// overwritten when a path is re-expanded and are never removed.
        /// </summary>
        private readonly Dictionary<Uri, PythonModule> _modules = new Dictionary<Uri, PythonModule>();

        public IronPythonModuleHelp(IronPythonRuntime runtime, string moduleName)
          : base(runtime, new Uri(RhinoCode.Base, moduleName + "/"), moduleName)
        {
            ScriptScope sys = Python.GetSysModule(runtime.ScriptEngine);
            _builtins = (sys.GetVariable("builtin_module_names") as PythonTuple)
              .Select(p => p as string).ToArray();
        }

        public override void Expand(EditorLibraryPath path)
        {
            Expand(path, EditorLibraryFilter.AnyEntry);
        }

        public override void Expand(EditorLibraryPath path, EditorLibraryFilter filter)
        {
            filter = FixFilter(filter);

            // Only module paths (Kind None) can be expanded: a known submodule URI expands that
            // module, and the root expands the imported module itself, while any other path is
            // left unchanged.
            if (path.Kind == EditorLibraryKind.None)
            {
                if (_modules.TryGetValue(path.Uri, out PythonModule module))
                {
                    ExpandModule(path, filter, module);
                }
                else if (path.IsRoot)
                {
                    ExpandRoot(filter);
                }
            }

            OnLibraryChanged();
        }

        public override void Reduce(EditorLibraryPath path)
        {
            if (path.Kind == EditorLibraryKind.None)
            {
                ((EditorLibrary.IEditorLibraryPath)path).Reset();
                OnLibraryChanged();
            }
        }

        protected override ScriptScope CreateScope(IronPythonRuntime runtime)
        {
            IronPythonCode code = (IronPythonCode)runtime.Language.CreateCode("import " + Name);
            // keepScope keeps the scope that holds the imported module alive after the run, so
            // GetScope can return it for ExpandRoot to read.
            code.Run(new RunContext(false, false) { Options = { ["python.keepScope"] = true } });
            return code.GetScope();
        }

        private void ExpandRoot(EditorLibraryFilter filter)
        {
            ((EditorLibrary.IEditorLibraryPath)m_root).Reset();

            // If the import did not bind a PythonModule under Name, the root stays empty after the
            // reset.
            if (m_scope.GetVariable(Name) is PythonModule module)
                ExpandModule(m_root, filter, module);
        }

        private void ExpandModule(EditorLibraryPath path, EditorLibraryFilter filter, PythonModule module)
        {
            ((EditorLibrary.IEditorLibraryPath)path).Reset();

            // A module without __name__, or one that is built in, leaves the path reset to empty.
            if (!TryGetName(module, out string moduleName) || _builtins.Contains(moduleName))
                return;

            foreach (KeyValuePair<object, object> pair in module.Get__dict__())
            {
                if (pair.Key.ToString().StartsWith("__", StringComparison.Ordinal))
                    continue;

                if (pair.Value is PythonModule sub)
                {
                    // The prefix test keeps only submodules of this package; for example,
                    // "foo.bar" is kept under "foo", but an imported "sys" found in foo's dict is
                    // skipped.
                    if (!TryGetName(sub, out string name) || _builtins.Contains(name) || !name.StartsWith(moduleName))
                        continue;

                    Uri address = new Uri(path.Uri + name + "/", UriKind.Relative);
                    _modules[address] = sub;

                    EditorLibraryPath child = new EditorLibraryPath(EditorLibraryKind.None, address, name);
                    // With a narrower filter, the child is expanded right away and dropped if
                    // nothing inside it matches; with AnyEntry it is added unexpanded and is
                    // expanded later through _modules.
                    if (filter != EditorLibraryFilter.AnyEntry)
                    {
                        ExpandModule(child, filter, sub);
                        if (!child.Paths.Any() && !child.Entries.Any())
                            continue;
                    }

                    ((EditorLibrary.IEditorLibraryPath)path).Add(child);
                }
                else if (pair.Value is PythonFunction func)
                {
                    // Functions imported from other modules carry a different __module__ and are
                    // left out.
                    if (func.__module__ is string funcModuleName && funcModuleName == moduleName)
                        AddFunction(path, filter, func);
                }
            }
        }

        private void AddFunction(EditorLibraryPath path, EditorLibraryFilter filter, PythonFunction func)
        {
            if (!filter.MatchesKind(EditorLibraryKind.Entry))
                return;

            string name = func.__name__;
            string doc = func.__doc__ as string;

            if (_builtins.Contains(func.__name__))
                return;

            if (!filter.Matches(name))
                return;

            Uri address = new Uri(path.Uri + name, UriKind.Relative);
            string desc = GetFunctionSignature(func);

            ((EditorLibrary.IEditorLibraryPath)path).Add(new EditorLibraryEntry(
              EditorLibraryKind.Entry,
              address,
              desc,
              new EditorLibraryCard(desc, doc)));
        }

        private bool TryGetName(PythonModule module, out string name)
        {
            name = null;
            // Returns true whenever the key exists, even if the value is not a string, in which
            // case name is null.
            if (module.Get__dict__().TryGetValue("__name__", out object value))
            {
                name = value as string;
                return true;
            }
            return false;
        }

        private string GetFunctionSignature(PythonFunction func)
        {
            StringBuilder buffer = new StringBuilder(func.__name__);

            buffer.Append('(');
            // tail is the index of the last positional argument, so a separator follows every
            // argument except the last; with co_argcount 2 and varnames (a, b), the result is
            // "f(a, b)", and with 0 it is "f()".
            int tail = func.__code__.co_argcount - 1;
            for (int n = 0; n < func.__code__.co_argcount; n++)
            {
                string varname = func.__code__.co_varnames[n] as string;
                buffer.Append(varname);
                if (n < tail)
                {
                    buffer.Append(',');
                    buffer.Append(' ');
                }
            }
            buffer.Append(')');

            return buffer.ToString();
        }
    }
}
