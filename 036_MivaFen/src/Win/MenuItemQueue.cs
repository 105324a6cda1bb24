/*
 * Builds a barcode matrix (ToolboxType) from text or bytes and places it on a larger canvas with
 * margins. The enum-based overloads turn their settings into a hints dictionary keyed by
 * TemplateDesigner and call the width/height overloads with 1 x 1. Those overloads read the
 * correction level back from hints, fill an IconConverter through CommandService.CheckPath, and
 * pass it to CloseView. CloseView writes an integer-scaled copy of the converter's matrix, framed
 * by -1 cells.
 */
using MivaFen.Graphics;
using System;
using System.Collections.Generic;
namespace MivaFen.Win
{
    /// <summary>
    /// QR 码矩阵生成器
    /// </summary>
    internal sealed class MenuItemQueue
    {
        private const int QuietZone = 4;

        internal ToolboxType HideConnection(string text, PdfQrBarcodeErrorCorrectionLevel errorCorrectionLevel, PdfQrBarcodeCharacterSet characterSet, int left, int right, int top, int bottom)
        {
            // 设定容错等级
            MethodStack correctionLevel = MethodStack.activeMessage;
            // Level L and any unlisted value keep the default MethodStack.activeMessage set just
            // above.
            switch (errorCorrectionLevel)
            {
                case PdfQrBarcodeErrorCorrectionLevel.M:
                    correctionLevel = MethodStack.nextReason;
                    break;
                case PdfQrBarcodeErrorCorrectionLevel.Q:
                    correctionLevel = MethodStack.activeLock;
                    break;
                case PdfQrBarcodeErrorCorrectionLevel.H:
                    correctionLevel = MethodStack.caption;
                    break;
            }

            // This is the default encoding name, kept when characterSet matches none of the cases;
            // the ISO88591 case loads the same entry again.
            string encoding = ImageEditor.HideConnection(30604);

            switch (characterSet)
            {
                case PdfQrBarcodeCharacterSet.Cp437:
                    encoding = ImageEditor.HideConnection(30574);
                    break;
                case PdfQrBarcodeCharacterSet.ShiftJIS:
                    encoding = ImageEditor.HideConnection(31218);
                    break;
                case PdfQrBarcodeCharacterSet.ISO88591:
                    encoding = ImageEditor.HideConnection(30604);
                    break;
            }

            // nextReason carries the encoding name and activeMessage carries the MethodStack
            // level, which the overload called below reads back.
            Dictionary<TemplateDesigner, object> hints = new Dictionary<TemplateDesigner, object>();
            hints[TemplateDesigner.nextReason] = encoding;
            hints[TemplateDesigner.activeMessage] = correctionLevel;
            // A width and height of 1 are below any real matrix size, so CloseView sizes the
            // canvas to the matrix plus margins and ends up with a scale of 1.
            return HideConnection(text, 1, 1, hints, left, right, top, bottom);
        }

        internal ToolboxType HideConnection(byte[] data, PdfQrBarcodeErrorCorrectionLevel errorCorrectionLevel, int left, int right, int top, int bottom)
        {
            // 设定容错等级
            MethodStack correctionLevel = MethodStack.activeMessage;
            // This uses the same level mapping as the text overload; raw bytes get no encoding
            // hint.
            switch (errorCorrectionLevel)
            {
                case PdfQrBarcodeErrorCorrectionLevel.M:
                    correctionLevel = MethodStack.nextReason;
                    break;
                case PdfQrBarcodeErrorCorrectionLevel.Q:
                    correctionLevel = MethodStack.activeLock;
                    break;
                case PdfQrBarcodeErrorCorrectionLevel.H:
                    correctionLevel = MethodStack.caption;
                    break;
            }

            Dictionary<TemplateDesigner, object> hints = new Dictionary<TemplateDesigner, object>();
            hints[TemplateDesigner.activeMessage] = correctionLevel;
            return HideConnection(data, 1, 1, hints, left, right, top, bottom);
        }

        /// <summary>
        /// Hints may be null, and the level falls back to activeMessage when the key is absent; the
        /// whole dictionary is also passed on to the encoder.
        /// </summary>
        internal ToolboxType HideConnection(byte[] data, int width, int height, IDictionary<TemplateDesigner, object> hints, int left, int right, int top, int bottom)
        {
            // 设定容错等级
            MethodStack correctionLevel = MethodStack.activeMessage;
            if (hints != null)
            {
                if (hints.ContainsKey(TemplateDesigner.activeMessage))
                {
                    correctionLevel = (MethodStack)hints[TemplateDesigner.activeMessage];
                }
            }

            // 建立代码字生成器物件
            IconConverter codewords = new IconConverter();

            // 编码资料
            CommandService.CheckPath(data, correctionLevel, hints, codewords);

            // 产生QR码
            return CloseView(codewords, width, height, left, right, top, bottom);
        }

