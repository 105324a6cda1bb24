/*
 * Stores image data as planes of bytes or ints, one T[] per plane, behind an object field that
 * RemoveToolbar casts back to T[][]. Constructors set stride, plane count and bounds and may
 * attach existing data. DisposeActivator replaces the data with freshly allocated planes.
 * FindBuilder rescales stored values to a given bit depth. QuoteView writes the planes to a stream
 * in plane order. Byte and int element types take separate branches throughout.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    public abstract class ComponentInfo<T> : ConfigFactory where T : struct
    {
        protected int outputLength;
        /// <summary>
        /// Holds the planes typed as object; RemoveToolbar's as-cast yields null if the stored
        /// array is not a T[][].
        /// </summary>
        protected object firstContainer;

        public ComponentInfo(int width, int height)
            : this(PaneScopeAspectDesigner.HideSolution(41888), PaneScopeAspectDesigner.HideSolution(41892), width, height)
        {
        }

        public ComponentInfo()
            : this(PaneScopeAspectDesigner.HideSolution(41896), PaneScopeAspectDesigner.HideSolution(41900), PaneScopeAspectDesigner.HideSolution(41904), PaneScopeAspectDesigner.HideSolution(41908))
        {
        }


        internal ComponentInfo(int width, int height, int stride, int planesNumber)
            : this(null, width, height, stride, planesNumber)
        { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ComponentInfo(T[][] data, int width, int height, int stride, int planesNumber)
        {
            this.stride = stride;
            this.planesNumber = planesNumber;
            this.planeBounds = new LineList(width, height, width + this.stride, height + this.planesNumber);
            this.firstContainer = data;
        }

        internal override void GenerateResource(int index)
        {

            // The runtime type test picks the helper: byte instances get ActivatorConverter
            // objects, and any other T gets OptionsDictionary objects built from the instance cast
            // to ComponentInfo<int>; index sets how many are created.
            if ((object)this as ComponentInfo<byte> != null)
            {
                this.queryHeader = new ActivatorConverter[index];
                for (int i = 0; i < index; i++)
                {
                    this.queryHeader[i] = new ActivatorConverter((object)this as ComponentInfo<byte>);
                }
            }
            else
            {
                this.queryHeader = new OptionsDictionary[index];
                for (int i = 0; i < index; i++)
                {
                    this.queryHeader[i] = new OptionsDictionary((object)this as ComponentInfo<int>);
                }
            }
        }

        public T[][] RemoveToolbar
        {
            get { return this.firstContainer as T[][]; }
        }


        internal override void DisposeActivator(int width, int height, int stride, int planesNumber)
        {

            this.stride = stride;
            this.planesNumber = planesNumber;
            this.planeBounds = new LineList(width, height, width + this.stride, height + this.planesNumber);
            // One array per plane, each of stride * outputLength elements; outputLength is not
            // assigned here, so it must already hold the intended value before this call.
            T[][] data = new T[planesNumber][];

            for (int planeIndex = 0; planeIndex < planesNumber; planeIndex++)
            {
                data[planeIndex] = new T[stride * this.outputLength];
            }

            this.firstContainer = data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void FindBuilder(byte bitDepth)
        {
            // Largest value for the requested depth: 8 gives 255, 4 gives 15.
            int maxValue = (1 << bitDepth) - 1;

            if (typeof(T) == typeof(byte))
            {
                byte[][] dataArray = this.firstContainer as byte[][];

                for (int planeIndex = 0; planeIndex < this.planesNumber; planeIndex++)
                {
                    for (int i = 0; i < this.stride; i++)
                    {
                        // Rescales one element per step of i within each plane; because >> binds
                        // more loosely than + and *, the sum is formed first and only then
                        // shifted.
                        dataArray[planeIndex][PaneScopeAspectDesigner.HideSolution(41780) * i + PaneScopeAspectDesigner.HideSolution(41784)] = (byte)(PaneScopeAspectDesigner.HideSolution(41788) + dataArray[planeIndex][PaneScopeAspectDesigner.HideSolution(41792) * i + PaneScopeAspectDesigner.HideSolution(41796)] * maxValue >> PaneScopeAspectDesigner.HideSolution(41800));
                    }
                }
            }
            else
            {
                int[][] dataArray = this.firstContainer as int[][];

                for (int planeIndex = 0; planeIndex < this.planesNumber; planeIndex++)
                {
                    for (int i = 0; i < this.stride; i++)
                    {
                        // The int case shifts one 8-bit field out, rescales it the same way, then
                        // shifts it back and adds the bits kept by the mask, so the rest of each
                        // int survives.
                        byte current = (byte)(dataArray[planeIndex][i] >> PaneScopeAspectDesigner.HideSolution(41820));
                        current = (byte)(PaneScopeAspectDesigner.HideSolution(41824) + current * maxValue >> PaneScopeAspectDesigner.HideSolution(41828));
                        dataArray[planeIndex][i] = (current << PaneScopeAspectDesigner.HideSolution(41832)) + (dataArray[planeIndex][i] & PaneScopeAspectDesigner.HideSolution(41836));
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new object of a fixed type whatever T is: a Client here and a
        /// MethodSettings&lt;int&gt; in BuildDialog.
        /// </summary>
        internal override DeploymentTree ShowBookmark(int width, int height, int stride, int planesNumber)
        {
            return new Client(width, height, stride, planesNumber);
        }

        internal override ConfigFactory BuildDialog(int width, int height, int stride, int planesNumber)
        {
            return new MethodSettings<int>(width, height, stride, planesNumber);
        }

        internal override int AttachAspect()
        {
            return PaneScopeAspectDesigner.HideSolution(41848);
        }
        internal override void QuoteView(Stream output)
        {

            if (typeof(T) == typeof(byte))
            {
                byte[][] dataArray = this.firstContainer as byte[][];

                for (int i = 0; i < this.planesNumber; i++)
                {
                    // Byte planes are written whole, one after another in plane order.
                    output.Write(dataArray[i], 0, dataArray[i].Length);
                }
            }
            else
            {
                int[][] dataArray = this.firstContainer as int[][];

                // Buffer.BlockCopy counts bytes, not elements, so each write sends buffer.Length
                // bytes taken from the start of the plane's int array.
                byte[] buffer = new byte[this.stride * PaneScopeAspectDesigner.HideSolution(41864)];

                for (int i = 0; i < this.planesNumber; i++)
                {
                    Buffer.BlockCopy(dataArray[i], 0, buffer, 0, buffer.Length);
                    output.Write(buffer, 0, buffer.Length);
                }
            }
        }
    }
}
