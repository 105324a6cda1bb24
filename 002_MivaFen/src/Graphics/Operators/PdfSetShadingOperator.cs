/*
 * Writes the shading operator with a shading name and gives lazy access to a shading object built
 * from an optional dictionary container. Write uses only the name. The container is read only by
 * the Shading getter, and neither it nor the built shading affects what is written.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetShadingOperator : PdfContentStreamOperator
    {
        PdfCosDictionaryContainer shadingContainer;
        PdfCosName shadingID;
        /// <summary>
        /// This cache is filled on the first read of Shading, and later reads return the same
        /// object.
        /// </summary>
        PdfShading shading;

        public PdfSetShadingOperator() : base(PdfContentStreamOperatorType.SetShading) { }

        public PdfSetShadingOperator(PdfCosName shadingID) : this(shadingID, null)
        {
        }

        internal PdfSetShadingOperator(PdfCosName shadingID, PdfCosDictionaryContainer shadingContainer)
            : base(PdfContentStreamOperatorType.SetShading)
        {
            this.shadingID = shadingID;
            this.shadingContainer = shadingContainer;
        }

        public PdfCosName ShadingID
        {
            get { return this.shadingID; }
            set
            {

                if (value == null)
                {
                    throw new ArgumentNullException("ShadingID");
                }

                shadingID = value;
            }
        }

        public PdfShading Shading
        {
            get
            {
                // Without a container, the getter returns null on every read. With one,
                // CreateShading runs once and its result is reused, unless that result was null.
                if (shading == null && shadingContainer != null)
                {
                    shading = PdfShading.CreateShading(shadingContainer);
                }

                return shading;
            }
        }

        internal override void Write(Stream stream)
        {
            if (this.shadingID != null)
            {
                ContentStreamWriter.WriteText(stream, this.shadingID.Value);
                stream.WriteByte((byte)' ');

                base.Write(stream);
            }
        }
    }
}
