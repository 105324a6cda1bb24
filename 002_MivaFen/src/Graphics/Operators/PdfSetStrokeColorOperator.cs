/*
 * Writes the stroke colour operator with an array of numeric components ahead of the keyword.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetStrokeColorOperator : PdfContentStreamOperator
    {
        double[] colorComponents;

        public PdfSetStrokeColorOperator() : base(PdfContentStreamOperatorType.SetStrokeColor)
        {
        }

        /// <summary>
        /// Unlike the ColorComponents setter, this constructor does not check for null, so null can
        /// reach Write through it or through the parameterless constructor.
        /// </summary>
        public PdfSetStrokeColorOperator(double[] colorComponents) : base(PdfContentStreamOperatorType.SetStrokeColor)
        {
            this.colorComponents = colorComponents;
        }

        public double[] ColorComponents
        {
            get { return this.colorComponents; }
            // Null is rejected because Write passes the array straight to the writer.
            set 
            {

                if (value == null)
                {
                    throw new ArgumentNullException("ColorComponents");
                }
                
                colorComponents = value; 
            }
        }

        internal override void Write(Stream stream)
        {
            // All components are written in array order, with no check on their count.
            ContentStreamWriter.WriteNumbers(stream, this.colorComponents);

            base.Write(stream);
        }
    }
}
