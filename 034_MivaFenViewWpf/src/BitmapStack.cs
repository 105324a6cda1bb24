using System.Windows.Controls.Primitives;
using System.Windows;
using MivaFen.View.Annotations;
using MivaFen.Graphics;
using MivaFen.Annotations;
using System.Windows.Input;
using System.Reflection.Emit;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Визуализация основного визуального элемента для визуализации и редактирвоания в PdfViewer.
    /// </summary>
    class BitmapStack : BitmapProvider
    {
        /// <summary>
        /// Создает визуальный объект для аннотации.
        /// </summary>
        /// <param name="owner">Аннотация — владелец.</param>
        /// <param name="isCreating">Признак создаваемой аннотации.</param>
        internal BitmapStack(MemoryResolver owner, int kind, bool isCreating)
            : base(owner, kind, isCreating)
        {
            // Set after the base constructor has run, so it overrides whatever value the base gave
            // propStoreLength.
            this.propStoreLength = false;
        }

        /// <summary>
        /// Создает визуальные объекты для отображения фигуры аннотации.
        /// </summary>
        /// <param name="appearance">Визуальные настройки.</param>
        /// <param name="isCreating">Признак создаваемой аннотации.</param>
        protected override void ShowDisk(PathVisualAppearance appearance, bool isCreating)
        {
            // Cleared first so that building the shapes again never leaves the previous thumbs
            // behind.
            this.syncObjectList.Clear();

            MemoryResolver annotation = this.AdornedElement as MemoryResolver;

            // The move thumb is always created; the start and end handles below depend on
            // DisposeTreeNode and CopyDockingPane.
            this.lockList = new OptionsToken(annotation, appearance, isCreating);
            this.lockList.Cursor = Cursors.SizeAll;
            this.lockList.DragStarted += new DragStartedEventHandler(this.MoveThumb_DragStarted);
            this.lockList.DragDelta += new DragDeltaEventHandler(this.MoveThumb_DragDelta);
            this.lockList.DragCompleted += new DragCompletedEventHandler(this.MoveThumb_DragCompleted);
            int moveHandleIndex = this.syncObjectList.Add(this.lockList);

            // Если аннотация имеет направление, то добавляем thumb для хвоста.
            if (this.DisposeTreeNode)
            {
                this.sessionToken = this.ShowBuilder(appearance);
                this.sessionToken.Cursor = Cursors.SizeNWSE;
                // The Tag marks which end a handle controls, so handlers that share code can tell
                // the start handle from the end handle.
                this.sessionToken.Tag = ProjectType.currentReason;
                this.sessionToken.DragStarted += new DragStartedEventHandler(this.ResizeStartHandle_DragStarted);
                this.sessionToken.DragDelta += new DragDeltaEventHandler(this.ResizeStartHandle_DragDelta);
                this.sessionToken.DragCompleted += new DragCompletedEventHandler(this.ResizeStartHandle_DragCompleted);
                int resizeStartHandleIndex = this.syncObjectList.Add(this.sessionToken);
            }

            // Добавление визуальных объектов, если аннотация имеет направление.
            if (this.CopyDockingPane)
            {
                this.versionSet = this.ShowBuilder(appearance);
                this.versionSet.Cursor = Cursors.SizeNWSE;
                this.versionSet.Tag = ProjectType.syncObjectList;
                this.versionSet.DragStarted += new DragStartedEventHandler(this.ResizeEndHandle_DragStarted);
                this.versionSet.DragDelta += new DragDeltaEventHandler(this.ResizeEndHandle_DragDelta);
                this.versionSet.DragCompleted += new DragCompletedEventHandler(this.ResizeEndHandle_DragCompleted);
                int resizeEndHandleIndex = this.syncObjectList.Add(this.versionSet);
            }
        }

        /// <summary>
        /// Размещает все дочерние элементы и определяет общий размер.
        /// </summary>
        /// <param name="finalSize">Конечный размер, который управляющий элемент должен использовать для размещения своих дочерних элементов.</param>
        /// <returns>Фактический размер, использованный для размещения дочерних объектов визуального класса.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The move thumb covers the whole adorned element, so its coordinates are the
            // annotation's own coordinates.
            Rect bounds = new Rect(this.AdornedElement.DesiredSize);

            SelectionDictionary annotation = this.AdornedElement as SelectionDictionary;
            Point first = annotation.ExtractGroup;
            Point second = annotation.ShowAspect;

            ((this.lockList as OptionsToken)).UnregisterBuilder(first, second);
            this.lockList.Arrange(new Rect(0 - 0, 0 - 0, bounds.Width, bounds.Height));

            // Размещение визуального объекта для изменения направления.
            if (this.DisposeTreeNode)
            {
                if (this.CopyDockingPane)
                {
                    // A 12x12 square centred on the endpoint, hence the offset of 6.
                    this.sessionToken.Arrange(new Rect(first.X - 6, first.Y - 6, 12, 12));
                    this.versionSet.Arrange(new Rect(second.X - 6, second.Y - 6, 12, 12));
                }
            }

            return base.ArrangeOverride(finalSize);
        }

        #region Обработчики наступления событий нажатия, движения и отпускания мыши на вспомогательных визуальных элементах

        /// <summary>
        /// Обработчик наступления события нажатия мыши на Thumb, который производит перемещение при группе.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент события.</param>
        private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            MemoryResolver annotation = this.AdornedElement as MemoryResolver;

            // The thumb origin is taken to screen space, then mapped back into the view before
            // the press offset is added, matching what the controller expects.
            Point screen = this.lockList.PointToScreen(new Point(0, 0));
            screen = annotation.ClearResource.DeleteXmlFile.PointFromScreen(screen);
            screen.X += e.HorizontalOffset;
            screen.Y += e.VerticalOffset;

            bool result = (annotation.ClearResource.DeleteXmlFile.InteractionHandler as DriveCollection).SearchMenu(screen);
        }

        /// <summary>
        /// Обработчик наступления события движения мыши при перемещении, который обрабатывает группу аннотаций.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент события.</param>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MemoryResolver annotation = this.AdornedElement as MemoryResolver;
            (annotation.ClearResource.DeleteXmlFile.InteractionHandler as DriveCollection).LoadMenuItem(e.HorizontalChange, e.VerticalChange);
        }

        /// <summary>
        /// Обработчик наступления события отпускания мыши при перемещении.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент события.</param>
        private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            SelectionDictionary annotation = this.AdornedElement as SelectionDictionary;
            // The annotation is finalised before the controller is told the drag has ended at the
            // thumb's screen origin.
            annotation.ProcessTextFile();

            Point screen = this.lockList.PointToScreen(new Point(0, 0));
            screen = annotation.ClearResource.DeleteXmlFile.PointFromScreen(screen);
            (annotation.ClearResource.DeleteXmlFile.InteractionHandler as DriveCollection).UnregisterDomain(screen);
        }

        /// <summary>
        /// Обработчик наступления события нажатия мыши при изменении направления.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент события.</param>
        private void ResizeStartHandle_DragStarted(object sender, DragStartedEventArgs e)
        {
            SelectionDictionary annotation = this.AdornedElement as SelectionDictionary;
            DriveCollection controller = annotation.ClearResource.DeleteXmlFile.InteractionHandler as DriveCollection;

            // Called before the drag is reported, so the annotation is ready before the controller
            // starts the resize.
            annotation.FreeOutline();

            Point screen = this.lockList.PointToScreen(new Point(0, 0));
            screen = annotation.ClearResource.DeleteXmlFile.PointFromScreen(screen);
            screen.X += e.HorizontalOffset;
            screen.Y += e.VerticalOffset;

            controller.DisposeAddin(screen);
        }

        /// <summary>
        /// Обработчик наступления события перетаскивания мыши при изменении направления.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент события.</param>
        private void ResizeStartHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            SelectionDictionary annotation = this.AdornedElement as SelectionDictionary;
            DriveCollection controller = annotation.ClearResource.DeleteXmlFile.InteractionHandler as DriveCollection;

            double horizontal = e.HorizontalChange;
            double vertical = e.VerticalChange;

            // The controller may adjust the delta through ref before it is applied to the start
            // point.
            controller.FindActivity(ref horizontal, ref vertical);

            // The start endpoint is moved by the adjusted delta; the end handle calls
            // AttachOptions instead.
            annotation.ExitTextFile(horizontal, vertical);
        }

        /// <summary>
        /// Обработчик наступления события отпускания мыши при изменении направления.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент события.</param>
        private void ResizeStartHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            MemoryResolver annotation = this.AdornedElement as MemoryResolver;
            DriveCollection controller = annotation.ClearResource.DeleteXmlFile.InteractionHandler as DriveCollection;

            Point screen = this.lockList.PointToScreen(new Point(0, 0));
            screen = annotation.ClearResource.DeleteXmlFile.PointFromScreen(screen);
            controller.ExitContext(screen);
        }

        /// <summary>
        /// Обработчик наступления события нажатия мыши при изменении направления.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент события.</param>
        private void ResizeEndHandle_DragStarted(object sender, DragStartedEventArgs e)
        {
            MemoryResolver annotation = this.AdornedElement as MemoryResolver;
            DriveCollection controller = annotation.ClearResource.DeleteXmlFile.InteractionHandler as DriveCollection;

            Point screen = this.lockList.PointToScreen(new Point(0, 0));
            screen = annotation.ClearResource.DeleteXmlFile.PointFromScreen(screen);
            screen.X += e.HorizontalOffset;
            screen.Y += e.VerticalOffset;

            controller.BatchBuildQueue(screen);
        }

        /// <summary>
        /// Обработчик наступления события перетаскивания мыши при изменении направления.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент события.</param>
        private void ResizeEndHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            SelectionDictionary annotation = this.AdornedElement as SelectionDictionary;
            DriveCollection controller = annotation.ClearResource.DeleteXmlFile.InteractionHandler as DriveCollection;

            double horizontal = e.HorizontalChange;
            double vertical = e.VerticalChange;

            // Same adjustment as for the start handle, then the end point is moved.
            controller.FindActivity(ref horizontal, ref vertical);

            annotation.AttachOptions(horizontal, vertical);
        }

        /// <summary>
        /// Обработчик наступления события отпускания мыши при изменении направления.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент события.</param>
        private void ResizeEndHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            MemoryResolver annotation = this.AdornedElement as MemoryResolver;
            DriveCollection controller = annotation.ClearResource.DeleteXmlFile.InteractionHandler as DriveCollection;

            Point screen = this.lockList.PointToScreen(new Point(0, 0));
            screen = annotation.ClearResource.DeleteXmlFile.PointFromScreen(screen);
            controller.ReplacePlugin(screen);
        }

        #endregion

        /// <summary>
        /// Освобождает память занятую обработчиками событий шаблона.
        /// </summary>
        internal override void AddProcess()
        {
            // Builds new delegates that compare equal to the ones subscribed, so these removals do
            // detach the handlers.
            this.lockList.DragStarted -= new DragStartedEventHandler(this.MoveThumb_DragStarted);
            this.lockList.DragDelta -= new DragDeltaEventHandler(this.MoveThumb_DragDelta);
            this.lockList.DragCompleted -= new DragCompletedEventHandler(this.MoveThumb_DragCompleted);

            // The handles exist only when their flag was set in ShowDisk, so each one is
            // null-checked.
            if (this.sessionToken != null)
            {
                this.sessionToken.DragStarted -= new DragStartedEventHandler(this.ResizeStartHandle_DragStarted);
                this.sessionToken.DragDelta -= new DragDeltaEventHandler(this.ResizeStartHandle_DragDelta);
                this.sessionToken.DragCompleted -= new DragCompletedEventHandler(this.ResizeStartHandle_DragCompleted);
            }

            if (this.versionSet != null)
            {
                this.versionSet.DragStarted -= new DragStartedEventHandler(this.ResizeEndHandle_DragStarted);
                this.versionSet.DragDelta -= new DragDeltaEventHandler(this.ResizeEndHandle_DragDelta);
                this.versionSet.DragCompleted -= new DragCompletedEventHandler(this.ResizeEndHandle_DragCompleted);
            }
        }
    }
}
