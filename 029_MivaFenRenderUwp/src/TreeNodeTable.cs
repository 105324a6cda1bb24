using System;
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{

    /// <summary>
    /// Base class for image sampling.
    /// </summary>
    class TreeNodeTable
    {

        /// <summary>
        /// Fixed point value of 1.0 (8 fraction bits).
        /// </summary>
        protected const int wrapperLength = 256;
        /// <summary>
        /// Number of bits in a byte.
        /// </summary>
        protected const int lockInitialized = 8;
        /// <summary>
        /// Maximum value of a color component.
        /// </summary>
        protected const int fontCollection = 255;
        /// <summary>
        /// Logical destination position.
        /// </summary>
        protected DeviceType nextPath;
        /// <summary>
        /// Source PDF image.
        /// </summary>
        protected PdfVisualImage nextFont;
        /// <summary>
        /// Half pixel offset for X in fixed point.
        /// </summary>
        protected int nextManager;
        /// <summary>
        /// Half pixel offset for Y in fixed point.
        /// </summary>
        protected int currentUrl;
        /// <summary>
        /// Offset added to the destination X (pixel center).
        /// </summary>
        protected double addressHeader;
        /// <summary>
        /// Offset added to the destination Y (pixel center).
        /// </summary>
        protected double parentReason;
        /// <summary>
        /// Number of elements in single pixel (3 - red, green and blue, 4 red green blue and alpha).
        /// </summary>
        protected int userDataCollection;
        /// <summary>
        /// Opacity.
        /// </summary>
        protected byte addressHandle;

        /// <summary>
        /// Initializes a new instance of TreeNodeTable class with specified parameters.
        /// </summary>
        /// <param name="visualImage">Source image.</param>
        /// <param name="mediaQuery">Destination position.</param>
        /// <param name="opacity">Opacity.</param>
        internal TreeNodeTable(PdfVisualImage visualImage, DeviceType mediaQuery, byte opacity)
        {
            // The bilinear subclasses use these half pixel defaults to sample at pixel centres.
            nextFont = visualImage;
            nextPath = mediaQuery;
            addressHandle = opacity;
            // Adding 0.5 to the destination coordinates targets the centre of each output pixel.
            addressHeader = parentReason = 0.5;
            // 128 is one half in 8.8 fixed point, which matches wrapperLength = 256.
            nextManager = currentUrl = 128;
        }

        /// <summary>
        /// Gets or sets the destination position.
        /// </summary>
        internal DeviceType SearchContext
        {
            get { return nextPath; }
            set { nextPath = value; }
        }

        /// <summary>
        /// Gets source image references.
        /// </summary>
        internal PdfVisualImage AllocateEmulator
        {
            get { return nextFont; }
        }

        /// <summary>
        /// Prepares the sampler.
        /// </summary>
        internal virtual void PublishProject()
        {
        }

        /// <summary>
        /// Copies multiple output points.
        /// </summary>
        /// <param name="pixels">Output pixels.</param>
        /// <param name="offset">Starting address.</param>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="count">Requested pixels.</param>
        internal virtual void AddPartition(int[] pixels, int offset, int x, int y, int count)
        {
        }
    }
}
