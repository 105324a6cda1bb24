/*
 * Keeps a two-dimensional block of T0 elements as a jagged array of rows, together with its size
 * and placement, and lets subclasses allocate, scale and stream that storage. The constructors
 * record the width in cancelPosition, the height in managerSet and an origin-plus-extent box in
 * userDataAvailable. Disable does the same and also allocates the rows, sizing each one by
 * generatorSet, so generatorSet must already hold its value when Disable runs. Methods that touch
 * element data branch on whether T0 is byte: byte rows hold several elements per column, while
 * other element types hold one packed int per column.
 */
namespace MivaFen.Inspector
{
    public abstract class ComponentStack<T0> : SymbolStack where T0 : struct
    {
        /// <summary>
        /// Number of T0 elements stored per column. Disable multiplies the requested width by it to
        /// size each row, so a width of 10 gives rows of 10 * generatorSet elements.
        /// </summary>
        protected int generatorSet;
        /// <summary>
        /// Row storage held as object. PublishFile and the type-specific branches recover it with
        /// as-casts, so a mismatched array type gives null rather than an exception at the cast.
        /// </summary>
        protected object reasonMap;

        /// <summary>
        /// The two leading values from the constant table become the origin handed to the
        /// four-argument constructor, and the caller's two values become the width and height.
        /// </summary>
        public ComponentStack(int reasonMap, int childGenerator) : this(AssemblyTypePageScope.ToggleSolution(29080), AssemblyTypePageScope.ToggleSolution(29084), reasonMap, childGenerator)
        {
        }

        /// <summary>
        /// Takes both the origin and the size entirely from the constant table.
        /// </summary>
        public ComponentStack() : this(AssemblyTypePageScope.ToggleSolution(29088), AssemblyTypePageScope.ToggleSolution(29092), AssemblyTypePageScope.ToggleSolution(29096), AssemblyTypePageScope.ToggleSolution(29100))
        {
        }

        /// <summary>
        /// Passes a null row array, so this chain leaves the storage unallocated in this class.
        /// Rows exist only after Disable runs or after a subclass constructor supplies them.
        /// </summary>
        internal ComponentStack(int reasonMap, int childGenerator, int propStoreAvailable, int previousId) : this((T0[][])null, reasonMap, childGenerator, propStoreAvailable, previousId)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ComponentStack(T0[][] reasonMap, int childGenerator, int propStoreAvailable, int previousId, int outputMap)
        {
            // Width and height are stored before the bounds so the box can be built as origin plus
            // size. For example, origin (5, 7) with width 10 and height 3 gives a box from (5, 7)
            // to (15, 10).
            cancelPosition = previousId;
            managerSet = outputMap;
            userDataAvailable = new StreamService(childGenerator, propStoreAvailable, childGenerator + cancelPosition, propStoreAvailable + managerSet);
            // The supplied array is kept as given, with no check that its row count or row lengths
            // match the stored width and height.
            this.reasonMap = reasonMap;
        }

        /// <summary>
        /// Rebuilds optionsMap with the requested number of entries, each wrapping this stack:
        /// GroupContext entries when T0 is byte and DomainTree entries otherwise. Any earlier
        /// entries are discarded.
        /// </summary>
        internal override void UpdateDockingPane(int reasonMap)
        {
            ComponentStack<byte> byteStack = (object)this as ComponentStack<byte>;
            if (byteStack != null)
            {
                optionsMap = new GroupContext[reasonMap];
                for (int i = AssemblyTypePageScope.ToggleSolution(28940); i < reasonMap; i += AssemblyTypePageScope.ToggleSolution(28944))
                {
                    optionsMap[i] = new GroupContext(byteStack);
                }
            }
            else
            {
                optionsMap = new DomainTree[reasonMap];
                for (int i = AssemblyTypePageScope.ToggleSolution(28948); i < reasonMap; i += AssemblyTypePageScope.ToggleSolution(28952))
                {
                    optionsMap[i] = new DomainTree((object)this as ComponentStack<int>);
                }
            }
        }

        /// <summary>
        /// Returns the stored rows typed as T0[][], or null when nothing has been stored or the
        /// stored object has another array type.
        /// </summary>
        public T0[][] PublishFile
        {
            get
            {
                return reasonMap as T0[][];
            }
        }

