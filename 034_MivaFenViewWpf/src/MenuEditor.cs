/*
 * Draws a selection frame over an XmlFileQueue element as a WPF adorner. The frame has one move
 * thumb that covers the element, plus up to eight 12-pixel resize handles at its corners and edge
 * midpoints, chosen by the bit mask passed to the constructor. The constructor stores the mask,
 * then ChangeStream creates the thumbs in a fixed order into the VisualCollection behind the
 * visual-child overrides, and ArrangeOverride places them around the element's desired size. Every
 * drag event goes to the Teltanex interaction handler reached through the element's
 * CleanDomain.AllocateServer, and resize events are routed by the ConfigStack value in each
 * handle's Tag. ViewActivity detaches those drag handlers, and the mouse overrides manage a
 * tooltip and a right-click event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Базовый класс выделения элемента.
	/// </summary>
	internal class MenuEditor : Adorner
	{

		internal const int firstFont = 12;

		/// <summary>
		/// Bit flags for the thumbs mask kept in windowCache, highest bit first. Each one turns on
		/// one resize handle, is tested by the matching property below, and is handled in this same
		/// order by ChangeStream and ArrangeOverride: 128 top-left corner, 64 top edge, 32
		/// top-right, 16 right edge, 8 bottom-right, 4 bottom edge, 2 bottom-left, 1 left edge.
		/// </summary>
		internal const int categoryMap = 1 << 7;

		internal const int fontInstance = 1 << 6;

		internal const int childNode = 1 << 5;

		internal const int rootFilter = 1 << 4;

		internal const int activeFont = 1 << 3;

		internal const int namesDisposed = 1 << 2;

		internal const int outputDisposed = 1 << 1;

		internal const int cancelToken = 1 << 0;

		/// <summary>
		/// All eight flag bits set (128+64+32+16+8+4+2+1 = 255), so a mask with this value enables
		/// every resize handle.
		/// </summary>
		internal const int pathInstance = 255;

		#region Поля

		/// <summary>
		/// Коллекция элементов.
		/// </summary>
		protected VisualCollection nextId;

		/// <summary>
		/// Ползунок изменения размера элемента.
		/// </summary>
		protected Thumb childValues;

		/// <summary>
		/// Ползунок изменения размера элемента.
		/// </summary>
		protected Thumb variableID;

		/// <summary>
		/// Ползунок изменения размера элемента.
		/// </summary>
		protected Thumb fontCount;

		/// <summary>
		/// Ползунок изменения размера элемента.
		/// </summary>
		protected Thumb activeSyncObject;

		/// <summary>
		/// Ползунок изменения размера элемента.
		/// </summary>
		protected Thumb propStore;

		/// <summary>
		/// Ползунок изменения размера элемента.
		/// </summary>
		protected Thumb currentVersion;

		/// <summary>
		/// Ползунок изменения размера элемента.
		/// </summary>
		protected Thumb pathDisposed;

		/// <summary>
		/// Ползунок изменения размера элемента.
		/// </summary>
		protected Thumb parentPropStore;

		/// <summary>
		/// Ползунок перемещения объекта.
		/// </summary>
		protected Thumb handlerID;

		/// <summary>
		/// Признак перемещения объекта.
		/// </summary>
		protected bool activeFilter = true;

		/// <summary>
		/// Ползунок в группе ползунков.
		/// </summary>
		protected int windowCache;

		/// <summary>
		/// Радиус ползунков.
		/// </summary>
		protected int previousName = 6;

		#endregion

		#region Конструкторы

		/// <summary>
		/// Инициализация нового экземпляра класса.
		/// </summary>
		/// <param name="adornedElement">Элемент, подлежащий выделению.</param>
		/// <param name="thumbs">Ползунки в группе ползунков.</param>
		/// <param name="showTooltip">Признак отображения всплывающей подсказки.</param>
		internal MenuEditor(XmlFileQueue adornedElement, int thumbs, bool showTooltip)
			: base(adornedElement)
		{
			// The mask must be stored before ChangeStream runs, because ChangeStream reads the
			// flag properties built on it to decide which handles to create.
			windowCache = thumbs;
			// Created before ChangeStream, which clears and fills this collection;
			// VisualChildrenCount and GetVisualChild read it, so it must exist before WPF queries
			// the visual tree.
			nextId = new VisualCollection(this);
			// ChangeStream and the HideXmlFile it calls are virtual and run here, inside the base
			// constructor. An override in a derived class such as GroupTree therefore executes
			// before that class's own constructor body and must not rely on state that body sets.
			ChangeStream(adornedElement.CleanDomain.AllocateServer.AnnotationSelectionRectangleAppearance, showTooltip);
			// A zero initial delay makes the tooltip assigned in OnMouseEnter appear as soon as
			// the mouse enters.
			ToolTipService.SetInitialShowDelay(this, 0);
		}

		#endregion

		#region Свойства

		/// <summary>
		/// Raw handle mask. Setting it changes only the flags read by the properties below and by
		/// ArrangeOverride on later layout passes; the thumbs created by ChangeStream in the
		/// constructor are not rebuilt.
		/// </summary>
		internal int UncheckFile
		{
			get { return windowCache; }

			set { windowCache = value; }
		}

		/// <summary>
		/// True when bit 128 is set; for example a mask of 136 (128|8) makes this and
		/// BatchBuildSymbol true and every other flag property false.
		/// </summary>
		internal bool ToggleGroup
		{
			// Cвойство только для чтения
			get { return (windowCache & categoryMap) == categoryMap; }
		}

		internal bool SearchDisk
		{
			// Cвойство только для чтения
			get { return (windowCache & fontInstance) == fontInstance; }
		}

		internal bool TestRegistry
		{
			// Cвойство только для чтения
			get { return (windowCache & childNode) == childNode; }
		}

		internal bool AttachSymbol
		{
			// Cвойство только для чтения
			get { return (windowCache & rootFilter) == rootFilter; }
		}

		internal bool BatchBuildSymbol
		{
			// Cвойство только для чтения
			get { return (windowCache & activeFont) == activeFont; }
		}

		internal bool BuildAssembly
		{
			// Cвойство только для чтения
			get { return (windowCache & namesDisposed) == namesDisposed; }
		}

		internal bool ViewConnection
		{
			// Cвойство только для чтения
			get { return (windowCache & outputDisposed) == outputDisposed; }
		}

		internal bool RebuildStream
		{
			// Cвойство только для чтения
			get { return (windowCache & cancelToken) == cancelToken; }
		}

		/// <summary>
		/// Handle radius, 6 by default; ArrangeOverride uses it to pad the move thumb and to centre
		/// the 12-pixel edge handles on their edges.
		/// </summary>
		internal int ResolveStore
		{
			// Cвойство только для чтения
			get { return previousName; }
		}

		/// <summary>
		/// Counts the move thumb plus each handle added in ChangeStream, so with the base
		/// ChangeStream it ranges from 1 to 9.
		/// </summary>
		protected override int VisualChildrenCount
		{
			// Cвойство только для чтения
			get { return nextId.Count; }
		}

		#endregion

		#region Обработчики событий

		protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			// Отобразить всплывающую подсказку.
			var element = AdornedElement as XmlFileQueue;
			// The tooltip is built again from the adorned element on every enter, so it is
			// computed at that moment; OnMouseLeave clears it.
			ToolTip = element.UncheckForm(element.CleanDomain as DockingPaneManager);
		}

		// При уходе мыши с объекта.
		protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			// Cкрыть всплывающую подсказку.
			ToolTip = null;
		}

		#endregion

		#region Методы

		/// <summary>
		/// Если ползунок в группе, переопределить отображаемый ползунок в производном классе.
		/// </summary>
		/// <param name="appearance">Внешний вид рамки выделения.</param>
		internal virtual Thumb HideXmlFile(PathVisualAppearance appearance)
		{
			// Base version returns a plain Thumb. ChangeStream calls this once per enabled handle,
			// so an override (GroupTree returns ActivatorService) changes every resize handle but
			// not the move thumb.
			return new Thumb();
		}

		/// <summary>
		/// Добавление элементов коллекции.
		/// </summary>
		/// <param name="appearance">Внешний вид рамки выделения.</param>
		/// <param name="showTooltip">Признак отображения всплывающей подсказки.</param>
		protected virtual void ChangeStream(PathVisualAppearance appearance, bool showTooltip)
		{
			// Clearing first fixes the indexes: the move thumb lands at index 0 and the enabled
			// handles follow in flag order.
			nextId.Clear();
			var element = AdornedElement as XmlFileQueue;
			// The move thumb. Its three drag handlers forward movement to the Teltanex handler,
			// and ArrangeOverride stretches it over the whole element.
			handlerID = new PluginAttribute(element, appearance, showTooltip);
			handlerID.Cursor = Cursors.SizeAll;
			handlerID.DragStarted += MoveThumb_DragStarted;
			handlerID.DragDelta += MoveThumb_DragDelta;
			handlerID.DragCompleted += MoveThumb_DragCompleted;
			int s = nextId.Add(handlerID);

			#region Добавление ползунков изменения размера

			// Each block below builds one handle the same way: a thumb from HideXmlFile, a resize
			// cursor matching its position, a ConfigStack Tag that the three ResizeHandle handlers
			// switch on, and the shared handlers. Tags are ConfigStack values, not this class's
			// int constants of the same names; the top-left handle, enabled by bit 128, carries
			// ConfigStack.outputDisposed.
			if (ToggleGroup)
			{
				childValues = HideXmlFile(appearance);
				childValues.Cursor = Cursors.SizeNWSE;
				childValues.Tag = ConfigStack.outputDisposed;
				childValues.DragStarted += ResizeHandle_DragStarted;
				childValues.DragDelta += ResizeHandle_DragDelta;
				childValues.DragCompleted += ResizeHandle_DragCompleted;
				int sy1 = nextId.Add(childValues);
			}

			if (SearchDisk)
			{
				variableID = HideXmlFile(appearance);
				variableID.Cursor = Cursors.SizeNS;
				variableID.Tag = ConfigStack.activeFont;
				variableID.DragStarted += ResizeHandle_DragStarted;
				variableID.DragDelta += ResizeHandle_DragDelta;
				variableID.DragCompleted += ResizeHandle_DragCompleted;
				int sy2 = nextId.Add(variableID);
			}

			if (TestRegistry)
			{
				fontCount = HideXmlFile(appearance);
				fontCount.Cursor = Cursors.SizeNESW;
				fontCount.Tag = ConfigStack.cancelToken;
				fontCount.DragStarted += ResizeHandle_DragStarted;
				fontCount.DragDelta += ResizeHandle_DragDelta;
				fontCount.DragCompleted += ResizeHandle_DragCompleted;
				int sy3 = nextId.Add(fontCount);
			}

			if (AttachSymbol)
			{
				activeSyncObject = HideXmlFile(appearance);
				activeSyncObject.Cursor = Cursors.SizeWE;
				activeSyncObject.Tag = ConfigStack.rootFilter;
				activeSyncObject.DragStarted += ResizeHandle_DragStarted;
				activeSyncObject.DragDelta += ResizeHandle_DragDelta;
				activeSyncObject.DragCompleted += ResizeHandle_DragCompleted;
				nextId.Add(activeSyncObject);
			}

			if (BatchBuildSymbol)
			{
				propStore = HideXmlFile(appearance);
				propStore.Cursor = Cursors.SizeNWSE;
				propStore.Tag = ConfigStack.nextId;
				propStore.DragStarted += ResizeHandle_DragStarted;
				propStore.DragDelta += ResizeHandle_DragDelta;
				propStore.DragCompleted += ResizeHandle_DragCompleted;
				int sy5 = nextId.Add(propStore);
			}

			if (BuildAssembly)
			{
				currentVersion = HideXmlFile(appearance);
				currentVersion.Cursor = Cursors.SizeNS;
				currentVersion.Tag = ConfigStack.namesDisposed;
				currentVersion.DragStarted += ResizeHandle_DragStarted;
				currentVersion.DragDelta += ResizeHandle_DragDelta;
				currentVersion.DragCompleted += ResizeHandle_DragCompleted;
				int sy6 = nextId.Add(currentVersion);
			}

			if (ViewConnection)
			{
				pathDisposed = HideXmlFile(appearance);
				pathDisposed.Cursor = Cursors.SizeNESW;
				// The bottom-left handle is tagged ConfigStack.pathInstance, and the resize
				// handlers map that tag to FormatActivity, AddPlugin and PublishDrive.
				pathDisposed.Tag = ConfigStack.pathInstance;
				pathDisposed.DragStarted += ResizeHandle_DragStarted;
				pathDisposed.DragDelta += ResizeHandle_DragDelta;
				pathDisposed.DragCompleted += ResizeHandle_DragCompleted;
				int sy7 = nextId.Add(pathDisposed);
			}

			if (RebuildStream)
			{
				parentPropStore = HideXmlFile(appearance);
				parentPropStore.Cursor = Cursors.SizeWE;
				parentPropStore.Tag = ConfigStack.childNode;
				parentPropStore.DragStarted += ResizeHandle_DragStarted;
				parentPropStore.DragDelta += ResizeHandle_DragDelta;
				parentPropStore.DragCompleted += ResizeHandle_DragCompleted;
				nextId.Add(parentPropStore);
			}

			#endregion
		}

		/// <summary>
		/// Index follows ChangeStream's add order: 0 is the move thumb, then the enabled handles
		/// from the top-left corner round to the left edge.
		/// </summary>
		protected override System.Windows.Media.Visual GetVisualChild(int index)
		{
			return nextId[index];
		}

		// Размещение элементов.
		protected override Size ArrangeOverride(Size finalSize)
		{
			// When activeFilter is false, no thumb is arranged in this pass.
			if (activeFilter)
			{
				// Layout is based on the adorned element's desired size, not on finalSize, with
				// the element's top-left at (0,0). For a 100x50 element the move thumb below spans
				// (-6,-6) to (106,56), extending previousName pixels beyond each side.
				var wrapRect = new Rect(AdornedElement.DesiredSize);

				// Размещение ползунка перемещения.
				handlerID.Arrange(new Rect(new System.Windows.Point(-previousName, -previousName),
					new Size(wrapRect.Width + 2 * previousName, wrapRect.Height + 2 * previousName)));

				// Размещение уголка верхнего левого.
				if (ToggleGroup)
				{
					// Corner handles are 12x12 and sit fully outside the element; this top-left
					// one occupies (-12,-12) to (0,0).
					childValues.Arrange(new Rect(-12D, -12D, 12D, 12D));
				}

				// Размещение линии верхней.
				if (SearchDisk)
				{
					// Edge handles are centred on the edge midpoint by subtracting the radius. For
					// width 100 this one starts at x = 100/2 - 6 = 44 and spans 44 to 56; the
					// centering holds only while the radius is half the fixed size 12.
					variableID.Arrange(new Rect((wrapRect.Width / 2 - previousName), -12D, 12D, 12D));
				}

				// Размещение уголка верхнего правого.
				if (TestRegistry)
				{
					fontCount.Arrange(new Rect(wrapRect.Width, -12D, 12D, 12D));
				}

				// Размещение линии правой.
				if (AttachSymbol)
				{
					// For height 50 the right-edge handle starts at y = 25 - 6 = 19, just outside
					// the element at x = width.
					activeSyncObject.Arrange(new Rect(wrapRect.Width, (wrapRect.Height / 2 - previousName), 12D, 12D));
				}

				// Размещение уголка нижнего правого.
				if (BatchBuildSymbol)
				{
					propStore.Arrange(new Rect(wrapRect.Width, wrapRect.Height, 12D, 12D));
				}

				// Размещение линии нижней.
				if (BuildAssembly)
				{
					currentVersion.Arrange(new Rect((wrapRect.Width / 2 - previousName), wrapRect.Height, 12D, 12D));
				}

				// Размещение уголка нижнего левого.
				if (ViewConnection)
				{
					pathDisposed.Arrange(new Rect(-12D, wrapRect.Height, 12D, 12D));
				}

				// Размещение линии левой.
				if (RebuildStream)
				{
					parentPropStore.Arrange(new Rect(-12D, (wrapRect.Height / 2 - previousName), 12D, 12D));
				}
			}

			return base.ArrangeOverride(finalSize);
		}

		#region Обработчики пользователя.

		/// <summary>
		/// Начало перемещения объекта курсором.
		/// </summary>
		/// <param name="sender">Ссылка на объект вызвавший событие. В данном случае - ползунок.</param>
		/// <param name="e">Параметры  перемещения курсора.</param>
		private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
		{
			// The move thumb's origin is converted to screen coordinates and back into
			// AllocateServer's coordinates, so the point is in that control's space whatever
			// transforms lie between them. The drag start offset is then added to it.
			var element = AdornedElement as XmlFileQueue;
			var handlerPoint = handlerID.PointToScreen(new System.Windows.Point(0, 0));
			handlerPoint = element.CleanDomain.AllocateServer.PointFromScreen(handlerPoint);
			handlerPoint.X += e.HorizontalOffset;
			handlerPoint.Y += e.VerticalOffset;
			// Begins a move: Teltanex gets this start point first, then each DragDelta increment,
			// and finally the end point from MoveThumb_DragCompleted.
			bool resultCheck = (element.CleanDomain.AllocateServer.InteractionHandler as Teltanex).FreeDirectory(handlerPoint);
		}

		/// <summary>
		/// Перемещение объекта.
		/// </summary>
		/// <param name="sender">Ссылка на объект вызвавший событие. В данном случае - ползунок.</param>
		/// <param name="e">Параметры изменения размера курсора.</param>
		private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			((AdornedElement as XmlFileQueue).CleanDomain.AllocateServer.InteractionHandler as Teltanex).JoinBitmap(e.HorizontalChange, e.VerticalChange);
		}

		/// <summary>
		/// Завершение перемещения объекта.
		/// </summary>
		/// <param name="sender">Ссылка на объект вызвавший событие. В данном случае - ползунок.</param>
		/// <param name="e">Параметры перемещения курсора.</param>
		private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			// Unlike the start handler, the end point is the move thumb's origin with no drag
			// offset added.
			var element = AdornedElement as XmlFileQueue;
			var handlerPoint = handlerID.PointToScreen(new System.Windows.Point(0, 0));
			handlerPoint = element.CleanDomain.AllocateServer.PointFromScreen(handlerPoint);
			(element.CleanDomain.AllocateServer.InteractionHandler as Teltanex).ChangeDisk(handlerPoint);
		}

		/// <summary>
		/// Начало изменения размера объекта курсором.
		/// Выбор выполняемой операции из enum'ов ConfigStack и ConfigStack.
		/// </summary>
		/// <param name="sender">Ссылка на объект вызвавший событие. В данном случае - ползунок.</param>
		/// <param name="e">Параметры изменения размера курсора.</param>
		private void ResizeHandle_DragStarted(object sender, DragStartedEventArgs e)
		{
			var element = AdornedElement as XmlFileQueue;
			var manager = element.CleanDomain.AllocateServer.InteractionHandler as Teltanex;
			// The start point is taken from the move thumb handlerID, not from the resize handle
			// that raised the event, and is then shifted by that handle's drag start offset.
			var handlerPoint = handlerID.PointToScreen(new System.Windows.Point(0, 0));
			handlerPoint = element.CleanDomain.AllocateServer.PointFromScreen(handlerPoint);
			handlerPoint.X += e.HorizontalOffset;
			handlerPoint.Y += e.VerticalOffset;

			// Unboxing the Tag requires it to hold a ConfigStack, which ChangeStream sets on every
			// handle it subscribes here; a value with no matching case does nothing. Each tag
			// selects one of eight Teltanex start methods; for example the top-left handle
			// (outputDisposed) calls ProcessDomain.
			switch ((ConfigStack)(sender as Thumb).Tag)
			{
				case ConfigStack.outputDisposed:
					manager.ProcessDomain(handlerPoint);
					break;

				case ConfigStack.activeFont:
					manager.EditDockingPane(handlerPoint);
					break;

				case ConfigStack.cancelToken:
					manager.SaveProject(handlerPoint);
					break;

				case ConfigStack.rootFilter:
					manager.Detach(handlerPoint);
					break;

				case ConfigStack.nextId:
					manager.UnregisterXmlFile(handlerPoint);
					break;

				case ConfigStack.namesDisposed:
					manager.ReplaceDevice(handlerPoint);
					break;

				case ConfigStack.pathInstance:
					manager.FormatActivity(handlerPoint);
					break;

				case ConfigStack.childNode:
					manager.DeployAddin(handlerPoint);
					break;
			}
		}

		/// <summary>
		/// Изменение размера объекта.
		/// </summary>
		/// <param name="sender">Ссылка на объект вызвавший событие. В данном случае - ползунок.</param>
		/// <param name="e">Параметры изменения размера курсора.</param>
		private void ResizeHandle_DragDelta(object sender, DragDeltaEventArgs e)
		{
			// Only the horizontal and vertical change of this drag step is passed on, with no
			// point.
			var manager = (AdornedElement as XmlFileQueue).CleanDomain.AllocateServer.InteractionHandler as Teltanex;

			// Same tag-to-handle mapping as in ResizeHandle_DragStarted; for example the
			// right-edge handle (rootFilter) calls FindSolution with each delta.
			switch ((ConfigStack)(sender as Thumb).Tag)
			{
				case ConfigStack.outputDisposed:
					manager.ResolveDrive(e.HorizontalChange, e.VerticalChange);
					break;

				case ConfigStack.activeFont:
					manager.UncheckBuilder(e.HorizontalChange, e.VerticalChange);
					break;

				case ConfigStack.cancelToken:
					manager.HideRegistry(e.HorizontalChange, e.VerticalChange);
					break;

				case ConfigStack.rootFilter:
					manager.FindSolution(e.HorizontalChange, e.VerticalChange);
					break;

				case ConfigStack.nextId:
					manager.BuildCommand(e.HorizontalChange, e.VerticalChange);
					break;

				case ConfigStack.namesDisposed:
					manager.EnableWindow(e.HorizontalChange, e.VerticalChange);
					break;

				case ConfigStack.pathInstance:
					manager.AddPlugin(e.HorizontalChange, e.VerticalChange);
					break;

				case ConfigStack.childNode:
					manager.ReduceDrive(e.HorizontalChange, e.VerticalChange);
					break;
			}
		}

		/// <summary>
		/// Завершение изменения размера объекта.
		/// </summary>
		/// <param name="sender">Ссылка на объект вызвавший событие. В данном случае - ползунок.</param>
		/// <param name="e">Параметры изменения размера курсора.</param>
		private void ResizeHandle_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			var element = AdornedElement as XmlFileQueue;
			var manager = element.CleanDomain.AllocateServer.InteractionHandler as Teltanex;
			// The end point is the move thumb's origin in AllocateServer's coordinates, with no
			// drag offset.
			var handlerPoint = handlerID.PointToScreen(new System.Windows.Point(0, 0));
			handlerPoint = element.CleanDomain.AllocateServer.PointFromScreen(handlerPoint);

			// The Tag selects the finishing Teltanex method, closing the start, delta and end
			// sequence begun in ResizeHandle_DragStarted for the same handle; for example the
			// bottom edge (namesDisposed) ends with SearchFunction.
			switch ((ConfigStack)(sender as Thumb).Tag)
			{
				case ConfigStack.outputDisposed:
					manager.DeployTreeNode(handlerPoint);
					break;

				case ConfigStack.activeFont:
					manager.ReduceFile(handlerPoint);
					break;

				case ConfigStack.cancelToken:
					manager.JoinCondition(handlerPoint);
					break;

				case ConfigStack.rootFilter:
					manager.ToggleBitmap(handlerPoint);
					break;

				case ConfigStack.nextId:
					manager.ViewTreeNode(handlerPoint);
					break;

				case ConfigStack.namesDisposed:
					manager.SearchFunction(handlerPoint);
					break;

				case ConfigStack.pathInstance:
					manager.PublishDrive(handlerPoint);
					break;

				case ConfigStack.childNode:
					manager.ProcessTeltanex(handlerPoint);
					break;
			}
		}

		#endregion
		#region Методы.

		/// <summary>
		/// Отключение обработчиков пользователя для отмены выделения.
		/// </summary>
		internal virtual void ViewActivity()
		{
			// ChangeStream in this class always creates the move thumb, so it is unsubscribed
			// without a null check.
			handlerID.DragStarted -= MoveThumb_DragStarted;
			handlerID.DragDelta -= MoveThumb_DragDelta;
			handlerID.DragCompleted -= MoveThumb_DragCompleted;

			// Resize handles exist only for flags that were set when ChangeStream ran, so absent
			// ones are null and skipped. Removing the handlers leaves the thumbs in the visual
			// collection: they stay visible but no longer drive Teltanex.
			if (childValues != null)
			{
				childValues.DragStarted -= ResizeHandle_DragStarted;
				childValues.DragDelta -= ResizeHandle_DragDelta;
				childValues.DragCompleted -= ResizeHandle_DragCompleted;
			}
			if (variableID != null)
			{
				variableID.DragStarted -= ResizeHandle_DragStarted;
				variableID.DragDelta -= ResizeHandle_DragDelta;
				variableID.DragCompleted -= ResizeHandle_DragCompleted;
			}
			if (fontCount != null)
			{
				fontCount.DragStarted -= ResizeHandle_DragStarted;
				fontCount.DragDelta -= ResizeHandle_DragDelta;
				fontCount.DragCompleted -= ResizeHandle_DragCompleted;
			}
			if (activeSyncObject != null)
			{
				activeSyncObject.DragStarted -= ResizeHandle_DragStarted;
				activeSyncObject.DragDelta -= ResizeHandle_DragDelta;
				activeSyncObject.DragCompleted -= ResizeHandle_DragCompleted;
			}
			if (propStore != null)
			{
				propStore.DragStarted -= ResizeHandle_DragStarted;
				propStore.DragDelta -= ResizeHandle_DragDelta;
				propStore.DragCompleted -= ResizeHandle_DragCompleted;
			}
			if (currentVersion != null)
			{
				currentVersion.DragStarted -= ResizeHandle_DragStarted;
				currentVersion.DragDelta -= ResizeHandle_DragDelta;
				currentVersion.DragCompleted -= ResizeHandle_DragCompleted;
			}
			if (pathDisposed != null)
			{
				pathDisposed.DragStarted -= ResizeHandle_DragStarted;
				pathDisposed.DragDelta -= ResizeHandle_DragDelta;
				pathDisposed.DragCompleted -= ResizeHandle_DragCompleted;
			}
			if (parentPropStore != null)
			{
				parentPropStore.DragStarted -= ResizeHandle_DragStarted;
				parentPropStore.DragDelta -= ResizeHandle_DragDelta;
				parentPropStore.DragCompleted -= ResizeHandle_DragCompleted;
			}
		}

		#endregion

		#endregion

		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);
			var element = AdornedElement as XmlFileQueue;
			var manager = element.CleanDomain as DockingPaneManager;
			// When the server's ShowDefaultAnnotationContextMenu setting is on, FreePane is called
			// with the manager's JoinBitmap before the click is reported.
			if (manager.AllocateServer.ShowDefaultAnnotationContextMenu)
			{
				manager.AllocateServer.FreePane(manager.JoinBitmap);
			}

			// The click is described in three coordinate forms: relative to PagesView; converted
			// through BuildView and FreeDirectory.AttachDialog; and finally in the page's standard
			// coordinates.
			var point = e.GetPosition(manager.AllocateServer.PagesView);
			var page = manager.FreeDirectory.PublishControl.Page;
			var annotationsPoint = manager.FreeDirectory.AttachDialog(
					manager.AllocateServer.BuildView(point.X),
					manager.AllocateServer.BuildView(point.Y));
			var pagePoint = page.ConvertVisualPointToStandardPoint(annotationsPoint);

			// The event carries JoinBitmap, all three points and the button that changed, and is
			// handed to AllocateServer.ProcessDomain.
			var args = new PdfVisualAnnotationClickEventArgs(manager.JoinBitmap, point, annotationsPoint, pagePoint, e.ChangedButton);
			manager.AllocateServer.ProcessDomain(args);
		}

	}
}
