/*
 * Keeps an array of fill colour components for the SetFillColor operator type. It writes them
 * through BookmarkLoader.SaveLine ahead of the base class's own output.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class BuilderCollection : PartitionInfo
    {
        private double[] variableAvailable;

        public BuilderCollection()
            : base(PdfContentStreamOperatorType.SetFillColor)
        {
        }

        public BuilderCollection(double[] lineAvailable)
            : base(PdfContentStreamOperatorType.SetFillColor)
        {
            this.variableAvailable = lineAvailable;
        }

        public double[] SaveMenu
        {
            get
            {
                return this.variableAvailable;
            }
            set
            {
                // Only the setter rejects null. The parameterless constructor, or the other
                // constructor given null, still leaves the array null.
                if (value == null)
                {
                    throw new ArgumentNullException("Components");
                }

                this.variableAvailable = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            // The components are written first, and the base class continues afterwards on the
            // same stream.
            BookmarkLoader.SaveLine(lineAvailable, variableAvailable);
            base.ProcessControl(lineAvailable);
        }
    }
}