        /// <summary>
        /// Resets origin, size and bounds in the same way as the five-argument constructor. It then
        /// allocates previousId fresh rows of propStoreAvailable * generatorSet elements each,
        /// replacing any earlier storage; every element starts at zero.
        /// </summary>
        internal override void Disable(int reasonMap, int childGenerator, int propStoreAvailable, int previousId)
        {
            cancelPosition = propStoreAvailable;
            managerSet = previousId;
            userDataAvailable = new StreamService(reasonMap, childGenerator, reasonMap + cancelPosition, childGenerator + managerSet);
            T0[][] rows = new T0[previousId][];
            for (int i = AssemblyTypePageScope.ToggleSolution(28956); i < previousId; i += AssemblyTypePageScope.ToggleSolution(28960))
            {
                rows[i] = new T0[propStoreAvailable * generatorSet];
            }

            this.reasonMap = rows;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ExtractContext(byte reasonMap)
        {
            // Scales one field of every column in place by the given factor, visiting only
            // managerSet rows and cancelPosition columns. The byte branch reads the element at a
            // fixed offset inside each column's group, adds a constant bias to value * factor and
            // shifts right; + binds tighter than >> in C#. The int branch applies the same step to
            // the field held in the high bits and recombines it with the other bits, which a mask
            // keeps unchanged.
            if (typeof(T0) == typeof(byte))
            {
                byte[][] rows = this.reasonMap as byte[][];
                for (int row = AssemblyTypePageScope.ToggleSolution(28964); row < managerSet; row += AssemblyTypePageScope.ToggleSolution(29000))
                {
                    for (int col = AssemblyTypePageScope.ToggleSolution(28968); col < cancelPosition; col += AssemblyTypePageScope.ToggleSolution(28996))
                    {
                        rows[row][AssemblyTypePageScope.ToggleSolution(28972) * col + AssemblyTypePageScope.ToggleSolution(28976)] = (byte)(AssemblyTypePageScope.ToggleSolution(28980) + rows[row][AssemblyTypePageScope.ToggleSolution(28984) * col + AssemblyTypePageScope.ToggleSolution(28988)] * reasonMap >> AssemblyTypePageScope.ToggleSolution(28992));
                    }
                }
            }
            else
            {
                int[][] rows = this.reasonMap as int[][];
                for (int row = AssemblyTypePageScope.ToggleSolution(29004); row < managerSet; row += AssemblyTypePageScope.ToggleSolution(29036))
                {
                    for (int col = AssemblyTypePageScope.ToggleSolution(29008); col < cancelPosition; col += AssemblyTypePageScope.ToggleSolution(29032))
                    {
                        byte alpha = (byte)(rows[row][col] >> AssemblyTypePageScope.ToggleSolution(29012));
                        alpha = (byte)(AssemblyTypePageScope.ToggleSolution(29016) + alpha * reasonMap >> AssemblyTypePageScope.ToggleSolution(29020));
                        rows[row][col] = (alpha << AssemblyTypePageScope.ToggleSolution(29024)) + (rows[row][col] & AssemblyTypePageScope.ToggleSolution(29028));
                    }
                }
            }
        }

        /// <summary>
        /// Factory override that builds a new CommandManager from the four given values, with no
        /// link back to this stack.
        /// </summary>
        internal override ToolbarToken UncheckCondition(int reasonMap, int childGenerator, int propStoreAvailable, int previousId)
        {
            return new CommandManager(reasonMap, childGenerator, propStoreAvailable, previousId);
        }

        /// <summary>
        /// Builds an int-typed EmulatorDictionary whatever T0 is.
        /// </summary>
        internal override SymbolStack EditReference(int reasonMap, int childGenerator, int propStoreAvailable, int previousId)
        {
            return new EmulatorDictionary<int>(reasonMap, childGenerator, propStoreAvailable, previousId);
        }

        internal override int CheckProject()
        {
            return AssemblyTypePageScope.ToggleSolution(29040);
        }

        /// <summary>
        /// Writes the rows to the stream in order, with no header. Byte rows are written whole
        /// using their full allocated length. Int rows pass through one reused byte buffer sized
        /// from cancelPosition, which Buffer.BlockCopy fills in the machine's byte order.
        /// </summary>
        internal override void FreePath(System.IO.Stream reasonMap)
        {
            if (typeof(T0) == typeof(byte))
            {
                byte[][] rows = this.reasonMap as byte[][];
                for (int row = AssemblyTypePageScope.ToggleSolution(29044); row < managerSet; row += AssemblyTypePageScope.ToggleSolution(29052))
                {
                    reasonMap.Write(rows[row], AssemblyTypePageScope.ToggleSolution(29048), rows[row].Length);
                }
            }
            else
            {
                int[][] rows = this.reasonMap as int[][];
                byte[] buffer = new byte[cancelPosition * AssemblyTypePageScope.ToggleSolution(29056)];
                for (int row = AssemblyTypePageScope.ToggleSolution(29060); row < managerSet; row += AssemblyTypePageScope.ToggleSolution(29076))
                {
                    System.Buffer.BlockCopy(rows[row], AssemblyTypePageScope.ToggleSolution(29064), buffer, AssemblyTypePageScope.ToggleSolution(29068), buffer.Length);
                    reasonMap.Write(buffer, AssemblyTypePageScope.ToggleSolution(29072), buffer.Length);
                }
            }
        }
    }
}
