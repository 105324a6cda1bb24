/*
 * Holds the rendering intent name for a set-rendering-intent operator. GenerateClient emits
 * nothing unless a name is set; otherwise its Value goes to ControlFactory.UnregisterClient, then
 * a space byte, then base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using System;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Uwp;

    public class PdfSetRenderingIntentOperator : PdfContentStreamOperator {
        public PdfSetRenderingIntentOperator()
            : base(PdfContentStreamOperatorType.SetRenderingIntent) {
        }

        public PdfSetRenderingIntentOperator(PdfCosName renderingIntent)
            : base(PdfContentStreamOperatorType.SetRenderingIntent) {
            intent = renderingIntent;
        }

        /// <summary>
        /// Null is rejected here, but the parameterless constructor leaves the name null, which
        /// skips generation entirely.
        /// </summary>
        public PdfCosName RenderingIntent {
            get {
                return intent;
            }
            set {
                if (value == null)
                    throw new ArgumentNullException("RenderingIntent");

                intent = value;
            }
        }

        internal override void GenerateClient(Stream stream) {
            if (intent != null) {
                ControlFactory.UnregisterClient(stream, intent.Value);
                stream.WriteByte(32); // space character
                base.GenerateClient(stream);
            }
        }

        private PdfCosName intent;
    }
}
