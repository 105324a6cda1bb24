/*
 * Builds a QR code bitmap from string or byte content. The first two overloads turn the PDF
 * error-correction enum into a DeviceManager value and the character set into an encoding name,
 * store both in a hints dictionary, and call the width/height overloads. Those overloads read the
 * correction back out of the hints, have MemoryToken.ToggleDockingPane fill an XmlFileStream, and
 * pass it to RenderMatrix. RenderMatrix scales the module matrix by a whole-number factor into an
 * ImageManager, adding margins, and writes 0 for dark pixels and -1 for light ones.
 */
namespace MivaFen.Uwp
{
    using Graphics;
    using System;
    using System.Collections.Generic;

    /// <summary> 
    /// Class that generates QR Codes. 
    /// </summary> 
    internal sealed class IconContext
    {

        private const Int32 QuietZoneSize = 4;

        public IconContext() { }

        internal ImageManager DisposeStore(String content, PdfQrBarcodeErrorCorrectionLevel errorCorrectionLevel, PdfQrBarcodeCharacterSet characterSet, int marginLeft, int marginRight, int marginTop, int marginBottom)
        {
            // DeviceManager.childSession is kept for any level other than M, Q or H.
            DeviceManager correction = DeviceManager.childSession;
            switch (errorCorrectionLevel)
            {
                case PdfQrBarcodeErrorCorrectionLevel.M:
                    correction = DeviceManager.firstId;
                    break;
                case PdfQrBarcodeErrorCorrectionLevel.Q:
                    correction = DeviceManager.query;
                    break;
                case PdfQrBarcodeErrorCorrectionLevel.H:
                    correction = DeviceManager.windowEnabled;
                    break;
            }

            // Any character set other than Cp437 or ShiftJIS keeps ISO-8859-1.
            String encoding = "ISO-8859-1"; /// the encoding defined by default 
            switch (characterSet)
            {
                case PdfQrBarcodeCharacterSet.Cp437:
                    encoding = "Cp437"; break;
                case PdfQrBarcodeCharacterSet.ShiftJIS:
                    encoding = "Shift_JIS"; break;
                case PdfQrBarcodeCharacterSet.ISO88591:
                    encoding = "ISO-8859-1"; break;
            }
            // The encoding goes under QueueType.firstId and the correction under
            // QueueType.childSession. Width and height are passed as 1, so Math.Max in
            // RenderMatrix sizes the image from the matrix plus margins alone.
            Dictionary<QueueType, Object> hints = new Dictionary<QueueType, Object>();
            hints[QueueType.firstId] = encoding;
            hints[QueueType.childSession] = correction;
            return DisposeStore(content, 1, 1, hints, marginLeft, marginRight, marginTop, marginBottom);
        }

        internal ImageManager DisposeStore(byte[] content, PdfQrBarcodeErrorCorrectionLevel errorCorrectionLevel, int marginLeft, int marginRight, int marginTop, int marginBottom)
        {
            DeviceManager correction = DeviceManager.childSession;
            switch (errorCorrectionLevel)
            {
                case PdfQrBarcodeErrorCorrectionLevel.M:
                    correction = DeviceManager.firstId;
                    break;
                case PdfQrBarcodeErrorCorrectionLevel.Q:
                    correction = DeviceManager.query;
                    break;
                case PdfQrBarcodeErrorCorrectionLevel.H:
                    correction = DeviceManager.windowEnabled;
                    break;
            }

            // Byte content gets no encoding hint; only the correction is passed.
            Dictionary<QueueType, Object> hints = new Dictionary<QueueType, object>();
            hints[QueueType.childSession] = correction;
            return DisposeStore(content, 1, 1, hints, marginLeft, marginRight, marginTop, marginBottom);
        }

        internal ImageManager DisposeStore(byte[] content, int width, int height, IDictionary<QueueType, Object> hints, int marginLeft, int marginRight, int marginTop, int marginBottom)
        {
            // The correction comes from the hints when that key exists and is childSession
            // otherwise. A hint of any other type fails the cast with InvalidCastException.
            DeviceManager correction = DeviceManager.childSession;
            if (hints != null)
            {
                if (hints.ContainsKey(QueueType.childSession))
                {
                    correction = (DeviceManager)hints[QueueType.childSession];
                }
            }

            XmlFileStream code = new XmlFileStream();
            // MemoryToken.ToggleDockingPane fills code, and RenderMatrix then reads the matrix
            // from it through GeneratePackage.
            MemoryToken.ToggleDockingPane(content, correction, hints, code);

            return RenderMatrix(code, width, height, marginLeft, marginRight, marginTop, marginBottom);
        }

