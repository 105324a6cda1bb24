using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents a document property provider.
    /// </summary>
    public class ToolboxManagerAspectDesigner : IDisposable
    {
        /// <summary>
        /// Hidden from the debugger, because the public properties already expose the same values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PageInvokerAspectDesigner document;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolboxManagerAspectDesigner" /> class.
        /// </summary>
        public ToolboxManagerAspectDesigner(string firstContainer) : this(firstContainer, new MemoryAspectDesigner())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolboxManagerAspectDesigner" /> class.
        /// </summary>
        public ToolboxManagerAspectDesigner(string firstContainer, MemoryAspectDesigner activeAddress) => document = new PageInvokerAspectDesigner(firstContainer, activeAddress);

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolboxManagerAspectDesigner" /> class.
        /// </summary>
        public ToolboxManagerAspectDesigner(Stream firstContainer) : this(firstContainer, new MemoryAspectDesigner())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolboxManagerAspectDesigner" /> class.
        /// </summary>
        public ToolboxManagerAspectDesigner(Stream firstContainer, MemoryAspectDesigner activeAddress) => document = new PageInvokerAspectDesigner(firstContainer, activeAddress);

        /// <summary>
        /// This and the following properties read through to the wrapped instance on every access.
        /// Nothing is cached here, so each value reflects that instance's current state.
        /// </summary>
        public int BuildDomain => document.ReplaceConnection;

        public int HideSolution => document.DetachControl;

        public EmulatorStreamAspectDesigner OrderPackage => document.FormatPackage;

        public ReadOnlyCollection<LineListAspectDesigner> Publish => document.CleanEditor;

        public int ReduceAspect => document.UncheckEmulator;

        public int SplitBookmark => document.IncreaseDatabase;

        public int Join => document.DeployProject;

        public XmlFileEditorAspectDesigner ToggleResource => document.InsertBookmark;

        /// <summary>
        /// Releases the resources used by this instance.
        /// </summary>
        public void Dispose() => document.Dispose();

        /// <summary>
        /// Each call builds a fresh default options object, so no options instance is shared
        /// between calls or with the caller.
        /// </summary>
        public AssistantSettingsAspectDesigner ReplaceConnection(int index) => ReplaceConnection(index, new ToolboxEventArgsAspectDesigner());

        public AssistantSettingsAspectDesigner ReplaceConnection(int index, ToolboxEventArgsAspectDesigner options) => document.firstContainer(index, options);

        /// <summary>
        /// Uses a new default options object, as the indexed overload does.
        /// </summary>
        public AssistantSettingsAspectDesigner DetachControl() => DetachControl(new ToolboxEventArgsAspectDesigner());

        public AssistantSettingsAspectDesigner DetachControl(ToolboxEventArgsAspectDesigner options) => document.activeAddress(options);

        /// <summary>
        /// The index, size and note values are passed on unchanged and are not checked at this
        /// level.
        /// </summary>
        public AssistantSettingsAspectDesigner FormatPackage(int index, int width, int height, int note, ToolboxEventArgsAspectDesigner options) => document.userDataDisposed(index, width, height, note, options);
    }
}
