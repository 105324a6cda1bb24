/*
 * Gives IronPython code editor support: it compiles code for diagnostics, and it evaluates
 * expressions to find the value at the cursor, which it turns into signature hints or member
 * completions. CompleteSignature locates the call and builds a snippet, then TryEvaluate runs that
 * snippet with an assignment to __pylspobj__ in a private code object and reads the value back
 * from the run context outputs. Signatures come from docstring lines that start with the type or
 * function name, or from a PythonFunction's code object. Completions sort members into kinds by
 * their runtime type. The _code and _runContext fields are shared by every evaluation, and each
 * evaluation replaces the script text of the one before.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

using Microsoft.Scripting;
using Microsoft.Scripting.Actions;
using Microsoft.Scripting.Hosting;
using Microsoft.Scripting.Runtime;
using IronPython;
using IronPython.Compiler;
using IronPython.Hosting;
using IronPython.Runtime;
using IronPython.Runtime.Types;

using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Editing;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Text;
using Rhino.Runtime.Code.Languages.IronPython2.Diagnostics;
using Rhino.Runtime.Code.Languages.IronPython2.EditorLibs;

namespace Rhino.Runtime.Code.Languages.IronPython2 {
  public class IronPythonLanguageServer : PythonLangugeSupport<IronPythonCode> {
     /// <summary>
     /// Holds Python keywords together with built-in function names; the constructor passes them to
     /// LanguageSyntax.
     /// </summary>
     public static String[] Keywords { get; }= new String[] {
                                         "and","as","assert","break","class","continue","def",
                                         "del","elif","else","except","False","finally",
                                         "for","from","global","if","import","in","is",
                                         "lambda","None","nonlocal","not","or","pass","raise",
                                         "return","True","try","while","with","yield","abs",
                                         "divmod","input","open","staticmethod","all",
                                         "enumerate","int","ord","str","any","eval",
                                         "isinstance","pow","sum","basestring","execfile",
                                         "issubclass","print","super","bin","file","iter",
                                         "property","tuple","bool","filter","len","range",
                                         "type","bytearray","float","list","raw_input","unichr",
                                         "callable","format","locals","reduce","unicode","chr",
                                         "frozenset","long","reload","vars","classmethod",
                                         "getattr","map","repr","xrange","cmp","globals",
                                         "max","reversed","zip","compile","hasattr","memoryview",
                                         "round","__import__","complex","hash","min","set","delattr",
                                         "help","next","setattr","dict","hex","object","slice","dir",
                                         "id","oct","sorted"

     };

    private readonly IronPythonRuntime _runtime;



    /// <summary>
    /// Scratch code object that evaluations reuse; its text is overwritten on every TryEvaluate and
    /// it declares the "__pylspobj__" output.
    /// </summary>
    private readonly IronPythonCode             _code;
    /// <summary>
    /// Run context for evaluations: it never caches, records no undo and does not auto-apply
    /// parameters.
    /// </summary>
    private readonly RunContext                 _runContext;
    private readonly IronPythonHelp             _ironpythonHelp;


    /// <summary>
    /// Lazily captures the text inside the first pair of parentheses, so "f(a, b) -&gt; int" gives
    /// "a, b"; "()" does not match because .+? needs at least one character.
    /// </summary>
    private static readonly Regex s_paramsFinder = new Regex(@"\((?<params>.+?)\)");

    /// <summary>
    /// Splits the type's docstring: non-blank lines that start with the type name after trimming
    /// are constructor signatures, and all other non-blank lines form one shared description.
    /// </summary>
    public static IEnumerable<SignatureInfo> GetConstructorSignatures(PythonType pyType, int parameterIndex) {
      // A null __name__ or __doc__ becomes an empty string; with an empty name, every non-blank
      // line passes StartsWith and is treated as a signature.
      string typeName = ((string)((dynamic)pyType).__name__)??string.Empty;
      string docstring = ((string)((dynamic)pyType).__doc__)??string.Empty;

      // A set, so the same signature line repeated in the docstring yields only one SignatureInfo.
      HashSet<string> ctors = new HashSet<string>();
      StringBuilder description = new StringBuilder();
      foreach (var line in docstring.ToLinesLazy()) {
        if (string.IsNullOrWhiteSpace(line)) continue;
        if (line.TrimStart().StartsWith(typeName)) {
          ctors.Add(line);
        } else {
          description.AppendLine(line);
        }
      }

      // Every signature gets the same description and parameterIndex, and its parameters are
      // parsed from its own parentheses.
      foreach (var c in ctors)
        yield return new SignatureInfo(c, description.ToString(), GetParametersInfo(c), parameterIndex);
    }

    public static IEnumerable<SignatureInfo> GetFunctionSignatureInfo(BuiltinFunction func, int parameterIndex) {
      // Expands each overload's function object into the docstring-derived signatures of that
      // overload.
      foreach (dynamic f in func.Overloads.Functions) {
        foreach (var info in GetFunctionObjectOverloadsInfo(f, parameterIndex)) {
          yield return info;
        }
      }
    }

    /// <summary>
    /// Builds one signature from the code object instead of the docstring: the first co_argcount
    /// entries of co_varnames are the positional parameters, so for def f(a, b): x = 1 the names
    /// are (a, b, x) with co_argcount 2, giving "f(a, b)".
    /// </summary>
    public static IEnumerable<SignatureInfo> GetFunctionSignatureInfo(PythonFunction func, int parameterIndex) {
      string name = func.__name__;
      string docstring = func.__doc__ as string;
      StringBuilder signature = new StringBuilder(name);
      List<SignatureParamInfo> parameters = new List<SignatureParamInfo>();
      signature.Append('(');
      // lastIndex stops the ", " separator after the final parameter; with zero arguments it is
      // -1, the loop does not run and the result is "f()".
      int lastIndex = func.__code__.co_argcount - 1;
      for (int i = 0; i < func.__code__.co_argcount; i++) {
        string paramName = func.__code__.co_varnames[i] as string;
        signature.Append(paramName);
        parameters.Add(new SignatureParamInfo(paramName));
        if (i < lastIndex) {
          signature.Append(',');
          signature.Append(' ');
        }
      }
      signature.Append(')');
      yield return new SignatureInfo(signature.ToString(), docstring, parameters, parameterIndex);
    }

    /// <summary>
    /// Works like GetConstructorSignatures, except that lines are not trimmed before the name test,
    /// so indented overload lines become description.
    /// </summary>
    public static IEnumerable<SignatureInfo> GetFunctionObjectOverloadsInfo(object func, int parameterIndex) {
      string name = (string)((dynamic)func).__name__;
      string docstring = (string)((dynamic)func).__doc__;
      HashSet<string> overloads = new HashSet<string>();
      StringBuilder description = new StringBuilder();
      foreach (var line in docstring.ToLinesLazy()) {
        if (string.IsNullOrWhiteSpace(line)) continue;
        if (line.StartsWith(name)) {
          overloads.Add(line);
        } else {
          description.AppendLine(line);
        }
      }
      foreach (var s in overloads)
        yield return new SignatureInfo(s, description.ToString(), GetParametersInfo(s), parameterIndex);
    }

    /// <summary>
    /// Splits the captured text on commas and trims each piece, so "(x, y=1)" yields "x" and "y=1";
    /// without parentheses the result is empty.
    /// </summary>
    public static IEnumerable<SignatureParamInfo> GetParametersInfo(string signature) {
      var m = s_paramsFinder.Match(signature);
      if (m.Success==true)
        return m.Groups["params"].Value.Split(',').Select(p => new SignatureParamInfo(p.Trim()));

      return Enumerable.Empty<SignatureParamInfo>();
    }

    

    /// <summary>
    /// Set once in the constructor to diagnostics plus completion.
    /// </summary>
    public override SupportCapabilities Capabilities { get; }

    /// <summary>
    /// Constructor
    /// </summary>
    public IronPythonLanguageServer(IronPythonRuntime runtime, PythonLanguageSupportConfigs configs) : base(configs) {
      // Evaluations run here without caching or undo so that they leave no trace in the document.
      _runContext = new RunContext(false,false) {
        CachePolicy = CachePolicy.Never,
        RecordDocumentUndo = false,
        AutoApplyParams = false
      };
      // Registers the output slot ahead of time so TryEvaluate can read "__pylspobj__" back after
      // a run.
      _runContext.Outputs["__pylspobj__"] = null;

      Capabilities = SupportCapabilities.Diagnostics + SupportCapabilities.Completion;
      Syntax = new LanguageSyntax(Keywords);

      _runtime = runtime;

      // Created from the runtime's language, so evaluations run in a code object of their own and
      // not in the caller's.
      _code = (IronPythonCode)runtime.Language.CreateCode();
      _code.Outputs.Add("__pylspobj__");
      _ironpythonHelp = new IronPythonHelp(_runtime);
    }

    /// <inheritdoc />
    public override EditorLibrary GetLibrary() {
      // Returns the same help instance on every call, while the named overload builds a new module
      // help each time.
      return _ironpythonHelp;
    }

    /// <inheritdoc />
    public override EditorLibrary GetLibrary(string libraryName) {
      return new IronPythonModuleHelp(_runtime, libraryName);
    }

    public override LanguageSyntax Syntax { get; }

    /// <inheritdoc />
    public override IEnumerable<Diagnostic> Diagnose(SupportRequest request, IronPythonCode code,
      DiagnoseOptions options) {
      // Built from the options and applied lazily when the result is enumerated.
      DiagnosticSeverityFilter diagFilter = new DiagnosticSeverityFilter(options);

      DiagnosticsCollector errorSink;
      ScriptSource         scriptSource;
      Uri                  uri = code.Uri;
      // With a Uri, the source compiles as a file named by its AbsoluteUri so diagnostics carry
      // that location; without one, it compiles as statements and reports against the empty-file
      // Uri.
      if (uri != null) {
        errorSink = new DiagnosticsCollector(uri);

        scriptSource = _runtime.ScriptEngine.CreateScriptSourceFromString(code.Text, uri.AbsoluteUri, SourceCodeKind.File);
      } else {
        errorSink = new DiagnosticsCollector(Storage.StorageExtensions.EmptyFileUri);
        scriptSource =
          _runtime.ScriptEngine.CreateScriptSourceFromString(code.Text, SourceCodeKind.Statements);
      }
      // Only compiles; nothing runs, and syntax errors reach errorSink instead of being thrown.
      scriptSource.Compile(errorSink);
      return errorSink.Where(d => diagFilter.Matches(d));
    }


    /// <inheritdoc />
    public override IEnumerable<SignatureInfo> CompleteSignature(SupportRequest request, IronPythonCode code, int position,
      CompleteSignatureOptions options) {

      string text = code.Text;
      int argIndex, endPos;
      // endPos becomes the parameterIndex of each SignatureInfo, and argIndex + 1 is passed to
      // TryCreateEvaluateSource.
      if (TryGetFunctionArgument(text, position, out argIndex, out endPos)) {
        List<SignatureInfo> infoSet = new List<SignatureInfo>();
        string              source, token;
        object              value;
        if (TryCreateEvaluateSource(text, argIndex + 1, out token, out source)) {
          if (TryEvaluate(request, code, source, token, out value)) {
            if (value != null) {
              // Only types, built-in functions and Python functions produce signatures; any other
              // value returns an empty list.
              if (value is PythonType pyType) {
                infoSet.AddRange(GetConstructorSignatures(pyType, endPos));
              } else if (value is BuiltinFunction func) {
                infoSet.AddRange(GetFunctionSignatureInfo(func, endPos));
              } else if (value is PythonFunction pyFunc) {
                infoSet.AddRange(GetFunctionSignatureInfo(pyFunc, endPos));
              }
            }
          }
        }

        return infoSet;
      }

      return Enumerable.Empty<SignatureInfo>();
    }
    
    /// <summary>
    /// Appends an assignment to the evaluated text; for text "import math" and token "math.sqrt"
    /// the script is "import math\n__pylspobj__=math.sqrt", and the value is read from the run
    /// context output.
    /// </summary>
    protected override bool TryEvaluate<T>(SupportRequest request, IronPythonCode code, string text, string token, out T value) {
      value = default(T);
      StringBuilder script = new StringBuilder();

      script.AppendLine(text);
      script.Append("__pylspobj__");
      script.Append('=');
      script.Append(token);

      try {
        // Replaces the shared script text, so only the latest evaluation's code remains in _code.
        _code.Text.Set(script.ToString());

        if (TryEvaluteInContext(request, _code, _runContext)) {
          return _runContext.Outputs.TryGet("__pylspobj__", out value);
        }
      }
      catch (Exception e) {
        // Any exception is logged and turned into a false return, so failed evaluations do not
        // reach the editor.
        RhinoCode.Logger.Error("Error parsing python autocompletes | " + e.Message + "\n");
      }

      return false;
    }

    /// <summary>
    /// Collects only tuple items of type T; a value that is not a tuple still returns true, but
    /// with an empty array.
    /// </summary>
    protected override bool TryEvaluate<T>(SupportRequest request, IronPythonCode code, string text, string token,
      out IEnumerable<T> values) {
      values = null;
      if (TryEvaluate<object>(request, code, text, token, out var obj)) {
        List<T> evaluatedValues = new List<T>();
        
        // if tuple then iterate through it
        if(obj is PythonTuple t) {
          for (int i = 0; i < t.Count; i++) {
            var item = t[i];
            if(item is T value) {
              evaluatedValues.Add(value);
            }
          }
        }
        
        values = evaluatedValues.ToArray();
        
        return true;
      }
      return false;
    }

    /// <summary>
    /// Checks the object's kind in order and the first match wins: namespace, module, member list,
    /// Python object, then the base class.
    /// </summary>
    protected override IEnumerable<CompletionInfo> CompleteMembers(SupportRequest request, object obj) {
      // Namespace keys default to Library; a key whose lookup throws keeps that default.
      if(obj is NamespaceTracker nt) return nt.Keys.Select(k => {
        CompletionKind kind = CompletionKind.Library;
        try {
          var val = nt[k];
          if(val != null && TryGetCompletionKind(val, out var value)) {
            kind = value;
          }
        }
        catch { }
        return new CompletionInfo(k, kind);
      });

      if(obj is PythonModule module) {
        var dict = module.Get__dict__();
        // A module-level __complete__ list replaces the normal member listing; entries that are
        // not strings are dropped.
        if(dict.TryGetValue("__complete__", out var complete)) {
          if(complete is PythonList list) {
            return list.OfType<string>().Select(m => new CompletionInfo(m, CompletionKind.Property));
          }
        }
        return GetMembers(dict);
      }
      // Members are classed by their value's CLR type: enums, then value types, then function or
      // method objects; anything else stays Property.
      if(obj is IPythonMembersList members) return members.GetMemberNames().Select(m => {
        CompletionKind kind = CompletionKind.Property;
        try {
          object val = ((dynamic)members)[m];
          
          if (val != null) {
            Type type = val.GetType();
            
            if (type.IsEnum) {
              kind = CompletionKind.EnumMember;
            }else if (type.IsValueType) {
              kind = CompletionKind.Value;
            } else if (TryGetCompletionKind(val, out var completionKind)) {
              kind = completionKind;
            } 
          }
        }
        catch { }  
        return new CompletionInfo(m, kind);
      });

      // A plain Python object lists the members of its instance dictionary.
      if(obj is IPythonObject py) return GetMembers(py.Dict);

      return base.CompleteMembers(request, obj);
    }

    /// <summary>
    /// A TypeTracker always returns true, even with kind None for reference types; function objects
    /// map to Method, bound methods and descriptors to Property, and anything else returns false.
    /// </summary>
    private bool TryGetCompletionKind(object pyObj, out CompletionKind kind) {
      kind = CompletionKind.None;
      if(pyObj is TypeTracker tracker) {
        if (tracker.Type.IsEnum) {
          kind = CompletionKind.EnumMember;
        } else if (tracker.Type.IsValueType){
          kind = CompletionKind.Value;
        }
        else {
          kind = CompletionKind.None;
        }
        return true; 
      }
      if (pyObj is PythonFunction || pyObj is BuiltinFunction) {
        kind = CompletionKind.Method;
      } else if(pyObj is Method || pyObj is BuiltinMethodDescriptor) {
        kind = CompletionKind.Property;
      } else {
        return false;
      }
      return true;
    }
    

    /// <summary>
    /// Reads the dictionary as (key, value) tuples and skips entries with fewer than two elements.
    /// </summary>
    private IEnumerable<CompletionInfo> GetMembers(PythonDictionary dict) {
      var lst = dict.items().Cast<object>().ToList();
      for(int i = 0;i < lst.Count;i++) {
        var tuple = lst[i] as PythonTuple;
        if(tuple == null || tuple.Count <= 1) continue;
        // NOTE for now do not get anything that is like starting with _
        var name = tuple[0].ToString();
        if(name.StartsWith("_")) continue;

        var val = tuple[1];
        
        // Modules show as libraries; types and namespaces are left out, and all other values show
        // as properties.
        if(val is PythonModule) yield return new CompletionInfo(name, CompletionKind.Library);
        else if(val is PythonType || val is NamespaceTracker) continue;
        else yield return new CompletionInfo(name, CompletionKind.Property);
      }
    }
  }
}
