/*
 * Holds the settings and working state for one image of the given TiffCompression kind, with its
 * size, bit depth and list of byte chunks. The constructor stores these values and works out the
 * packed row length; every other buffer and counter starts at its default value, null or zero.
 */
namespace MivaFen.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Security;
    using System.Windows;
    using MivaFen.Imaging.Tiff;

    /// <summary>
    /// Group Type.
    /// </summary>
    internal partial class GroupType
    {
        private const int DefaultCount = 1;
        private const byte CodeType0 = 0;
        private const byte CodeType1 = 1;
        private const byte CodeType2 = 2;
        private const byte CodeType3 = 3;
        private const byte CodeType4 = 4;
        private const byte CodeType5 = 5;
        private const byte CodeType6 = 6;
        private const byte CodeType7 = 7;
        private const byte CodeType8 = 8;
        private const byte CodeType9 = 9;
        private const byte CodeType10 = 10;
        private const byte CodeType11 = 11;
        private const byte CodeType12 = 12;

        private int width;
        private int height;
        private int jbig2Globals;
        private List<byte[]> data;
        private int bitDepth;
        private int bytesPerRow;
        private byte[] outputBuffer;
        private bool isDecoded;
        /// <summary>
        /// These counters and the buffers below are not set by the constructor, so they read as
        /// zero or null until something assigns them.
        /// </summary>
        private int stateValue1;
        private int stateValue2;
        private int stateValue3;
        private int[] changingElements;
        private int stateValue4;
        private int stateValue5;
        private int stateValue6;
        private int stateValue7;
        private int stateValue8;
        private int stateValue9;
        private int stateValue10;
        private byte[] workBuffer;
        private int stateValue11;
        private TiffCompression compression;
        private int stateValue12;
        private int stateValue13;
        private byte[] lineBuffer;

        /// <summary>
        /// Initializes a new instance of the GroupType.
        /// </summary>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="width">
        /// The width.
        /// </param>
        /// <param name="height">
        /// The height.
        /// </param>
        /// <param name="jbig2Globals">
        /// The jbig2Globals.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="bitdepth">
        /// The bit depth.
        /// </param>
        internal GroupType(TiffCompression compression, int width, int height, int jbig2Globals, List<byte[]> data, int bitdepth)
        {
            // The constructor does no validation, so zero or negative dimensions and a null list
            // are stored unchanged.
            this.compression = compression;
            this.width = width;
            this.height = height;
            this.jbig2Globals = jbig2Globals;
            // The list reference is stored, not copied, so later changes the caller makes to the
            // list are seen here.
            this.data = data;
            this.bitDepth = bitdepth;
            // Starts out false, so a new instance is marked as not yet decoded.
            this.isDecoded = false;
            // Rounds the width up to whole bytes at one bit per pixel, without using bitDepth: a
            // width of 10 gives (10 + 7) / 8 = 2, and a width of 8 gives 1.
            this.bytesPerRow = (width + 7) / 8;
        }
    }
}
