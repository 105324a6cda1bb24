/*
 * Reads one small record whose leading 16-bit form value sets its layout. Every form carries two
 * signed 16-bit values; form 2 adds one more 16-bit value, and form 3 adds two that are read and
 * not kept. FreeRegistry returns the two signed values as doubles for forms 1 to 3 and throws for
 * any other form.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class VectorDictionary : OtfTable
    {
	ushort wrapperAvailable;
        short lockAvailable;
        short previousColor;
        ushort lockCount;

        public VectorDictionary()
        {
        }
        
	internal short ReplaceBookmark
        {
            get { return this.lockAvailable; }
        }

        internal short GenerateReference
        {
            get { return this.previousColor; }
        }

	internal static VectorDictionary LoadGroup(Stream activeUserData)
        {
            VectorDictionary hStyle = new VectorDictionary();

            hStyle.wrapperAvailable = ExitBitmap(activeUserData, ref hStyle.isValid);
            hStyle.lockAvailable = CloneNetwork(activeUserData, ref hStyle.isValid);
            hStyle.previousColor = CloneNetwork(activeUserData, ref hStyle.isValid);

            // Form 2's extra value is kept in lockCount. Any other form, including unknown ones,
            // consumes only the six-byte base.
            if (hStyle.wrapperAvailable == 2)
            {
                hStyle.lockCount = ExitBitmap(activeUserData, ref hStyle.isValid);
            }

            if (hStyle.wrapperAvailable == 3)
            {
                // Reading these values advances the stream past the whole form-3 record.
                ExitBitmap(activeUserData, ref hStyle.isValid);
                ExitBitmap(activeUserData, ref hStyle.isValid);
            }

            return hStyle;
        }

        /// <summary>
        /// For example, form 1 with stored values -50 and 20 gives generatorHandle -50.0 and
        /// filterList 20.0. A form of 0 or 4 throws NotImplementedException.
        /// </summary>
        internal void FreeRegistry(OtfFont activeUserData, out double generatorHandle, out double filterList)
        {
            switch (this.wrapperAvailable)
            {
                case 1:
                    {
                        generatorHandle = this.lockAvailable;
                        filterList = this.previousColor;
                        break;
                    }
                case 2:
                    {
                        generatorHandle = this.lockAvailable;
                        filterList = this.previousColor;
                        break;
                    }
                case 3:
                    {
                        generatorHandle = this.lockAvailable;
                        filterList = this.previousColor;
                        break;
                    }
                default:
                    {
                        throw new NotImplementedException();
                    }
            }
        }
    }
}
