/*
 * Turns a stream into a StubManagerAspectDesigner image with one, three or four components, and
 * also tests a byte array against supportedFormats. activeAddress attaches a stream reader to an
 * ActivitySerializerAspectDesigner and passes it to HideSolution. HideSolution checks the color
 * mode, sizes every component from the source dimensions and the caller's subsampling and offsets,
 * and then fills the components row by row. Each row is read into a byte buffer, unpacked into an
 * int row by the addressMap routine, and spread into the component arrays by the d routine chosen
 * for the component count.
 */
using BitMiracle.Jpeg2k;
using System.IO;


namespace MivaFen.Inspector
{
    static class PluginSettingsAspectDesigner
    {
        const ushort LE2 = 8;

        /// <summary>
        /// supportedFormats is readonly, so this is its only assignment; firstContainer(byte[])
        /// reads it afterwards.
        /// </summary>
        static PluginSettingsAspectDesigner()
        {
            byte[] formats = new byte[PaneScopeAspectDesigner.HideSolution(2972781)];
            formats[PaneScopeAspectDesigner.HideSolution(2972785)] = (byte)PaneScopeAspectDesigner.HideSolution(2972789);
            formats[PaneScopeAspectDesigner.HideSolution(2972793)] = (byte)PaneScopeAspectDesigner.HideSolution(2972797);
            supportedFormats = formats;
        }


        /// <summary>
        /// The comparison length is supportedFormats.Length, so only that many leading bytes are
        /// checked.
        /// </summary>
        public static bool firstContainer(byte[] firstContainer)
        {
            return ConditionSetAspectDesigner.AddProcess(firstContainer, supportedFormats, supportedFormats.Length);
        }

        public static StubManagerAspectDesigner activeAddress(Stream firstContainer, MethodInfoAspectDesigner activeAddress)
        {
            ActivitySerializerAspectDesigner nCSImpl = new ActivitySerializerAspectDesigner(new QueueInvokerAspectDesigner());
            // v_ is set after construction because DriveTreeAspectDesigner needs nCSImpl itself
            // along with the stream.
            nCSImpl.v_ = new DriveTreeAspectDesigner(nCSImpl, firstContainer);

            ControlSiteAspectDesigner nCSDecodeBuilder = nCSImpl.activeAddress(true);

            return HideSolution(nCSImpl, activeAddress);
        }