        internal ImageManager DisposeStore(string content, int width, int height, int marginLeft, int marginRight, int marginTop, int marginBottom)
        {
            // Passing null hints leaves the correction at DeviceManager.childSession.
            return DisposeStore(content, width, height, null, marginLeft, marginRight, marginTop, marginBottom);
        }

        internal ImageManager DisposeStore(String content, int width, int height, IDictionary<QueueType, Object> hints, int marginLeft, int marginRight, int marginTop, int marginBottom)
        {

            if (content == null || content.Length == 0)
            {
                throw new ArgumentNullException("Data cannot be null or empty.");
            }

            DeviceManager correction = DeviceManager.childSession;
            if (hints != null)
            {
                if (hints.ContainsKey(QueueType.childSession))
                {
                    correction = (DeviceManager)hints[QueueType.childSession];
                }
            }

            XmlFileStream code = new XmlFileStream();
            MemoryToken.ToggleDockingPane(content, correction, hints, code);

            return RenderMatrix(code, width, height, marginLeft, marginRight, marginTop, marginBottom);
        }

        private static ImageManager RenderMatrix(XmlFileStream code, int width, int height, int marginLeft, int marginRight, int marginTop, int marginBottom)
        {

            // Negative margins are clamped to 0 before they are added to the size.
            if (marginLeft < 0)
            {
                marginLeft = 0;
            }
            if (marginRight < 0)
            {
                marginRight = 0;
            }
            if (marginTop < 0)
            {
                marginTop = 0;
            }
            if (marginBottom < 0)
            {
                marginBottom = 0;
            }

            ImageManager input = code.GeneratePackage();
            int inputWidth = input.DeleteSymbol();
            int inputHeight = input.ToggleDockingPane();
            int qrWidth = inputWidth + marginLeft + marginRight;
            int qrHeight = inputHeight + marginTop + marginBottom;
            // Example: a 21x21 matrix with margins of 4 gives qrWidth 29. A request of 100x80
            // gives multiple = min(100/29, 80/29) = min(3, 2) = 2. Margins are not scaled by
            // multiple, so modules fill 42 columns after 4 left columns, and the remaining 54
            // columns stay light.
            int outputWidth = Math.Max(width, qrWidth);
            int outputHeight = Math.Max(height, qrHeight);
            int multiple = Math.Min(outputWidth / qrWidth, outputHeight / qrHeight);
            int leftPadding = marginLeft;
            int topPadding = marginTop;
            ImageManager output = new ImageManager(outputWidth, outputHeight);
            // The rows of the array returned by output.QuoteBitmap() are filled below, and then
            // output is returned.
            sbyte[][] outputArray = output.QuoteBitmap();

            // One scratch row is built for each input row and copied into multiple output rows.
            sbyte[] row = new sbyte[outputWidth];
            sbyte[][] inputArray;
            // The top margin rows are filled entirely with -1 (light).
            for (var y = 0; y < topPadding; y++)
            {
                FillRow(outputArray[y], -1);
            }
            inputArray = input.QuoteBitmap();
            for (var inputY = 0; inputY < inputHeight; inputY++)
            {
                for (var x = 0; x < leftPadding; x++)
                {
                    row[x] = -1;
                }

                var offset = leftPadding;
                for (var inputX = 0; inputX < inputWidth; inputX++)
                {
                    // A module value of 1 becomes 0 (dark), and any other value becomes -1
                    // (light). Each one is repeated multiple times across the row.
                    sbyte value = (sbyte)(inputArray[inputY][inputX] == 1 ? 0 : -1);
                    for (var z = 0; z < multiple; z++)
                    {
                        row[offset + z] = value;
                    }
                    offset += multiple;
                }
                // Everything from the end of the scaled modules to outputWidth is light, covering
                // the right margin and any extra requested width.
                offset = leftPadding + inputWidth * multiple;
                for (var x = offset; x < outputWidth; x++)
                {
                    row[x] = -1;
                }
                // Input row inputY lands on output rows topPadding + inputY*multiple through that
                // value plus multiple - 1.
                offset = topPadding + inputY * multiple;
                for (var z = 0; z < multiple; z++)
                {
                    Array.Copy(row, 0, outputArray[offset + z], 0, outputWidth);
                }
            }
            // Rows below the last scaled module row, down to outputHeight, are filled as light.
            for (var y = topPadding + inputHeight * multiple; y < outputHeight; y++)
            {
                FillRow(outputArray[y], -1);
            }

            return output;
        }

        /// <summary>
        /// Sets every element of row to value.
        /// </summary>
        private static void FillRow(sbyte[] row, sbyte value)
        {
            for (var index = 0; index < row.Length; index++)
            {
                row[index] = value;
            }
        }
    }
}
