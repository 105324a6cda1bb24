namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Параметры точки.
    /// </summary>
    class OptionsEventArgs
    {
        /// <summary>
        /// In ActionManager: 1 for MoveTo, 2 for LineTo, 79 for the close marker. Flattened curve
        /// points may also carry 0x80.
        /// </summary>
        internal int type;
        internal double x;

        internal double y;

        internal OptionsEventArgs next;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="x">Координата X точки.</param>
        /// <param name="y">Координата Y точки.</param>
        /// <param name="type">Тип точки.</param>
        internal OptionsEventArgs(double x, double y, int type)
        {
            this.type = type;
            this.x = x;
            this.y = y;
        }
    }
}
