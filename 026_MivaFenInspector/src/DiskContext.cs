/*
 * Converts three input components to 8-bit or floating 0–1 outputs. The chain applies a
 * per-channel power curve, a configurable 3×3 matrix, a fixed 3×3 matrix and the sRGB encoding
 * curve, then clamps the result. Its settings live as keyed entries of a QueueType dictionary at
 * slot 1 of the base class's QuoteView options, and the public constructor builds that structure
 * before any property is used. InsertProject supplies the per-channel exponents and PublishServer
 * the nine matrix coefficients; when either is null, both conversion methods fall back to built-in
 * defaults. Allocate and NavigateDevice run the same steps and differ only in whether the result
 * is rounded to bytes.
 */
using System;
using System.ComponentModel;
namespace MivaFen.Inspector
{
    public class DiskContext : ImageAttribute
    {
        /// <summary>
        /// Scratch buffer for one three-component sample, reused by every Allocate and
        /// NavigateDevice call so that these methods leave the source array untouched; its contents
        /// matter only within a single call.
        /// </summary>
        private double[] values;

        internal DiskContext(QueueOptions options) : base(options)
        {
            timer = ImageService.DiskContext;
            // Both constructors allocate the buffer, because Array.Copy in the conversion methods
            // needs a non-null destination.
            values = new double[3];
        }

        public DiskContext() : base(new QueueOptions())
        {
            // The accessors below cast FindBuilder[1] to QueueType and index into it, so they rely
            // on that slot holding the QueueType passed in the second of these two calls.
            FindBuilder.DisposeOutline(SolutionEventArgs.managerDisposed);
            FindBuilder.DisposeOutline(new QueueType());
            // Set through the property so the three-element check runs; the internal constructor
            // sets no defaults and relies on the options it is given.
            this.ChangeNetwork = new double[3] {1, 1, 1};
            timer = ImageService.DiskContext;
            values = new double[3];
        }

        internal QueueOptions FindBuilder
        {
            get
            {
                return QuoteView as QueueOptions;
            }
        }

        public double[] ChangeNetwork
        {
            get
            {
				double[] result = null;
				QueueType dictionary = (FindBuilder[1] as QueueType);
                QueueOptions options = (dictionary[SolutionEventArgs.wrapperAvailable] as QueueOptions);
				if (options != null)
				{
					result = options.UpdatePage();
				}
                return result;
            }
            set
            {
                if (value == null || value.Length != 3)
                {
                    throw new ArgumentOutOfRangeException("value", "Value should be double[3];");
                }

                QueueType dictionary = (FindBuilder[1] as QueueType);
                dictionary[SolutionEventArgs.wrapperAvailable] = new QueueOptions(value);
            }
        }

        public double[] DisconnectXmlFile
        {
            get
            {
                double[] result = null;
                QueueType dictionary = (FindBuilder[1] as QueueType);
                QueueOptions parameters = (dictionary[SolutionEventArgs.childMessage] as QueueOptions);
                if (parameters != null)
                {
                    result = parameters.UpdatePage();
                }
                return result;
            }
            set
            {
                if (value != null)
                {
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException("value", "Value should be double[3] or null.");
                    }
                }
                QueueType dictionary = (FindBuilder[1] as QueueType);
                if (value != null)
                {
                    // A non-null value has already passed the length check above, so only
                    // three-element arrays are ever stored.
                    dictionary[SolutionEventArgs.childMessage] = new QueueOptions(value);
                }
                else
                {
                    dictionary[SolutionEventArgs.childMessage] = null;
                }
            }
        }