        internal ToolboxType HideConnection(string text, int width, int height, int left, int right, int top, int bottom)
        {
            // Null hints leave the correction level at activeMessage.
            return HideConnection(text, width, height, (IDictionary<TemplateDesigner, object>)null, left, right, top, bottom);
        }

        internal ToolboxType HideConnection(string text, int width, int height, IDictionary<TemplateDesigner, object> hints, int left, int right, int top, int bottom)
        {
            // An empty string is rejected with the same ArgumentNullException as null.
            if (text == null || text.Length == 0)
            {
                throw new System.ArgumentNullException(ImageEditor.HideConnection(32316));
            }

            // 设定容错等级
            MethodStack correctionLevel = MethodStack.activeMessage;
            if (hints != null)
            {
                if (hints.ContainsKey(TemplateDesigner.activeMessage))
                {
                    correctionLevel = (MethodStack)hints[TemplateDesigner.activeMessage];
                }
            }

            // 建立代码字生成物件
            IconConverter codewords = new IconConverter();

            // 编码资料
            CommandService.CheckPath(text, correctionLevel, hints, codewords);

            // 产生QR码
            return CloseView(codewords, width, height, left, right, top, bottom);
        }

        /// <summary>
        /// 按比例放大条码矩阵并在四周加上空白
        /// </summary>
        private static ToolboxType CloseView(IconConverter encoder, int width, int height, int marginLeft, int marginRight, int marginTop, int marginBottom)
        {
            // Negative margins are clamped to zero, so they cannot shrink the canvas below the
            // matrix size or give negative offsets.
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

            // 计算原始条码大小
            ToolboxType unscaled = encoder.DisconnectIcon();
            int unscaledWidth = unscaled.GeneratePane();
            int unscaledHeight = unscaled.CheckPath();

            // 计算缩放后条码大小
            int scaledWidth = unscaledWidth + marginLeft + marginRight;
            int scaledHeight = unscaledHeight + marginTop + marginBottom;

            // 计算大小
            int size = System.Math.Max(width, scaledWidth);
            // Each canvas dimension is at least matrix plus margins, and larger when the requested
            // width or height is bigger.
            int size2 = System.Math.Max(height, scaledHeight);
            // Taking the smaller integer ratio keeps modules square. For example, width 100,
            // height 80, a 21x21 matrix and margins of 4 give 100/29 = 3 and 80/29 = 2, so the
            // scale is 2.
            int scale = System.Math.Min(size / scaledWidth, size2 / scaledHeight);

            // Margins keep their given size and only the matrix is multiplied by scale, so spare
            // space lands on the right and bottom. In the example, the matrix spans columns 4..45
            // and columns 46..99 are -1.
            int left = marginLeft; // 缩放后的水平空白部分
            int top = marginTop; // 缩放后的垂直空白部分

            ToolboxType result = new ToolboxType(size, size2);

            sbyte[][] resultMatrix = result.FindFunction();
            // Every top-margin row is set wholly to -1.
            for (int y = 0; y < top; y++)
            {
                CheckPath(resultMatrix[y], -1);
            }

            // One buffer serves every matrix row; each pass rewrites all size cells (left margin,
            // scaled modules, right fill), so nothing carries over from the previous row.
            sbyte[] row1 = new sbyte[size];

            sbyte[][] unscaledMatrix = unscaled.FindFunction();

            for (int y = 0; y < unscaledHeight; y++)
            {
                // 复制每一行
                for (int x = 0; x < left; x++)
                {
                    row1[x] = -1;
                }

                int rowOffset = left;
                for (int x = 0; x < unscaledWidth; x++)
                {
                    sbyte temp;
                    // Cells equal to 1 become 0; every other value becomes -1, the same value the
                    // margins use.
                    if (unscaledMatrix[y][x] == 1)
                    {
                        temp = 0;
                    }
                    else
                    {
                        temp = -1;
                    }
                    for (int dx = 0; dx < scale; dx++)
                    {
                        row1[rowOffset + dx] = temp;
                    }
                    rowOffset = rowOffset + scale;
                }

                // From here to size is the right margin plus any spare width.
                rowOffset = left + unscaledWidth * scale;
                for (int x = rowOffset; x < size; x++)
                {
                    row1[x] = -1;
                }

                // This is the first canvas row for the current matrix row; the buffer is copied
                // into scale consecutive rows, so each module becomes a scale x scale square.
                rowOffset = top + y * scale;
                for (int dy = 0; dy < scale; dy++)
                {
                    System.Array.Copy(row1, 0, resultMatrix[rowOffset + dy], 0, size);
                }
            }

            // Everything below the last scaled row (bottom margin plus spare height) is filled
            // with -1.
            for (int y = top + unscaledHeight * scale; y < size2; y++)
            {
                CheckPath(resultMatrix[y], -1);
            }

            return result;
        }

        // 用指定的值填充数组
        private static void CheckPath(sbyte[] row, sbyte value)
        {
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = value;
            }
        }
    }
}
