using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Execution.Debugging;
using Rhino.Runtime.Code.Storage;
using Rhino.Runtime.Code.Text;

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
    /// <summary>
    /// Receives trace and catch calls from running scripts and turns them into debugger frames,
    /// keyed by the code id each script carries.
    /// </summary>
    public static class RoslynTracer
    {
        /// <summary>
        /// A tracer tracker class.
        /// </summary>
        public static TracerTrackerByCodeId Tracker { get; } = new TracerTrackerByCodeId();

        /// <summary>
        /// Traces the specified code reference.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="uri">The URI of the script to trace.</param>
        /// <param name="lineNumber">The line number.</param>
        /// <param name="execEventKind">Kind of the exec event.</param>
        /// <param name="scope">The scope of variables at current position.</param>
        public static void Trace(Guid id, Uri uri, int lineNumber, int execEventKind, Scope scope)
        {
            // An id with no registered tracer is not final; the script may run under another id,
            // which is recovered from the call stack below.
            if (!Tracker.TryGetTracer(id, out var execTracer))
            {
                // If we don't have the code (which is possible in case of scripts loading they own script files per instance)
                // We can look for it through from the current running call stack, and look for the parent assemblies containing the source identity with id.
                if (TryGetCallerId(out id))
                {
                    // If we have tracer id, and the tracer allow to trace, then we can proceed with the id.
                    if (!Tracker.TryGetTracer(id, out execTracer) || !execTracer.CanTrace)
                    {
                        // The caller's id must also have a tracer that currently allows tracing,
                        // otherwise the event is dropped.
                        return;
                    }
                }
                else
                {
                    // No assembly on the stack carries a source identity, so there is nothing to
                    // report to.
                    return;
                }
            }
            // We can still trace with the remainning information.
            else if (!execTracer.CanTrace)
            {
                // A tracer exists but is not accepting events right now.
                return;
            }

            // If id is resolved to code:
            if (Tracker.TryGetCode(id, out var code))
            {
                var ctxIdentity = code.ContextTracker.CurrentContext;
                // Depth = 0 is Trace(...)
                // Depth = 1 is a code statement.
                var frame = new StackTrace().GetFrame(1);

                // The frame is used as the frame identity; without it there is no frame to attach
                // the event to, so nothing is reported.
                if (frame != null)
                {
                    var execRef = new CodeReference(uri, lineNumber);
                    var threadId = ctxIdentity.GetThreadId(Thread.CurrentThread);
                    var frameId = ctxIdentity.GetFrameId(frame);

                    // The kind arrives as a plain int from script code; values other than call,
                    // line and return are ignored.
                    switch ((ExecEvent)execEventKind)
                    {
                        case ExecEvent.Call:
                            // Variables are passed as a method group, so the scope is read only
                            // when the frame asks for them.
                            execTracer.Trace(ExecFrame.OnCall(ctxIdentity, threadId, frameId, execRef, scope.GetVariables));
                            break;

                        case ExecEvent.Line:
                            execTracer.Trace(ExecFrame.OnLine(ctxIdentity, threadId, frameId, execRef, scope.GetVariables));
                            break;

                        case ExecEvent.Return:
                            execTracer.Trace(ExecFrame.OnReturn(ctxIdentity, threadId, frameId, execRef, scope.GetVariables));
                            break;

                        default:
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Traces the catch statement and exception.
        /// </summary>
        /// <param name="id">The identifier of code.</param>
        /// <param name="uri">The URI of script.</param>
        /// <param name="exception">The exception.</param>
        public static void TraceCatch(Guid id, Uri uri, Exception exception)
        {
            // Do not trace debug stop exception.
            if (exception is DebugStopException)
            {
                return;
            }

            // Exceptions from code with no tracer are left untraced.
            if (!Tracker.TryGetTracer(id, out var tracer))
            {
                return;
            }

            var ctxIdentity = ContextIdentity.Unknown;

            if (Tracker.TryGetCode(id, out var code))
            {
                ctxIdentity = code.ContextTracker.CurrentContext;
                var threadId = ctxIdentity.GetThreadId(Thread.CurrentThread);
                // The line comes from the debugger's current frame, not from the exception, so it
                // is the last line that was traced.
                var lineNumber = code.DebugControls.Results.CurrentThread.CurrentFrame.Reference.Position.LineNumber;
                var execRef = new CodeReference(uri, lineNumber);
                var execException = CreateException(code, BuildKind.Source, exception);

                tracer.Trace(ExecFrame.OnException(ctxIdentity, threadId, ExecFrameId.Empty, execRef, execException));
                // An empty return follows the exception so the debugger closes the frame the
                // exception left.
                tracer.Trace(ExecFrame.OnReturn(ctxIdentity, threadId, ExecFrameId.Empty, execRef, Scope.EmptyScope.GetVariables));
            }
        }

        /// <summary>
        /// Creates an <see cref="ExecuteException"/> that represents the thrown exception.
        /// </summary>
        /// <param name="code">A <see cref="Code"/></param>
        /// <param name="buildKind">Kind of the build.</param>
        /// <param name="exception">The exception.</param>
        /// <returns>ExecuteException.</returns>
        public static ExecuteException CreateException(Code code, BuildKind buildKind, Exception exception)
        {
            var (stackTrace, position) = GetTraceInfo(code, buildKind, exception);

            return new ExecuteException(exception.Message, stackTrace, position);
        }

        /// <summary>
        /// Matches one stack trace line "at Func(args) ... in file:line N". A generated script
        /// wrapper prefix and any text after a '|' in the name are dropped from the function group.
        /// </summary>
        static readonly Regex s_msgParser = new Regex(@"\s*at\s+(?:__RhinoCodeScript__\.\<__RunScript__\>.+__)?(?<func>.+?)(?:\|.+)?\((?<args>.*)\).+in\s(?<file>.+):line\s(?<line>.+)");

        /// <summary>
        /// A scope class.
        /// </summary>
        public sealed class Scope
        {
            /// <summary>
            /// Name and value pairs captured at the traced point; the array is kept as given, not
            /// copied.
            /// </summary>
            readonly (string Name, object Value)[] _scope;
            
            Scope()
            {
                _scope = Array.Empty<(string Name, object Value)>();
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Scope"/> class.
            /// </summary>
            /// <param name="scope">The scope.</param>
            public Scope((string Name, object Value)[] scope)
            {
                _scope = scope;
            }

            /// <summary>
            /// Gets the empty scope.
            /// </summary>
            /// <value>
            /// The EmptyScope.
            /// </value>
            public static Scope EmptyScope { get; } = new Scope();

            /// <summary>
            /// Gets the variables.
            /// </summary>
            /// <returns>IEnumerable&lt;ExecVariable&gt;.</returns>
            public IEnumerable<ExecVariable> GetVariables()
            {
                foreach (var t in _scope)
                {
                    // Every captured value is reported as a local variable.
                    yield return (new ExecVariable(t.Name, t.Value, ExecVariableKind.Local));
                }
            }
        }

        /// <summary>
        /// Tries to get the caller id.
        /// </summary>
        /// <param name="id">The exec id.</param>
        /// <returns><c>true</c> if got the caller id, <c>false</c> otherwise.</returns>
        static bool TryGetCallerId(out Guid id)
        {
            // Stays default when false is returned.
            id = default;
            // Many frames share one assembly; each assembly's attribute is looked up only once.
            var visited = new HashSet<string>();

            // Skips this method and its caller, Trace, so the search starts in the script's own
            // frames.
            foreach (var frame in new StackTrace().GetFrames().Skip(2))
            {
                // ReflectedType can be null for global methods, which this line does not guard.
                var assembly = frame.GetMethod().ReflectedType.Assembly;
                var name = assembly.FullName;

                if (visited.Contains(name))
                {
                    continue;
                }

                var sourceId = assembly.GetCustomAttribute<SourceIdentityAttribute>();

                if (sourceId != null)
                {
                    // The nearest assembly up the stack with a source identity wins.
                    id = sourceId.Id;
                    return true;
                }
                visited.Add(name);
            }

            return false;
        }

        /// <summary>
        /// Gets the trace information.
        /// </summary>
        /// <param name="code">A <see cref="Code"/></param>
        /// <param name="buildKind">Kind of the build.</param>
        /// <param name="exception">The exception.</param>
        /// <returns>System.ValueTuple&lt;System.String, TextPosition&gt;.</returns>
        static (string StackTrace, TextPosition Position) GetTraceInfo(Code code, BuildKind buildKind, Exception exception)
        {
            // Stays None unless a frame points into this code's own file.
            var position = TextPosition.None;
            var trace = new StringBuilder();
            var uri = code.Uri;
            // Frames from this entry point on belong to the host that ran the script, so the trace
            // stops there.
            var lastInvokedFuncName = "__RhinoCodeScript__.__RunScript__(";
            var lineNumber = 1;

            foreach (var line in exception.ToString().ToLines(true))
            {
                // The first line of ToString() is the exception header, rebuilt here as "TypeName:
                // message".
                if (1 == lineNumber)
                {
                    trace.Append(exception.GetType().Name);
                    trace.Append(": ");
                    trace.AppendLine(exception.Message);
                    lineNumber++;
                    continue;
                }

                var matched = s_msgParser.Match(line);

                if (matched.Success)
                {
                    var fileLineNumber = 0;
                    var tracedFileUri = matched.Groups["file"].Value.ToUri();

                    // Only the first, innermost, frame in this script's file sets the position;
                    // its line is mapped from the built text back to the line the user wrote.
                    if (tracedFileUri != null && tracedFileUri == uri && position == TextPosition.None && int.TryParse(matched.Groups["line"].Value, out fileLineNumber))
                    {
                        position = new TextPosition(code.Text.Transformers.ConvertPosition(buildKind, new TextPosition(fileLineNumber)));
                    }

                    if (line.Contains(lastInvokedFuncName))
                    {
                        // Early exit. We will not trace the next anymore.
                        break;
                    }
                    else
                    {
                        trace.Append("    at ");
                        trace.Append(matched.Groups["func"].Value);
                        trace.Append('(');
                        trace.Append(matched.Groups["args"].Value);
                        trace.Append(") in ");
                        trace.Append(matched.Groups["file"].Value);

                        // A frame in another file still gets the mapped line of the script
                        // position, because fileLineNumber is set by any successful parse, even
                        // where the file did not match.
                        if (fileLineNumber > 0)
                        {
                            trace.Append(":line ");
                            trace.AppendLine(position.LineNumber.ToString());
                        }
                        else
                        {
                            trace.AppendLine();
                        }
                    }
                }
                // Lines that do not look like a stack frame, such as inner exception text, are
                // skipped.
                lineNumber++;
            }

            return (trace.ToString(), position);
        }
    }
}
