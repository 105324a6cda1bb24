namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Точка пула.
    /// </summary>
    internal class GroupProvider
    {
        /// <summary>
        /// Координата X точки.
        /// </summary>
		internal double x;
        /// <summary>
        /// Координата Y точки.
        /// </summary>
		internal double y;

        /// <summary>
        /// Тип точки.
        /// </summary>
		internal int type;

        /// <summary>
        /// Следующая точка в списке.
        /// </summary>
		internal GroupProvider next;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="x">Координата X точки.</param>
        /// <param name="y">Координата Y точки.</param>
        /// <param name="type">Тип точки.</param>
		internal GroupProvider(double x, double y, int type)
		{
			// BitmapTable overwrites x, y and type in place on reuse, so a held reference shows
			// new values after a rewind. next links items in pool order.
			this.x = x;
			this.y = y;
			this.type = type;
		}
    }
}
