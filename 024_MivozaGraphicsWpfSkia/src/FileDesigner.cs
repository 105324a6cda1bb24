namespace Mivoza.Graphics.Wpf.Skia
{
	using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
	using MivaFen.Rendering.Core;

    /// <summary>
    /// Reads mesh-shading vertices. OpenStream must succeed before any read, since it sets up the
    /// reader, ranges and functions.
    /// </summary>
    internal class FileDesigner
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int maxCoordinate;
        private int maxComponent;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private Pdf.PdfFunctions.PdfFunction[] functions;
        private BitStreamReader reader;

        /// <summary>
        /// Возвращает значение, которое показывает, что данные потока исчерпаны.
        /// </summary>
        internal bool HideSolution
        {
            get { return reader.NoMoreData; }
        }

        internal bool OpenStream (GraphicShading shading)
        {
            PdfCosStream cosStream = shading.CosShading as PdfCosStream;
            if (cosStream == null)
            {
                return false;
            }
            // Получение параметров кодирования данных заливки.
            bitsPerCoordinate = ((int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0));
            // When a key is absent the defaults apply: 0 bits per coordinate, which makes
            // OpenStream return false; 10 bits per component; and 1 bit per flag.
            bitsPerComponent = ((int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10));
            bitsPerFlag = ((int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1));

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed 8-slot buffer, so more components than that are
            // refused.
            if (componentCount > 8)
            {
                return false;
            }
            // With functions present, each vertex carries a single parametric value instead of one
            // value per colour component.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }
            // Установление максимальных закодированных значений координат и компонент цвета.
            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;
            // Диапазоны декодирования координат и компонент цвета.
            PdfCosArray decode = cosStream[PdfNames.Decode] as PdfCosArray;
            // The layout is xmin, xmax, ymin, ymax followed by a min/max pair for each component;
            // with 1 component the array must have 6 entries.
            if(decode == null || decode.Length != 4 + componentCount * 2)
            {
                return false;
            }
            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i]     = decode.GetElementAsNumber(i * 2 + 5);
            }
            reader = new BitStreamReader(cosStream.DecodedStream);
            reader.Init();
            colorSpace      = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        /// <summary>
        /// Считывает флаг вершины из потока и возвращает его младшие два бита.
        /// </summary>
        /// <returns>Младшие два бита флага.</returns>
        private int ReadFlag ()
        {
            // Only flag values 0–3 matter, so higher bits are masked off.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Извлекает координаты вершины из потока и переводит их в диапазон, заданный массивом Decode.
        /// </summary>
        /// <param name="x">переменная для хранения полученной координаты по оси X.</param>
        /// <param name="y">переменная для хранения полученной координаты по оси Y.</param>
        private void ReadCoordinates (ref double x, ref double y)
        {
            // Получение координат вершины по осям X и Y.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            // A raw value is mapped linearly. With 8 bits, a range of 0..100 and a raw 255, the
            // result is 100; a raw 0 gives xMin.
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        /// <summary>
        /// Извлекает цвет вершины из потока и преобразует его в RGB. Если у заливки заданы функции,
        /// считанное значение сначала передается последней из них.
        /// </summary>
        /// <param name="r">переменная для хранения красной компоненты цвета.</param>
        /// <param name="g">переменная для хранения зеленой компоненты цвета.</param>
        /// <param name="b">переменная для хранения синей компоненты цвета.</param>
        /// <param name="colorComponentCount">количество компонент цвета для преобразования в RGB.</param>
        private void ReadColor (ref double r, ref double g, ref double b, int colorComponentCount)
        {
            int index;

            double[] names = new double[8];

            for (index = 0; index < componentCount; index++)
            {
                // Only slots below componentCount are filled; the rest stay 0.
                names[index] = componentMin[index] + reader.ReadBits(bitsPerComponent) * (componentMax[index] - componentMin[index]) / maxComponent;
            }
            byte[] rgb = new byte[3];
            // Если функции заданы.
            if (functions.Length == 1)
            {
                // A single function's output replaces the component buffer.
                names = functions[0].Calculate(names);
            }
            else if (functions.Length != 0)
            {
                // An array of functions gives one component each.
                double[] input = names;
                names = new double[8];
                for (index = 0; index < functions.Length; index++)
                {
                    names[index] = functions[index].Calculate(input)[0];
                }
            }
            colorSpace.ConvertToRgb(names, 0, rgb, 0, colorComponentCount);
            // The rgb bytes from ConvertToRgb are scaled down to the 0..1 range.
            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }

        /// <summary>
        /// Извлекает флаг и очередную вершину из потока.
        /// </summary>
        /// <param name="vertex">буфер для хранения вершины.</param>
        /// <param name="matrix">матрица преобразования координат вершины.</param>
        /// <param name="colorComponentCount">количество компонент цвета.</param>
        /// <returns>Флаг вершины.</returns>
        internal int ReduceControl (CommandCollection vertex, PdfMatrix matrix, int colorComponentCount)
        {
            // Order matters here: flag, coordinates, colour, then byte alignment, because each
            // vertex record starts on a byte boundary.
            int value = ReadFlag();
            ReadCoordinates(ref vertex.generator, ref vertex.currentManager);
            matrix.TransformPoint(ref vertex.generator, ref vertex.currentManager);
            ReadColor(ref vertex.parentAddress, ref vertex.syncObjectLength, ref vertex.childName, colorComponentCount);
            reader.ByteAlign();
            return value;
        }

        /// <summary>
        /// Извлекает из потока заданное количество вершин.
        /// </summary>
        /// <param name="vertices">массив для хранения вершин.</param>
        /// <param name="start">Индекс массива, начиная с которого заносятся считанные вершины.</param>
        /// <param name="count">Количество считываемых вершин.</param>
        /// <param name="matrix">матрица преобразования координат вершин.</param>
        /// <param name="colorComponentCount">количество компонент цвета.</param>
        /// <returns>False, если закончился поток.</returns>
        internal bool ClosePage (CommandCollection[] vertices, int start, int count, PdfMatrix matrix, int colorComponentCount)
        {
            // Reads vertices without flags into slots start through start + count - 1; it returns
            // false as soon as the data ends, which leaves the remaining slots unchanged.
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData) return false;
                ReadCoordinates(ref vertices[i].generator, ref vertices[i].currentManager);
                matrix.TransformPoint(ref vertices[i].generator, ref vertices[i].currentManager);
                ReadColor(ref vertices[i].parentAddress, ref vertices[i].syncObjectLength, ref vertices[i].childName, colorComponentCount);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
