/*
 * Builds a numeric range array for an image mask from two colours held in the fields. For each
 * colour component the start value and the end value are written next to each other as a pair. RGB
 * components taken from HideDialog are turned into rounded 0–255 integers first. The array is
 * rebuilt on every GetMaskObject call, so colours changed through StartColor or EndColor take
 * effect on the next call.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public class PdfColorMask : PdfImageMask
    {
        /// <summary>
        /// Start and end colours are paired component by component; either one may be set to null,
        /// in which case no array is produced.
        /// </summary>
        private PdfColor _startColor;
        private PdfColor _endColor;

        /// <summary>
        /// Initializes new instance by default color values.
        /// Default PdfColorMask initialized with white color.
        /// </summary>
        public PdfColorMask()
        {
            // Both ends default to the same white colour, so the default mask is a single-value
            // range for each RGB component.
            _startColor = new PdfRgbColor(255, 255, 255);
            _endColor = new PdfRgbColor(255, 255, 255);
        }

        /// <summary>
        /// Initializes new instance by a specified colors.
        /// </summary>
        /// <param name="startColor">Start color.</param>
        /// <param name="endColor">End color.</param>
        public PdfColorMask(PdfColor startColor, PdfColor endColor)
        {
            _startColor = startColor;
            _endColor = endColor;
        }

        /// <summary>
        /// Gets or sets stencil mask start color.
        /// </summary>
        public PdfColor StartColor
        {
            get
            {
                return _startColor;
            }
            set
            {
                _startColor = value;
            }
        }

        /// <summary>
        /// Gets or sets stencil mask end color.
        /// </summary>
        public PdfColor EndColor
        {
            get
            {
                return _endColor;
            }
            set
            {
                _endColor = value;
            }
        }

        internal override PdfCosObject GetMaskObject()
        {
            PdfCosArray decodeArray = null;

            // If either colour is null the method returns null rather than a half-filled array.
            if (_startColor != null)
            {
                if (_endColor != null)
                {
                    double[] deviceStart = _startColor.HideDialog;

                    if (_startColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
                    {
                        // Scales each RGB component to 0–255 with round-half-up: 0.5 gives
                        // (int)128.0 = 128 and 0.2 gives (int)51.5 = 51.
                        deviceStart = new double[] { (int)(deviceStart[0] * 255 + 0.5), (int)(deviceStart[1] * 255 + 0.5), (int)(deviceStart[2] * 255 + 0.5) };
                    }

                    double[] deviceEnd = _endColor.HideDialog;

                    if (_endColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
                    {
                        deviceEnd = new double[] { (int)(deviceEnd[0] * 255 + 0.5), (int)(deviceEnd[1] * 255 + 0.5), (int)(deviceEnd[2] * 255 + 0.5) };
                    }

                    decodeArray = new PdfCosArray();

                    // When the two colours have different component counts, only the shorter count
                    // is used and the extra components are dropped.
                    int count = Math.Min(deviceStart.Length, deviceEnd.Length);

                    for (int i = 0; i < count; i++)
                    {
                        // Pairs are interleaved as start0, end0, start1, end1, and so on.
                        decodeArray.Add(new PdfCosNumber(deviceStart[i]));
                        decodeArray.Add(new PdfCosNumber(deviceEnd[i]));
                    }
                }
            }

            return decodeArray;
        }
    }
}
