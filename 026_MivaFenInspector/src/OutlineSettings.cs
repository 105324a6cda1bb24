/*
 * Carries a variable-length list of double operands. FindEmulator writes the whole array through
 * CommandSettings.HideSolution, then appends the operator text from MenuResolver.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class OutlineSettings : MenuResolver
    {
        private double[] currentFont;

        /// <summary>
        /// The setter refuses null. The parameterless constructor leaves the array null, though,
        /// and the other constructor stores its argument unchecked, so FindEmulator can still
        /// receive null.
        /// </summary>
        public double[] EditSelection
        {
            get
            {
                return currentFont;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(55917));
                }
                currentFont = value;
            }
        }

        public OutlineSettings()
            : base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618260))
        {
        }

        public OutlineSettings(double[] firstContainer)
            : base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618264))
        {
            currentFont = firstContainer;
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            CommandSettings.HideSolution(firstContainer, currentFont);
            base.FindEmulator(firstContainer);
        }
    }
}
