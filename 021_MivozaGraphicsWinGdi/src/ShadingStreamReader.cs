using MivaFen;

using MivaFen.Core;

using MivaFen.Core.Cos;

using MivaFen.Graphics;

using MivaFen.PdfFunctions;

using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi {
  /// <summary>
  /// Decodes packed mesh points from a shading stream. Initialize must return true before any read
  /// or NoMoreData, because the bit reader is created only there.
  /// </summary>
  internal class ShadingStreamReader {

    /// <summary>

    /// Количество битов на координату точки.

    /// </summary>

    int bitsPerCoordinate;

    /// <summary>

    /// Количество битов на компонент цвета.

    /// </summary>

    int bitsPerComponent;

    /// <summary>

    /// Количество битов на флаг.

    /// </summary>

    int bitsPerFlag;

    /// <summary>

    /// Количество компонентов цвета.

    /// </summary>

    int componentCount;

    /// <summary>

    /// Максимальное значение координаты точки.

    /// </summary>

    int coordinateMask;

    /// <summary>

    /// Максимальное значение компонента цвета.

    /// </summary>

    int componentMask;

    /// <summary>

    /// Минимальная координата x точки.

    /// </summary>

    double xMin;

    /// <summary>

    /// Максимальная координата x точки.

    /// </summary>

    double xMax;

    /// <summary>

    /// Минимальная координата y точки.

    /// </summary>

    double yMin;

    /// <summary>

    /// Максимальная координата y точки.

    /// </summary>

    double yMax;

    /// <summary>

    /// Массив минимальных значений цвета.

    /// </summary>

    double[] componentMin;

    /// <summary>

    /// Массив максимальных значений цвета.

    /// </summary>

    double[] componentMax;

    /// <summary>

    /// Цветовое пространство.

    /// </summary>

    PdfColorSpace colorSpace;

    /// <summary>

    /// Функции для расчёта цвета.

    /// </summary>

    PdfFunction[] functions;

    /// <summary>

    /// Битовый поток.

    /// </summary>

    BitStreamReader bitReader;

    internal ShadingStreamReader() {

    }

    internal bool NoMoreData {

      get {

        return bitReader.NoMoreData;

      }

    }

    /// <summary>
    /// Returns false when the shading is not a stream, when the bit sizes or component count are
    /// out of range, or when the Decode array does not fit. Fields set before the failing check
    /// keep their new values.
    /// </summary>
    internal bool Initialize(GraphicShading shading) {

      var image = shading.CosShading as PdfCosStream;

      if (image == null) {

        return false;

      }

      // A missing BitsPerCoordinate defaults to 0 and is rejected below, so that key is
      // effectively required.
      this.bitsPerCoordinate = (int)image.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);

      bitsPerComponent = (int)image.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);

      bitsPerFlag = (int)image.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

      // Количество битов координаты и цвета должно быть больше нуля.

      if (this.bitsPerCoordinate == 0 || bitsPerComponent == 0) {

        return false;

      }

      // Количество цветов для точки.

      componentCount = shading.ColorSpace.ColorComponentCount;

      // ReadColor uses a fixed buffer of 8 colour values, so more components could not be stored.
      if (componentCount > 8) {

        return false;

      }

      // This must run before the Decode length check, which depends on componentCount.
      if (shading.Functions.Length != 0) {

        // При использовании функций цвет задаётся одним значением.

        componentCount = 1;

      }

      // Максимальное значение координат точки.

      coordinateMask = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;

      // Максимальное значение цвета.

      componentMask = (1 << bitsPerComponent) - 1;

      // Массив Decode.

      var decode = image[PdfNames.Decode] as PdfCosArray;

      // Проверяем наличие нужных значений в массиве.

      if (decode == null || decode.Length != 4 + componentCount * 2) {

        return false;

      }

      // Координатные точки.

      xMin = decode.GetElementAsNumber(0);

      xMax = decode.GetElementAsNumber(1);

      yMin = decode.GetElementAsNumber(2);

      yMax = decode.GetElementAsNumber(3);

      // Массив иммет значения цветов.

      componentMin = new double[componentCount];

      componentMax = new double[componentCount];

      for (int i = 0; i < componentCount; i++) {

        componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);

        componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);

      }

      // Битовый поток.

      bitReader = new BitStreamReader(image.DecodedStream);

      // The stream is read from its start; each Initialize call builds a new reader.
      bitReader.Init();

      // Цветовое пространство.

      colorSpace = shading.ColorSpace;

      // Функции.

      functions = shading.Functions;

      return true;

    }

    /// <summary>

    /// Считать флаг точки.

    /// </summary>

    /// <returns>Значение флага.</returns>

    private int ReadFlag() {

      // Значение должно быть в диапазоне 0 - 3.

      return bitReader.ReadBits(bitsPerFlag) & 3;

    }

    /// <summary>

    /// Считать координаты точки.

    /// </summary>

    /// <param name="x">X - координата.</param>

    /// <param name="y">Y - координата.</param>

    private void ReadCoordinates(ref double x, ref double y) {

      // Высчитываем координату x и y

      x = xMin + (uint)bitReader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMask;

      // The raw value is scaled linearly into the Decode range. With 8 bits and xMin 0, xMax 100,
      // a raw 255 gives 100 and a raw 51 gives 20.
      y = yMin + (uint)bitReader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMask;

    }

    /// <summary>

    /// Считать цвет точки.

    /// </summary>

    /// <param name="red">Красная составляющая.</param>

    /// <param name="green">Зелёная составляющая.</param>

    /// <param name="blue">Синяя составляющая.</param>

    /// <param name="colorCount">Количество цветов.</param>

    private void ReadColor(ref double red, ref double green, ref double blue, int colorCount) {

      // Высчитываем цвет.

      // В теории может быть неограниченное количество цветов, но используем 8.

      double[] colors = new double[8];

      // Значения цветов.

      for (int i = 0; i < this.componentCount; i++) {

        // Slots past componentCount stay 0 in the 8-value buffer.
        colors[i] = componentMin[i] + bitReader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / componentMask;

      }

      byte[] rgb = new byte[3];

      if (functions.Length == 1) {

        // One function gives all components from the decoded value.
        colors = functions[0].Calculate(colors);

      } else if (functions.Length != 0) {

        // An array holds one function per colour component.
        double[] input = colors;
        colors = new double[8];
        for (int i = 0; i < functions.Length; i++)
          colors[i] = functions[i].Calculate(input)[0];

      }

      colorSpace.ConvertToRgb(colors, 0, rgb, 0, colorCount);

      // The RGB bytes are scaled back to the 0 to 1 range stored in the vertex.
      red = rgb[0] / 255.0;

      green = rgb[1] / 255.0;

      blue = rgb[2] / 255.0;

    }

    /// <summary>
    /// The order is fixed: flag, coordinates, colour, then byte alignment. It returns the flag
    /// reduced to 0 to 3.
    /// </summary>
    internal int ReadFlaggedVertex(ShadingVertex vertex, PdfMatrix matrix, int colorCount) {

      // Считываем флаг.

      int flag = ReadFlag();

      // Рассчитываем координаты.

      ReadCoordinates(ref vertex.X, ref vertex.Y);

      // The transform runs after decoding, so the Decode bounds apply in shading space.
      matrix.TransformPoint(ref vertex.X, ref vertex.Y);

      // Устанавливаем цвет.

      ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);

      // Each vertex record starts on a byte boundary, so leftover bits are skipped.
      bitReader.ByteAlign();

      return flag;

    }

    /// <summary>

    /// Найти точки.

    /// </summary>

    /// <param name="vertices">Найденные точки.</param>

    /// <param name="startIndex">Начальный индекс в списке.</param>

    /// <param name="count">Количество точек.</param>

    /// <param name="matrix">Матрица преобразования координат.</param>

    /// <param name="colorCount">Количество цветов на точку.</param>

    /// <returns>Присутствуют ли все точки.</returns>

    internal bool ReadVertices(ShadingVertex[] vertices, int startIndex, int count, PdfMatrix matrix, int colorCount) {

      // Остальные вершины.

      for (int i = startIndex; i < startIndex + count; i++) {

        // Присутствуют ли все точки.

        if (bitReader.NoMoreData) {

          // Vertices read before this point have already been overwritten in the array.
          return false;

        }

        // Рассчитываем координаты.

        ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);

        matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

        // Устанавливаем цвет.

        ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);

        bitReader.ByteAlign();

      }

      return true;

    }

  }

}
