/*
 * Keeps a sampled lookup table and its description in the CleanConfig property bag and evaluates
 * the table by multilinear interpolation. The public properties wrap the per-dimension sizes, the
 * raw sample bytes, a sample format code and two optional mapping arrays, each stored as a
 * ServerDictionary or BitmapService entry keyed by DiskScope. On first use PublishAddin has
 * CheckImage turn the raw bytes into previousId. It then clamps, maps and splits each input,
 * blends the neighbouring samples, and maps and clamps each output. RebuildPackage rewrites the
 * description for one action kind by folding three entries of selected arrays into weighted sums.
 */
using System;
using System.ComponentModel;
namespace MivaFen.Inspector
{
    public class DockingPaneSettings : WindowSite
    {
        /// <summary>
        /// Holds the samples, filled lazily by CheckImage on the first PublishAddin call and reused
        /// by every later call. No code in this class resets it when the properties change.
        /// </summary>
        private double[] previousId;

        internal DockingPaneSettings(DriveSerializer reasonMap) : base(reasonMap)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DockingPaneSettings" /> class.
        /// </summary>
        public DockingPaneSettings()
        {
            // The parameterless constructor seeds the windowLength entry, so every instance starts
            // with that setting present in the bag.
            CleanConfig[DiskScope.windowLength] = new BitmapService(AssemblyTypePageScope.OrderVector(1402572));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DockingPaneSettings" /> class.
        /// </summary>
        public DockingPaneSettings(int[] reasonMap, int childGenerator, ConfigAttribute propStoreAvailable, double[] previousId, double[] outputMap, byte[] optionsMap) : this()
        {
            // Assignments go through the property setters. A null size array or a null byte array
            // therefore throws ArgumentNullException here, while null mapping arrays just leave
            // those entries empty.
            SplitBookmark = reasonMap;
            BatchBuildOptions = childGenerator;
            ToggleXmlFile = propStoreAvailable;
            BuildAspect = previousId;
            ShowMenu = outputMap;
            CleanTextFile = optionsMap;
        }


        public byte[] CleanTextFile
        {
            // Reads the raw sample bytes through CleanConfig viewed as a GroupHelper, the same
            // object CheckImage later reads its stream from.
            get => (CleanConfig as GroupHelper).DeployToolbar;
            set
            {
                if (value == null)
                    throw new ArgumentNullException(VectorTypePageScope.PrintDrive(103227));
                (CleanConfig as GroupHelper).DeployToolbar = value;
            }
        }

        public int[] SplitBookmark
        {
            get
            {
                int[] data = null;
                // Returns null instead of throwing when the entry is absent or holds another type.
                if (CleanConfig[DiskScope.firstPropStore] is ServerDictionary bag)
                    data = bag.ExitSymbol();
                return data;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(VectorTypePageScope.PrintDrive(103242));
                // Each assignment wraps the sizes in a fresh ServerDictionary and replaces any
                // earlier entry.
                CleanConfig[DiskScope.firstPropStore] = new ServerDictionary(value);
            }
        }

        public double[] BuildAspect
        {
            get
            {
                double[] data = null;
                if (CleanConfig[DiskScope.previousLog] is ServerDictionary bag)
                    data = bag.EditMenuItem();
                return data;
            }
            set
            {
                // A null value clears the entry. The getter then returns null, and PublishAddin
                // builds its default pairs from the dimension sizes instead.
                if (value != null)
                    CleanConfig[DiskScope.previousLog] = new ServerDictionary(value);
                else
                    CleanConfig[DiskScope.previousLog] = null;
            }
        }

        public double[] ShowMenu
        {
            get
            {
                double[] data = null;
                if (CleanConfig[DiskScope.nextMessage] is ServerDictionary dictionary)
                    data = dictionary.EditMenuItem();
                return data;
            }
            // Uses the same null handling as BuildAspect. When the entry is cleared, PublishAddin
            // copies the pairs from ConnectLine.
            set => CleanConfig[DiskScope.nextMessage] = value == null ? null : new ServerDictionary(value);
        }

        public int BatchBuildOptions
        {
            // The getter reads by a string key through RemoveTextFile with a second constant,
            // while the setter writes the nextNames key directly. CheckImage uses this value to
            // choose how each sample is read.
            get => (int) CleanConfig.RemoveTextFile(VectorTypePageScope.PrintDrive(103251), AssemblyTypePageScope.ToggleSolution(1401732));
            set => CleanConfig[DiskScope.nextNames] = new BitmapService(value);
        }

        public ConfigAttribute ToggleXmlFile
        {
            get => (ConfigAttribute) CleanConfig.RemoveTextFile(VectorTypePageScope.PrintDrive(103280), AssemblyTypePageScope.ToggleSolution(1401736));
            // The enum is stored as its int value inside a BitmapService, and the getter casts it
            // back.
            set => CleanConfig[DiskScope.messageAvailable] = new BitmapService((int)value);
        }

        /// <summary>
        /// Evaluates the table at one point. reasonMap holds one coordinate per dimension (EditPage
        /// of them), and the result holds DisposeView outputs. Each coordinate is clamped to its
        /// bounds in ClearAssistant, rescaled with MemoryInvoker.PrintDrive onto its pair in a,
        /// kept inside the grid, and split into a lower index, an upper index and a fraction. The
        /// neighbouring samples are then blended per output, rescaled through c and clamped to the
        /// ConnectLine bounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] PublishAddin(double[] reasonMap)
        {
            // Turns the bytes into samples once; later calls reuse previousId.
            if (previousId == null)
                CheckImage();
            // Scratch arrays: lower indices, upper indices, strides and fractional parts.
            int[] dimos = new int[AssemblyTypePageScope.ToggleSolution(1401740)];
            int[] dimosplu = new int[AssemblyTypePageScope.ToggleSolution(1401744)];
            int[] pos = new int[AssemblyTypePageScope.ToggleSolution(1401748)];
            double[] dif = new double[AssemblyTypePageScope.ToggleSolution(1401752)];

            int[] length = SplitBookmark;
            int dim = EditPage;
            int len = DisposeView;
            double[] y = new double[len];
            double[] range = ClearAssistant;
            double[] border = ConnectLine;

            // When no stored array exists, a default pair is built for each dimension from a
            // constant and that dimension's size less a constant.
            double[] a = BuildAspect;
            int k;
            if (a == null)
            {
                a = new double[AssemblyTypePageScope.ToggleSolution(1401756) * dim];
                k = AssemblyTypePageScope.ToggleSolution(1401760);
                for (; k < dim; k += AssemblyTypePageScope.ToggleSolution(1401788))
                {
                    a[AssemblyTypePageScope.ToggleSolution(1401764) * k] = AssemblyTypePageScope.OrderVector(1401768);
                    a[AssemblyTypePageScope.ToggleSolution(1401776) * k + AssemblyTypePageScope.ToggleSolution(1401780)] = length[k] - AssemblyTypePageScope.ToggleSolution(1401784);
                }
            }

            // When no stored output mapping exists, the pairs are copied from ConnectLine, the
            // same bounds used by the final clamp.
            double[] c = ShowMenu;
            if (c == null)
            {
                c = new double[AssemblyTypePageScope.ToggleSolution(1401792) * len];
                k = AssemblyTypePageScope.ToggleSolution(1401796);
                for (; k < len; k += AssemblyTypePageScope.ToggleSolution(1401824))
                {
                    c[AssemblyTypePageScope.ToggleSolution(1401800) * k] = border[AssemblyTypePageScope.ToggleSolution(1401804) * k];
                    c[AssemblyTypePageScope.ToggleSolution(1401808) * k + AssemblyTypePageScope.ToggleSolution(1401812)] = border[AssemblyTypePageScope.ToggleSolution(1401816) * k + AssemblyTypePageScope.ToggleSolution(1401820)];
                }
            }


            k = AssemblyTypePageScope.ToggleSolution(1401828);
            double val;
            for (; k < dim; k += AssemblyTypePageScope.ToggleSolution(1401904))
            {
                // Clamps the coordinate: a value above the upper bound becomes that bound, a value
                // below the lower bound becomes that bound, and anything else is kept.
                val = reasonMap[k] > range[AssemblyTypePageScope.ToggleSolution(1401832) * k + AssemblyTypePageScope.ToggleSolution(1401836)]
                    ? range[AssemblyTypePageScope.ToggleSolution(1401848) * k + AssemblyTypePageScope.ToggleSolution(1401852)]
                    : reasonMap[k] < range[AssemblyTypePageScope.ToggleSolution(1401840) * k]
                        ? range[AssemblyTypePageScope.ToggleSolution(1401844) * k]
                        : reasonMap[k];

                // Rescales the value from the input bounds onto the pair taken from a.
                val = MemoryInvoker.PrintDrive(val, range[AssemblyTypePageScope.ToggleSolution(1401856) * k], range[AssemblyTypePageScope.ToggleSolution(1401860) * k + AssemblyTypePageScope.ToggleSolution(1401864)],
                    a[AssemblyTypePageScope.ToggleSolution(1401868) * k], a[AssemblyTypePageScope.ToggleSolution(1401872) * k + AssemblyTypePageScope.ToggleSolution(1401876)]);
                // Keeps the value inside this dimension's index span, so Floor and Ceiling always
                // address stored samples.
                val = val > length[k] - AssemblyTypePageScope.ToggleSolution(1401880) ? length[k] - AssemblyTypePageScope.ToggleSolution(1401900) :
                    val < AssemblyTypePageScope.OrderVector(1401884) ? AssemblyTypePageScope.OrderVector(1401892) : val;
                // For example, a value of 3.4 gives lower index 3, upper index 4 and fraction 0.4.
                // A whole value such as 3.0 gives equal indices and fraction 0, so both neighbours
                // are the same sample.
                dimos[k] = (int) System.Math.Floor(val);
                dimosplu[k] = (int) System.Math.Ceiling(val);
                dif[k] = val - dimos[k];
            }

            // Builds the strides. Each later stride multiplies an earlier one by length[k], and
            // TestResource uses them to turn grid indices into flat offsets into previousId.
            pos[AssemblyTypePageScope.ToggleSolution(1401908)] = len;
            k = AssemblyTypePageScope.ToggleSolution(1401912);
            for (; k < dim; k += AssemblyTypePageScope.ToggleSolution(1401920))
                pos[k] = pos[k - AssemblyTypePageScope.ToggleSolution(1401916)] * length[k];

            k = AssemblyTypePageScope.ToggleSolution(1401924);
            // Each output is computed on its own. The samples of one grid point sit next to each
            // other, so offset len * i + k reads output k at grid index i.
            for (; k < len; k += AssemblyTypePageScope.ToggleSolution(1402156))
            {
                // Fast path for one dimension count: a plain linear blend of the two neighbouring
                // samples.
                if (dim == AssemblyTypePageScope.ToggleSolution(1401928))
                {
                    double y1 = previousId[dimos[AssemblyTypePageScope.ToggleSolution(1401932)] * len + k];
                    double y2 = previousId[dimosplu[AssemblyTypePageScope.ToggleSolution(1401936)] * len + k];
                    // For example, y1 = 2, y2 = 6 and fraction 0.25 give 2 + 4 * 0.25 = 3.
                    double upval = y1 + (y2 - y1) * dif[AssemblyTypePageScope.ToggleSolution(1401940)];
                    // Rescales the blended value from a fixed constant range onto this output's
                    // pair in c, then clamps it to the ConnectLine bounds.
                    y[k] = MemoryInvoker.PrintDrive(upval, AssemblyTypePageScope.OrderVector(1401944), AssemblyTypePageScope.OrderVector(1401952),
                        c[AssemblyTypePageScope.ToggleSolution(1401960) * k],
                        c[AssemblyTypePageScope.ToggleSolution(1401964) * k + AssemblyTypePageScope.ToggleSolution(1401968)]);
                    y[k] = y[k] > border[AssemblyTypePageScope.ToggleSolution(1401972) * k + AssemblyTypePageScope.ToggleSolution(1401976)]
                        ? border[AssemblyTypePageScope.ToggleSolution(1401988) * k + AssemblyTypePageScope.ToggleSolution(1401992)]
                        : (y[k] < border[AssemblyTypePageScope.ToggleSolution(1401980) * k]
                            ? border[AssemblyTypePageScope.ToggleSolution(1401984) * k]
                            : y[k]);
                }
                else if (dim == AssemblyTypePageScope.ToggleSolution(1401996))
                {
                    // Fast path for another dimension count: four corner samples, blended first
                    // along one index and then along the other.
                    int g = len;
                    int prog = g * length[AssemblyTypePageScope.ToggleSolution(1402000)];
                    // One index steps by g, the output count. The other steps by prog, which is g
                    // times one dimension's size.
                    double y1 = previousId[dimos[AssemblyTypePageScope.ToggleSolution(1402004)] * g + dimos[AssemblyTypePageScope.ToggleSolution(1402008)] * prog + k];
                    double y2 = previousId[dimosplu[AssemblyTypePageScope.ToggleSolution(1402012)] * g + dimos[AssemblyTypePageScope.ToggleSolution(1402016)] * prog + k];
                    double y3 = previousId[dimos[AssemblyTypePageScope.ToggleSolution(1402020)] * g + dimosplu[AssemblyTypePageScope.ToggleSolution(1402024)] * prog + k];
                    double y4 = previousId[dimosplu[AssemblyTypePageScope.ToggleSolution(1402028)] * g + dimosplu[AssemblyTypePageScope.ToggleSolution(1402032)] * prog + k];

                    double pos1 = y1 + (y2 - y1) * dif[AssemblyTypePageScope.ToggleSolution(1402036)];
                    double pos2 = y3 + (y4 - y3) * dif[AssemblyTypePageScope.ToggleSolution(1402040)];
                    // For example, pos1 = 1, pos2 = 5 and fraction 0.5 give 1 + 4 * 0.5 = 3.
                    double upval = pos1 + (pos2 - pos1) * dif[AssemblyTypePageScope.ToggleSolution(1402044)];
                    y[k] = MemoryInvoker.PrintDrive(upval, AssemblyTypePageScope.OrderVector(1402048), AssemblyTypePageScope.OrderVector(1402056),
                        c[AssemblyTypePageScope.ToggleSolution(1402064) * k],
                        c[AssemblyTypePageScope.ToggleSolution(1402068) * k + AssemblyTypePageScope.ToggleSolution(1402072)]);
                    y[k] = y[k] > border[AssemblyTypePageScope.ToggleSolution(1402076) * k + AssemblyTypePageScope.ToggleSolution(1402080)]
                        ? border[AssemblyTypePageScope.ToggleSolution(1402092) * k + AssemblyTypePageScope.ToggleSolution(1402096)]
                        : (y[k] < border[AssemblyTypePageScope.ToggleSolution(1402084) * k]
                            ? border[AssemblyTypePageScope.ToggleSolution(1402088) * k]
                            : y[k]);
                }
                else
                {
                    // General case: TestResource recurses over the dimensions, starting from the
                    // level passed here and using the strides in pos.
                    val = TestResource(previousId, pos, dimos, dimosplu, dif, dim - AssemblyTypePageScope.ToggleSolution(1402100), k);
                    y[k] = MemoryInvoker.PrintDrive(val, AssemblyTypePageScope.OrderVector(1402104), AssemblyTypePageScope.OrderVector(1402112),
                        c[AssemblyTypePageScope.ToggleSolution(1402120) * k],
                        c[AssemblyTypePageScope.ToggleSolution(1402124) * k + AssemblyTypePageScope.ToggleSolution(1402128)]);
                    y[k] = y[k] > border[AssemblyTypePageScope.ToggleSolution(1402132) * k + AssemblyTypePageScope.ToggleSolution(1402136)]
                        ? border[AssemblyTypePageScope.ToggleSolution(1402148) * k + AssemblyTypePageScope.ToggleSolution(1402152)]
                        : (y[k] < border[AssemblyTypePageScope.ToggleSolution(1402140) * k]
                            ? border[AssemblyTypePageScope.ToggleSolution(1402144) * k]
                            : y[k]);
                }
            }

            return y;
        }

        /// <summary>
        /// Recursive multilinear blend. At level optionsMap it forms two flat offsets: the lower
        /// and upper index of that level times its stride, plus the offset built so far (lastUri).
        /// At the base level those offsets index reasonMap directly. Above it, each offset is
        /// passed one level down, so both branches recurse and the reads grow with each level. The
        /// two results are blended by that level's fraction.
        /// </summary>
        private double TestResource(double[] reasonMap, int[] childGenerator, int[] propStoreAvailable, int[] previousId,
            double[] outputMap, int optionsMap, int lastUri)
        {
            int beginIndex = propStoreAvailable[optionsMap] * childGenerator[optionsMap] + lastUri;
            int endIndex = previousId[optionsMap] * childGenerator[optionsMap] + lastUri;
            double begin, end;
            if (optionsMap == AssemblyTypePageScope.ToggleSolution(1402160))
            {
                begin = reasonMap[beginIndex];
                end = reasonMap[endIndex];
            }
            else
            {
                begin = TestResource(reasonMap, childGenerator, propStoreAvailable, previousId, outputMap,
                    optionsMap - AssemblyTypePageScope.ToggleSolution(1402164), beginIndex);
                end = TestResource(reasonMap, childGenerator, propStoreAvailable, previousId, outputMap,
                    optionsMap - AssemblyTypePageScope.ToggleSolution(1402168), endIndex);
            }

            // The same linear blend used on the inline paths.
            return begin + (end - begin) * outputMap[optionsMap];
        }

        /// <summary>
        /// Turns every stored sample into a double in previousId. The count starts at DisposeView
        /// and is multiplied by the dimension sizes in the loop. Each sample is read from the
        /// GroupHelper stream, at a width chosen by BatchBuildOptions, and scaled by dividing by a
        /// constant. Some widths read through DeviceSite.DisposeView; the others put bytes together
        /// from the stream with shifts and OR.
        /// </summary>
        private void CheckImage()
        {
            int k = AssemblyTypePageScope.ToggleSolution(1402172);
            int flatLen = DisposeView;
            int dim = EditPage;
            int[] length = SplitBookmark;

            k = AssemblyTypePageScope.ToggleSolution(1402176);
            // For instance, 3 outputs with sizes 2 and 5 multiplied in give 3 * 2 * 5 = 30
            // samples.
            for (; k < dim; k += AssemblyTypePageScope.ToggleSolution(1402180))
                flatLen *= length[k];

            previousId = new double[flatLen];
            var stream = (CleanConfig as GroupHelper).BuildStream;
            // The reader and the direct ReadByte calls share one stream, so every sample moves the
            // position the next one starts from.
            var reader = new DeviceSite(stream);
            int optionCount = BatchBuildOptions;
            double input = AssemblyTypePageScope.OrderVector(1402184);
            uint binStr = (uint) AssemblyTypePageScope.ToggleSolution(1402192);
            k = AssemblyTypePageScope.ToggleSolution(1402196);
            for (; k < flatLen; k += AssemblyTypePageScope.ToggleSolution(1402324))
            {
                int offset = optionCount - AssemblyTypePageScope.ToggleSolution(1402204);
                // The first three branches apply only when optionCount is at or below a threshold,
                // and they choose by its distance from a constant. The later branches match exact
                // codes.
                if (optionCount <= AssemblyTypePageScope.ToggleSolution(1402200) && offset == 0)
                {
                    input = reader.DisposeView(AssemblyTypePageScope.ToggleSolution(1402228));
                }
                else if (optionCount <= AssemblyTypePageScope.ToggleSolution(1402200) && offset == 1)
                {
                    input = reader.DisposeView(AssemblyTypePageScope.ToggleSolution(1402232)) / AssemblyTypePageScope.OrderVector(1402236);
                }
                else if (optionCount <= AssemblyTypePageScope.ToggleSolution(1402200) && offset == 3)
                {
                    input = reader.DisposeView(AssemblyTypePageScope.ToggleSolution(1402244)) / AssemblyTypePageScope.OrderVector(1402248);
                }
                else if (optionCount == AssemblyTypePageScope.ToggleSolution(1402208))
                {
                    input = stream.ReadByte() / AssemblyTypePageScope.OrderVector(1402256);
                }
                else if (optionCount == AssemblyTypePageScope.ToggleSolution(1402212))
                {
                    input = reader.DisposeView(AssemblyTypePageScope.ToggleSolution(1402264)) / AssemblyTypePageScope.OrderVector(1402268);
                }
                else if (optionCount == AssemblyTypePageScope.ToggleSolution(1402216))
                {
                    // Bytes are combined in read order. Each earlier byte is shifted before the
                    // next is ORed in, and the last byte lands unshifted in the low bits.
                    binStr = (uint) (stream.ReadByte() << AssemblyTypePageScope.ToggleSolution(1402276));
                    binStr |= (uint) stream.ReadByte();
                    input = binStr / AssemblyTypePageScope.OrderVector(1402280);
                }
                else if (optionCount == AssemblyTypePageScope.ToggleSolution(1402220))
                {
                    binStr = (uint) (stream.ReadByte() << AssemblyTypePageScope.ToggleSolution(1402288));
                    binStr |= (uint) (stream.ReadByte() << AssemblyTypePageScope.ToggleSolution(1402292));
                    binStr |= (uint) stream.ReadByte();
                    input = binStr / AssemblyTypePageScope.OrderVector(1402296);
                }
                else if (optionCount == AssemblyTypePageScope.ToggleSolution(1402224))
                {
                    binStr = (uint) (stream.ReadByte() << AssemblyTypePageScope.ToggleSolution(1402304));
                    binStr |= (uint) (stream.ReadByte() << AssemblyTypePageScope.ToggleSolution(1402308));
                    binStr |= (uint) (stream.ReadByte() << AssemblyTypePageScope.ToggleSolution(1402312));
                    binStr |= (uint) stream.ReadByte();
                    input = binStr / AssemblyTypePageScope.OrderVector(1402316);
                }

                // When no branch matches, the previous value of input is stored again, starting
                // from its initial constant.
                previousId[k] = input;
            }
        }

        /// <summary>
        /// Only the ModeProduct action changes anything; every other action leaves the settings as
        /// they are.
        /// </summary>
        internal override void RebuildPackage(ActivatorTree reasonMap)
        {
            PathOptions action = reasonMap.ListDirectory;
            switch (action)
            {
                case PathOptions.ModeProduct:
                    double[] oldBorder = ConnectLine;
                    // Only a ConnectLine of one particular length is rewritten. Each new entry is
                    // a weighted sum of three old entries, with constant weights.
                    if (oldBorder.Length == AssemblyTypePageScope.ToggleSolution(1402332))
                    {
                        double[] border = new double[AssemblyTypePageScope.ToggleSolution(1402336)];
                        border[AssemblyTypePageScope.ToggleSolution(1402340)] = AssemblyTypePageScope.OrderVector(1402344) * oldBorder[AssemblyTypePageScope.ToggleSolution(1402352)] +
                                               AssemblyTypePageScope.OrderVector(1402356) * oldBorder[AssemblyTypePageScope.ToggleSolution(1402364)] +
                                               AssemblyTypePageScope.OrderVector(1402368) * oldBorder[AssemblyTypePageScope.ToggleSolution(1402376)];
                        border[AssemblyTypePageScope.ToggleSolution(1402380)] = AssemblyTypePageScope.OrderVector(1402384) * oldBorder[AssemblyTypePageScope.ToggleSolution(1402392)] +
                                              AssemblyTypePageScope.OrderVector(1402396) * oldBorder[AssemblyTypePageScope.ToggleSolution(1402404)] +
                                              AssemblyTypePageScope.OrderVector(1402408) * oldBorder[AssemblyTypePageScope.ToggleSolution(1402416)];
                        double[] oldScale = ShowMenu;
                        double[] scale = null;
                        // ShowMenu is folded the same way, but only when it is present with the
                        // expected length; otherwise scale stays null.
                        if (oldScale != null && oldScale.Length == AssemblyTypePageScope.ToggleSolution(1402420))
                        {
                            scale = new double[AssemblyTypePageScope.ToggleSolution(1402428)];
                            scale[AssemblyTypePageScope.ToggleSolution(1402432)] = AssemblyTypePageScope.OrderVector(1402436) * oldScale[AssemblyTypePageScope.ToggleSolution(1402444)] +
                                                AssemblyTypePageScope.OrderVector(1402448) * oldScale[AssemblyTypePageScope.ToggleSolution(1402456)] +
                                                AssemblyTypePageScope.OrderVector(1402460) * oldScale[AssemblyTypePageScope.ToggleSolution(1402468)];
                            scale[AssemblyTypePageScope.ToggleSolution(1402472)] = AssemblyTypePageScope.OrderVector(1402476) * oldScale[AssemblyTypePageScope.ToggleSolution(1402484)] +
                                                    AssemblyTypePageScope.OrderVector(1402488) * oldScale[AssemblyTypePageScope.ToggleSolution(1402496)] +
                                                    AssemblyTypePageScope.OrderVector(1402500) * oldScale[AssemblyTypePageScope.ToggleSolution(1402508)];
                        }

                        // dim comes from one entry of SplitBookmark and sets how many bytes the
                        // rewritten sample data holds.
                        int dim = SplitBookmark[AssemblyTypePageScope.ToggleSolution(1402512)];
                        byte[] oldNext = null;
                        byte[] next = CleanTextFile;
                        int model = BatchBuildOptions;
                        // Sample bytes are rewritten only for one format code. Each new byte is a
                        // weighted sum of three bytes from next, cast to byte.
                        if (model == AssemblyTypePageScope.ToggleSolution(1402516))
                        {
                            oldNext = new byte[dim];
                            for (int k = AssemblyTypePageScope.ToggleSolution(1402520); k < dim; k += AssemblyTypePageScope.ToggleSolution(1402568))
                                oldNext[k] = (byte) (AssemblyTypePageScope.OrderVector(1402524) * next[AssemblyTypePageScope.ToggleSolution(1402532) * k] +
                                                     AssemblyTypePageScope.OrderVector(1402536) * next[AssemblyTypePageScope.ToggleSolution(1402544) * k + AssemblyTypePageScope.ToggleSolution(1402548)] +
                                                     AssemblyTypePageScope.OrderVector(1402552) * next[AssemblyTypePageScope.ToggleSolution(1402560) * k + AssemblyTypePageScope.ToggleSolution(1402564)]);
                        }

                        // Changes are committed only when the bytes were rewritten, so ConnectLine
                        // and CleanTextFile change together. ShowMenu is replaced only when its
                        // folded form was built, and every path ends at the same break.
                        if (oldNext != null)
                        {
                            CleanTextFile = oldNext;
                            ConnectLine = border;
                            if (scale != null)
                                ShowMenu = scale;
                            else
                                break;
                        }
                        else
                        {
                            break;
                        }
                    }


                    break;
            }
        }
    }
}
