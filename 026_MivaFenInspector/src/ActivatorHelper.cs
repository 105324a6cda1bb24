/*
 * Wraps one ImageList and, when written to a stream, passes that list's DisconnectToolbar value to
 * CommandSettings.BuildDomain, adds a single byte, and then lets the base MenuResolver write its
 * part.
 */
using System;
using System.IO;

using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class ActivatorHelper : MenuResolver
    {
        // constructors
        public ActivatorHelper() :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618340))
        {
        }

        public ActivatorHelper(ImageList firstContainer) :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618344))
        {
            fontSet = firstContainer;
        }
        // properties
        public ImageList DisableDrive
        {
            get { return fontSet; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                fontSet = value;
            }
        }

        /// <summary>
        /// Writes nothing at all, base output included, while fontSet is null, which only the
        /// parameterless constructor can leave. The lookup result is cast to byte, keeping its low
        /// eight bits.
        /// </summary>
        internal override void FindEmulator(Stream firstContainer)
        {
            if (fontSet != null)
            {
                CommandSettings.BuildDomain(firstContainer, fontSet.DisconnectToolbar);
                firstContainer.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(1618336));
                base.FindEmulator(firstContainer);
            }
        }
        // fields
        ImageList fontSet;
    }
}