        /// <summary>
        /// Null is allowed and clears the entry, and the conversion methods then use 1/2.2 for each
        /// channel.
        /// </summary>
        public double[] InsertProject
        {
            get
            {
                double[] result = null;
                QueueType dictionary = (FindBuilder[1] as QueueType);
                QueueOptions resolverOptions = (dictionary[SolutionEventArgs.parentLock] as QueueOptions);
                if (resolverOptions != null)
                {
                    result = resolverOptions.UpdatePage();
                }
                return result;
            }
            set
            {
                if (value != null)
                {
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException("value", "Value should be double[3] or null.");
                    }
                }

                QueueType dictionary = (FindBuilder[1] as QueueType);
                if (value != null)
                {
                    dictionary[SolutionEventArgs.parentLock] = new QueueOptions(value);
                }
                else
                {
                    dictionary[SolutionEventArgs.parentLock] = null;
                }
            }
        }

        /// <summary>
        /// Takes nine coefficients or null; the conversion methods read element 3k+j as the weight
        /// of input channel k in output j (xr, yr, zr), and null selects their built-in
        /// coefficients.
        /// </summary>
        public double[] PublishServer
        {
            get
            {
                double[] result = null;
                QueueType dictionary = (FindBuilder[1] as QueueType);
                QueueOptions matrix = (dictionary[SolutionEventArgs.childTimer] as QueueOptions);
                if (matrix != null)
                {
                    result = matrix.UpdatePage();
                }
                return result;
            }
            set
            {
                if (value != null)
                {
                    if (value.Length != 9)
                    {
                        throw new ArgumentOutOfRangeException("value", "Value should be double[9] or null.");
                    }
                }

                QueueType dictionary = (FindBuilder[1] as QueueType);
                if (value != null)
                {
                    dictionary[SolutionEventArgs.childTimer] = new QueueOptions(value);
                }
                else
                {
                    dictionary[SolutionEventArgs.childTimer] = null;
                }
            }
        }

        public override int RemoveEmulator
        {
            get
            {
                return 8;
            }
        }

        internal override ImageService ClearDomain
        {
            get
            {
                return ImageService.None;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Allocate(double[] source, int sourcePos, byte[] target, int targetPos, int component)
        {
            // Holds one exponent per channel; with the default of 1/2.2, an input of 0.5 comes out
            // of the loop below as about 0.73.
            double[] invGamma = this.InsertProject;
            if (invGamma == null)
            {
                invGamma = new double[3] {1 / 2.2, 1 / 2.2, 1 / 2.2};
            }

            // Copy array to protect source.
            Array.Copy(source, sourcePos, values, 0, 3);

            // Invert gammas (linear->device).
            for (int i1 = 0; i1 < 3; i1 ++)
            {
                //Out = RND(  65535 * pow(XYZ/ K,Gamma) )
                values[i1] = (int) (65535 * values[i1] + 0.5);
                // The input is first rounded to a 16-bit step (0.5 becomes 32768), normalized and
                // raised to the exponent, rounded to 16 bits again and divided back, so results
                // move in steps of 1/65535; inputs are not clamped before this step.
                values[i1] = (int) (65535 * Math.Pow(values[i1]/65535, invGamma[i1]) + 0.5);
                values[i1] = values[i1] / 65535;
            }

            // Null falls back to the fixed nine coefficients below; a non-null value has already
            // been length-checked by the setter.
            double[] colorant = this.PublishServer;
            if (colorant == null)
            {
                colorant = new double[9] 
                {
                    3.3358164512082404E-02, -6.1204433137931741E-02, 3.0548355456955646E-03, 
                    -6.7221726029941162E-03, 1.2524676488523818E-02, 2.1206404385369470E-04, 
                    3.9174318942623026E-04, -2.0490565119200448E-04, 5.0993453733790996E-04
                };
            }

            // Apply device to XYZ transform.
            double xr = colorant[0] * values[0] + colorant[3] * values[1] + colorant[6] * values[2];
            // Each output sums the three inputs, each weighted by one column of the flattened
            // array: elements j, j+3 and j+6 for output j.
            double yr = colorant[1] * values[0] + colorant[4] * values[1] + colorant[7] * values[2];
            double zr = colorant[2] * values[0] + colorant[5] * values[1] + colorant[8] * values[2];

            // A fresh array per call holds the result of a fixed 3×3 matrix applied to xr, yr and
            // zr, giving linear values before encoding.
            double[] inc = new double[3];
            inc[0] = xr * 3.1339999999999999 - yr * 1.6169999999999999 - zr * 0.49060999999999998;
            inc[1] = -xr * 0.97799999999999998 + yr * 1.9159999999999999 + zr * 0.033339999999999999;
            inc[2] = xr * 0.071959999999999999 - yr * 0.22899999999999998 + zr * 1.405;

            for (int i1 = 0; i1 < 3; i1++)
            {
                // sRGB encoding: values up to 0.0031308 are scaled linearly (0.0031308 becomes
                // about 0.04045), and larger ones go through the 1/2.4 power curve; the clamp runs
                // after this, so negatives end at 0 and values above 1 end at 1.
                inc[i1] = inc[i1] <= 0.0031308 ? 12.92 * inc[i1] : 1.055 * Math.Pow(inc[i1], 1 / 2.4) - 0.055;
                inc[i1] = inc[i1] > 1 ? 1 : inc[i1] < 0 ? 0 : inc[i1];
            }

            // After the clamp, 255 × value + 0.5 lies between 0.5 and 255.5, so the byte cast
            // rounds to 0–255 without wrapping; three bytes starting at targetPos are written.
            target[targetPos] = (byte) (255 * inc[0] + 0.5);
            target[targetPos + 1] = (byte) (255 * inc[1] + 0.5);
            target[targetPos + 2] = (byte) (255 * inc[2] + 0.5);
        }

        internal override void NavigateDevice(double[] source, int sourcePos, double[] target, int targetPos)
        {
            // Follows the same steps as Allocate, except that the results are written as doubles
            // in the range 0–1 without rounding to bytes.
            double[] invGamma = this.InsertProject;
            if (invGamma == null)
            {
                invGamma = new double[3] {1 / 2.2, 1 / 2.2, 1 / 2.2};
            }

            // Copy array to protect source.
            Array.Copy(source, sourcePos, values, 0, 3);

            // Invert gammas (linear->device).
            for (int i1 = 0; i1 < 3; i1 ++)
            {
                //Out = RND(  65535 * pow(XYZ/ K,Gamma) )
                values[i1] = (int) (65535 * values[i1] + 0.5);
                values[i1] = (int) (65535 * Math.Pow(values[i1]/65535, invGamma[i1]) + 0.5);
                values[i1] = values[i1] / 65535;
            }

            double[] colorant = this.PublishServer;
            if (colorant == null)
            {
                colorant = new double[9] 
                {
                    3.3358164512082404E-02, -6.1204433137931741E-02, 3.0548355456955646E-03, 
                    -6.7221726029941162E-03, 1.2524676488523818E-02, 2.1206404385369470E-04, 
                    3.9174318942623026E-04, -2.0490565119200448E-04, 5.0993453733790996E-04
                };
            }

            // Apply device to XYZ transform.
            double xr = colorant[0] * values[0] + colorant[3] * values[1] + colorant[6] * values[2];
            double yr = colorant[1] * values[0] + colorant[4] * values[1] + colorant[7] * values[2];
            double zr = colorant[2] * values[0] + colorant[5] * values[1] + colorant[8] * values[2];

            // The fixed matrix writes straight into target, which is then encoded and clamped in
            // place, so target needs room for three values from targetPos.
            target[targetPos] = xr * 3.1339999999999999 - yr * 1.6169999999999999 - zr * 0.49060999999999998;
            target[targetPos + 1] = -xr * 0.97799999999999998 + yr * 1.9159999999999999 + zr * 0.033339999999999999;
            target[targetPos + 2] = xr * 0.071959999999999999 - yr * 0.22899999999999998 + zr * 1.405;

            for (int i1 = 0; i1 < 3; i1++)
            {
                target[targetPos + i1] = target[targetPos + i1] <= 0.0031308 ? 12.92 * target[targetPos + i1] : 1.055 * Math.Pow(target[targetPos + i1], 1 / 2.4) - 0.055;
                target[targetPos + i1] = target[targetPos + i1] > 1 ? 1 : target[targetPos + i1] < 0 ? 0 : target[targetPos + i1];
            }
        }

        internal override PluginResolver SearchConnection(double[] output)
        {
            // Copies output[0], output[1] and output[2] into the ConditionTable's ClearDomain,
            // Allocate and NavigateDevice members in that order, so output needs at least three
            // elements.
            ConditionTable service = new ConditionTable(this);
            service.ClearDomain = output[0];
            service.Allocate = output[1];
            service.NavigateDevice = output[2];
            return service;
        }
    }
}
