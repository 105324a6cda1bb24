namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Shapes;

    /// <summary>
    /// Represents adorner, that is used for <see cref="TextMarkupAnnotation"/> edit mode.
    /// </summary>
    internal class ControlSite : ContextSite
    {
        #region Methods

        /// <summary>
        /// Initializes new instance of derived from ControlSite class.
        /// </summary>
        /// <param name="adornedElement">
        /// Дорнируемый элемент.
        /// </param>
        /// <param name="resizable">
        /// Признак того, что адорнер может менять размер.
        /// </param>
        /// <param name="childCategory">
        /// Признак того, что адорнер имеет характерные точки, попадание в которые должно быть засчитано. Но двигать адорнер при
        /// этом нельзя.
        /// </param>
        internal ControlSite(PartitionScope adornedElement, int resizable, bool childCategory) 
            : base(adornedElement, resizable, childCategory)
        {
            // The base constructor receives the caller's flag, but this class always clears it
            // afterwards, so derived sites never count hits on characteristic points.
            this.childCategory = false;
        }

        /// <summary>
        /// Основная функция инициализации адорнера
        /// Инициализирует все элементы управления, необходимые для создания адорнера.
        /// </summary>
        /// <param name="layoutMetrics">
        /// Адорнируемый элемент.
        /// </param>
        protected override void TestCommand(PathVisualAppearance layoutMetrics, bool globalClientID)
        {
            // Clear first so that repeated initialization does not leave thumbs from an earlier
            // call in the visual list.
            parentAddress.Clear();
            
            PartitionScope textMarupAnnotation = AdornedElement as PartitionScope;
            logSet = new DomainEventArgs(textMarupAnnotation, layoutMetrics, globalClientID);

            // The move thumb is added before any resize thumb, so it sits lowest in the list and
            // the resize handles are hit-tested above it.
            logSet.Cursor = Cursors.SizeAll;
            logSet.DragStarted += new DragStartedEventHandler(MoveThumb_DragStarted);
            logSet.DragDelta += new DragDeltaEventHandler(MoveThumb_DragDelta);
            logSet.DragCompleted +=  new DragCompletedEventHandler(MoveThumb_DragCompleted);
            int moveControlIndex = parentAddress.Add(logSet);

            // A resize thumb is created only when the base reports this flag; otherwise
            // urlDisposed stays null, and FreeMemory checks for that.
            if (ListDevice)
            {
                urlDisposed = ReplaceProcess(layoutMetrics);
                urlDisposed.Cursor = Cursors.SizeNWSE;
                // The tag tells the two resize handles apart; this one marks the start point.
                urlDisposed.Tag = ConnectionManager.fontInitialized;
                urlDisposed.DragStarted += new DragStartedEventHandler(ResizeStartHandle_DragStarted);
                urlDisposed.DragDelta += new DragDeltaEventHandler(ResizeStartHandle_DragDelta);
                urlDisposed.DragCompleted += new DragCompletedEventHandler(ResizeStartHandle_DragCompleted);
                int resizeStartControlIndex = parentAddress.Add(urlDisposed);
            }

            // The end handle is gated by a separate flag from the start handle, so either one can
            // exist alone.
            if (PrintNode)
            {
                syncObjectDisposed = ReplaceProcess(layoutMetrics);
                syncObjectDisposed.Cursor = Cursors.SizeNWSE;
                // Tag for the end-point handle, distinct from the start handle's tag.
                syncObjectDisposed.Tag = ConnectionManager.parentAddress;
                syncObjectDisposed.DragStarted += new DragStartedEventHandler(ResizeEndHandle_DragStarted);
                syncObjectDisposed.DragDelta += new DragDeltaEventHandler(ResizeEndHandle_DragDelta);
                syncObjectDisposed.DragCompleted += new DragCompletedEventHandler(ResizeEndHandle_DragCompleted);
                int resizeEndControlIndex = parentAddress.Add(syncObjectDisposed);
            }
        }

        /// <summary>
        /// Расстановка визуальных компонент адорнера.
        /// </summary>
        /// <param name="finalSize">
        /// Финальный размер.
        /// </param>
        /// <returns>
        /// Финальный размер.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The move thumb covers the whole desired size of the adorned element, so a drag
            // anywhere on the annotation moves it.
            Rect adornedElementBounds = new Rect(AdornedElement.DesiredSize);

            PaneLayout textMarkupAnnotation = AdornedElement as PaneLayout;
            Point startPoint = textMarkupAnnotation.CleanBitmap;
            Point endPoint = textMarkupAnnotation.ProcessBookmark;

            (logSet as DomainEventArgs).CloneXmlFile(startPoint, endPoint);
            // The move thumb takes the same start and end points as the resize handles, so it is
            // set up before it is arranged.
            logSet.Arrange(new Rect(0, 0, adornedElementBounds.Width, adornedElementBounds.Height));
            
            // Both handles are arranged only when both flags are set; if only one handle exists,
            // it is created but never arranged here.
            if (ListDevice)
            {
                if (PrintNode)
                {
                    // Each handle is a 12x12 box centred on its point; for a start point of (100,
                    // 40), it spans (94, 34) to (106, 46).
                    urlDisposed.Arrange(new Rect(startPoint.X - 6.0, startPoint.Y - 6.0, 12.0, 12.0));
                    syncObjectDisposed.Arrange(new Rect(endPoint.X - 6.0, endPoint.Y - 6.0, 12.0, 12.0));
                }
            }

            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Начало захвата курсора при перемещении.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Данные переопределенных событий.</param>
        private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            PartitionScope textMarkupAnnotation = AdornedElement as PartitionScope;

            // The thumb origin is converted to screen coordinates and then passed through the
            // display model's own conversion, so the handler gets the same coordinate space on
            // start and on completion.
            Point transformedPoint = logSet.PointToScreen(new Point(0, 0));
            transformedPoint = textMarkupAnnotation.CloneSymbol.ResolvePath.PointToScreenEx(transformedPoint);
            // The press offset inside the thumb is added so the handler gets the actual grab
            // point, not the thumb corner. The completion handlers skip this and pass the origin
            // alone.
            transformedPoint.X += e.HorizontalOffset;
            transformedPoint.Y += e.VerticalOffset;

            bool dragStart = (textMarkupAnnotation.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs).EnableImage(transformedPoint);
        }

        /// <summary>
        /// Продолжение захвата курсора при перемещении.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Данные переопределенных событий.</param>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            PartitionScope textMarkupAnnotation = AdornedElement as PartitionScope;

            (textMarkupAnnotation.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs).InsertNode(e.HorizontalChange, e.VerticalChange);
        }

        /// <summary>
        /// Окончание захвата курсора при перемещении.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Данные переопределенных событий.</param>
        private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            PaneLayout textMarkupAnnotation = AdornedElement as PaneLayout;
            // The annotation state is saved before the handler is told the drag has ended.
            textMarkupAnnotation.SaveLine();

            Point transformedPoint = logSet.PointToScreen(new Point(0, 0));
            transformedPoint = textMarkupAnnotation.CloneSymbol.ResolvePath.PointToScreenEx(transformedPoint);
            (textMarkupAnnotation.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs).ProcessCondition(transformedPoint);
        }

        /// <summary>
        /// Начало захвата курсора при изменении размера.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Данные переопределенных событий.</param>
        private void ResizeStartHandle_DragStarted(object sender, DragStartedEventArgs e)
        {
            PaneLayout textMarkupAnnotation = AdornedElement as PaneLayout;
            FormEventArgs interactionService = textMarkupAnnotation.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs;

            // The annotation is prepared before the handler records the grab point, so the deltas
            // that follow apply to the prepared state.
            textMarkupAnnotation.ResolveStream();

            Point transformedPoint = logSet.PointToScreen(new Point(0, 0));
            transformedPoint = textMarkupAnnotation.CloneSymbol.ResolvePath.PointToScreenEx(transformedPoint);
            transformedPoint.X += e.HorizontalOffset;
            transformedPoint.Y += e.VerticalOffset;

            interactionService.SaveResource(transformedPoint);
        }

        /// <summary>
        /// Продолжение захвата курсора при изменении размера.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Данные переопределенных событий.</param>
        private void ResizeStartHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            PaneLayout textMarkupAnnotation = AdornedElement as PaneLayout;
            FormEventArgs interactionService = textMarkupAnnotation.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs;

            double horizontalChange = e.HorizontalChange;
            double verticalChange = e.VerticalChange;
            // The handler may clamp or adjust the deltas in place; the annotation then gets the
            // adjusted values, not the raw mouse change.
            interactionService.DisableNode(ref horizontalChange, ref verticalChange);

            textMarkupAnnotation.ReduceDevice(horizontalChange, verticalChange);
        }

        /// <summary>
        /// Окончание захвата курсора при изменении размера.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Данные переопределенных событий.</param>
        private void ResizeStartHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            PartitionScope textMarkupAnnotation = AdornedElement as PartitionScope;
            FormEventArgs interactionService = textMarkupAnnotation.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs;

            Point transformedPoint = logSet.PointToScreen(new Point(0, 0));
            transformedPoint = textMarkupAnnotation.CloneSymbol.ResolvePath.PointToScreenEx(transformedPoint);

            interactionService.TestNetwork(transformedPoint);
        }

        /// <summary>
        /// Начало захвата курсора при изменении размера.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Данные переопределенных событий.</param>
        private void ResizeEndHandle_DragStarted(object sender, DragStartedEventArgs e)
        {
            PartitionScope textMarkupAnnotation = AdornedElement as PartitionScope;
            FormEventArgs interactionService = textMarkupAnnotation.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs;

            Point transformedPoint = logSet.PointToScreen(new Point(0, 0));
            transformedPoint = textMarkupAnnotation.CloneSymbol.ResolvePath.PointToScreenEx(transformedPoint);
            transformedPoint.X += e.HorizontalOffset;
            transformedPoint.Y += e.VerticalOffset;

            interactionService.ConnectImage(transformedPoint);
        }

        /// <summary>
        /// Продолжение захвата курсора при изменении размера.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Данные переопределенных событий.</param>
        private void ResizeEndHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            PaneLayout textMarkupAnnotation = AdornedElement as PaneLayout;
            FormEventArgs interactionService = textMarkupAnnotation.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs;

            double horizontalChange = e.HorizontalChange;
            double verticalChange = e.VerticalChange;
            // The same delta adjustment as the start handle, but the result moves the end point.
            interactionService.DisableNode(ref horizontalChange, ref verticalChange);

            textMarkupAnnotation.DisposeStore(horizontalChange, verticalChange);
        }

        /// <summary>
        /// Окончание захвата курсора при изменении размера.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Данные переопределенных событий.</param>
        private void ResizeEndHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            PartitionScope textMarkupAnnotation = AdornedElement as PartitionScope;
            FormEventArgs interactionService = textMarkupAnnotation.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs;

            Point transformedPoint = logSet.PointToScreen(new Point(0, 0));
            transformedPoint = textMarkupAnnotation.CloneSymbol.ResolvePath.PointToScreenEx(transformedPoint);

            interactionService.EnableAssistant(transformedPoint);
        }

        /// <summary>
        /// Удаление с памяти устаревших объектов.
        /// </summary>
        internal override void FreeMemory()
        {
            // Removing with new delegates works because delegate equality compares target and
            // method, so these match the handlers added in TestCommand.
            logSet.DragStarted -= new DragStartedEventHandler(MoveThumb_DragStarted);
            logSet.DragDelta -= new DragDeltaEventHandler(MoveThumb_DragDelta);
            logSet.DragCompleted -= new DragCompletedEventHandler(MoveThumb_DragCompleted);
            
            // The resize thumbs exist only if their flags were set during initialization.
            if (urlDisposed != null)
            {
                urlDisposed.DragStarted -= new DragStartedEventHandler(ResizeStartHandle_DragStarted);
                urlDisposed.DragDelta -= new DragDeltaEventHandler(ResizeStartHandle_DragDelta);
                urlDisposed.DragCompleted -= new DragCompletedEventHandler(ResizeStartHandle_DragCompleted);
            }

            if (syncObjectDisposed != null)
            {
                syncObjectDisposed.DragStarted -= new DragStartedEventHandler(ResizeEndHandle_DragStarted);
                syncObjectDisposed.DragDelta -= new DragDeltaEventHandler(ResizeEndHandle_DragDelta);
                syncObjectDisposed.DragCompleted -= new DragCompletedEventHandler(ResizeEndHandle_DragCompleted);
            }
        }

        #endregion
    }

    #region NodeService

    /// <summary>
    /// Represents shape marker, that is used for <see cref="TextMarkupAnnotation"/> elements.
    /// </summary>
    internal class NodeService : ControlSite
    {
        #region Methods

        /// <summary>
        /// Initializes new instance of NodeService class.
        /// </summary>
        /// <param name="adornedElement">
        /// Дорнируемый элемент.
        /// </param>
        /// <param name="resizable">
        /// Признак того, что адорнер может менять размер.
        /// </param>
        /// <param name="childCategory">
        /// Признак того, что адорнер имеет характерные точки, попадание в которые должно быть засчитано. Но двигать адорнер при
        /// этом нельзя.
        /// </param>
        internal NodeService(PartitionScope adornedElement, int resizable, bool childCategory)
            : base(adornedElement, resizable, childCategory)
        {
        }

        /// <summary>
        /// Основная функция заполнения маркера.
        /// </summary>
        /// <param name="layoutMetrics">
        /// Тип преобразования.
        /// </param>
        /// <returns>
        /// Маркер.
        /// </returns>
        internal override Thumb ReplaceProcess(PathVisualAppearance layoutMetrics)
        {
            // Resize handles of this site are drawn as ellipses.
            return new XmlFileService(layoutMetrics);
        }

        #endregion
    }

    #endregion

    #region XmlFileService

    /// <summary>
    /// Represents default shape marker, that is used for <see cref="TextMarkupAnnotation"/> elements.
    /// </summary>
    internal class XmlFileService : ActivatorFactory
    {
        #region Methods

        /// <summary>
        /// Initializes new instance of XmlFileService class.
        /// </summary>
        /// <param name="layoutMetrics">
        /// Тип управляющего курсора.
        /// </param>
        internal XmlFileService(PathVisualAppearance layoutMetrics) 
            : base(layoutMetrics)
        {
        }

        /// <summary>
        /// Основная функция заполнения формы маркера.
        /// </summary>
        /// <returns>
        /// Новая форма маркера.
        /// </returns>
        protected override Shape SearchTextFile()
        {
            return new Ellipse();
        }

        #endregion
    }

    #endregion

    #region TreeNodeInfo

    /// <summary>
    /// Represents shape marker, that is used for <see cref="TextMarkupAnnotation"/> elements.
    /// </summary>
    internal class TreeNodeInfo : ContextSite
    {
        #region Methods

        /// <summary>
        /// Initializes new instance of TreeNodeInfo class.
        /// </summary>
        /// <param name="adornedElement">
        /// Дорнируемый элемент.
        /// </param>
        /// <param name="resizable">
        /// Признак того, что адорнер может менять размер.
        /// </param>
        /// <param name="childCategory">
        /// Признак того, что адорнер имеет характерные точки, попадание в которые должно быть засчитано. Но двигать адорнер при
        /// этом нельзя.
        /// </param>
        internal TreeNodeInfo(PartitionScope adornedElement, int resizable, bool childCategory)
            : base(adornedElement, resizable, childCategory)
        {
        }

        /// <summary>
        /// Основная функция заполнения маркера.
        /// </summary>
        /// <param name="layoutMetrics">
        /// Тип преобразования.
        /// </param>
        /// <returns>
        /// Маркер.
        /// </returns>
        internal override Thumb ReplaceProcess(PathVisualAppearance layoutMetrics)
        {
            // Resize handles of this site are drawn as rectangles.
            return new ClientProvider(layoutMetrics);
        }

        #endregion
    }

    #endregion

    #region ClientProvider

    /// <summary>
    /// Represents shape marker, that is used for <see cref="TextMarkupAnnotation"/> elements.
    /// </summary>
    internal class ClientProvider : ActivatorFactory
    {
        #region Methods

        /// <summary>
        /// Initializes new instance of ClientProvider class.
        /// </summary>
        /// <param name="layoutMetrics">
        /// Тип управляющего курсора.
        /// </param>
        internal ClientProvider(PathVisualAppearance layoutMetrics)
            : base(layoutMetrics)
        {
        }

        /// <summary>
        /// Основная функция заполнения формы маркера.
        /// </summary>
        /// <returns>
        /// Новая форма маркера.
        /// </returns>
        protected override Shape SearchTextFile()
        {
            return new Rectangle();
        }

        #endregion
    }

    #endregion
}
