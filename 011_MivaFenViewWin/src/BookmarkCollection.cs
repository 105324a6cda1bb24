using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Annotations;
using System.Windows.Forms;
using MivaFen.View;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Класс, отвечающий за реализацию интерактивного выделения нескольких элементов.
    /// </summary>
    internal class BookmarkCollection : CommandEventArgs
    {

        /// <summary>
        /// Обработчик растягивания активной аннотации.
        /// </summary>
        private ProcessAttribute generatorEnabled;

        /// <summary>
        ///  Выделенные в настоящий момент аннотации.
        /// </summary>
        private HashSet<ConfigInfo> optionsEnabled;

        /// <summary>
        /// Обработчик выделения прямоугольной области мышью.
        /// </summary>
        private StreamDesigner parentOutput;

        private Boolean firstNames;

        /// <summary>
        /// Информация о комментариях, определённых для перемещения. Используется для последующего сохранения.
        /// </summary>
        private Dictionary<ConfigInfo, PdfVisualRectangle> cancelHandle;

        /// <summary>
        /// Информация о комментариях, определённых для изменения размеров. Используется для последующего сохранения.
        /// </summary>
        private Dictionary<ConfigInfo, PdfVisualRectangle> childHandler;

        /// <summary>
        /// Информация об оригинальном размещении комментария, который определён для растягивания. Используется для последующего сохранения.
        /// </summary>
        private PdfVisualRectangle propStoreCollection;

        /// <summary>
        /// Координаты точки, на которой последний раз находился курсор.
        /// </summary>
        private Point handlerMap;

        /// <summary>
        /// Была ли нажата кнопка мыши над страницей?
        /// </summary>
        private Boolean rootNames;

        /// <summary>
        /// Тип действия для анализируемой точки.
        /// </summary>
        private DockingPaneManager childWrapper;

        /// <summary>
        /// Ширина активной аннотации.
        /// </summary>
        private Int32 captionMap;

        /// <summary>
        /// Высота активной аннотации.
        /// </summary>
        private Int32 messageEnabled;

        /// <summary>
        /// Инициализирует новый экземпляр класса BookmarkCollection.
        /// </summary>
        /// <param name="messageHandler">Объект, вызвавший событие PdfDocumentView.OnCommand, и класс создания.</param>
        /// <param name="leave">Выделяются ли только всплывающие комментарии?</param>
        internal BookmarkCollection(PdfDocumentView messageHandler, Boolean leave)
            : base(messageHandler)
        {
            optionsEnabled = new HashSet<ConfigInfo>();
            cancelHandle = null;
            childHandler = null;
            propStoreCollection = null;
            this.firstNames = leave;            
            parentOutput = new StreamDesigner(messageHandler, messageHandler.AnnotationSelectionRectangleAppearance, false);
            childWrapper = DockingPaneManager.userDataCollection; // Предполагается, что по умолчанию не применяется ни одно действие мыши.
            generatorEnabled = null;
        }

        /// <summary>
        /// Возвращает список выделенных в настоящий момент коммнентариев.
        /// </summary>
        internal HashSet<ConfigInfo> UpdateFunction
        {
            get
            {
                return this.optionsEnabled;
            }
        }

        /// <summary>
        /// Используется внутренне. Функция обрабатывает щелчки мышью.
        /// </summary>
        /// <param name="clickHandler">Координата щелчка.</param>
        /// <param name="selectCache">Нажатая кнопка мыши.</param>
        /// <returns>Функция возвращает значение true, если нажата не левая кнопка мыши.</returns>
        internal override Boolean RegisterResource(Point clickHandler, MouseButtons selectCache)
        {
            return selectCache != MouseButtons.Left;
        }

        /// <summary>
        /// Используется внутренне. Функция обрабатывает нажатия клавиш клавиатуры.
        /// </summary>
        /// <param name="keyHandler">Данные, связанные с текущим событием.</param>
        /// <returns>Функция возвращает значение true, если возможна прокрутка страницы.</returns>
        internal override Boolean DisposeAction(KeyEventArgs keyHandler)
        {
            Boolean templateHandle = false;
            switch (keyHandler.KeyCode)
            {
                case Keys.Prior: // Обработчик того, что была нажата клавиша "page up".
                case Keys.Next: //Обработчик того, что была нажата клавиша "page down".
                case Keys.End: // Обработчик того, что была нажата клавиша "end".
                case Keys.Home: // Обработчик того, что была нажата клавиша "home".
                    templateHandle = true;
                    break;
                case Keys.Delete:
                    RegisterFile();
                    break;
                default:
                    break;
            }
            return templateHandle;
        }

        /// <summary>
        /// Используется внутренне. Действие обрабатывается при нажатии кнопки мыши.
        /// </summary>
        /// <param name="createInstance">Страница, над которой находится курсор мыши.</param>
        /// <param name="clickHandler">Координаты точки, на которой находится курсор мыши.</param>
        /// <param name="selectCache">Нажатая кнопка мыши.</param>
        internal override void ChangeMenu(RegistryCollection createInstance, Point clickHandler, MouseButtons selectCache)
        {
            if (selectCache != MouseButtons.Left) // Не было нажатия, которое обычно инициирует запуск процесса рисования.    
            {
                return; // Обработка функции прекращается.
            }

            // The selection belongs to one page only. When the mouse is pressed on another page
            // and no move or resize is running, the old selection is dropped first.
            if (object.ReferenceEquals(this.colorInstance, createInstance) == false)
            { // Данная коллекция выделенных объектов привязана к другой странице документа.
                if (this.childWrapper == DockingPaneManager.userDataCollection)
                {
                    AddMenuItem();
                }
            }

            // A null page means the press landed outside every page.
            if (createInstance == null)
            {
                if (this.childWrapper != DockingPaneManager.userDataCollection)
                {
                    // Была начата операция изменения размеров или перемещения. При этом был "упущен" курсор с отображаемой страницы.
                    // Для формирования корректных результатов операции нужно продолжить анализировать курсор на плоскости.
                    createInstance = this.activeNames.CleanConnection;
                }
            }

            // colorInstance can stay null here when no move or resize is running. Everything below
            // is then skipped, except the reset of the last point.
            this.colorInstance = createInstance;

            if (createInstance != null)
            {
                // Hit testing and selection changes happen only when no action is pending or a
                // move is pending. A pending resize goes to the handler further down.
                if ((this.childWrapper == DockingPaneManager.userDataCollection) ||
                    (this.childWrapper == DockingPaneManager.urlDisposed))
                {
                    // Анализируем текущее действие.                    
                    ConfigInfo aSelectedComment = createInstance.AddMenuItem(clickHandler.X, clickHandler.Y);
                    if (aSelectedComment != null)
                    {
                        // Курсор мыши находится над одной из аннотаций. При этом нужно также проверить аннотацию
                        // на то, допускает ли она выделение с учётом настроек данного экземпляра.
                        if (this.firstNames == true)
                        {
                            // Выделяются только комментарии.
                            if (aSelectedComment.ViewActivator.Annotation.Type != PdfAnnotationType.Popup)
                            {
                                // Аннотация, не являющаяся всплывающим комментарием, в этом режиме не выделяется.
                                aSelectedComment = null;
                            }
                        }
                        // This check tests firstNames again instead of using else. The first
                        // branch may have set aSelectedComment to null, and dereferencing it here
                        // would then throw.
                        if (this.firstNames == false)
                        {
                            // Выделяются все аннотации, за исключением комментариев.
                            if (aSelectedComment.ViewActivator.Annotation.Type == PdfAnnotationType.Popup)
                            {
                                // Всплывающий комментарий в этом режиме не выделяется.
                                aSelectedComment = null;
                            }
                        }
                    }

                    if (aSelectedComment != null)
                    {
                        // Пользователь щёлкнул над комментарием.
                        if (Control.ModifierKeys.HasFlag(Keys.Control) == true)
                        {
                            // Выделенная область может быть только увеличена.
                            if (this.optionsEnabled.Contains(aSelectedComment) == true)
                            {
                                // Пользователь нажал "Ctrl" для того, чтобы отменить выделение данного комментария с помощью мыши.
                                ConfigInfo aSelectedCommentToDelete = aSelectedComment;

                                Boolean aResult = this.optionsEnabled.Remove(aSelectedCommentToDelete); // Отменяется выделение щелчком мыши.

                                // Deselecting repaints the annotation without its frame. It is
                                // removed from the set before DetachNode, so the set no longer
                                // holds it.
                                DetachNode(aSelectedCommentToDelete, false, false);

                                // When the set becomes empty, no annotation is active. Otherwise
                                // an arbitrary remaining member becomes active, because HashSet
                                // has no defined order.
                                this.activeNames = null;
                                foreach (ConfigInfo aSelectedCommentInCollection in optionsEnabled)
                                {
                                    // Активным становится любой из оставшихся выделенных комментариев.
                                    this.activeNames = aSelectedCommentInCollection;
                                    this.activeNames.UnregisterDatabase = true;
                                    this.activeNames.InsertControl = true;
                                    break;
                                }
                            }
                            else
                            {
                                // Нужно добавить комментарий к выделенным.
                                // Если активна другая аннотация, то она больше активной не будет.
                                if (this.activeNames != null)
                                {
                                    // Необходимо "деактивировать" комментарий.
                                    DetachNode(this.activeNames, true, false);
                                }

                                // Добавление выделенного комментария и его "активация".
                                DetachNode(aSelectedComment, true, true);
                                this.optionsEnabled.Add(aSelectedComment);
                                this.activeNames = aSelectedComment;
                            }
                        }
                        else
                        {
                            // Пользователь не нажимал клавишу-модификатор "Ctrl", поэтому выделена может быть только одна аннотация.
                            if (this.optionsEnabled.Contains(aSelectedComment) == false)
                            {
                                // Нужно выделить аннотацию и очистить коллекцию выделенных.
                                AddMenuItem();
                                DetachNode(aSelectedComment, true, true);
                                this.optionsEnabled.Add(aSelectedComment);
                                this.activeNames = aSelectedComment;
                            }
                        }

                        // The action and cursor are worked out only when the clicked annotation is
                        // the active one. For other selected annotations, the childWrapper set on
                        // mouse move stays in force.
                        if(object.ReferenceEquals(this.activeNames, aSelectedComment) == true)
                        {
                            // Для активного комментария определяется действие и вид курсора.
                            Boolean setLock = ReduceDevice(clickHandler.X, clickHandler.Y);
                        }
                    }
                    else
                    {
                        // Пользователь не щёлкнул над комментарием. Нужно выделить комментарии внутри прямоугольника,
                        // соответствующего прямоугольнику выделения, определённому пользователем.
                        AddMenuItem();
                        // The selection box is started only after the selection has been cleared.
                        // ClosePartition later chooses box dragging because the set is empty.
                        this.parentOutput.ChangeMenu(this.colorInstance, clickHandler, selectCache);
                    }
                }

                // This check is not part of an else, so it also runs when ReduceDevice above has
                // just set valuesAvailable during this same press.
                if (this.childWrapper == DockingPaneManager.valuesAvailable)
                {
                    // Идёт обработка растягивания аннотации.
                    // Данные, необходимые для обработки операции, формируются
                    // непосредственно в момент нажатия мыши, то есть - сейчас.
                    if (this.generatorEnabled == null)
                    {
                        this.generatorEnabled = this.activeNames.RebuildSymbol(clickHandler);
                    }
                    this.generatorEnabled.ChangeMenu(this.colorInstance, clickHandler, selectCache);
                }

                // The pressed flag is set only when a page was found. After a press outside every
                // page, mouse moves are used only to update the cursor.
                this.rootNames = true;
            }
            // The size of the active annotation is stored at press time. Nothing else in this
            // class reads these fields.
            if (this.activeNames != null)
            {
                this.captionMap = this.activeNames.ConnectAssembly;
                this.messageEnabled = this.activeNames.ViewDockingPane;
            }
            // This is the starting point for the deltas in SplitBuilder. It is updated even when
            // the press was ignored.
            this.handlerMap = clickHandler;
        }

        /// <summary>
        /// Используется внутренне. Действие обрабатывается при перемещении мыши.
        /// </summary>
        /// <param name="createInstance">Страница, над которой находится курсор мыши.</param>
        /// <param name="clickHandler">Координаты точки, на которой находится курсор мыши.</param>
        /// <param name="selectCache">Нажатая кнопка мыши.</param>
        internal override void ClosePartition(RegistryCollection createInstance, Point clickHandler, MouseButtons selectCache)
        {
            if (this.rootNames == true)
            {
                // Идёт перемещение мыши при нажатой кнопке.
                if (this.colorInstance != null)
                {
                    // Repeated move events at the same point are dropped, so a zero delta is not
                    // applied and the area is not repainted again.
                    if (this.handlerMap.Equals(clickHandler) == true)
                    {
                        // Точка, на которой находился курсор, не изменилась с момента последнего обращения к функции.
                        return;
                    }

                    // A non-empty selection means the drag moves or resizes it. An empty one means
                    // the drag is drawing the selection box.
                    if (this.optionsEnabled.Count > 0)
                    {
                        // Выделены аннотации, которые перемещаются или изменяют размеры.
                        SplitBuilder(clickHandler, false);
                    }
                    else
                    {
                        // Мышью задаётся прямоугольник выделения.
                        this.parentOutput.ClosePartition(this.colorInstance, clickHandler, selectCache);
                    }

                    // The last point moves forward after every step, so the deltas are
                    // incremental: each step adds only the movement since the previous event.
                    this.handlerMap = clickHandler;
                    return;
                }
            }

            // Данная функция вызывается также тогда, когда нужно определить вид курсора мыши...
            ConfigInfo selectedInstance = PrintCommand(clickHandler.X, clickHandler.Y);
            if (selectedInstance != null)
            {
                // ...в данной точке находится выделенный комментарий.
                if (object.ReferenceEquals(selectedInstance, this.activeNames) == false)
                {
                    // Комментарий выделен, но не активен.
                    this.wrapperMap.Cursor = Cursors.SizeAll;
                    this.childWrapper = DockingPaneManager.urlDisposed;
                    return;
                }

                Boolean aActiveLock = ReduceDevice(clickHandler.X, clickHandler.Y);
                return;
            }

            // ... в конце функции нужно установить контрольному компоненту вид курсора.
            Boolean aSetLock = ReduceDevice(clickHandler.X, clickHandler.Y);
            // The default cursor is set only when no action is possible. ReduceDevice has already
            // set the cursor in every other case.
            if (aSetLock == false)
                this.wrapperMap.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Используется внутренне. Действие обрабатывается при отпускании кнопки мыши.
        /// </summary>
        /// <param name="createInstance">Страница, над которой находится курсор мыши.</param>
        /// <param name="clickHandler">Координаты точки, на которой находится курсор мыши.</param>
        /// <param name="selectCache">Нажатая кнопка мыши.</param>
        internal override void ClearTemplate(RegistryCollection createInstance, Point clickHandler, MouseButtons selectCache)
        {
            if (this.rootNames == true)
            {
                // Данная функция вызвана при окончании операции перемещения или изменения размеров.
                if (this.colorInstance != null)
                {
                    // The final step runs with saveWindow = true, so a release with zero movement
                    // still completes the action and records it.
                    if(this.optionsEnabled.Count > 0)
                    {
                        // Выделены аннотации.
                        SplitBuilder(clickHandler, true);

                        // For any resize, the loop below calls RegisterFile once for each index up
                        // to CheckDockingPane on the active annotation.
                        if ((this.childWrapper != DockingPaneManager.urlDisposed) && 
                            (this.childWrapper != DockingPaneManager.userDataCollection))
                        {
                            // Это было изменение размеров активной аннотации.
                            for (Int32 i = 0; i < this.activeNames.CheckDockingPane; i++)
                            {
                                this.activeNames.RegisterFile(i);
                            }
                        }

                        // The move event is raised once for each annotation that actually took
                        // part in the move, with its rectangle from before the drag and its
                        // current one.
                        if (this.cancelHandle != null)
                        {
                            // Для каждой перемещённой аннотации вызывается событие перемещения.
                            foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aMoved in this.cancelHandle)
                            {
                                PdfPage aPage = this.colorInstance.TestSolution.Page;
                                // All move events report the same pointer: the last point of the
                                // drag, converted to page coordinates.
                                PdfPoint aVisualPoint = this.colorInstance.JoinDevice(this.handlerMap.X, this.handlerMap.Y);
                                PdfPoint aStandardPoint = aPage.ConvertVisualPointToStandardPoint(aVisualPoint);
                                PdfVisualAnnotationMoveEventArgs aMoveArgs = new PdfVisualAnnotationMoveEventArgs(aMoved.Key.ViewActivator, this.handlerMap,
                                    aVisualPoint, aStandardPoint, aMoved.Value, aMoved.Key.ViewActivator.Annotation.VisualRectangle);
                                this.wrapperMap.IncreaseEditor(aMoveArgs);
                                // The per-annotation permission array is cleared, so the next drag
                                // asks the view again through CheckPage.
                                aMoved.Key.DetachXmlFile = null;
                            }

                            // Setting cancelHandle to null is what makes the next move call
                            // CheckPage again and capture new original rectangles.
                            this.cancelHandle.Clear();
                            this.cancelHandle = null;
                        }

                        // propStoreCollection holds a value only after a resize that SaveWindow
                        // allowed. The resize event uses it as the original rectangle.
                        if (object.ReferenceEquals(this.propStoreCollection, null) == false)
                        {
                            // Размеры активного комментария были изменены.
                            PdfVisualAnnotationResizeEventArgs e = new PdfVisualAnnotationResizeEventArgs(this.activeNames.ViewActivator, this.propStoreCollection, this.activeNames.ViewActivator.Annotation.VisualRectangle);

                            // Вызов события изменения размеров.
                            this.wrapperMap.OpenToolbar(e);

                            // Resetting it to null makes the next resize ask for permission again
                            // and store a new original rectangle.
                            this.propStoreCollection = null;
                        }
                    }
                    else
                    {
                        // Пользователь задавал прямоугольник выделения.
                        this.parentOutput.ClearTemplate(this.colorInstance, clickHandler, selectCache);
                        // The box is read after the box handler has finished, so the final
                        // rectangle is used to select annotations.
                        Rectangle changeProfile = parentOutput.ToggleMenuItem();
                        this.FindForm(changeProfile);
                    }

                    this.generatorEnabled = null;
                }
            }
            // The pressed flag is cleared even when no page was involved, so later moves only
            // update the cursor.
            this.rootNames = false;
        }

        /// <summary>
        /// Используется внутренне. Функция вызывается тогда, когда нужно перерисовать выделенную область на странице.
        /// </summary>
        /// <param name="graphics">Объект, используемый для отображения данных на форме.</param>
        internal override void CloneReference(System.Drawing.Graphics graphics)
        {
            // Дополнительная отрисовка не требуется.
        }

        /// <summary>
        /// Используется внутренне. При завершении работы снимается выделение со всех аннотаций.
        /// </summary>
        protected override void ConnectAssembly()
        {
            // After the control is disposed, no repaint is tried, because CreateGraphics would
            // fail on a disposed control.
            if (this.wrapperMap.IsDisposed == false)
            {
                AddMenuItem();
            }
        }

        #region Структуры для хранения Дополнительных данных об выделенной области

        /// <summary>
        /// Класс, реализующий интерфейс IComparer для получения коллекции выделенных аннотаций, упорядоченнных по координате Top.
        /// </summary>
        private class ActivatorInfo : IComparer<ConfigInfo>
        {
            /// <summary>
            /// Сравнивает выделенные аннотации по координате Top.
            /// </summary>
            /// <param name="x">Первая аннотация.</param>
            /// <param name="y">Вторая аннотация.</param>
            /// <returns>Результат сравнения.</returns>
            public Int32 Compare(ConfigInfo x, ConfigInfo y)
            {
                // Ties return 0, and List.Sort is not stable, so annotations with the same Top can
                // end up in any order.
                if (x.ViewActivator.VisualRectangle.Top < y.ViewActivator.VisualRectangle.Top)
                {
                    return -1;
                }
                else
                {
                    if (x.ViewActivator.VisualRectangle.Top > y.ViewActivator.VisualRectangle.Top)
                        return 1;
                    else
                        return 0;
                }
            }
        }

        /// <summary>
        /// Класс, реализующий интерфейс IComparer для получения коллекции выделенных аннотаций, упорядоченнных по координате Left.
        /// </summary>
        private class DialogLayout : IComparer<ConfigInfo>
        {
            /// <summary>
            /// Сравнивает выделенные аннотации по координате Left.
            /// </summary>
            /// <param name="x">Первая аннотация.</param>
            /// <param name="y">Вторая аннотация.</param>
            /// <returns>Результат сравнения.</returns>
            public Int32 Compare(ConfigInfo x, ConfigInfo y)
            {
                // Ties return 0, and List.Sort is not stable, so annotations with the same Left
                // can end up in any order.
                if (x.ViewActivator.VisualRectangle.Left < y.ViewActivator.VisualRectangle.Left)
                {
                    return -1;
                }
                else
                {
                    if (x.ViewActivator.VisualRectangle.Left > y.ViewActivator.VisualRectangle.Left)
                        return 1;
                    else
                        return 0;
                }
            }
        }

        #endregion

        #region Обработка событий мыши для выделенных элементов

        /// <summary>
        /// Метод обрабатывает перетаскивание, осуществляемое мышью при её зажатой клавише, а также его окончание.
        /// </summary>
        /// <param name="clickHandler">Текущее положение курсора мыши.</param>
        /// <param name="saveWindow">Была ли отпущена кнопка мыши?</param>
        private void SplitBuilder(Point clickHandler, Boolean saveWindow)
        {
            Int32 aDiffX = clickHandler.X - this.handlerMap.X;
            Int32 aDiffY = clickHandler.Y - this.handlerMap.Y;

            // A zero delta is processed only on release, so the final step can still save the
            // results.
            if ((aDiffX == 0) && (aDiffY == 0))
            {
                // Курсор не сместился.
                if (saveWindow == false)
                {
                    // Никаких действий обрабатывать не нужно.
                    return;
                }
            }

            // The pending action picks the handler. The zero offsets passed for one-axis actions
            // lock the other axis, for example captionSet changes only the horizontal offset.
            switch (this.childWrapper)
            {
                case DockingPaneManager.urlDisposed:
                    ChangeControl(aDiffX, aDiffY, saveWindow);
                    break;
                case DockingPaneManager.valuesAvailable:
                    BuildDomain(clickHandler.X, clickHandler.Y, saveWindow);
                    break;
                case DockingPaneManager.captionSet:
                    ListBookmark(aDiffX, 0, saveWindow);
                    break;
                case DockingPaneManager.dataList:
                    ListBookmark(aDiffX, aDiffY, saveWindow);
                    break;
                case DockingPaneManager.variableHeader:
                    ListBookmark(0, aDiffY, saveWindow);
                    break;
                case DockingPaneManager.nodeAvailable:
                    UnregisterDatabase(aDiffX, aDiffY, saveWindow);
                    break;
                case DockingPaneManager.parentWrapper:
                    InsertControl(aDiffX, 0, saveWindow);
                    break;
                case DockingPaneManager.firstKeywords:
                    InsertControl(aDiffX, aDiffY, saveWindow);
                    break;
                case DockingPaneManager.outputDisposed:
                    InsertControl(0, aDiffY, saveWindow);
                    break;
                case DockingPaneManager.parentMessage:
                    DetachXmlFile(aDiffX, aDiffY, saveWindow);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Метод снимает выделение со всех выделенных аннотаций и перерисовывает занимаемую ими область.
        /// </summary>
        private void AddMenuItem()
        {
            if (this.optionsEnabled.Count > 0)
            {
                foreach (ConfigInfo aComment in optionsEnabled)
                {
                    aComment.UnregisterDatabase = false;
                    aComment.InsertControl = false;
                    this.wrapperMap.DisconnectPartition(aComment.ViewActivator);
                }

                // The union of all selected rectangles is taken before the set is cleared below,
                // so the whole former selection is repainted in one pass without its frames.
                Rectangle aouterRectangle = this.colorInstance.FindForm(optionsEnabled);

                // Корректировка размеров прямоугольника с учётом толщины рамки выделения.
                Int32 aAddale = 12;
                if (this.wrapperMap.AnnotationSelectionRectangleAppearance.Outline != null)
                {
                    aAddale = (Int32)(this.wrapperMap.AnnotationSelectionRectangleAppearance.Outline.Width + aAddale);
                }

                using (Bitmap aDisplayBuffer = new Bitmap(
                    aouterRectangle.Width + 2 * aAddale,
                    aouterRectangle.Height + 2 * aAddale,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    // Формируется Graphics, привязанный к буферу.
                    Int32 aLeftBound = this.colorInstance.BuildAspect + aouterRectangle.Left;
                    Int32 aTopBound = this.colorInstance.UpdateMenu + aouterRectangle.Top;
                    using (System.Drawing.Graphics aConfigManager = System.Drawing.Graphics.FromImage(aDisplayBuffer))
                    {
                        // The buffer's origin is shifted so that the screen point (left - margin,
                        // top - margin) lands on buffer pixel (0, 0). The view can then paint in
                        // its usual screen coordinates.
                        aConfigManager.TranslateTransform(-aLeftBound + aAddale, -aTopBound + aAddale);

                        this.wrapperMap.ChangeGroup(
                            aConfigManager,
                            new Rectangle(aLeftBound - aAddale, aTopBound - aAddale, aouterRectangle.Width + 2 * aAddale, aouterRectangle.Height + 2 * aAddale),
                            false,
                            null);
                    }

                    // Скопировать окончательное изображение в буфер отображения.
                    using (System.Drawing.Graphics aD = this.wrapperMap.CreateGraphics())
                    {
                        // The finished image is copied in a single call so the partly painted area
                        // is never shown, which avoids flicker.
                        aD.DrawImageUnscaled(aDisplayBuffer, aLeftBound - aAddale, aTopBound - aAddale);
                    }
                }

                // Clearing happens after repainting, because the bounding rectangle above is
                // computed from this same set. activeNames is dereferenced without a null check,
                // so any non-empty selection must have an active member at this point.
                this.optionsEnabled.Clear();
                this.activeNames.InsertControl = false;
                this.activeNames = null;
            }
        }


        /// <summary>
        /// Метод выделяет аннотацию или снимает с неё выделение и перерисовывает её область.
        /// </summary>
        /// <param name="dataTransform">Прорисовываемая aннотация.</param>
        /// <param name="isCallback">Выделяется ли аннотация?</param>
        /// <param name="outputString">Становится ли аннотация активной?</param>
        private void DetachNode(ConfigInfo dataTransform, Boolean isCallback, Boolean outputString)
        {
            if (isCallback == true)
            {
                // CheckBitmap is called only for an annotation that is not in the selection yet.
                // Calling it again for one that is already selected is avoided.
                if (!this.optionsEnabled.Contains(dataTransform))
                {
                    // Это прорисовка аннотации, которая ранее выделена не была.
                    this.wrapperMap.CheckBitmap(dataTransform.ViewActivator);
                }
            }
            else
            {
                this.wrapperMap.DisconnectPartition(dataTransform.ViewActivator);
            }

            // The flags are set before repainting, so the buffer below is drawn with the new
            // selected or active look.
            dataTransform.UnregisterDatabase = isCallback;
            dataTransform.InsertControl = outputString;

            // Корректировка размеров прямоугольника с учётом толщины рамки выделения.
            Int32 aAddale = 12;
            if (this.wrapperMap.AnnotationSelectionRectangleAppearance.Outline != null)
            {
                aAddale = (Int32)(this.wrapperMap.AnnotationSelectionRectangleAppearance.Outline.Width + aAddale);
            }

            // Буфер отображения для того, чтобы сделать прорисовку выделенной аннотации без мерцания.
            using (Bitmap aDisplayBuffer = new Bitmap(
                dataTransform.ConnectAssembly + 2 * aAddale,
                dataTransform.ViewDockingPane + 2 * aAddale,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                // Формируется Graphics, привязанный к буферу.
                Int32 aLeftBound = dataTransform.CleanConnection.BuildAspect + dataTransform.BuildAspect;
                Int32 aTopBound = dataTransform.CleanConnection.UpdateMenu + dataTransform.UpdateMenu;
                using (System.Drawing.Graphics aD = System.Drawing.Graphics.FromImage(aDisplayBuffer))
                {
                    aD.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    aD.TranslateTransform(-aLeftBound + aAddale, -aTopBound + aAddale);

                    this.wrapperMap.ChangeGroup(aD,
                        new Rectangle(aLeftBound - aAddale, aTopBound - aAddale, dataTransform.ConnectAssembly + 2 * aAddale, dataTransform.ViewDockingPane + 2 * aAddale),
                        false,
                        null);
                }

                // Скопировать окончательное изображение в буфер отображения.
                using (System.Drawing.Graphics aD = this.wrapperMap.CreateGraphics())
                {
                    aD.DrawImageUnscaled(aDisplayBuffer, aLeftBound - aAddale, aTopBound - aAddale);
                }
            }
        }

        /// <summary>
        /// Метод выделяет аннотации, попадающие в прямоугольник, заданный при помощи курсора мыши.
        /// </summary>
        /// <param name="bitmapDimensions">Активный регион для выделения аннотаций.</param>
        private void FindForm(Rectangle bitmapDimensions)
        {
            // Получение коллекции аннотаций, которые попадают в выделенный прямоугольник.
            List<ConfigInfo> dateStart = this.colorInstance.DetachNode(bitmapDimensions);

            // The loop runs backwards because RemoveAt would shift the later items of a forward
            // loop and skip the one right after each removal.
            for (Int32 i = dateStart.Count - 1; i >= 0; i--)
            {
                if (this.firstNames == true)
                {
                    // Выделяются только комментарии.
                    if (dateStart[i].ViewActivator.Annotation.Type
                        != PdfAnnotationType.Popup)
                    {
                        // Аннотация, не являющаяся всплывающим комментарием, пропускается.
                        dateStart.RemoveAt(i);
                        // The continue is needed because, after the removal, dateStart[i] would
                        // point at another item or past the end of the list.
                        continue;
                    }
                }
                if (this.firstNames == false)
                {
                    // Выделяются все аннотации, за исключением комментариев.
                    if (dateStart[i].ViewActivator.Annotation.Type
                        == PdfAnnotationType.Popup)
                    {
                        // Если тип аннотации "всплывающая подсказка", эту аннотацию необходимо пропустить.
                        dateStart.RemoveAt(i);
                    }
                }
            }

            // An empty result leaves the current selection and the active annotation untouched.
            // The caller has already cleared them before the box was drawn.
            if (dateStart.Count > 0)
            {
                // Активной становится первая аннотация списка.
                this.activeNames = dateStart[0];
                // The first item left after filtering becomes the active one, the only one that
                // can be resized. Its position in the list depends on the order DetachNode
                // returns.
                dateStart[0].InsertControl = true;

                for (int i = 0; i < dateStart.Count; i++)
                {
                    dateStart[i].UnregisterDatabase = true;

                    // Add returns false for an annotation that is already in the set, and the
                    // result is ignored, so the set never holds duplicates.
                    Boolean aisAdded = this.optionsEnabled.Add(dateStart[i]);
                    this.wrapperMap.CheckBitmap(dateStart[i].ViewActivator);
                }

                Rectangle aouterRectangle = this.colorInstance.FindForm(dateStart);

                // Корректировка размеров прямоугольника с учётом толщины рамки выделения.
                Int32 aAddale = 12;
                if (this.wrapperMap.AnnotationSelectionRectangleAppearance.Outline != null)
                {
                    aAddale = (Int32)(this.wrapperMap.AnnotationSelectionRectangleAppearance.Outline.Width + aAddale);
                }

                using (Bitmap aDisplayBuffer = new Bitmap(
                    aouterRectangle.Width + 2 * aAddale,
                    aouterRectangle.Height + 2 * aAddale,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    // Формируется Graphics, привязанный к буферу.
                    Int32 aLeftBound = this.colorInstance.BuildAspect + aouterRectangle.Left;
                    Int32 aTopBound = this.colorInstance.UpdateMenu + aouterRectangle.Top;
                    using (System.Drawing.Graphics aConfigManager = System.Drawing.Graphics.FromImage(aDisplayBuffer))
                    {
                        aConfigManager.TranslateTransform(-aLeftBound + aAddale, -aTopBound + aAddale);

                        this.wrapperMap.ChangeGroup(
                            aConfigManager,
                            new Rectangle(aLeftBound - aAddale, aTopBound - aAddale, aouterRectangle.Width + 2 * aAddale, aouterRectangle.Height + 2 * aAddale),
                            false,
                            null);
                    }

                    // Скопировать окончательное изображение в буфер отображения.
                    using (System.Drawing.Graphics aD = this.wrapperMap.CreateGraphics())
                    {
                        aD.DrawImageUnscaled(aDisplayBuffer, aLeftBound - aAddale, aTopBound - aAddale);
                    }
                }
            }
        }

        /// <summary>
        /// Метод возвращает выделенную аннотацию, в прямоугольнике которой находится указанная точка.
        /// </summary>
        /// <param name="targetPoint">Координата X курсора.</param>
        /// <param name="gamePad">Координата Y курсора.</param>
        /// <returns>Выделенная аннотация или null.</returns>
        private ConfigInfo PrintCommand(Int32 targetPoint, Int32 gamePad)
        {
            foreach (ConfigInfo aActiveBox in optionsEnabled)
            {
                if (aActiveBox.ReplaceDrive(targetPoint, gamePad) == true)
                {
                    // Курсор мыши находится внутри прямоугольника выделенного комментария.
                    return aActiveBox;
                }
            }
            return null;
        }

        /// <summary>
        /// Метод определяет действие для активной аннотации в указанной точке и устанавливает соответствующий курсор.
        /// </summary>
        /// <param name="targetPoint">Координата X курсора.</param>
        /// <param name="gamePad">Координата Y курсора.</param>
        /// <returns>Функция возвращает значение true, если в данной точке возможно какое-либо действие.</returns>
        private Boolean ReduceDevice(Int32 targetPoint, Int32 gamePad)
        {
            if (this.activeNames == null)
            {
                return false; // Нет активизированной аннотации.
            }

            // The result starts as "no action" and is then refined. A resize handle wins over a
            // move when both apply at the same point.
            DockingPaneManager aResize = DockingPaneManager.userDataCollection;

            if (this.activeNames.ReplaceDrive(targetPoint, gamePad) == true)
            {
                // Курсор мыши расположен внутри прямоугольника выделенного комментария, подлежащего перемещению.
                aResize = DockingPaneManager.urlDisposed;
            }

            // Only the active annotation can offer resize handles. A selected annotation that is
            // not active can only be moved.
            if (this.activeNames.InsertControl == true)
            {
                // Данный комментарий активен. Для него может быть разрешено изменение размеров.
                DockingPaneManager aTryresize = this.activeNames.BatchBuildConfig(targetPoint, gamePad,
                    new Rectangle(this.activeNames.BuildDomain, this.activeNames.ListBookmark,
                        this.activeNames.ConnectAssembly, this.activeNames.ViewDockingPane));
                if (aTryresize != DockingPaneManager.userDataCollection)
                {
                    aResize = aTryresize;
                }
            }

            // The pending action is stored even when it is "no action", so the next press follows
            // what the cursor showed.
            this.childWrapper = aResize;
            // Определение курсора, который необходимо вывести на экран для текущей позиции мыши.
            switch (aResize)
            {
                case DockingPaneManager.urlDisposed:
                    this.wrapperMap.Cursor = Cursors.SizeAll;
                    break;
                case DockingPaneManager.valuesAvailable:
                    this.wrapperMap.Cursor = Cursors.Arrow;
                    break;
                case DockingPaneManager.variableHeader:
                case DockingPaneManager.outputDisposed:
                    this.wrapperMap.Cursor = Cursors.SizeNS;
                    break;
                case DockingPaneManager.captionSet:
                case DockingPaneManager.parentWrapper:
                    this.wrapperMap.Cursor = Cursors.SizeWE;
                    break;
                case DockingPaneManager.dataList:
                case DockingPaneManager.firstKeywords:
                    this.wrapperMap.Cursor = Cursors.SizeNWSE;
                    break;
                case DockingPaneManager.nodeAvailable:
                case DockingPaneManager.parentMessage:
                    this.wrapperMap.Cursor = Cursors.SizeNESW;
                    break;
                default:
                    break;
            }

            // True means the point offers some action, so the caller keeps the cursor set here.
            return aResize != DockingPaneManager.userDataCollection;
        }
        #endregion

        #region Методы для обработки выделенных элементов

        /// <summary>
        /// Метод запрашивает, какие из выделенных аннотаций можно перемещать, и сохраняет их исходные прямоугольники.
        /// </summary>
        /// <returns>Есть ли аннотации, которые можно перемещать?</returns>

        private Boolean CheckPage()
        {
            // Проверка того, что для дальнейшей обработки коллекции выделенных комментариев были сохранены данные.
            if (this.cancelHandle == null)
            {
                // The map is built once per drag or alignment command and reused until it is set
                // to null. The permissions are therefore asked only once per operation.
                this.cancelHandle = new System.Collections.Generic.Dictionary<ConfigInfo, PdfVisualRectangle>();

                foreach (ConfigInfo aActive in optionsEnabled)
                {
                    PdfPage editorData = this.colorInstance.TestSolution.Page;
                    PdfPoint transactionValue = this.colorInstance.JoinDevice(this.handlerMap.X, this.handlerMap.Y);
                    PdfPoint xProjector = editorData.ConvertVisualPointToStandardPoint(transactionValue);
                    PdfVisualAnnotationMoveEventArgs dateDisposed = new PdfVisualAnnotationMoveEventArgs(aActive.ViewActivator, this.handlerMap,
                        transactionValue, xProjector, aActive.ViewActivator.Annotation.VisualRectangle, aActive.ViewActivator.Annotation.VisualRectangle);
                    // The view may turn either permission off for each annotation. Both the old
                    // and the new rectangle passed in are the current one.
                    wrapperMap.AllocateBookmark(dateDisposed);

                    // Annotations that forbid movement on both axes are left out of the map, so
                    // all later moves skip them.
                    if ((dateDisposed.AllowHorizontalMove != false) || (dateDisposed.AllowVerticalMove != false))
                    {
                        aActive.DetachXmlFile = new Boolean[] { dateDisposed.AllowHorizontalMove, dateDisposed.AllowVerticalMove };
                        this.cancelHandle.Add(aActive, aActive.ViewActivator.Annotation.VisualRectangle);
                    }
                }
            }
            // An empty selection gives an empty map, so the result is false and no move happens.
            return this.cancelHandle.Count != 0;
        }

        /// <summary>
        /// Метод запрашивает, можно ли изменять размеры активной аннотации, и сохраняет её исходный прямоугольник.
        /// </summary>
        /// <returns>Можно ли изменять размеры?</returns>
        private Boolean SaveWindow()
        {
            Boolean toFile = true;

            // Permission is asked only at the start of a resize. Later steps reuse the stored
            // answer until propStoreCollection is set back to null.
            if (object.ReferenceEquals(this.propStoreCollection, null) == true)
            {
                // Сохраняется исходный прямоугольник активной аннотации.
                this.propStoreCollection = activeNames.ViewActivator.VisualRectangle;
                PdfVisualAnnotationResizeEventArgs dateDisposed = new PdfVisualAnnotationResizeEventArgs(activeNames.ViewActivator,
                     this.propStoreCollection, this.propStoreCollection);
                wrapperMap.RegisterToolbar(dateDisposed);

                activeNames.DetachXmlFile = new Boolean[] { dateDisposed.AllowHorizontalResize, dateDisposed.AllowVerticalResize };
                // Each resize step calls this method, so once resizing on both axes is forbidden,
                // every step of that drag returns at once.
                toFile = dateDisposed.AllowHorizontalResize || dateDisposed.AllowVerticalResize;
            }

            return toFile;
        }


        /// <summary>
        /// Метод запрашивает, размеры каких выделенных аннотаций можно изменять, и сохраняет их исходные прямоугольники.
        /// </summary>
        /// <param name="sort">Изменяется ли ширина?</param>
        /// <param name="name">Изменяется ли высота?</param>
        /// <returns>Есть ли аннотации, размеры которых можно изменять?</returns>
        private Boolean EnableToolbox(Boolean sort, Boolean name)
        {
            if (this.childHandler == null)
            {
                this.childHandler = new System.Collections.Generic.Dictionary<ConfigInfo, PdfVisualRectangle>();

                foreach (ConfigInfo aActive in optionsEnabled)
                {
                    // The original rectangle is kept in a local, so propStoreCollection, which
                    // belongs to the mouse resize, is left untouched.
                    PdfVisualRectangle aOriginal = aActive.ViewActivator.VisualRectangle;
                    PdfVisualAnnotationResizeEventArgs dateDisposed = new PdfVisualAnnotationResizeEventArgs(aActive.ViewActivator, 
                        aOriginal, aOriginal);
                    wrapperMap.RegisterToolbar(dateDisposed);

                    // An annotation is kept when the required width change is allowed, or when a
                    // height change is required and allowed.
                    if (sort == false || dateDisposed.AllowHorizontalResize == false)
                    {
                        if (name == false)
                        {
                            // Размер аннотации не может быть изменён в требуемом направлении.
                            continue;
                        }
                        else if (dateDisposed.AllowVerticalResize == false)
                        {
                            continue;
                        }
                    }

                    // The array records both permissions, so the callers can still skip an axis
                    // that is forbidden.
                    aActive.DetachXmlFile = new Boolean[] { dateDisposed.AllowHorizontalResize, dateDisposed.AllowVerticalResize };
                    this.childHandler.Add(aActive, aActive.ViewActivator.Annotation.VisualRectangle);
                }
            }

            return this.childHandler.Count != 0;
        }

        /// <summary>
        /// Метод смещает координату X с учётом левой границы страницы.
        /// </summary>
        /// <param name="code">Исходное значение координаты.</param>
        /// <param name="dispose">Смещение.</param>
        /// <returns>Новое значение координаты.</returns>
        private Int32 AttachResource(Int32 code, Int32 dispose)
        {
            // Новое значение переменной.
            code += dispose;

            // Как будут обработаны границы страницы документа?
            if (this.wrapperMap.RestrictAnnotationsToVisiblePageArea == true)
            {
                // Запрещается перемещать комментарии за границы страницы.
                if (code < this.colorInstance.BuildAspect)
                {
                    code = this.colorInstance.BuildAspect;
                }
            }

            return code;
        }

        /// <summary>
        /// Метод смещает координату X с учётом правой границы страницы.
        /// </summary>
        /// <param name="code">Исходное значение координаты.</param>
        /// <param name="dispose">Смещение.</param>
        /// <returns>Новое значение координаты.</returns>
        private Int32 RebuildForm(Int32 code, Int32 dispose)
        {
            // Новое значение переменной.
            code += dispose;

            // Как будут обработаны границы страницы документа?
            if (this.wrapperMap.RestrictAnnotationsToVisiblePageArea == true)
            {
                // Запрещается перемещать комментарии за границы страницы.
                if (code > this.colorInstance.BuildAspect + this.colorInstance.ConnectAssembly)
                {
                    code = this.colorInstance.BuildAspect + this.colorInstance.ConnectAssembly;
                }
            }

            return code;
        }

        /// <summary>
        /// Метод смещает координату Y с учётом верхней границы страницы.
        /// </summary>
        /// <param name="purchaseTicket">Исходное значение координаты.</param>
        /// <param name="dispose">Смещение.</param>
        /// <returns>Новое значение координаты.</returns>
        private Int32 CleanConnection(Int32 purchaseTicket, Int32 dispose)
        {
            // Новое значение переменной.
            purchaseTicket += dispose;

            // Как будут обработаны границы страницы документа?
            if (this.wrapperMap.RestrictAnnotationsToVisiblePageArea == true)
            {
                // Запрещается перемещать комментарии за границы страницы.
                if (purchaseTicket < this.colorInstance.UpdateMenu)
                {
                    purchaseTicket = this.colorInstance.UpdateMenu;
                }
            }

            return purchaseTicket;
        }

        /// <summary>
        /// Метод смещает координату Y с учётом нижней границы страницы.
        /// </summary>
        /// <param name="purchaseTicket">Исходное значение координаты.</param>
        /// <param name="dispose">Смещение.</param>
        /// <returns>Новое значение координаты.</returns>
        private Int32 ViewActivator(Int32 purchaseTicket, Int32 dispose)
        {
            // Новое значение переменной.
            purchaseTicket += dispose;

            // Как будут обработаны границы страницы документа?
            if (this.wrapperMap.RestrictAnnotationsToVisiblePageArea == true)
            {
                // Запрещается перемещать комментарии за границы страницы.
                if (purchaseTicket > this.colorInstance.UpdateMenu + this.colorInstance.ViewDockingPane)
                {
                    purchaseTicket = this.colorInstance.UpdateMenu + this.colorInstance.ViewDockingPane;
                }
            }

            return purchaseTicket;
        }


        /// <summary>
        /// Метод перемещает выделенные аннотации.
        /// </summary>
        /// <param name="doesFrameWork">Смещение по горизонтали.</param>
        /// <param name="newuserEnvironment">Смещение по вертикали.</param>
        /// <param name="bound">Была ли отпущена кнопка мыши?</param>
        private void ChangeControl(Int32 doesFrameWork, Int32 newuserEnvironment, Boolean bound)
        {
            // Permissions are asked only while the drag is running. On release, cancelHandle stays
            // null when no move ever began, so nothing below runs.
            if (bound == false)
            {
                // Проверка того, что необходимые данные о состоянии объекта были получены.
                if (CheckPage() == false)
                {
                    // Выделенные аннотации не могут быть перемещены.
                    return;
                }
            }

            if (this.cancelHandle != null)
            {
                // Формирование диапазонов перемещения по горизонтали и вертикали для выделенной коллекции комментариев.
                Rectangle outerRectangle = this.colorInstance.FindForm(cancelHandle.Keys);

                Int32 aLatexPhase = outerRectangle.Left;
                Int32 aFutexPhasePeriod = outerRectangle.Top;

                Int32 aLeftBound = this.colorInstance.BuildAspect + outerRectangle.Left;
                Int32 aTopBound = this.colorInstance.UpdateMenu + outerRectangle.Top;

                Int32 aEditor = aLeftBound + outerRectangle.Width;
                Int32 aElementary = aTopBound + outerRectangle.Height;

                // Смещение ограничивается границами страницы.
                if (doesFrameWork < 0)
                {
                    // For a leftward move, only the left edge is clamped. For example, with the
                    // page left at 20, a group left at 30 and a delta of -25, the group stops at
                    // 20, an actual shift of -10.
                    aLeftBound = AttachResource(aLeftBound, doesFrameWork);
                    outerRectangle.X = aLeftBound - this.colorInstance.BuildAspect;
                }
                if (doesFrameWork > 0)
                {
                    aEditor = RebuildForm(aEditor, doesFrameWork);
                    // For a rightward move, the clamped right edge decides the new X. The width
                    // stays the same, so the clamped left edge is kept in step.
                    outerRectangle.X = aEditor - outerRectangle.Width - this.colorInstance.BuildAspect;
                }
                if (newuserEnvironment < 0)
                {
                    aTopBound = CleanConnection(aTopBound, newuserEnvironment);
                    outerRectangle.Y = aTopBound - this.colorInstance.UpdateMenu;
                }
                if (newuserEnvironment > 0)
                {
                    aElementary = ViewActivator(aElementary, newuserEnvironment);
                    outerRectangle.Y = aElementary - outerRectangle.Height - this.colorInstance.UpdateMenu;
                }

                // The shift applied is the clamped one, not the raw delta. If nothing is left
                // after clamping, the annotations are not touched.
                if ((aLatexPhase != outerRectangle.Left) || (aFutexPhasePeriod != outerRectangle.Top))
                {
                    // Перемещение приведёт к изменению прямоугольника, формируемого выделенными аннотациями.

                    foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aParentProfile in this.cancelHandle)
                    {
                        ConfigInfo aModifyConfiguration = aParentProfile.Key;

                        // The permission array was set in CheckPage for every key in cancelHandle,
                        // so this cast does not see null.
                        Boolean[] aoAllowResize = (Boolean[])aModifyConfiguration.DetachXmlFile;

                        // Проверка того, что возможно перемещение выделенного комментария по горизонтали.
                        if (aoAllowResize[0] == true)
                        {
                            // Перемещение выделенных комментариев по горизонтали.
                            aModifyConfiguration.BuildAspect = aModifyConfiguration.BuildAspect + (outerRectangle.Left - aLatexPhase);
                        }

                        // Проверка того, что возможно перемещение выделенного комментария по вертикали.
                        if (aoAllowResize[1] == true)
                        {
                            // Перемещение выделенных комментариев по вертикали.
                            aModifyConfiguration.UpdateMenu = aModifyConfiguration.UpdateMenu + (outerRectangle.Top - aFutexPhasePeriod);
                        }

                        // Прямоугольник аннотации в документе обновляется.
                        PdfVisualRectangle purchaseFlow = aParentProfile.Key.ViewActivator.Annotation.VisualRectangle;

                        PdfVisualRectangle visualRectangle = this.colorInstance.FormatPath(new System.Drawing.Rectangle(aModifyConfiguration.BuildDomain,
                            aModifyConfiguration.ListBookmark, aModifyConfiguration.ConnectAssembly, aModifyConfiguration.ViewDockingPane));
                        PdfStandardRectangle aStandardRectangle = aParentProfile.Key.ViewActivator.Annotation.Page.ConvertVisualRectangleToStandardRectangle(visualRectangle);

                        // The /Rect entry is written directly in page units. RegisterOutline then
                        // receives the old and the new visual rectangle.
                        aParentProfile.Key.ViewActivator.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(
                            new Double[] { aStandardRectangle.LLX, aStandardRectangle.LLY, aStandardRectangle.URX, aStandardRectangle.URY });

                        aParentProfile.Key.ViewActivator.RegisterOutline(purchaseFlow, visualRectangle);
                    }
                }

                // Корректировка буфера отображения для прорисовки выделенных аннотаций.
                ExitIcon(aLeftBound, aTopBound, aEditor, aElementary, false);

                if (bound == true)
                {
                    // Сведения о перемещении передаются документу.
                    Dictionary<PdfVisualAnnotation, Int32> commentPositionDataBeforeMove = new Dictionary<PdfVisualAnnotation, Int32>();
                    Dictionary<PdfVisualAnnotation, PdfVisualRectangle> commentVisualRectangleBeforeMove = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();

                    foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aParentProfile in this.cancelHandle)
                    {
                        // Заполнение коллекций информацией об исходном состоянии аннотации.
                        Int32 atargetFunction = this.colorInstance.TestSolution.VisualAnnotations.IndexOf(aParentProfile.Key.ViewActivator);
                        commentPositionDataBeforeMove.Add(aParentProfile.Key.ViewActivator, atargetFunction);
                        commentVisualRectangleBeforeMove.Add(aParentProfile.Key.ViewActivator, aParentProfile.Value);
                    }

                    TeltanexStack aSortData = new TeltanexStack(PaneManager.nodeAvailable, commentPositionDataBeforeMove,
                        this.colorInstance.TestSolution, this.colorInstance.TestSolution.EditMethod.Pages.IndexOf(this.colorInstance.TestSolution));
                    aSortData.ConnectGroup = commentVisualRectangleBeforeMove;

                    this.wrapperMap.Document.JoinActivator(aSortData, this.wrapperMap);
                }
            }
        }

        /// <summary>
        /// Метод изменяет размеры активной аннотации посредством растягивания.
        /// </summary>
        /// <param name="doesFrameWork">Координата X курсора.</param>
        /// <param name="newuserEnvironment">Координата Y курсора.</param>
        /// <param name="bound">Была ли отпущена кнопка мыши?</param>
        private void BuildDomain(Int32 doesFrameWork, Int32 newuserEnvironment, Boolean bound)
        {
            // A resize that is not allowed stops before the handler is used, so a forbidden
            // stretch never reaches generatorEnabled.
            if (!SaveWindow())
            {
                return;
            }

            // generatorEnabled was created on mouse down, at the press that set valuesAvailable,
            // and ChangeMenu resets it to null only on release.
            this.generatorEnabled.ClosePartition(this.colorInstance, new System.Drawing.Point(doesFrameWork, newuserEnvironment), MouseButtons.Left);
            if (bound == true)
            {
                this.generatorEnabled.ClearTemplate(this.colorInstance, new System.Drawing.Point(doesFrameWork, newuserEnvironment), MouseButtons.Left);
                CheckProject();
            }
        }

        /// <summary>
        /// Метод изменяет размеры активной аннотации, перемещая её левую и (или) верхнюю границу.
        /// </summary>
        /// <param name="doesFrameWork">Смещение по горизонтали.</param>
        /// <param name="newuserEnvironment">Смещение по вертикали.</param>
        /// <param name="bound">Была ли отпущена кнопка мыши?</param>
        private void ListBookmark(Int32 doesFrameWork, Int32 newuserEnvironment, Boolean bound)
        {
            if (SaveWindow() == false)
            {
                // Выделенная область не может быть изменена.
                return;
            }

            // Проверка того, что нужно сохранить пропорции.
            ConnectIcon(ref doesFrameWork, ref newuserEnvironment, true);

            Int32 aOldLeft = this.colorInstance.BuildAspect + this.activeNames.BuildAspect;
            Int32 aOldTop = this.colorInstance.UpdateMenu + this.activeNames.UpdateMenu;
            Int32 aOldRight = aOldLeft + this.activeNames.ConnectAssembly;
            Int32 aOldBottom = aOldTop + this.activeNames.ViewDockingPane;

            Int32 aNewLeft = aOldLeft;
            Int32 aNewTop = aOldTop;

            Boolean[] aoAllowResize = (Boolean[])this.activeNames.DetachXmlFile;

            // Проверка того, что возможно изменение размеров комментария по горизонтали.
            if (aoAllowResize[0] == true)
            {
                // Изменение размеров выделенных комментариев по горизонтали.
                aNewLeft = AttachResource(aOldLeft, doesFrameWork);
                if (aNewLeft > aOldRight)
                {
                    aNewLeft = aOldRight;
                }
            }

            // Проверка того, что возможно изменение размеров комментария по вертикали.
            if (aoAllowResize[1] == true)
            {
                // Изменение размеров выделенных комментариев по вертикали.
                aNewTop = CleanConnection(aNewTop, newuserEnvironment);
                if (aNewTop > aOldBottom)
                {
                    aNewTop = aOldBottom;
                }
            }

            if ((aNewLeft != aOldLeft) || (aNewTop != aOldTop))
            {
                // Был применён смещение точки мыши, позволившее изменить хотя бы один размер.

                // Формирование нового прямоугольника активной аннотации.
                EditConnection(this.activeNames, aNewLeft, aNewTop, aOldRight, aOldBottom);

                this.activeNames.ConnectIcon(false);

                // Корректировка буфера отображения для прорисовки активной аннотации.
                ExitIcon(aNewLeft > aOldLeft ? aOldLeft : aNewLeft, aNewTop > aOldTop ? aOldTop : aNewTop, aOldRight, aOldBottom, true);
            }

            if (bound == true)
            {
                // Нужно сохранить размер выделенного прямоугольника.
                CheckProject();
            }
        }

        /// <summary>
        /// Метод изменяет размеры активной аннотации, перемещая её правую и (или) верхнюю границу.
        /// </summary>
        /// <param name="doesFrameWork">Смещение по горизонтали.</param>
        /// <param name="newuserEnvironment">Смещение по вертикали.</param>
        /// <param name="bound">Была ли отпущена кнопка мыши?</param>
        private void UnregisterDatabase(Int32 doesFrameWork, Int32 newuserEnvironment, Boolean bound)
        {
            if (SaveWindow() == false)
            {
                // Выделенная область не может быть изменена.
                return;
            }

            // Проверка того, что нужно сохранить пропорции.
            ConnectIcon(ref doesFrameWork, ref newuserEnvironment, false);

            Int32 aOldLeft = this.colorInstance.BuildAspect + this.activeNames.BuildAspect;
            Int32 aOldTop = this.colorInstance.UpdateMenu + this.activeNames.UpdateMenu;
            Int32 aOldRight = aOldLeft + this.activeNames.ConnectAssembly;
            Int32 aOldBottom = aOldTop + this.activeNames.ViewDockingPane;

            Int32 aNewRight = aOldRight;
            Int32 aNewTop = aOldTop;

            Boolean[] aoAllowResize = (Boolean[])this.activeNames.DetachXmlFile;

            // Проверка того, что возможно изменение размеров комментария по горизонтали.
            if (aoAllowResize[0] == true)
            {
                // Изменение размеров выделенных комментариев по горизонтали.
                aNewRight = RebuildForm(aNewRight, doesFrameWork);
                if (aNewRight < aOldLeft)
                {
                    aNewRight = aOldLeft;
                }
            }

            // Проверка того, что возможно изменение размеров комментария по вертикали.
            if (aoAllowResize[1] == true)
            {
                // Изменение размеров выделенных комментариев по вертикали.
                aNewTop = CleanConnection(aNewTop, newuserEnvironment);
                if (aNewTop > aOldBottom)
                {
                    aNewTop = aOldBottom;
                }
            }

            if ((aNewRight != aOldRight) || (aNewTop != aOldTop))
            {
                // Был применён смещение точки мыши, позволившее изменить хотя бы один размер.

                // Формирование нового прямоугольника активной аннотации.
                EditConnection(this.activeNames, aOldLeft, aNewTop, aNewRight, aOldBottom);
                
                this.activeNames.ConnectIcon(false);

                // Корректировка буфера отображения для прорисовки активной аннотации.
                ExitIcon(aOldLeft, aNewTop > aOldTop ? aOldTop : aNewTop, aNewRight < aOldRight ? aOldRight : aNewRight, aOldBottom, true);
            }

            if (bound == true)
            {
                // Нужно сохранить размер выделенного прямоугольника.
                CheckProject();
            }
        }

        /// <summary>
        /// Метод изменяет размеры активной аннотации, перемещая её правую и (или) нижнюю границу.
        /// </summary>
        /// <param name="doesFrameWork">Смещение по горизонтали.</param>
        /// <param name="newuserEnvironment">Смещение по вертикали.</param>
        /// <param name="bound">Была ли отпущена кнопка мыши?</param>
        private void InsertControl(Int32 doesFrameWork, Int32 newuserEnvironment, Boolean bound)
        {
            if (SaveWindow() == false)
            {
                // Выделенная область не может быть изменена.
                return;
            }

            // Проверка того, что нужно сохранить пропорции.
            ConnectIcon(ref doesFrameWork, ref newuserEnvironment, true);

            Int32 aOldLeft = this.colorInstance.BuildAspect + this.activeNames.BuildAspect;
            Int32 aOldTop = this.colorInstance.UpdateMenu + this.activeNames.UpdateMenu;
            Int32 aOldRight = aOldLeft + this.activeNames.ConnectAssembly;
            Int32 aOldBottom = aOldTop + this.activeNames.ViewDockingPane;

            Int32 aNewRight = aOldRight;
            Int32 aNewBottom = aOldBottom;

            Boolean[] aoAllowResize = (Boolean[])this.activeNames.DetachXmlFile;

            // Проверка того, что возможно изменение размеров комментария по горизонтали.
            if (aoAllowResize[0] == true)
            {
                // Изменение размеров выделенных комментариев по горизонтали.
                aNewRight = RebuildForm(aNewRight, doesFrameWork);
                if (aNewRight < aOldLeft)
                {
                    aNewRight = aOldLeft;
                }
            }

            // Проверка того, что возможно изменение размеров комментария по вертикали.
            if (aoAllowResize[1] == true)
            {
                // Изменение размеров выделенных комментариев по вертикали.
                aNewBottom = ViewActivator(aNewBottom, newuserEnvironment);
                if (aNewBottom < aOldTop)
                {
                    aNewBottom = aOldTop;
                }
            }

            if ((aNewRight != aOldRight) || (aNewBottom != aOldBottom))
            {
                // Был применён смещение точки мыши, позволившее изменить хотя бы один размер.

                // Формирование нового прямоугольника активной аннотации.
                EditConnection(this.activeNames, aOldLeft, aOldTop, aNewRight, aNewBottom);
                
                this.activeNames.ConnectIcon(false);

                // Корректировка буфера отображения для прорисовки активной аннотации.
                ExitIcon(aOldLeft, aOldTop, aNewRight < aOldRight ? aOldRight : aNewRight, aNewBottom < aOldBottom ? aOldBottom : aNewBottom, true);
            }

            if (bound == true)
            {
                // Нужно сохранить размер выделенного прямоугольника.
                CheckProject();
            }
        }

        /// <summary>
        /// Метод изменяет размеры активной аннотации, перемещая её левую и (или) нижнюю границу.
        /// </summary>
        /// <param name="doesFrameWork">Смещение по горизонтали.</param>
        /// <param name="newuserEnvironment">Смещение по вертикали.</param>
        /// <param name="bound">Была ли отпущена кнопка мыши?</param>
        private void DetachXmlFile(Int32 doesFrameWork, Int32 newuserEnvironment, Boolean bound)
        {
            if (SaveWindow() == false)
            {
                // Выделенная область не может быть изменена.
                return;
            }

            // Проверка того, что нужно сохранить пропорции.
            ConnectIcon(ref doesFrameWork, ref newuserEnvironment, false);

            Int32 aOldLeft = this.colorInstance.BuildAspect + this.activeNames.BuildAspect;
            Int32 aOldTop = this.colorInstance.UpdateMenu + this.activeNames.UpdateMenu;
            Int32 aOldRight = aOldLeft + this.activeNames.ConnectAssembly;
            Int32 aOldBottom = aOldTop + this.activeNames.ViewDockingPane;

            Int32 aNewLeft = aOldLeft;
            Int32 aNewBottom = aOldBottom;

            Boolean[] aoAllowResize = (Boolean[])this.activeNames.DetachXmlFile;

            // Проверка того, что возможно изменение размеров комментария по горизонтали.
            if (aoAllowResize[0] == true)
            {
                // Изменение размеров выделенных комментариев по горизонтали.
                aNewLeft = AttachResource(aOldLeft, doesFrameWork);
                if (aNewLeft > aOldRight)
                {
                    aNewLeft = aOldRight;
                }
            }

            // Проверка того, что возможно изменение размеров комментария по вертикали.
            if (aoAllowResize[1] == true)
            {
                // Изменение размеров выделенных комментариев по вертикали.
                aNewBottom = ViewActivator(aNewBottom, newuserEnvironment);
                if (aNewBottom < aOldTop)
                {
                    aNewBottom = aOldTop;
                }
            }

            if ((aNewLeft != aOldLeft) || (aNewBottom != aOldBottom))
            {
                // Был применён смещение точки мыши, позволившее изменить хотя бы один размер.

                // Формирование нового прямоугольника активной аннотации.
                EditConnection(this.activeNames, aNewLeft, aOldTop, aOldRight, aNewBottom);
                
                this.activeNames.ConnectIcon(false);

                // Корректировка буфера отображения для прорисовки активной аннотации.
                ExitIcon(aNewLeft > aOldLeft ? aOldLeft : aNewLeft, aOldTop, aOldRight, aNewBottom < aOldBottom ? aOldBottom : aNewBottom, true);
            }

            if (bound == true)
            {
                // Нужно сохранить размер выделенного прямоугольника.
                CheckProject();
            }
        }

        /// <summary>
        /// Метод пересчитывает смещения так, чтобы сохранить пропорции активной аннотации, если это требуется.
        /// </summary>
        /// <param name="deltaX">Смещение по горизонтали.</param>
        /// <param name="deltaY">Смещение по вертикали.</param>
        /// <param name="sameDirection">Должны ли смещения по обеим осям иметь одинаковый знак?</param>
        private void ConnectIcon(ref Int32 deltaX, ref Int32 deltaY, Boolean sameDirection)
        {
            // When proportions are not fixed, the deltas are left as they are.
            if (this.activeNames.ViewActivator.InsertClient == true)
            {
                Double aRatio = this.activeNames.ChangeControl;
                Int32 aSignX = Math.Sign(deltaX);
                Int32 aSignY = Math.Sign(deltaY);
                Int32 aAbsX = Math.Abs(deltaX);
                Int32 aAbsY = Math.Abs(deltaY);
                // When proportions are fixed, both deltas are reset to zero. A move along one
                // axis, or in a direction not along the diagonal, changes nothing.
                deltaX = deltaY = 0;

                Boolean aDirectionMatches = sameDirection ? aSignX == aSignY : aSignX != aSignY;
                if ((aAbsX != 0) && (aAbsY != 0) && aDirectionMatches)
                {
                    // The larger delta decides, and the other is derived from the ratio and
                    // rounded. For example, with ratio 2.0, dx = 10 and dy = 3, dy becomes 5.
                    if (aAbsX > aAbsY)
                    {
                        aAbsY = (Int32)(aAbsX / aRatio + 0.5);
                    }
                    else
                    {
                        aAbsX = (Int32)(aAbsY * aRatio + 0.5);
                    }
                    deltaX = aSignX * aAbsX;
                    deltaY = aSignY * aAbsY;
                }
            }
        }

        /// <summary>
        /// Метод устанавливает новый прямоугольник аннотации.
        /// </summary>
        /// <param name="target">Аннотация.</param>
        /// <param name="left">Новая левая граница на экране.</param>
        /// <param name="top">Новая верхняя граница на экране.</param>
        /// <param name="right">Новая правая граница на экране.</param>
        /// <param name="bottom">Новая нижняя граница на экране.</param>
        private void EditConnection(ConfigInfo target, Int32 left, Int32 top, Int32 right, Int32 bottom)
        {
            PdfPoint aTopLeft = this.colorInstance.JoinDevice(left, top);
            PdfPoint aBottomRight = this.colorInstance.JoinDevice(right, bottom);
            PdfVisualRectangle aOldRect = this.activeNames.ViewActivator.Annotation.VisualRectangle;

            // Неизменённые границы берутся из исходного прямоугольника, чтобы избежать ошибок округления.
            if (target.BuildAspect == left - this.colorInstance.BuildAspect)
            {
                aTopLeft.X = aOldRect.Left;
            }
            if (target.UpdateMenu == top - this.colorInstance.UpdateMenu)
            {
                aTopLeft.Y = aOldRect.Top;
            }
            // When the pixel width is unchanged, the width is copied from the old rectangle
            // instead of being computed again from the pixel converted right edge.
            if (target.ConnectAssembly == right - left)
            {
                aBottomRight.X = aTopLeft.X + aOldRect.Width;
            }
            if (target.ViewDockingPane == bottom - top)
            {
                aBottomRight.Y = aTopLeft.Y + aOldRect.Height;
            }

            // The pixel geometry is updated only after the comparisons above, because they need
            // the old values.
            target.ViewActivator.SaveForm = true;
            target.BuildAspect = left - this.colorInstance.BuildAspect;
            target.UpdateMenu = top - this.colorInstance.UpdateMenu;
            target.ConnectAssembly = right - left;
            target.ViewDockingPane = bottom - top;

            PdfVisualRectangle aNewRect = new PdfVisualRectangle(aTopLeft.X, aTopLeft.Y, aBottomRight.X - aTopLeft.X, aBottomRight.Y - aTopLeft.Y);
            // Annotations with a standard appearance that allow it are resized through
            // VisualRectangle. All others get their /Rect written directly.
            if (target.ViewActivator.Annotation.HasStandardAppearance == true)
            {
                if (target.ViewActivator.DisablePartition == true)
                {
                    target.ViewActivator.Annotation.VisualRectangle = aNewRect;
                    return;
                }
            }

            PdfStandardRectangle aStandardRectangle = target.ViewActivator.Annotation.Page.ConvertVisualRectangleToStandardRectangle(aNewRect);
            target.ViewActivator.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(
                new Double[] { aStandardRectangle.LLX, aStandardRectangle.LLY, aStandardRectangle.URX, aStandardRectangle.URY });
        }

        /// <summary>
        /// Метод передаёт документу сведения об изменении размеров активной аннотации.
        /// </summary>
        private void CheckProject()
        {
            Dictionary<PdfVisualAnnotation, Int32> aPositions = new Dictionary<PdfVisualAnnotation, Int32>();
            // The index recorded is the position of the active annotation in the page's list,
            // together with its rectangle from before the resize.
            aPositions.Add(this.activeNames.ViewActivator, this.colorInstance.SplitTreeNode.IndexOf(this.activeNames));

            Dictionary<PdfVisualAnnotation, PdfVisualRectangle> aRectangles = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
            aRectangles.Add(this.activeNames.ViewActivator, this.propStoreCollection);

            TeltanexStack aSortData = new TeltanexStack(PaneManager.parentMessage, aPositions,
                this.colorInstance.TestSolution, this.colorInstance.TestSolution.EditMethod.Pages.IndexOf(this.colorInstance.TestSolution));
            aSortData.ConnectGroup = aRectangles;

            this.wrapperMap.Document.JoinActivator(aSortData, this.wrapperMap);
        }

        /// <summary>
        /// Метод перерисовывает указанную область страницы.
        /// </summary>
        /// <param name="left">Левая граница области.</param>
        /// <param name="top">Верхняя граница области.</param>
        /// <param name="right">Правая граница области.</param>
        /// <param name="bottom">Нижняя граница области.</param>
        /// <param name="resizing">Изменяются ли размеры активной аннотации?</param>
        private void ExitIcon(Int32 left, Int32 top, Int32 right, Int32 bottom, Boolean resizing)
        {
            // Корректировка размеров прямоугольника с учётом толщины рамки выделения.
            Int32 aAddale = 12;
            if (this.wrapperMap.AnnotationSelectionRectangleAppearance.Outline != null)
            {
                aAddale = (Int32)(this.wrapperMap.AnnotationSelectionRectangleAppearance.Outline.Width + aAddale);
            }

            using (Bitmap aDisplayBuffer = new Bitmap(
                right - left + 2 * aAddale,
                bottom - top + 2 * aAddale,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics aD = System.Drawing.Graphics.FromImage(aDisplayBuffer))
                {
                    aD.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    aD.TranslateTransform(-left + aAddale, -top + aAddale);

                    this.wrapperMap.ChangeGroup(aD,
                        new Rectangle(left - aAddale, top - aAddale, right - left + 2 * aAddale, bottom - top + 2 * aAddale),
                        resizing,
                        this.activeNames);
                }

                // Скопировать окончательное изображение в буфер отображения.
                using (System.Drawing.Graphics aD = this.wrapperMap.CreateGraphics())
                {
                    aD.DrawImageUnscaled(aDisplayBuffer, left - aAddale, top - aAddale);
                }
            }
        }

        /// <summary>
        /// Метод удаляет выделенные аннотации.
        /// </summary>
        private void RegisterFile()
        {
            // The selection is copied first because deleting an annotation may change
            // optionsEnabled while it is being looped over.
            ConfigInfo[] aSelected = new ConfigInfo[this.optionsEnabled.Count];
            this.optionsEnabled.CopyTo(aSelected, 0);
            foreach (ConfigInfo aItem in aSelected)
            {
                this.wrapperMap.TestTeltanex(aItem.ViewActivator);
            }
        }

        #endregion Методы для обработки выделенных элементов

        #region Действия пользователей интерфейса со свойствами выделенных аннотаций

        /// <summary>
        /// Обработчик вызова действия выравнивания аннотаций по левому краю.
        /// </summary>
        /// <param name="requestData">Координата X левого края.</param>
        internal void ChangeProject(Double requestData)
        {
            // Each command that aligns annotations builds the permission map again and drops it
            // afterwards. Annotations whose horizontal move is forbidden keep their position.
            if (CheckPage() == true)
            {
                // Перенос аннотации - возможен.
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[0] == true)
                    {
                        // Перемещение аннотаций по горизонтали.
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        aNewRect.Left = requestData;
                        aToProcess.ViewActivator.VisualRectangle = aNewRect;
                    }
                }

                this.cancelHandle.Clear();
                this.cancelHandle = null;
            }
        }

        /// <summary>
        /// Обработчик вызова действия выравнивания аннотаций по середине по горизонтали.
        /// </summary>
        /// <param name="requestData">Координата X середины.</param>
        internal void ExitEmulator(Double requestData)
        {
            if (CheckPage() == true)
            {
                // Перенос аннотации - возможен.
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[0] == true)
                    {
                        // Перемещение аннотаций по горизонтали.
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        // The rectangle's centre is placed on the given X. For example, with
                        // requestData = 300 and width 80, Left becomes 260.
                        aNewRect.Left = requestData - aNewRect.Width / 2;
                        aToProcess.ViewActivator.VisualRectangle = aNewRect;
                    }
                }

                this.cancelHandle.Clear();
                this.cancelHandle = null;
            }
        }

        /// <summary>
        /// Обработчик вызова действия выравнивания аннотаций по правому краю.
        /// </summary>
        /// <param name="requestData">Координата X правого края.</param>
        internal void CloneControl(Double requestData)
        {
            if (CheckPage() == true)
            {
                // Перенос аннотации - возможен.
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[0] == true)
                    {
                        // Перемещение аннотаций по горизонтали.
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        aNewRect.Left = requestData - aNewRect.Width;
                        aToProcess.ViewActivator.VisualRectangle = aNewRect;
                    }
                }

                this.cancelHandle.Clear();
                this.cancelHandle = null;
            }
        }

        /// <summary>
        /// Обработчик вызова действия выравнивания аннотаций по верхнему краю.
        /// </summary>
        /// <param name="requestData">Координата Y верхнего края.</param>
        internal void DisposeDomain(Double requestData)
        {
            if (CheckPage() == true)
            {
                // Перенос аннотации - возможен.
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[1] == true)
                    {
                        // Перемещение аннотаций по вертикали.
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        aNewRect.Top = requestData;
                        aToProcess.ViewActivator.VisualRectangle = aNewRect;
                    }
                }

                this.cancelHandle.Clear();
                this.cancelHandle = null;
            }
        }

        /// <summary>
        /// Обработчик вызова действия выравнивания аннотаций по середине по вертикали.
        /// </summary>
        /// <param name="requestData">Координата Y середины.</param>
        internal void CleanPane(Double requestData)
        {
            if (CheckPage() == true)
            {
                // Перенос аннотации - возможен.
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[1] == true)
                    {
                        // Перемещение аннотаций по вертикали.
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        aNewRect.Top = requestData - aNewRect.Height / 2;
                        aToProcess.ViewActivator.VisualRectangle = aNewRect;
                    }
                }

                this.cancelHandle.Clear();
                this.cancelHandle = null;
            }
        }

        /// <summary>
        /// Обработчик вызова действия выравнивания аннотаций по нижнему краю.
        /// </summary>
        /// <param name="requestData">Координата Y нижнего края.</param>
        internal void SortMethod(Double requestData)
        {
            if (CheckPage() == true)
            {
                // Перенос аннотации - возможен.
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[1] == true)
                    {
                        // Перемещение аннотаций по вертикали.
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        aNewRect.Top = requestData - aNewRect.Height;
                        aToProcess.ViewActivator.VisualRectangle = aNewRect;
                    }
                }

                this.cancelHandle.Clear();
                this.cancelHandle = null;
            }
        }

        /// <summary>
        /// Обработчик вызова действия центрирования аннотаций на странице по вертикали.
        /// </summary>
        internal void RemovePlugin()
        {
            // Only the annotations allowed to move vertically form the group. If none of them is,
            // nothing is moved.
            if (CheckPage() == true)
            {
                // Перенос аннотации - возможен.
                Double aHalfPageHeight = colorInstance.TestSolution.Page.Height / 2;

                PdfVisualRectangle aHalfOfAllAnnotations = null;
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[1] == true)
                    {
                        if (object.ReferenceEquals(aHalfOfAllAnnotations, null) == true)
                        {
                            aHalfOfAllAnnotations = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        }
                        else
                        {
                            aHalfOfAllAnnotations.Union(aToProcess.ViewActivator.VisualRectangle);
                        }
                    }
                }

                Double aNewTop = (object.ReferenceEquals(aHalfOfAllAnnotations, null) == true) ? 0 : aHalfPageHeight - aHalfOfAllAnnotations.Height / 2;
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[1] == true)
                    {
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        // The group is moved as one block, so the gaps between its members stay
                        // the same. Its top becomes half the page height minus half the group
                        // height.
                        aNewRect.Top = aNewTop + (aNewRect.Top - aHalfOfAllAnnotations.Top);
                        aToProcess.ViewActivator.VisualRectangle = aNewRect;
                    }
                }

                this.cancelHandle.Clear();
                this.cancelHandle = null;
            }
        }

        /// <summary>
        /// Обработчик вызова действия центрирования аннотаций на странице по горизонтали.
        /// </summary>
        internal void RebuildControl()
        {
            if (CheckPage() == true)
            {
                // Перенос аннотации - возможен.
                Double aHalfPageWidth = colorInstance.TestSolution.Page.Width / 2;

                PdfVisualRectangle aHalfOfAllAnnotations = null;
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[0] == true)
                    {
                        if (object.ReferenceEquals(aHalfOfAllAnnotations, null) == true)
                        {
                            aHalfOfAllAnnotations = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        }
                        else
                        {
                            aHalfOfAllAnnotations.Union(aToProcess.ViewActivator.VisualRectangle);
                        }
                    }
                }

                Double aNewLeft = (object.ReferenceEquals(aHalfOfAllAnnotations, null) == true) ? 0 : aHalfPageWidth - aHalfOfAllAnnotations.Width / 2;
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[0] == true)
                    {
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        aNewRect.Left = aNewLeft + (aNewRect.Left - aHalfOfAllAnnotations.Left);
                        aToProcess.ViewActivator.VisualRectangle = aNewRect;
                    }
                }

                this.cancelHandle.Clear();
                this.cancelHandle = null;
            }
        }

        /// <summary>
        /// Обработчик вызова действия центрирования аннотаций на странице по обеим осям.
        /// </summary>
        internal void SelectMenuItem()
        {
            if (CheckPage() == true)
            {
                // Перенос аннотации - возможен.
                Double aHalfPageHeight = colorInstance.TestSolution.Page.Height / 2;
                Double aHalfPageWidth = colorInstance.TestSolution.Page.Width / 2;

                PdfVisualRectangle aHalfOfAllAnnotations = null;
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    Boolean[] aObj = (Boolean[])aToProcess.DetachXmlFile;
                    // Only annotations that are allowed to move on both axes are centred together.
                    if (aObj[0] == true && aObj[1] == true)
                    {
                        if (object.ReferenceEquals(aHalfOfAllAnnotations, null) == true)
                        {
                            aHalfOfAllAnnotations = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        }
                        else
                        {
                            aHalfOfAllAnnotations.Union(aToProcess.ViewActivator.VisualRectangle);
                        }
                    }
                }

                Double aNewLeft = (object.ReferenceEquals(aHalfOfAllAnnotations, null) == true) ? 0 : aHalfPageWidth - aHalfOfAllAnnotations.Width / 2;
                Double aNewTop = (object.ReferenceEquals(aHalfOfAllAnnotations, null) == true) ? 0 : aHalfPageHeight - aHalfOfAllAnnotations.Height / 2;
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[0] == true && ((Boolean[])aToProcess.DetachXmlFile)[1] == true)
                    {
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);

                        aNewRect.Left = aNewLeft + (aNewRect.Left - aHalfOfAllAnnotations.Left);
                        aNewRect.Top = aNewTop + (aNewRect.Top - aHalfOfAllAnnotations.Top);

                        aToProcess.ViewActivator.VisualRectangle = aNewRect;
                    }
                }

                this.cancelHandle.Clear();
                this.cancelHandle = null;
            }
        }

        /// <summary>
        /// Обработчик вызова действия равномерного распределения аннотаций по вертикали.
        /// </summary>
        internal void CloseTextFile()
        {
            // cancelHandle is cleared afterwards, so a later move or alignment builds a new
            // permission map.
            if (CheckPage() == true)
            {
                // Перенос аннотации - возможен.
                Double distanceToBeTotal = 0;
                List<ConfigInfo> selectedCommentsList = new List<ConfigInfo>();
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[1] == true)
                    {
                        selectedCommentsList.Add(aToProcess);
                        distanceToBeTotal += (Double)aActive.Value.Height;
                    }
                }

                // At least three annotations are needed. The first and the last stay in place and
                // the middle ones are spaced out.
                if (selectedCommentsList.Count > 2)
                {
                    selectedCommentsList.Sort(new ActivatorInfo());

                    ConfigInfo theFirstComment = selectedCommentsList[0];
                    ConfigInfo theLastComment = selectedCommentsList[selectedCommentsList.Count - 1];

                    // The gap equals the span minus the total height of all the annotations,
                    // divided by the number of gaps. For example, with a span of 300, heights
                    // totalling 150 and 4 items, the gap is 50.
                    Double distancePerComment = (
                        theLastComment.ViewActivator.VisualRectangle.Top
                        + theLastComment.ViewActivator.VisualRectangle.Height
                        - theFirstComment.ViewActivator.VisualRectangle.Top
                        - distanceToBeTotal)
                        / (selectedCommentsList.Count - 1);

                    Double iterationFollowingTop = theFirstComment.ViewActivator.VisualRectangle.Top
                        + theFirstComment.ViewActivator.VisualRectangle.Height + distancePerComment;

                    // The loop includes the last annotation, which is placed again on the computed
                    // position. Rounding can move it slightly from its old place.
                    for (Int32 i = 1; i < selectedCommentsList.Count; i++)
                    {
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(selectedCommentsList[i].ViewActivator.VisualRectangle);
                        aNewRect.Top = iterationFollowingTop;
                        selectedCommentsList[i].ViewActivator.VisualRectangle = aNewRect;

                        iterationFollowingTop += aNewRect.Height + distancePerComment;
                    }
                }

                this.cancelHandle.Clear();
                this.cancelHandle = null;
            }
        }


        /// <summary>
        /// Обработчик вызова действия равномерного распределения аннотаций по горизонтали.
        /// </summary>
        internal void EnableBitmap()
        {
            // cancelHandle is cleared afterwards, so a later move or alignment builds a new
            // permission map.
            if (CheckPage() == true)
            {
                // Перенос аннотации - возможен.
                Double distanceToBeTotal = 0;
                List<ConfigInfo> selectedCommentsList = new List<ConfigInfo>();
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.cancelHandle)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[0] == true)
                    {
                        selectedCommentsList.Add(aToProcess);
                        distanceToBeTotal += (Double)aActive.Value.Width;
                    }
                }

                if (selectedCommentsList.Count > 2)
                {
                    selectedCommentsList.Sort(new DialogLayout());

                    ConfigInfo theFirstComment = selectedCommentsList[0];
                    ConfigInfo theLastComment = selectedCommentsList[selectedCommentsList.Count - 1];

                    // The gap equals the span minus the total width of all the annotations,
                    // divided by the number of gaps. For example, with a span of 400, widths
                    // totalling 250 and 4 items, the gap is 50.
                    Double distancePerComment = (
                        theLastComment.ViewActivator.VisualRectangle.Left
                        + theLastComment.ViewActivator.VisualRectangle.Width
                        - theFirstComment.ViewActivator.VisualRectangle.Left
                        - distanceToBeTotal)
                        / (selectedCommentsList.Count - 1);

                    Double iterationFollowingTop = theFirstComment.ViewActivator.VisualRectangle.Left
                        + theFirstComment.ViewActivator.VisualRectangle.Width + distancePerComment;

                    for (Int32 i = 1; i < selectedCommentsList.Count; i++)
                    {
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(selectedCommentsList[i].ViewActivator.VisualRectangle);
                        aNewRect.Left = iterationFollowingTop;
                        selectedCommentsList[i].ViewActivator.VisualRectangle = aNewRect;

                        iterationFollowingTop += aNewRect.Width + distancePerComment;
                    }
                }

                this.cancelHandle.Clear();
                this.cancelHandle = null;
            }
        }

        /// <summary>
        /// Обработчик вызова действия установки одинаковой ширины аннотаций.
        /// </summary>
        /// <param name="overflow">Ширина прямоугольника.</param>
        internal void TestTeltanex(Double overflow)
        {
            // Only annotations allowed to change width are changed. Left stays the same, so each
            // annotation grows or shrinks to the right.
            if (EnableToolbox(true, false) == true)
            {
                // Изменение размеров возможно.
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.childHandler)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[0] == true)
                    {
                        // Регулировка размера по горизонтали.
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        aNewRect.Width = overflow;
                        aToProcess.ViewActivator.VisualRectangle = aNewRect;
                    }
                }

                this.childHandler.Clear();
                this.childHandler = null;
            }
        }

        /// <summary>
        /// Обработчик вызова действия установки одинаковой высоты аннотаций.
        /// </summary>
        /// <param name="overflow">Высота прямоугольника.</param>
        internal void LoadProcess(Double overflow)
        {
            // Only annotations allowed to change height are changed. Top stays the same, so each
            // annotation grows or shrinks downward.
            if (EnableToolbox(false, true) == true)
            {
                // Изменение размеров возможно.
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.childHandler)
                {
                    ConfigInfo aToProcess = aActive.Key;
                    if (((Boolean[])aToProcess.DetachXmlFile)[1] == true)
                    {
                        // Регулировка размера по вертикали.
                        PdfVisualRectangle aNewRect = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);
                        aNewRect.Height = overflow;
                        aToProcess.ViewActivator.VisualRectangle = aNewRect;
                    }
                }

                this.childHandler.Clear();
                this.childHandler = null;
            }
        }

        /// <summary>
        /// Обработчик вызова действия установки одинаковых размеров аннотаций.
        /// </summary>
        /// <param name="minimum">Ширина прямоугольника.</param>
        /// <param name="property">Высота прямоугольника.</param>
        internal void CheckBitmap(Double minimum, Double property)
        {
            // Each axis is applied only where it is allowed, so an annotation that can change only
            // its width keeps its height.
            if (EnableToolbox(true, true) == true)
            {
                // Изменение размеров возможно.
                foreach (KeyValuePair<ConfigInfo, PdfVisualRectangle> aActive in this.childHandler)
                {
                    ConfigInfo aToProcess = aActive.Key;

                    Boolean[] aoAllowResize = (Boolean[])aToProcess.DetachXmlFile;

                    PdfVisualRectangle aNewRect = new PdfVisualRectangle(aToProcess.ViewActivator.VisualRectangle);

                    // Регулировка размера по ширине.
                    if (aoAllowResize[0] == true)
                    {
                        aNewRect.Width = minimum;
                    }

                    // Регулировка размера по высоте.
                    if (aoAllowResize[1] == true)
                    {
                        aNewRect.Height = property;
                    }

                    aToProcess.ViewActivator.VisualRectangle = aNewRect;
                }

                this.childHandler.Clear();
                this.childHandler = null;
            }
        }

        #endregion Действия пользователей интерфейса со свойствами выделенных аннотаций

    }
}
