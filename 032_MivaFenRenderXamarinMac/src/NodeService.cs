namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Fills part of a byte buffer with one value; callers use it to clear a stretch of an image
    /// row.
    /// </summary>
    internal class NodeService
    {
        /// <summary>
        /// Заполняет буфер изображения пустыми пикселами.
        /// </summary>
        /// <param name="destinationArray">Буфер изображения (тип данных byte[])</param>
        /// <param name="index">Смещение в буфере</param>
        /// <param name="clearedValue">Очищаемое значение пиксела.</param>
        /// <param name="length">Длина очищаемого строки в пикселах.</param>
        internal static void AllocateBuilder(byte[] destinationArray, int index, byte clearedValue,
            int length)
        {
            // No bounds checks here: index + length must not exceed the array length, or the loop
            // throws partway through. A length of zero or less writes nothing.
            for (var i = 0; i < length; i++)
                destinationArray[index + i] = clearedValue;
        }
    }
}