        static StubManagerAspectDesigner HideSolution(ActivitySerializerAspectDesigner firstContainer, MethodInfoAspectDesigner activeAddress)
        {
            // Only the gray, rgb and rgba modes continue. Any other mode throws J2kException
            // before anything is allocated.
            if (firstContainer.ab_ != BitmapCollectionAspectDesigner.gray &&
                firstContainer.ab_ != BitmapCollectionAspectDesigner.rgb &&
                firstContainer.ab_ != BitmapCollectionAspectDesigner.rgba)
                throw new J2kException(ImageOptionsAspectDesigner.BuildDomain(793631));

            firstContainer.userDataID();

            // These defaults match the gray case. The switch sets s1, ma and nc together, giving 8
            // bits per component: rgb gives 24 and 3, and rgba gives 32 and 4.
            ushort s1 = 8;
            int nc = 1;
            var ma = AspectDesignerAspectDesigner.gray;

            switch (firstContainer.ab_)
            {
                case BitmapCollectionAspectDesigner.rgb:
                    {
                        s1 = 24;
                        ma = AspectDesignerAspectDesigner.ab_RGB;
                        nc = 3;
                    }
                    break;

                case BitmapCollectionAspectDesigner.rgba:
                    {
                        s1 = 32;
                        ma = AspectDesignerAspectDesigner.ab_RGBA;
                        nc = 4;
                    }
                    break;

                case BitmapCollectionAspectDesigner.gray:
                    {
                        s1 = 8;
                        ma = AspectDesignerAspectDesigner.gray;
                        nc = 1;
                    }
                    break;
            }

            var addressMap = PathStackAspectDesigner.alh[0];
            // d is chosen by component count, so alg must hold an entry at index 1, 3 and 4.
            var d = PathStackAspectDesigner.alg[nc];

            MemoryInfoAspectDesigner[] memoryMap = new MemoryInfoAspectDesigner[nc];

            int dx = activeAddress.SubsamplingDx;
            int dy = activeAddress.SubsamplingDy;
            int s2 = firstContainer.lockDisposed;
            int s3 = firstContainer.generatorCollection;

            // Every component gets the same subsampling and the full source size s2 by s3, with
            // addressMap and timer set to 0.
            for (int c = 0; c < nc; c++)
            {
                memoryMap[c] = new MemoryInfoAspectDesigner()
                {
                    addressMap = 0,
                    timer = 0,
                    firstContainer = (uint)dx,
                    activeAddress = (uint)dy,
                    userDataDisposed = (uint)s2,
                    currentNode = (uint)s3
                };
            }

            StubManagerAspectDesigner memoryInfo = new StubManagerAspectDesigner((uint)nc, memoryMap, ma)
            {
                ga = (uint)activeAddress.ImageLeft,
                gb = (uint)activeAddress.ImageTop
            };

            // gc and gd are computed as start plus (size - 1) subsampling steps plus a constant;
            // for example, ga = 10, s2 = 100 and dx = 2 give 10 + 198 plus that constant. A zero
            // start takes the other branch and its own constant.
            memoryInfo.gc = (memoryInfo.ga == 0) ? (uint)(((s2 - 1) * dx) + PaneScopeAspectDesigner.HideSolution(2972693)) : (uint)((int)memoryInfo.ga + ((s2 - 1) * dx) + PaneScopeAspectDesigner.HideSolution(2972685));
            memoryInfo.gd = (memoryInfo.gb == 0) ? (uint)(((s3 - 1) * dy) + PaneScopeAspectDesigner.HideSolution(2972709)) : (uint)((int)memoryInfo.gb + ((s3 - 1) * dy) + PaneScopeAspectDesigner.HideSolution(2972701));

            int[][] memoryFlags = new int[nc][];
            for (int c = 0; c < nc; ++c)
                memoryFlags[c] = memoryInfo.addressMap[c].userDataID;

            memoryInfo.addressMap[nc - 1].handler = (ushort)PaneScopeAspectDesigner.HideSolution(2972729);

            // d3 holds lockDisposed * cancelCache bytes and sits in arg5, which is what
            // currentNode reads into.
            int totalBits = firstContainer.lockDisposed * firstContainer.cancelCache;
            byte[] d3 = new byte[totalBits];
            byte[][] arg5 = new byte[PaneScopeAspectDesigner.HideSolution(2972733)][];
            arg5[PaneScopeAspectDesigner.HideSolution(2972737)] = d3;
            firstContainer.userDataDisposed();
            // stepXRec is the amount of d3 that one row uses up; the inner loop moves off2 forward
            // and reduces j by this much per row.
            uint stepXRec = (uint)(s2 * s1 * PaneScopeAspectDesigner.HideSolution(2972741) + PaneScopeAspectDesigner.HideSolution(2972745)) / (uint)PaneScopeAspectDesigner.HideSolution(2972749);

            int[] d2 = new int[s2 * s1];
            // The outer loop stops once s3, the rows still left to fill, reaches its limit or bpos
            // reaches generatorCollection.
            for (int off1 = PaneScopeAspectDesigner.HideSolution(2972753), bpos = PaneScopeAspectDesigner.HideSolution(2972757); s3 > PaneScopeAspectDesigner.HideSolution(2972777) && bpos < firstContainer.generatorCollection; bpos += PaneScopeAspectDesigner.HideSolution(2972773))
            {
                // Each currentNode call refills d3, and j starts as its result times totalBits.
                // While j covers at least one row, addressMap unpacks that row into d2. The
                // for-increment then runs d to copy d2 into the components at off1, and only after
                // that moves off1, off2, j and s3 on.
                for (uint off2 = (uint)PaneScopeAspectDesigner.HideSolution(2972761), j = (uint)(firstContainer.currentNode(arg5, PaneScopeAspectDesigner.HideSolution(2972765)) * totalBits); j >= stepXRec; d(d2, memoryFlags, off1, (uint)s2), off1 += s2, off2 += stepXRec, j -= stepXRec, s3 -= PaneScopeAspectDesigner.HideSolution(2972769))
                    addressMap(d3, off2, d2, (uint)(s2 * s1));
            }

            return memoryInfo;
        }


        static readonly byte[] supportedFormats;
    }
}
