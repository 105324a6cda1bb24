/*
 * Writes the fill colour operator with a list of numeric components ahead of the keyword.
 */
using System;
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetFillColorOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// The parameterless constructor leaves this null and the array constructor accepts null,
        /// so only the property setter guards against a null array.
        /// </summary>
        double[] colorComponents;

        public PdfSetFillColorOperator() : base(PdfContentStreamOperatorType.SetFillColor)
        {
        }

        public PdfSetFillColorOperator(double[] colorComponents) : base(PdfContentStreamOperatorType.SetFillColor)
        {
            this.colorComponents = colorComponents;
        }

        public double[] ColorComponents
        {
            get { return this.colorComponents; }
            // The property refuses null because Write writes the array without checking it.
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
            // The array is written as given, with no check of its length against any colour space.
            ContentStreamWriter.WriteNumbers(stream, this.colorComponents);

            base.Write(stream);
        }
    }
}
