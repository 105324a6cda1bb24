/*
 * Base for filtered RGB resampling. RemoveMethod reads the scale from the transform and clamps it
 * to between 1 and maxScale. It turns the scale into 8.8 fixed-point step values that subclasses
 * use to walk the filter's weight table.
 */
using MivaFen;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class DeviceToken : ServerLayout
    {
        /// <summary>
        /// Filter that supplies the kernel radius and weight table to subclasses.
        /// </summary>
        protected ControlAttribute previousOutput;
        protected int variableID;
        protected int timerList;
        protected int nextName;
        protected int fontToken;
        
        private double maxScale = 200;
        private double xScaleFactor = 1.0;
        private double yScaleFactor = 1.0;

        internal DeviceToken(PdfVisualImage image, ToolboxSet transform, ControlAttribute filter, byte alpha) : 
            base(image, transform, alpha)
        {
            colorDisposed = 1;
            previousOutput = filter;
        }

        internal override void RemoveMethod()
        {
            double xScale = lastPropStore.AllocateProcess.XScale;
            double yScale = lastPropStore.AllocateProcess.YScale;

            if ((xScale * yScale) > maxScale)
            {
                xScale = (xScale * maxScale) / (xScale * yScale);
                yScale = (yScale * maxScale) / (xScale * yScale);
            }

            // Raising scales below 1 keeps the reciprocal steps nextName and fontToken at 256 or
            // less.
            if (xScale < 1)
            {
                xScale = 1;
            }

            if (yScale < 1)
            {
                yScale = 1;
            }

            if (xScale > maxScale)
            {
                xScale = maxScale;
            }

            if (yScale > maxScale)
            {
                yScale = maxScale;
            }

            // With both factors at their initial 1.0 this leaves the scales unchanged. The clamp
            // after it keeps them at 1 or more.
            xScale = xScale * xScaleFactor;
            yScale = yScale * yScaleFactor;
            
            if (xScale < 1)
            {
                xScale = 1;
            }

            if (yScale < 1)
            {
                yScale = 1;
            }

            // variableID and timerList hold the scale times 256, and nextName and fontToken hold
            // its reciprocal times 256, all rounded. For xScale 2 they are 512 and 128.
            variableID = (int)(xScale * 256 + 0.5);
            nextName = (int)(1 / xScale * 256 + 0.5);
            timerList = (int)(yScale * 256 + 0.5);
            fontToken = (int)(1 / yScale * 256 + 0.5);
        }
    }
}
