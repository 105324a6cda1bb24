using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win {
    /// <summary>
    /// Контекст рендеринга для форм.
    /// </summary>
    internal class AssemblyAttribute : StubResolver {

        /// <summary>
        /// Словарь с позиция и соответствующими потоками содержимого.
        /// </summary>
        private Dictionary<int, PdfStream> contentStreams = null;

        /// <summary>
        /// Матрица афинных преобразований.
        /// </summary>
        private PdfMatrix matrix = null;

        /// <summary>
        /// Границы формы.
        /// </summary>
        private double[] bounds = null;     

        /// <summary>
        /// GSUB таблица для пользовательских шрифтов.
        /// </summary>
        private OtfEncodingRecordTable[] gsubTables = null;

        /// <summary>
        /// Конструктор контекста.
        /// </summary>
        internal AssemblyAttribute() {
            this.captionHandle = Addin.firstHandler;
            this.matrix = new PdfMatrix();
            // The default bounds are the unit square {0, 0, 1, 1}.
            this.bounds = new double[] { 0, 0, 1, 1 };
            this.contentStreams = new Dictionary<int, PdfStream>();
            // This is a single null slot, so the array is non-empty but holds no GSUB table.
            this.gsubTables = new OtfEncodingRecordTable[1];
        }

        /// <summary>
        /// Матрица афинных преобразований.
        /// </summary>
        internal PdfMatrix PublishForm {
            get { return this.matrix; }
            set { this.matrix = value; }
        }

        /// <summary>
        /// Границы формы.
        /// </summary>
        internal double[] RebuildClient {
            get { return this.bounds; }
            // The array is stored by reference, so later changes by the caller show through here.
            set { this.bounds = value; }
        }

        /// <summary>
        /// GSUB таблица для пользовательских шрифтов.
        /// </summary>
        internal override OtfEncodingRecordTable[] DisconnectToolbox {
            get { return this.gsubTables; }
        }

        /// <summary>
        /// Получение контента соответствующего позиции.
        /// </summary>
        /// <param name="position">Позиция.</param>
        /// <returns>Контент.</returns>
        internal PdfStream NavigateIcon(int position) {
            PdfStream value = null;
            // A position with no prepared stream yields null instead of throwing
            // KeyNotFoundException, so callers must handle null.
            if (this.contentStreams.ContainsKey(position)) {
                value = this.contentStreams[position];
            }
            return value;
        }

        /// <summary>
        /// Преобразование кодировки символов.
        /// </summary>
        /// <param name="encoding">Кодировка символов.</param>
        /// <returns>Кодировка символов.</returns>
        internal override int ClearTreeNode(int encoding) {
            // Only the exact code 0xF000 maps to zero. Codes such as 0xF041 pass through
            // unchanged.
            if (encoding == 0xF000) {
                encoding = 0;
            }

            return encoding;
        }

        /// <summary>
        /// Получение отрисованного контура.
        /// </summary>
        /// <param name="encoding">Кодировка символов.</param>
        /// <param name="pointSize">Размер шрифта в точках.</param>
        /// <param name="glyphTransform">Матрица глифа.</param>
        /// <returns>Шрифт для рендеринга.</returns>
        protected override GlyphDefinition RemoveTeltanex(int encoding, double pointSize, ExtensibleGraphicPath glyphTransform) {
            // Forms supply no glyph outlines, so every request returns null whatever the size or
            // transform.
            return null;
        }

        /// <summary>
        /// Поиск позиции по ключам.
        /// </summary>
        /// <param name="keys">Ключи.</param>
        /// <returns>Позиция.</returns>
        internal override int AttachDirectory(string keys) {
            // No key ever resolves to a position for a form.
            return -1;
        }

        /// <summary>
        /// Подготовка изображений.
        /// </summary>
        /// <param name="resources">Ресурсы.</param>
        internal void DeleteClient(PdfCosDictionary resources) {
            for (int i = 0; i < this.valuesEnabled.Length; i++) {
                if (this.valuesEnabled[i] != null) {
                    // Each image name in valuesEnabled is prefixed with the string from
                    // ConnectConfig(42022) to form its key in resources. Entries that are null,
                    // missing, or not a PdfCosStream are skipped, so their positions stay unmapped
                    // and NavigateIcon returns null for them.
                    var contentStream = resources[ToolboxTable.ConnectConfig(42022) + this.valuesEnabled[i]] as PdfCosStream;
                    if (contentStream != null) {
                        // The key is the index in valuesEnabled, not a running count, so positions
                        // keep gaps. Calling this again overwrites streams at the same positions
                        // but never removes earlier ones.
                        this.contentStreams[i] = contentStream.DecodedStream;
                    }
                }
            }
        }

    }
}
