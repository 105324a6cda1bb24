/*
 * Holds two doubles that can be set through the constructor and read or changed through OrderImage
 * and NavigateTemplate. The parameterless constructor leaves both values at 0.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PaneDesigner
    {
        private double previousOutput;
        private double activeLock;

        internal PaneDesigner()
        {            
        }
        internal PaneDesigner(double previousOutput, double activeLock)
        {
            this.previousOutput = previousOutput;
            this.activeLock = activeLock;
        }

        /// <summary>
        /// This property reads and writes the first constructor argument, previousOutput.
        /// </summary>
        internal double OrderImage
        {
            get
            {
                return this.previousOutput;
            }
            set
            {
                this.previousOutput = value;
            }
        }
        /// <summary>
        /// This property reads and writes the second constructor argument, activeLock.
        /// </summary>
        internal double NavigateTemplate
        {
            get
            {
                return this.activeLock;
            }
            set
            {
                this.activeLock = value;
            }
        }      
    }
}
