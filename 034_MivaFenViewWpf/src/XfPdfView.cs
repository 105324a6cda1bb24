/*
 * Provides WPF adorners that put a move thumb, plus optional start and end resize thumbs, on an
 * element that has a start point and an end point. Each drag's start, delta and completion goes to
 * the StubProvider held as the view's active interaction handler, and the element itself applies
 * the resize deltas. Subclasses choose ellipse or rectangle thumbs through the UncheckEditor
 * factory. Alongside sit several other types: a log buffer whose calls are compiled in only for
 * builds defining LOGGER, an integer point, size and rectangle with intersection and union, a set
 * of int ids grouped by long key, tree node payloads for outline items, pages and annotations, and
 * enums and a view host interface.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Adorner for an element whose start and end points are read through OptionsQueue. It adds one
	/// move thumb and, depending on two base flags, a start and an end resize thumb whose shape
	/// comes from the subclass's UncheckEditor. Each thumb's drag events are forwarded to the
	/// StubProvider found as the active interaction handler.
	/// </summary>
	internal class EditorStack : DeviceEditor
	{
		internal EditorStack(CommandSite site, int mode, bool flag) : base(site, mode, flag)
		{
			base.syncObjectList = false;
		}

		/// <summary>
		/// Rebuilds the handle list from scratch, and clearing nextHandler first keeps handles from
		/// an earlier build out of it. The move thumb is always created. The start handle is
		/// created only when ViewXmlFile is true and the end handle only when DisablePackage is
		/// true, so either field may stay null, which ReduceMenuItem checks before unsubscribing.
		/// </summary>
		protected override void ReduceNode(PathVisualAppearance appearance, bool flag)
		{
			base.nextHandler.Clear();
			CommandSite site = AdornedElement as CommandSite;
			this.handlerPosition = new ControlEditor(site, appearance, flag);
			this.handlerPosition.Cursor = System.Windows.Input.Cursors.SizeAll;
			this.handlerPosition.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(this.MoveThumb_DragStarted);
			this.handlerPosition.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(this.MoveThumb_DragDelta);
			this.handlerPosition.DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(this.MoveThumb_DragCompleted);
			base.nextHandler.Add(this.handlerPosition);
			if (base.ViewXmlFile)
			{
				this.keywordsList = this.UncheckEditor(appearance);
				this.keywordsList.Cursor = System.Windows.Input.Cursors.SizeNWSE;
				// The two resize thumbs carry different Tag values: addressInstance (7) here and
				// nextHandler (10) on the end handle.
				this.keywordsList.Tag = DatabaseLoader.addressInstance;
				this.keywordsList.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(this.ResizeStartHandle_DragStarted);
				this.keywordsList.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(this.ResizeStartHandle_DragDelta);
				this.keywordsList.DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(this.ResizeStartHandle_DragCompleted);
				base.nextHandler.Add(this.keywordsList);
			}
			if (base.DisablePackage)
			{
				this.pathHandle = this.UncheckEditor(appearance);
				this.pathHandle.Cursor = System.Windows.Input.Cursors.SizeNWSE;
				this.pathHandle.Tag = DatabaseLoader.nextHandler;
				this.pathHandle.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(this.ResizeEndHandle_DragStarted);
				this.pathHandle.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(this.ResizeEndHandle_DragDelta);
				this.pathHandle.DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(this.ResizeEndHandle_DragCompleted);
				base.nextHandler.Add(this.pathHandle);
			}
		}

		/// <summary>
		/// Lays out the handles on each arrange pass. The move thumb covers the whole adorned
		/// element and receives the current start and end points through ProcessAssistant. Resize
		/// thumbs are 12 by 12 boxes centred on their points, so a start point at (40, 30) gives
		/// the rect (34, 24, 12, 12). AdornedElement must be an OptionsQueue, since a failed
		/// as-cast yields null and reading its points then throws.
		/// </summary>
		protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
		{
			System.Windows.Rect bounds = new System.Windows.Rect(AdornedElement.DesiredSize);
			OptionsQueue element = AdornedElement as OptionsQueue;
			System.Windows.Point startPoint = element.ToggleActivator;
			System.Windows.Point endPoint = element.NavigateReference;
			(this.handlerPosition as ControlEditor).ProcessAssistant(startPoint, endPoint);
			this.handlerPosition.Arrange(new System.Windows.Rect(0.0, 0.0, bounds.Width, bounds.Height));
			// Both resize thumbs are positioned together, and only when both flags are true, which
			// is exactly when both fields were created.
			if (base.ViewXmlFile && base.DisablePackage)
			{
				this.keywordsList.Arrange(new System.Windows.Rect(startPoint.X - 6.0, startPoint.Y - 6.0, 12.0, 12.0));
				this.pathHandle.Arrange(new System.Windows.Rect(endPoint.X - 6.0, endPoint.Y - 6.0, 12.0, 12.0));
			}
			return base.ArrangeOverride(finalSize);
		}

		/// <summary>
		/// Starts a move. The move thumb's top-left goes to screen coordinates, then through the
		/// view's PointToScreenEx, then is shifted by the press offset inside the thumb. If
		/// PointToScreenEx returns (100, 50) and the offsets are (4, 7), ExtractDisk receives (104,
		/// 57).
		/// </summary>
		private void MoveThumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
		{
			CommandSite site = AdornedElement as CommandSite;
			System.Windows.Point position = this.handlerPosition.PointToScreen(new System.Windows.Point(0.0, 0.0));
			position = site.ReduceStore.ListMenu.PointToScreenEx(position);
			position.X += e.HorizontalOffset;
			position.Y += e.VerticalOffset;
			(site.ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider).ExtractDisk(position);
		}

		/// <summary>
		/// Each delta is passed on unchanged; this method moves nothing itself.
		/// </summary>
		private void MoveThumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
		{
			((AdornedElement as CommandSite).ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider).DetachReference(e.HorizontalChange, e.VerticalChange);
		}

		/// <summary>
		/// Ends a move. SavePlugin runs on the element before the handler's SaveTemplate, and the
		/// point passed is the thumb corner without any press offset, unlike in the start handler.
		/// </summary>
		private void MoveThumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
		{
			OptionsQueue element = AdornedElement as OptionsQueue;
			element.SavePlugin();
			System.Windows.Point position = this.handlerPosition.PointToScreen(new System.Windows.Point(0.0, 0.0));
			position = element.ReduceStore.ListMenu.PointToScreenEx(position);
			(element.ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider).SaveTemplate(position);
		}

		/// <summary>
		/// Starts dragging the start point. DisposeResource is called on the element before
		/// HideDrive receives the pressed point, which is computed as in MoveThumb_DragStarted. The
		/// corner used is the move thumb's, not the corner of the resize thumb being dragged.
		/// </summary>
		private void ResizeStartHandle_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
		{
			OptionsQueue element = AdornedElement as OptionsQueue;
			StubProvider handler = element.ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider;
			element.DisposeResource();
			System.Windows.Point position = this.handlerPosition.PointToScreen(new System.Windows.Point(0.0, 0.0));
			position = element.ReduceStore.ListMenu.PointToScreenEx(position);
			position.X += e.HorizontalOffset;
			position.Y += e.VerticalOffset;
			handler.HideDrive(position);
		}

		/// <summary>
		/// BuildDeployment receives the raw change by reference and may rewrite both values.
		/// ListStream then gets the values as returned, so the handler's adjustment replaces the
		/// raw mouse delta.
		/// </summary>
		private void ResizeStartHandle_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
		{
			OptionsQueue element = AdornedElement as OptionsQueue;
			StubProvider handler = element.ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider;
			double horizontalChange = e.HorizontalChange;
			double verticalChange = e.VerticalChange;
			handler.BuildDeployment(ref horizontalChange, ref verticalChange);
			element.ListStream(horizontalChange, verticalChange);
		}

		/// <summary>
		/// Ends a start-point drag by handing ConnectPage the move thumb's corner, with no press
		/// offset.
		/// </summary>
		private void ResizeStartHandle_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
		{
			CommandSite site = AdornedElement as CommandSite;
			StubProvider handler = site.ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider;
			System.Windows.Point position = this.handlerPosition.PointToScreen(new System.Windows.Point(0.0, 0.0));
			position = site.ReduceStore.ListMenu.PointToScreenEx(position);
			handler.ConnectPage(position);
		}

		/// <summary>
		/// Mirrors the start-point drag with DisconnectTextFile, except that no element call is
		/// made before the handler is told.
		/// </summary>
		private void ResizeEndHandle_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
		{
			CommandSite site = AdornedElement as CommandSite;
			StubProvider handler = site.ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider;
			System.Windows.Point position = this.handlerPosition.PointToScreen(new System.Windows.Point(0.0, 0.0));
			position = site.ReduceStore.ListMenu.PointToScreenEx(position);
			position.X += e.HorizontalOffset;
			position.Y += e.VerticalOffset;
			handler.DisconnectTextFile(position);
		}

		/// <summary>
		/// Same adjust-then-apply step as for the start handle, except that the element's
		/// ToggleDevice receives the values.
		/// </summary>
		private void ResizeEndHandle_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
		{
			OptionsQueue element = AdornedElement as OptionsQueue;
			StubProvider handler = element.ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider;
			double horizontalChange = e.HorizontalChange;
			double verticalChange = e.VerticalChange;
			handler.BuildDeployment(ref horizontalChange, ref verticalChange);
			element.ToggleDevice(horizontalChange, verticalChange);
		}

		/// <summary>
		/// SortContext receives the move thumb's corner, again without offset.
		/// </summary>
		private void ResizeEndHandle_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
		{
			CommandSite site = AdornedElement as CommandSite;
			StubProvider handler = site.ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider;
			System.Windows.Point position = this.handlerPosition.PointToScreen(new System.Windows.Point(0.0, 0.0));
			position = site.ReduceStore.ListMenu.PointToScreenEx(position);
			handler.SortContext(position);
		}

		/// <summary>
		/// Detaches every drag handler wired in ReduceNode. Removing with a freshly built delegate
		/// works because delegates compare equal when their target and method match.
		/// handlerPosition is dereferenced without a check, so ReduceNode must have run first,
		/// while the two resize thumbs may be null and are checked.
		/// </summary>
		internal override void ReduceMenuItem()
		{
			this.handlerPosition.DragStarted -= new System.Windows.Controls.Primitives.DragStartedEventHandler(this.MoveThumb_DragStarted);
			this.handlerPosition.DragDelta -= new System.Windows.Controls.Primitives.DragDeltaEventHandler(this.MoveThumb_DragDelta);
			this.handlerPosition.DragCompleted -= new System.Windows.Controls.Primitives.DragCompletedEventHandler(this.MoveThumb_DragCompleted);
			if (this.keywordsList != null)
			{
				this.keywordsList.DragStarted -= new System.Windows.Controls.Primitives.DragStartedEventHandler(this.ResizeStartHandle_DragStarted);
				this.keywordsList.DragDelta -= new System.Windows.Controls.Primitives.DragDeltaEventHandler(this.ResizeStartHandle_DragDelta);
				this.keywordsList.DragCompleted -= new System.Windows.Controls.Primitives.DragCompletedEventHandler(this.ResizeStartHandle_DragCompleted);
			}
			if (this.pathHandle != null)
			{
				this.pathHandle.DragStarted -= new System.Windows.Controls.Primitives.DragStartedEventHandler(this.ResizeEndHandle_DragStarted);
				this.pathHandle.DragDelta -= new System.Windows.Controls.Primitives.DragDeltaEventHandler(this.ResizeEndHandle_DragDelta);
				this.pathHandle.DragCompleted -= new System.Windows.Controls.Primitives.DragCompletedEventHandler(this.ResizeEndHandle_DragCompleted);
			}
		}
	}

	/// <summary>
	/// EditorStack whose resize thumbs are VectorQueue instances, drawn as ellipses.
	/// </summary>
	internal class TextFileList : EditorStack
	{
		internal TextFileList(CommandSite site, int mode, bool flag) : base(site, mode, flag)
		{
		}

		/// <summary>
		/// Factory hook that ReduceNode calls once for each resize thumb; each call returns a new
		/// instance.
		/// </summary>
		internal override System.Windows.Controls.Primitives.Thumb UncheckEditor(PathVisualAppearance appearance)
		{
			return new VectorQueue(appearance);
		}
	}

	/// <summary>
	/// Thumb whose shape, handed to the WindowHelper base through SortAddin, is an Ellipse.
	/// </summary>
	internal class VectorQueue : WindowHelper
	{
		internal VectorQueue(PathVisualAppearance appearance) : base(appearance)
		{
		}

		protected override System.Windows.Shapes.Shape SortAddin()
		{
			return new System.Windows.Shapes.Ellipse();
		}
	}

	/// <summary>
	/// Derives straight from DeviceEditor rather than EditorStack, so none of the move and resize
	/// wiring above applies; only the thumb factory is overridden, returning rectangle-shaped
	/// NetworkOptions.
	/// </summary>
	internal class ViewHelper : DeviceEditor
	{
		internal ViewHelper(CommandSite site, int mode, bool flag) : base(site, mode, flag)
		{
		}

		internal override System.Windows.Controls.Primitives.Thumb UncheckEditor(PathVisualAppearance appearance)
		{
			return new NetworkOptions(appearance);
		}
	}

	/// <summary>
	/// Same move and resize behaviour as TextFileList, but with rectangle-shaped thumbs.
	/// </summary>
	internal class PageDictionary : EditorStack
	{
		internal PageDictionary(CommandSite site, int mode, bool flag) : base(site, mode, flag)
		{
		}

		internal override System.Windows.Controls.Primitives.Thumb UncheckEditor(PathVisualAppearance appearance)
		{
			return new NetworkOptions(appearance);
		}
	}

	/// <summary>
	/// Rectangle counterpart of VectorQueue.
	/// </summary>
	internal class NetworkOptions : WindowHelper
	{
		internal NetworkOptions(PathVisualAppearance appearance) : base(appearance)
		{
		}

		protected override System.Windows.Shapes.Shape SortAddin()
		{
			return new System.Windows.Shapes.Rectangle();
		}
	}

	/// <summary>
	/// Log entry. Construction stamps it with a fresh Guid, the current UTC time and the managed id
	/// of the creating thread, so these record when the entry was made, not when it was written.
	/// Writing follows a template: ProcessAssistant runs the opening, body and closing steps in
	/// order, and subclasses extend the body.
	/// </summary>
	internal class MethodContext
	{
		public MethodContext()
		{
			this.ID = Guid.NewGuid();
			this.Timestamp = DateTime.UtcNow;
			this.ThreadID = Thread.CurrentThread.ManagedThreadId;
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so ID, Timestamp and ThreadID are set
		/// here too.
		/// </summary>
		public MethodContext(AssistantSettings entryType, string message) : this()
		{
			this.EntryType = entryType;
			this.Message = message;
		}

		internal Guid ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		internal AssistantSettings EntryType
		{
			get
			{
				return this.entryType;
			}
			set
			{
				this.entryType = value;
			}
		}

		internal DateTime Timestamp
		{
			get
			{
				return this.timestamp;
			}
			set
			{
				this.timestamp = value;
			}
		}

		internal int ThreadID
		{
			get
			{
				return this.threadId;
			}
			set
			{
				this.threadId = value;
			}
		}

		internal string Message
		{
			get
			{
				return this.message;
			}
			set
			{
				this.message = value;
			}
		}

		/// <summary>
		/// Writes one whole entry. The order matters because the body ends with Write rather than
		/// WriteLine, and the closing step supplies the line break.
		/// </summary>
		internal virtual void ProcessAssistant(StreamWriter writer)
		{
			this.PublishComponent(writer);
			this.BatchBuildPage(writer);
			this.SelectControl(writer);
		}

		internal virtual void PublishComponent(StreamWriter writer)
		{
			writer.WriteLine(PackageInvoker.SearchEditor(9953));
		}

		/// <summary>
		/// Writes one field per line, each wrapped in strings looked up through
		/// PackageInvoker.SearchEditor. Message goes last with Write. It first gets a Replace on
		/// the same looked-up string used as its suffix, so occurrences inside the text are
		/// substituted before the suffix is appended. Message must be non-null, because the
		/// parameterless constructor leaves it null and Replace would throw.
		/// </summary>
		internal virtual void BatchBuildPage(StreamWriter writer)
		{
			writer.WriteLine(PackageInvoker.SearchEditor(9960) + this.ID.ToString() + PackageInvoker.SearchEditor(9983));
			writer.WriteLine(PackageInvoker.SearchEditor(9988) + this.EntryType.ToString() + PackageInvoker.SearchEditor(9983));
			// The format string is also looked up, and DateTime.ToString formats with the current
			// culture.
			writer.WriteLine(PackageInvoker.SearchEditor(10025) + this.Timestamp.ToString(PackageInvoker.SearchEditor(10062)) + PackageInvoker.SearchEditor(9983));
			writer.WriteLine(PackageInvoker.SearchEditor(10065) + this.ThreadID.ToString() + PackageInvoker.SearchEditor(10098));
			writer.Write(PackageInvoker.SearchEditor(10101) + this.Message.Replace(PackageInvoker.SearchEditor(10134), PackageInvoker.SearchEditor(10137)) + PackageInvoker.SearchEditor(10134));
		}

		/// <summary>
		/// Begins with Environment.NewLine to close the Message line left open by the body, then
		/// writes the closing text without a newline of its own.
		/// </summary>
		internal virtual void SelectControl(StreamWriter writer)
		{
			writer.Write(Environment.NewLine + PackageInvoker.SearchEditor(10142));
		}

		private Guid id;

		private AssistantSettings entryType;

		private DateTime timestamp;

		private int threadId;

		private string message;
	}

	/// <summary>
	/// In-memory log buffer. Entries collect in a ConcurrentQueue, so several threads can add at
	/// once, and are written out in queue order. Every method carries Conditional("LOGGER"), so
	/// calls to them are removed at compile time from callers built without that symbol, and
	/// callers must not depend on their effects.
	/// </summary>
	internal class AddinStream
	{
		internal AddinStream()
		{
			this.entries = new System.Collections.Concurrent.ConcurrentQueue<MethodContext>();
		}

		[Conditional("LOGGER")]
		internal void SearchEditor()
		{
			// Clears by swapping in a new queue; a write already enumerating the old queue keeps
			// working on that one.
			this.entries = new System.Collections.Concurrent.ConcurrentQueue<MethodContext>();
		}

		[Conditional("LOGGER")]
		internal void SortAddin(MethodContext entry)
		{
			this.entries.Enqueue(entry);
		}

		[Conditional("LOGGER")]
		internal void CopyAddin(int objectId, AssistantSettings entryType, string message)
		{
			// Wraps the id in a DialogScope, whose body adds the ObjectID to the written text.
			DialogScope entry = new DialogScope(objectId, entryType, message);
			this.entries.Enqueue(entry);
		}

		/// <summary>
		/// Writes a header, then each entry with a separator line before every entry but the first,
		/// then a footer. An empty queue produces only the header and footer. Enumerating a
		/// ConcurrentQueue walks a snapshot, so entries enqueued during the write are left for a
		/// later pass.
		/// </summary>
		[Conditional("LOGGER")]
		internal void ProcessSelection(StreamWriter writer)
		{
			writer.WriteLine(PackageInvoker.SearchEditor(10149));
			int isFirst = 1;
			foreach (MethodContext entry in this.entries)
			{
				if (isFirst == 0)
				{
					writer.WriteLine(PackageInvoker.SearchEditor(10098));
				}
				entry.ProcessAssistant(writer);
				isFirst = 0;
			}
			writer.WriteLine(PackageInvoker.SearchEditor(10152));
		}

		/// <summary>
		/// StreamWriter's path constructor creates or overwrites the file. The finally block
		/// disposes the writer even when writing throws.
		/// </summary>
		[Conditional("LOGGER")]
		internal void ProcessSelection(string path)
		{
			StreamWriter writer = new StreamWriter(path);
			try
			{
				this.ProcessSelection(writer);
				writer.Flush();
			}
			finally
			{
				((IDisposable)writer).Dispose();
			}
		}

		private System.Collections.Concurrent.ConcurrentQueue<MethodContext> entries;
	}

	/// <summary>
	/// Log entry tied to an object id, which its body writes after the base fields.
	/// </summary>
	internal class DialogScope : MethodContext
	{
		internal DialogScope()
		{
		}

		internal DialogScope(int objectId, AssistantSettings entryType, string message) : base(entryType, message)
		{
			this.ObjectID = objectId;
		}

		internal int ObjectID
		{
			get
			{
				return this.referenceId;
			}
			set
			{
				this.referenceId = value;
			}
		}

		internal override void BatchBuildPage(StreamWriter writer)
		{
			base.BatchBuildPage(writer);
			// The base body leaves the Message line open. This WriteLine appends the same
			// looked-up text used between entries and ends the line, and the id then starts a new
			// line that SelectControl completes.
			writer.WriteLine(PackageInvoker.SearchEditor(10098));
			writer.Write(PackageInvoker.SearchEditor(10155) + this.ObjectID.ToString());
		}

		private int referenceId;
	}

	/// <summary>
	/// Set of int ids (UncheckMethod) grouped under a long key (ToggleToolbar) taken from
	/// ActivatorContext. Groups are removed once they are empty, so SearchEditor counts the keys
	/// that still hold at least one id, not the total number of ids.
	/// </summary>
	internal class SolutionSet
	{
		internal SolutionSet()
		{
			this.items = new Dictionary<long, HashSet<int>>();
		}

		internal int SearchEditor
		{
			get
			{
				return this.items.Count;
			}
		}

		/// <summary>
		/// Creates the group on first use; adding an id already in its group changes nothing, since
		/// HashSet ignores duplicates.
		/// </summary>
		internal void SortAddin(ActivatorContext context)
		{
			if (!this.items.ContainsKey(context.ToggleToolbar))
			{
				this.items[context.ToggleToolbar] = new HashSet<int>();
			}
			this.items[context.ToggleToolbar].Add(context.UncheckMethod);
		}

		/// <summary>
		/// True only if the key exists and its group holds the id; a missing key simply yields
		/// false.
		/// </summary>
		internal bool CopyAddin(ActivatorContext context)
		{
			bool result = false;
			if (this.items.ContainsKey(context.ToggleToolbar))
			{
				result = this.items[context.ToggleToolbar].Contains(context.UncheckMethod);
			}
			return result;
		}

		/// <summary>
		/// Removes one id and drops its group when that leaves it empty, which keeps the count rule
		/// above. Returns false when the key or the id is absent.
		/// </summary>
		internal bool ProcessSelection(ActivatorContext context)
		{
			bool result = false;
			if (this.items.ContainsKey(context.ToggleToolbar))
			{
				HashSet<int> set = this.items[context.ToggleToolbar];
				if (set.Contains(context.UncheckMethod))
				{
					result = set.Remove(context.UncheckMethod);
					if (set.Count == 0)
					{
						this.items.Remove(context.ToggleToolbar);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Removes each context in turn; absent ones are passed over.
		/// </summary>
		internal void ProcessSelection(IEnumerable<ActivatorContext> contexts)
		{
			foreach (ActivatorContext context in contexts)
			{
				this.ProcessSelection(context);
			}
		}

		/// <summary>
		/// Removes whole groups by the sign bit of their key. The shift is arithmetic, so after
		/// masking a negative key gives 1 and a non-negative key gives 0. Flag 1 removes keys such
		/// as -5, flag 0 removes keys such as 5, and any other flag removes nothing.
		/// </summary>
		internal void ShowCondition(int flag)
		{
			if (this.items.Count > 0)
			{
				// Keys are copied out first, so the loop never removes from the dictionary while
				// enumerating it.
				long[] keys = new long[this.items.Count];
				this.items.Keys.CopyTo(keys, 0);
				for (int i = 0; i < keys.Length; i++)
				{
					if ((keys[i] >> 63 & 1L) == (long)flag)
					{
						this.items.Remove(keys[i]);
					}
				}
			}
		}

		private Dictionary<long, HashSet<int>> items;
	}

	/// <summary>
	/// Mutable integer point.
	/// </summary>
	internal struct ToolbarSet
	{
		internal ToolbarSet(int x, int y)
		{
			// Fields are assigned directly before the property setters run, so every field is
			// definitely assigned before this is used.
			this.x = 0;
			this.y = 0;
			this.X = x;
			this.Y = y;
		}

		internal int X
		{
			get
			{
				return this.x;
			}
			set
			{
				this.x = value;
			}
		}

		internal int Y
		{
			get
			{
				return this.y;
			}
			set
			{
				this.y = value;
			}
		}

		private int x;

		private int y;
	}

	/// <summary>
	/// Integer rectangle made of a location and a size, with X, Y, Width and Height exposed as
	/// ProcessSelection, ShowCondition, ProcessAssistant and PublishComponent. As a struct it is
	/// copied on assignment, so BatchBuildPage changes only the copy it is called on.
	/// </summary>
	internal struct BuilderLayout
	{
		public BuilderLayout(int x, int y, int width, int height)
		{
			this.location = new ToolbarSet(x, y);
			this.size = new AspectManager(width, height);
		}

		public BuilderLayout(ToolbarSet location, AspectManager size)
		{
			this.location = location;
			this.size = size;
		}

		internal ToolbarSet SortAddin
		{
			get
			{
				return this.location;
			}
			set
			{
				this.location = value;
			}
		}

		internal AspectManager CopyAddin
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}

		internal int ProcessSelection
		{
			get
			{
				return this.location.X;
			}
			set
			{
				// Writes through to the location field itself; because location is a field, not a
				// property, the nested struct is changed in place.
				this.location.X = value;
			}
		}

		internal int ShowCondition
		{
			get
			{
				return this.location.Y;
			}
			set
			{
				this.location.Y = value;
			}
		}

		internal int ProcessAssistant
		{
			get
			{
				return this.size.Width;
			}
			set
			{
				this.size.Width = value;
			}
		}

		internal int PublishComponent
		{
			get
			{
				return this.size.Height;
			}
			set
			{
				this.size.Height = value;
			}
		}

		/// <summary>
		/// Intersects in place, with right = X + Width and bottom = Y + Height. (0,0,10,10) with
		/// (5,5,10,10) gives left 5, top 5, right 10, bottom 10, so (5,5,5,5). Disjoint rectangles
		/// such as (0,0,10,10) and (20,0,5,5) give left 20 &gt; right 10 and collapse to (0,0,0,0).
		/// Rectangles that only touch, where left equals right, keep a zero-width result at the
		/// shared edge.
		/// </summary>
		internal void BatchBuildPage(BuilderLayout other)
		{
			int left = Math.Max(this.ProcessSelection, other.ProcessSelection);
			int top = Math.Max(this.ShowCondition, other.ShowCondition);
			int right = Math.Min(this.ProcessSelection + this.ProcessAssistant, other.ProcessSelection + other.ProcessAssistant);
			int bottom = Math.Min(this.ShowCondition + this.PublishComponent, other.ShowCondition + other.PublishComponent);
			if (left > right || top > bottom)
			{
				int zero = 0;
				bottom = zero;
				right = zero;
				top = zero;
				left = zero;
			}
			this.location.X = left;
			this.location.Y = top;
			this.size.Width = right - left;
			this.size.Height = bottom - top;
		}

		/// <summary>
		/// Same bounds as BatchBuildPage, but the strict comparisons mean rectangles that only
		/// share an edge do not overlap, and nothing is modified.
		/// </summary>
		internal bool SelectControl(BuilderLayout other)
		{
			int left = Math.Max(this.ProcessSelection, other.ProcessSelection);
			int top = Math.Max(this.ShowCondition, other.ShowCondition);
			int right = Math.Min(this.ProcessSelection + this.ProcessAssistant, other.ProcessSelection + other.ProcessAssistant);
			int bottom = Math.Min(this.ShowCondition + this.PublishComponent, other.ShowCondition + other.PublishComponent);
			return left < right && top < bottom;
		}

		/// <summary>
		/// Empty only when width or height is exactly zero; negative sizes do not count as empty.
		/// </summary>
		internal bool PrintDisk
		{
			get
			{
				return this.ProcessAssistant == 0 || this.PublishComponent == 0;
			}
		}

		/// <summary>
		/// Smallest rectangle holding both, with no special case for empty inputs. (0,0,10,10) and
		/// (20,5,5,5) give left 0, top 0, right 25, bottom 10, so (0,0,25,10), and a union with
		/// (0,0,0,0) stretches the box to the origin.
		/// </summary>
		internal static BuilderLayout DeployOutline(BuilderLayout first, BuilderLayout second)
		{
			int left = Math.Min(first.ProcessSelection, second.ProcessSelection);
			int top = Math.Min(first.ShowCondition, second.ShowCondition);
			int right = Math.Max(first.ProcessSelection + first.ProcessAssistant, second.ProcessSelection + second.ProcessAssistant);
			int bottom = Math.Max(first.ShowCondition + first.PublishComponent, second.ShowCondition + second.PublishComponent);
			return new BuilderLayout(left, top, right - left, bottom - top);
		}

		private ToolbarSet location;

		private AspectManager size;
	}

	/// <summary>
	/// Mutable integer width and height; values are stored without range checks, so negatives are
	/// kept.
	/// </summary>
	internal struct AspectManager
	{
		public AspectManager(int width, int height)
		{
			this.width = 0;
			this.height = 0;
			this.Width = width;
			this.Height = height;
		}

		internal int Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}

		internal int Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = value;
			}
		}

		private int width;

		private int height;
	}

	/// <summary>
	/// Tree node payload for an outline entry. The node type goes to StoreType, and the outline
	/// view, the outline item and an index are kept read-only.
	/// </summary>
	internal class BuilderHelper : StoreType
	{
		internal BuilderHelper(PdfDocumentOutlineView outlineView, TreeNodeType nodeType, PdfVisualOutlineItem outlineItem, int index) : base(nodeType)
		{
			this.outlineView = outlineView;
			this.outlineItem = outlineItem;
			this.index = index;
		}

		internal PdfDocumentOutlineView BatchBuildPage
		{
			get
			{
				return this.outlineView;
			}
		}

		internal PdfVisualOutlineItem SelectControl
		{
			get
			{
				return this.outlineItem;
			}
		}

		internal int PrintDisk
		{
			get
			{
				return this.index;
			}
		}

		private PdfDocumentOutlineView outlineView;

		private PdfVisualOutlineItem outlineItem;

		private int index;
	}

	/// <summary>
	/// Page node that also carries a map from annotation to int. The dictionary passed in is stored
	/// as the same instance, so later changes by the caller show through DeployOutline.
	/// </summary>
	internal class FormLayout : ContextOptions
	{
		internal FormLayout(TreeNodeType nodeType, Dictionary<PdfVisualAnnotation, int> annotations, PdfVisualPage page, int index) : base(nodeType, page, index)
		{
			this.firstWindow = annotations;
		}

		internal Dictionary<PdfVisualAnnotation, int> DeployOutline
		{
			get
			{
				return this.firstWindow;
			}
		}

		protected Dictionary<PdfVisualAnnotation, int> firstWindow;
	}

	/// <summary>
	/// Base tree node payload holding a fixed node type plus an object slot, RegisterMemory, that
	/// any holder may set.
	/// </summary>
	internal class StoreType
	{
		internal StoreType(TreeNodeType nodeType)
		{
			this.lockMap = nodeType;
		}

		internal TreeNodeType TestAssembly
		{
			get
			{
				return this.lockMap;
			}
		}

		internal object RegisterMemory
		{
			get
			{
				return this.generatorDisposed;
			}
			set
			{
				this.generatorDisposed = value;
			}
		}

		protected TreeNodeType lockMap;

		protected object generatorDisposed;
	}

	/// <summary>
	/// Node payload for one or more pages and an int index.
	/// </summary>
	internal class ContextOptions : StoreType
	{
		internal ContextOptions(TreeNodeType nodeType, PdfVisualPage page, int index) : base(nodeType)
		{
			// A single page becomes a one-element array, so ClearDisk has the same shape for one
			// page as for many.
			this.addressInstance = new PdfVisualPage[]
			{
				page
			};
			this.nextPath = index;
		}

		internal ContextOptions(TreeNodeType nodeType, PdfVisualPage[] pages, int index) : base(nodeType)
		{
			// The caller's array instance is kept, so changes to it show through ClearDisk.
			this.addressInstance = pages;
			this.nextPath = index;
		}

		/// <summary>
		/// Enumerates the sequence twice, once to count and once to fill, so both passes must yield
		/// the same items. A second pass with more items throws IndexOutOfRangeException, and one
		/// with fewer leaves null slots at the end.
		/// </summary>
		internal ContextOptions(TreeNodeType nodeType, IEnumerable<PdfVisualPage> pages, int index) : base(nodeType)
		{
			int count = 0;
			using (IEnumerator<PdfVisualPage> enumerator = pages.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					count++;
				}
			}
			this.addressInstance = new PdfVisualPage[count];
			count = 0;
			using (IEnumerator<PdfVisualPage> enumerator = pages.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PdfVisualPage page = enumerator.Current;
					this.addressInstance[count++] = page;
				}
			}
			this.nextPath = index;
		}

		internal int ListCondition
		{
			get
			{
				return this.nextPath;
			}
		}

		internal PdfVisualPage[] ClearDisk
		{
			get
			{
				return this.addressInstance;
			}
		}

		protected int nextPath;

		protected PdfVisualPage[] addressInstance;
	}

	/// <summary>
	/// Page node whose type is fixed to TreeNodeType.lockMap, value 104.
	/// </summary>
	internal class StoreProvider : ContextOptions
	{
		internal StoreProvider(PdfVisualPage page, int index) : base(TreeNodeType.lockMap, page, index)
		{
		}
	}

	internal enum ActivityHelper
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow
	}

	internal enum AssistantSettings
	{
		logPosition,
		managerInitialized,
		pathHeader
	}

	internal enum ConditionTable
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow,
		lockMap
	}

	/// <summary>
	/// Values run from 0 to 10; addressInstance (7) and nextHandler (10) are the Tag values
	/// EditorStack puts on its start and end thumbs.
	/// </summary>
	internal enum DatabaseLoader
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow,
		lockMap,
		generatorDisposed,
		nextPath,
		addressInstance,
		filterMap,
		nextReason,
		nextHandler
	}

	/// <summary>
	/// Contract for a document view host. It covers the document, zoom and DPI values, page
	/// collections and the active interaction handler. It also covers conversions between view and
	/// screen points and callbacks for page rendering start, completion and cancellation.
	/// </summary>
	internal interface GroupFactory
	{
		SynchronizationContext UISyncContext { get; }

		PdfVisualDocument Document { get; set; }

		int Zoom { get; set; }

		int ScaledZoom { get; }

		double ScreenDpi { get; }

		double ActiveDpi { get; }

		int DocumentID { get; }

		object Logger { get; }

		object ExtraData { get; }

		System.Windows.Size AvailableClientSize { get; }

		object TileManager { get; }

		object VisiblePages { get; }

		object Pages { get; }

		object ActiveInteractionHandler { get; }

		bool ShowAnnotations { get; set; }

		bool ShowFormFields { get; set; }

		int GetPageIndex(object displayedPage);

		void LoadNewDocument();

		void DeletePageWithEvents(PdfVisualPage visualPage);

		void ClearDocument(bool resetPageNumber);

		void RenderingRequestsCompleted();

		void OnPageRenderingStarted(int pageNumber);

		void OnPageRenderingCompleted(int pageNumber);

		void OnPageRenderingCancelled(int pageNumber);

		void ExecuteDocumentChange(object changeData);

		System.Windows.Point PointToScreenEx(System.Windows.Point point);

		System.Windows.Point PointFromScreenEx(System.Windows.Point point);

		int AdjustSizeWithScreenDpi(double size);
	}

	/// <summary>
	/// Values fall into bands: logPosition is 0, managerInitialized through caption run from 101 to
	/// 114, pathHandle through syncObjectList run from 200 to 205, and firstId is 300.
	/// </summary>
	internal enum TreeNodeType
	{
		logPosition,
		managerInitialized = 101,
		pathHeader,
		firstWindow,
		lockMap,
		generatorDisposed,
		nextPath,
		addressInstance,
		filterMap,
		nextReason,
		nextHandler,
		keywordsList,
		currentNames,
		valuesDisposed,
		caption = 114,
		pathHandle = 200,
		lineSet,
		uriHeader,
		messageEnabled,
		handlerPosition,
		syncObjectList,
		firstId = 300
	}
}
