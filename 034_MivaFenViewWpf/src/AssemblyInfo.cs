using System;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Структура содержит координаты области в пространстве.
    /// </summary>
    struct AssemblyInfo
    {
        /// <summary>
        /// Положение.
        /// </summary>
        private MethodResolver location;

        /// <summary>
        /// Размер.
        /// </summary>
        private TemplateContext size;

        #region Конструкторы.

        /// <summary>
        /// Создает объект структуры области.
        /// </summary>
        /// <param name="x">Координата x.</param>
        /// <param name="y">Координата y.</param>
        /// <param name="width">Ширина.</param>
        /// <param name="height">Высота.</param>
        public AssemblyInfo(int x, int y, int width, int height)
        {
            this.location = new MethodResolver(x, y);
            this.size = new TemplateContext(width, height);
        }

        /// <summary>
        /// Создает объект структуры области.
        /// </summary>
        /// <param name="location">Положение.</param>
        /// <param name="size">Размер.</param>
        public AssemblyInfo(MethodResolver location, TemplateContext size)
        {
            this.location = location;
            this.size = size;
        }

        #endregion

        #region Методы доступа и изменения.

        /// <summary>
        /// Возвращает или задает положение.
        /// </summary>
        internal MethodResolver UncheckActivity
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

        /// <summary>
        /// Возвращает или задает размер.
        /// </summary>
        internal TemplateContext BatchBuildTemplate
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

        /// <summary>
        /// Возвращает или задает координату x.
        /// </summary>
        internal int CloneSelection
        {
            get
            {
                return this.location.X;
            }
            set
            {
                this.location.X = value;
            }
        }

        /// <summary>
        /// Возвращает или задает координату y.
        /// </summary>
        internal int NavigateMemory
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

        /// <summary>
        /// Возвращает или задает ширину.
        /// </summary>
        internal int UnregisterBuilder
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

        /// <summary>
        /// Возвращает или задает высоту.
        /// </summary>
        internal int DisablePackage
        {
            get
            {
                return this.size.Height;
            }
            set
            {
                size.Height = value;
            }
        }

        #endregion

        /// <summary>
        /// Заменяет текущую область её пересечением с другой областью.
        /// </summary>
        /// <param name="area">Область с которой необходимо определить пересечение.</param>
        internal void AllocateAction(AssemblyInfo area)
        {
            int x = Math.Max(this.CloneSelection, area.CloneSelection);
            int y = Math.Max(this.NavigateMemory, area.NavigateMemory);
            int width = Math.Min(this.CloneSelection + this.UnregisterBuilder, area.CloneSelection + area.UnregisterBuilder);
            int height = Math.Min(this.NavigateMemory + this.DisablePackage, area.NavigateMemory + area.DisablePackage);

            if (x > width || y > height)
            {
                height = width = y = x = 0;
            }

            this.location.X = x;
            this.location.Y = y;

            this.size.Width = width - x;
            this.size.Height = height - y;
        }

        /// <summary>
        /// Определяет, имеет ли текущая область пересечение с другой областью.
        /// </summary>
        /// <param name="area">Область с которой необходимо проверить наличие пересечения.</param>
        /// <returns>True - есть пересечение, False - нет.</returns>
        internal bool UncheckBookmark(AssemblyInfo area)
        {
            int x1 = Math.Max(this.CloneSelection, area.CloneSelection);
            int y1 = Math.Max(this.NavigateMemory, area.NavigateMemory);
            int x2 = Math.Min(this.CloneSelection + this.UnregisterBuilder, area.CloneSelection + area.UnregisterBuilder);
            int y2 = Math.Min(this.NavigateMemory + this.DisablePackage, area.NavigateMemory + area.DisablePackage);

            return (x1 < x2 && y1 < y2);
        }

        /// <summary>
        /// Возвращает признак того, имеет ли структура нулевую ширину или высоту.
        /// </summary>
        internal bool ListMenu
        {
            get
            {
                return this.UnregisterBuilder == 0 || this.DisablePackage == 0;
            }
        }

        /// <summary>
        /// Определяет область, охватывающую обе заданные области.
        /// </summary>
        /// <param name="first">Первая область.</param>
        /// <param name="second">Вторая область.</param>
        /// <returns>Структура, содержащая координаты объединения областей.</returns>
        internal static AssemblyInfo Change(AssemblyInfo first, AssemblyInfo second)
        {
            int x1 = Math.Min(first.CloneSelection, second.CloneSelection);
            int y1 = Math.Min(first.NavigateMemory, second.NavigateMemory);
            int x2 = Math.Max(first.CloneSelection + first.UnregisterBuilder, second.CloneSelection + second.UnregisterBuilder);
            int y2 = Math.Max(first.NavigateMemory + first.DisablePackage, second.NavigateMemory + second.DisablePackage);

            return new AssemblyInfo(x1, y1, x2 - x1, y2 - y1);
        }
    }
}
