/*
 * Gathers small helpers and data holders: array fills that write a short prefix and then double it
 * with Array.Copy; integer routines for the highest set bit, LCM and GCD; a bit reader over a
 * DialogStream; a converter that moves two-dimensional sample blocks between int and double
 * arrays; and a parser that reads three ints and a run of 16-bit values from a byte array. The
 * types share no state. Each reader, converter and parser keeps its own position or buffer. Error
 * messages come from ActionProvider.InsertToolbox with numeric keys.
 */
namespace MivaFen.Xamarin.Mac
{
    using System;

    /// <summary>
    /// Helpers for filling arrays with a single value.
    /// </summary>
    internal class GroupEventArgs
    {
        /// <summary>
        /// optionsDisposed (4) is how many elements are written one by one before doubling starts.
        /// nextOptions (8) is the length below which a plain loop fills the array instead.
        /// </summary>
        internal const int optionsDisposed = 4;
        internal const int nextOptions = optionsDisposed << 1;

        public GroupEventArgs()
        {
        }

        /// <summary>
        /// Fill the integer array with the specified value.
        /// </summary>
        internal static void BatchBuildSelection(int[] values, int value)
        {
            int index, half;
            int length = values.Length;
            // An empty array falls into this branch and is left untouched. A null array fails on
            // values.Length above.
            if (length < nextOptions)
            {
                // Short arrays are filled element by element.
                //
                for (index = length - 1; index >= 0; index--)
                {
                    values[index] = value;
                }
            }
            else
            {
                // Fill the first elements directly.
                //
                half = length >> 1;
                for (index = 0; index < optionsDisposed; index++)
                {
                    values[index] = value;
                }
                // Double the filled part with each copy.
                //
                for (; index <= half; index <<= 1)
                {
                    // Copying the first index elements to position index doubles the filled
                    // prefix. Stopping once index exceeds half keeps every copy inside the array.
                    // For length 20, half is 10 and the prefix grows 4, 8, 16; the loop stops at
                    // 16.
                    Array.Copy(values, 0x0, values, index, index);
                }
                // Copy the remainder.
                //
                if (index < length)
                {
                    // The remainder, length - index, never exceeds index, so its source range is
                    // already filled. For length 20, 4 elements go to positions 16..19.
                    Array.Copy(values, 0x0, values, index, length - index);
                }
            }
        }

        /// <summary>
        /// Fill the byte array with the specified value.
        /// </summary>
        internal static void PrintStore(byte[] values, byte value)
        {
            int index, half;
            int length = values.Length;
            // Uses the same steps and thresholds as the int version above, applied to bytes.
            if (length < nextOptions)
            {
                // Short arrays are filled element by element.
                //
                for (index = length - 1; index >= 0; index--)
                {
                    values[index] = value;
                }
            }
            else
            {
                // Fill the first elements directly.
                //
                half = length >> 1;
                for (index = 0; index < optionsDisposed; index++)
                {
                    values[index] = value;
                }
                // Double the filled part with each copy.
                //
                for (; index <= half; index <<= 1)
                {
                    Array.Copy(values, 0x0, values, index, index);
                }
                // Copy the remainder.
                //
                if (index < length)
                {
                    Array.Copy(values, 0x0, values, index, length - index);
                }
            }
        }

    }
    /// <summary>
    /// Integer math helpers.
    /// </summary>
    internal class FormDesigner
    {
        public FormDesigner()
        {
        }

        /// <summary>
        /// Gets the index of the highest bit (first non-zero bit) in the specified number.
        /// </summary>
        internal static int SearchFunction(int value)
        {
            // Zero and negative inputs are rejected, because the loop below would return -1 for
            // them.
            if (value <= 0)
            {
                throw new ArgumentException(value + ActionProvider.InsertToolbox(508102));
            }
            int remaining = value;
            int bitIndex = -1;
            // Counts right shifts until the value reaches zero, starting from -1. Value 1 gives 0,
            // and 12 (binary 1100) gives 3.
            while (remaining > 0)
            {
                remaining >>= 1;
                bitIndex++;
            }
            return bitIndex;
        }

        /// <summary>
        /// Find the LCM of a and b.
        /// </summary>
        /// <param name="first">First positive number.</param>
        /// <param name="second">Second positive number.</param>
        /// <returns>The least common multiple.</returns>
        internal static int InsertToolbox(int first, int second)
        {
            // Both inputs must be positive. Zero would make the modulo below divide by zero, or
            // give no meaningful multiple.
            if (first <= 0 || second <= 0)
            {
                throw new ArgumentException(ActionProvider.InsertToolbox(508113));
            }
            else
            {
                int larger;
                int smaller;
                // Assign the larger one to the first variable.
                //
                if (first > second)
                {
                    larger = first;
                    smaller = second;
                }
                else
                {
                    larger = second;
                    smaller = first;
                }
                // Try every multiple of the larger number.
                //
                for (int multiplier = 1; multiplier <= smaller; multiplier++)
                {
                    if (larger * multiplier % smaller == 0)
                    {
                        return multiplier * larger;
                    }
                }
                // Reached only when no tested product divided evenly by smaller. The message
                // includes both inputs.
                throw new System.Exception(ActionProvider.InsertToolbox(508285) + first.ToString() + ActionProvider.InsertToolbox(508384) + second.ToString());
            }
        }

        /// <summary>
        /// Find the LCM of all numbers in the given array.
        /// </summary>
        internal static int InsertToolbox(int[] values)
        {
            // At least two values are needed, because the fold starts from a pair.
            if (values.Length < 2)
            {
                throw new System.Exception(ActionProvider.InsertToolbox(508395));
            }
            // The fold runs from the end of the array toward the start. The pair call checks the
            // last two values itself, and the loop checks the rest before using them. For {2, 3,
            // 4}: LCM(4, 3) = 12, then LCM(12, 2) = 12.
            int result = InsertToolbox(values[values.Length - 1], values[values.Length - 2]);
            for (int index = values.Length - 3; index >= 0; index--)
            {
                if (values[index] <= 0)
                {
                    throw new ArgumentException(ActionProvider.InsertToolbox(508512));
                }
                result = InsertToolbox(result, values[index]);
            }
            return result;
        }

        /// <summary>
        /// Find the GCD of a and b.
        /// <seealso cref="http://en.wikipedia.org/wiki/Euclidean_algorithm"/>
        /// </summary>
        internal static int BatchBuildSelection(int first, int second)
        {
            // Negatives are rejected, but zero is accepted and handled below.
            if (first < 0 || second < 0)
            {
                throw new ArgumentException(ActionProvider.InsertToolbox(508698));
            }
            int larger, smaller;
            // Find the larger one and assign to the first variable.
            //
            if (first > second)
            {
                larger = first;
                smaller = second;
            }
            else
            {
                larger = second;
                smaller = first;
            }
            // When either input is zero, the result is 0. For example, (0, 5) returns 0.
            if (smaller == 0)
            {
                return 0;
            }
            // Euclid's remainder loop, where larger ends up holding the last nonzero divisor. For
            // 48 and 18: 48 % 18 = 12, 18 % 12 = 6, 12 % 6 = 0, giving 6.
            for (int divisor = smaller, remainder; divisor != 0; divisor = remainder)
            {
                remainder = larger % divisor;
                larger = divisor;
            }
            return larger;
        }

        /// <summary>
        /// Find the GCD of all numbers in the given array.
        /// </summary>
        internal static int BatchBuildSelection(int[] values)
        {
            if (values.Length < 2)
            {
                throw new System.Exception(ActionProvider.InsertToolbox(508395));
            }
            // Folds from the end like the LCM version. Any zero element makes the running result
            // 0, and it stays 0, because the pair rule returns 0 whenever an input is zero.
            int result = BatchBuildSelection(values[values.Length - 1], values[values.Length - 2]);
            for (int index = values.Length - 3; index >= 0; index--)
            {
                if (values[index] < 0)
                {
                    throw new ArgumentException(ActionProvider.InsertToolbox(508512));
                }
                result = BatchBuildSelection(result, values[index]);
            }
            return result;
        }

    }
    /// <summary>
    /// Adds a check for whether anything in the inherited state is nonzero: messageDisposed, or any
    /// of the first uriList entries of variableSet that is both non-null and nonzero. The scan runs
    /// from the last entry down.
    /// </summary>
    internal class DomainFactory : AssistantManager
    {
        internal DomainFactory(int first, int second, byte value) : base(first, second, value) { }

        internal virtual bool TestEditor
        {
            get
            {
                if ((int)messageDisposed != 0x0)
                    return true;
                if (variableSet != null)
                {
                    for (int index = uriList - 1; index >= 0x0; index--)
                    {
                        if (variableSet[index] != null && (int)variableSet[index] != 0x0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
    }
    /// <summary>
    /// Reads single bits from a DialogStream, most significant bit first. After a byte whose low
    /// eight bits are all ones, the next byte supplies only its low seven bits.
    /// </summary>
    internal class MenuQueue
    {
        /// <summary>
        /// Holds the last value returned by pathMap.SelectProcess.
        /// </summary>
        internal int optionsDisposed;
        internal DialogStream pathMap;
        /// <summary>
        /// Position of the next bit to return. -1 means a new byte must be fetched before the next
        /// bit.
        /// </summary>
        internal int nextOptions = -1;
        internal MenuQueue(DialogStream stream)
        {
            pathMap = stream;
        }
        internal int Attach()
        {
            if (nextOptions < 0)
            {
                // Starting at bit 6 instead of 7 skips the top bit of a byte that follows an
                // all-ones byte. For example, after 0xFF the byte 0x7F yields seven 1 bits.
                if ((optionsDisposed & 255) != 255)
                {
                    optionsDisposed = pathMap.SelectProcess();
                    nextOptions = 7;
                }
                else
                {
                    optionsDisposed = pathMap.SelectProcess();
                    nextOptions = 6;
                }
            }
            // Returns the current bit, then moves to the next lower one. Reading 0xA5 gives 1, 0,
            // 1, 0, 0, 1, 0, 1.
            return (optionsDisposed >> (nextOptions--)) & 1;
        }
        internal virtual bool PrintStore()
        {
            // When a new byte is due after an all-ones byte, this fetches it with seven usable
            // bits, the same as Attach would. This consumes a byte from the stream.
            if (nextOptions < 0 && (optionsDisposed & 255) == 255)
            {
                optionsDisposed = pathMap.SelectProcess();
                nextOptions = 6;
            }
            // Compares the unread low nextOptions + 1 bits with the matching tail of the
            // alternating pattern 0b01010101. For example, with nextOptions 3, the mask is 0x0F
            // and the expected value is 85 >> 4 = 5 (0101). Any other value returns true.
            if (nextOptions >= 0 && (optionsDisposed & ((1 << (nextOptions + 1)) - 1)) != ((85 >> (7 - nextOptions))))
            {
                return true;
            }
            if (optionsDisposed != -1 && optionsDisposed == 255 && nextOptions == 0)
            {
                if ((pathMap.SelectProcess() & 255) >= 128)
                {
                    return true;
                }
                else if (pathMap.SelectProcess() != -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Hands the buffer to pathMap.PrintStore, then clears the saved byte and position. The
        /// next Attach therefore reads a fresh byte, and no all-ones state carries over.
        /// </summary>
        internal void UpdateOptions(byte[] buffer, int offset, int count)
        {
            this.pathMap.PrintStore(buffer, offset, count);
            this.optionsDisposed = 0;
            this.nextOptions = -1;
        }
    }
    internal class DialogLayout
    {
        internal byte[] optionsDisposed;
        internal int nextOptions;
        internal int pathMap;
        internal int sessionCollection;
        internal int captionList;
        internal int currentUrl;
        internal int currentCaption;
        internal int firstTimer;
        internal int containerLength;
        internal bool propStoreLength;
        internal int[] lineAvailable;
        internal int windowCollection;
        internal int messageDisposed;
        internal int versionCache;
        internal DialogLayout() { }

        /// <summary>
        /// Stores the three ints and the array reference as given. The remaining fields keep their
        /// default values.
        /// </summary>
        internal DialogLayout(int first, int second, int third, byte[] data)
        {
            this.nextOptions = first;
            this.pathMap = second;
            this.sessionCollection = third;
            this.optionsDisposed = data;
        }
    }
    /// <summary>
    /// Wraps a StreamToken source and returns sample blocks in the kind the caller's target uses.
    /// Kind 3 holds int[] data and kind 4 holds double[] data. Conversion uses a fixed-point shift.
    /// </summary>
    internal class PageAttribute : ProcessType
    {
        private int shift;

        private readonly StreamToken source;

        /// <summary>
        /// Reused intermediate block that the source fills when the target's kind differs from it.
        /// After each call it holds whatever block the source returned.
        /// </summary>
        private TextFileScope buffer = new IconAttribute();

        internal PageAttribute(StreamToken stream, int shift) : base(stream)
        {
            source = stream;
            this.shift = shift;
        }

        internal PageAttribute(StreamToken stream) : base(stream)
        {
            source = stream;
            shift = 0;
        }

        /// <summary>
        /// Returns the current shift for every index. The int-to-double path below updates it from
        /// the source.
        /// </summary>
        internal override int AttachStub(int index)
        {
            return shift;
        }

        internal override TextFileScope SortForm(TextFileScope target, int index)
        {
            return DeploySelection(target, index, false);
        }

        internal override TextFileScope NavigateStub(TextFileScope target, int index)
        {
            return DeploySelection(target, index, true);
        }

        private TextFileScope DeploySelection(TextFileScope target, int index, bool navigate)
        {
            TextFileScope request;
            // If the target already matches the buffer's kind, the source writes into the target
            // directly. Otherwise these four fields are copied onto the buffer so the source fills
            // the same requested area.
            int targetKind = target.RebuildDirectory;
            // The target already has the source's sample format.
            //
            if (targetKind == buffer.RebuildDirectory)
            {
                request = target;
            }
            else
            {
                request = buffer;
                request.propStoreLength = target.propStoreLength;
                request.lineAvailable = target.lineAvailable;
                request.currentUrl = target.currentUrl;
                request.captionList = target.captionList;
            }
            // The block returned by the source becomes the new buffer. When it already has the
            // target's kind, it is returned without conversion.
            buffer = (navigate ? source.NavigateStub(request, index) : source.SortForm(request, index));
            // No conversion needed.
            //
            if (buffer.RebuildDirectory == targetKind)
            {
                return buffer;
            }
            // The returned block's currentUrl is used as the width and captionList as the height.
            int width = buffer.currentUrl;
            int height = buffer.captionList;
            if (targetKind == 3)
            {
                int[] destination = (int[])target.CheckServer;
                // The array is reallocated only when it is missing or too small, so a larger array
                // is reused. The target is then marked with stride = width and offset 0.
                if (destination == null || destination.Length < width * height)
                {
                    destination = new int[width * height];
                    target.CheckServer = destination;
                }
                target.containerLength = buffer.currentUrl;
                target.currentCaption = 0;
                target.firstTimer = buffer.firstTimer;
                double[] samples = (double[])buffer.CheckServer;
                // Shift mode: scale and round.
                //
                if (shift != 0)
                {
                    double scale = (1 << shift);
                    // Walks backward from the last element. The source position uses
                    // buffer.currentCaption as the offset and buffer.containerLength as the row
                    // stride. For width 3, height 2, stride 5 and offset 0, the source indices
                    // visited are 7, 6, 5, then 2, 1, 0.
                    for (int row = height - 1, destIndex = (width * height) - 1, sourceIndex = buffer.currentCaption + (height - 1) * buffer.containerLength + width - 1; row >= 0; row--)
                    {
                        int rowEnd = destIndex - width;
                        while (destIndex > rowEnd)
                        {
                            if (samples[sourceIndex] > 0)
                            {
                                // Rounds halves away from zero. With shift 2, 1.3 becomes 5.2 +
                                // 0.5 and truncates to 5, while -1.3 becomes -5.7 and truncates to
                                // -5. Zero takes the else branch and yields 0.
                                destination[destIndex] = (int)(((samples[sourceIndex] * scale) + 0.5));
                            }
                            else
                            {
                                destination[destIndex] = (int)(((samples[sourceIndex] * scale) - 0.5));
                            }
                            destIndex--;
                            sourceIndex--;
                        }
                        // Skips the padding between the end of one row and the end of the previous
                        // row in the source stride.
                        sourceIndex -= (buffer.containerLength - width);
                    }
                }
                else
                {
                    // No shift mode: round only.
                    //
                    for (int row = height - 1, destIndex = (width * height) - 1, sourceIndex = buffer.currentCaption + (height - 1) * buffer.containerLength + width - 1; row >= 0; row--)
                    {
                        int rowEnd = destIndex - width;
                        while (destIndex > rowEnd)
                        {
                            if (samples[sourceIndex] > 0)
                            {
                                destination[destIndex] = (int)(samples[sourceIndex] + 0.5);
                            }
                            else
                            {
                                destination[destIndex] = (int)(samples[sourceIndex] - 0.5);
                            }
                            destIndex--;
                            sourceIndex--;
                        }
                        sourceIndex -= (buffer.containerLength - width);
                    }
                }
            }
            else if (targetKind == 4)
            {
                double[] destination = (double[])target.CheckServer;
                if (destination == null || destination.Length < width * height)
                {
                    destination = new double[width * height];
                    target.CheckServer = destination;
                }
                target.containerLength = buffer.currentUrl;
                target.currentCaption = 0;
                target.firstTimer = buffer.firstTimer;
                int[] samples = (int[])buffer.CheckServer;
                // The shift for this index is read from the source before scaling, so AttachStub
                // later reports it.
                shift = source.AttachStub(index);
                // Shift mode: copy and scale.
                //
                if (shift != 0)
                {
                    // Divides by 2^shift. For example, shift 3 turns 12 into 1.5.
                    double scale = 1.0 / (1 << shift);
                    for (int row = height - 1, destIndex = (width * height) - 1, sourceIndex = buffer.currentCaption + (height - 1) * buffer.containerLength + width - 1; row >= 0; row--)
                    {
                        int rowEnd = destIndex - width;
                        while (destIndex > rowEnd)
                        {
                            destination[destIndex] = (samples[sourceIndex] * scale);
                            destIndex--;
                            sourceIndex--;
                        }
                        sourceIndex -= (buffer.containerLength - width);
                    }
                }
                else
                {
                    // No shift mode: copy only.
                    //
                    for (int row = height - 1, destIndex = (width * height) - 1, sourceIndex = buffer.currentCaption + (height - 1) * buffer.containerLength + width - 1; row >= 0; row--)
                    {
                        int rowEnd = destIndex - width;
                        while (destIndex > rowEnd)
                        {
                            destination[destIndex] = samples[sourceIndex];
                            destIndex--;
                            sourceIndex--;
                        }
                        sourceIndex -= (buffer.containerLength - width);
                    }
                }
            }
            else
            {
                // Only kinds 3 and 4 are converted. Any other target kind throws.
                throw new ArgumentException(ActionProvider.InsertToolbox(516381));
            }
            return target;
        }
    }
    /// <summary>
    /// The private constructor means instances come only from ProcessPackage. InsertPlugin is
    /// always 0.
    /// </summary>
    internal class TreeNodeList : ComponentAttribute
    {
        private TreeNodeList(OptionsStack owner) : base(owner) { }
        internal override int InsertPlugin
        {
            get
            {
                return 0;
            }
        }
        internal static ComponentAttribute ProcessPackage(OptionsStack owner)
        {
            return new TreeNodeList(owner);
        }
    }
    internal class ImageList : ActionSite
    {
        internal int[] optionsDisposed;
        internal int nextOptions;
        internal int pathMap;
        internal int sessionCollection;

        /// <summary>
        /// The layout at offset is three 4-byte ints, then a count of 2-byte values. The base class
        /// receives offset + 8 as its last argument.
        /// </summary>
        protected internal ImageList(int type, byte[] data, int offset) : base(type, data, offset, offset + sizeof(int) * 2)
        {
            sessionCollection = MemorySet.CheckReference(data, offset);
            this.pathMap = MemorySet.CheckReference(data, offset + 4);
            this.nextOptions = MemorySet.CheckReference(data, offset + 4 * 2);
            // Rejects a negative count, or a count whose 2-byte entries would run past the array
            // end. The sum is computed in long so a large count cannot overflow. For offset 0 and
            // count 3, data.Length must be at least 18.
            if (this.nextOptions < 0 || (long)offset + 4 * 2 + 4 + (long)this.nextOptions * 2 > data.Length)
            {
                throw new IndexOutOfRangeException();
            }
            this.optionsDisposed = new int[this.nextOptions];
            for (int index = 0; index < this.nextOptions; index++)
            {
                // Masking with 65535 keeps each entry in 0..65535.
                this.optionsDisposed[index] = MemorySet.DetachBuilder(data, offset + 4 * 2 + 4 + (index * 2)) & 65535;
            }
        }
        /// <summary>
        /// These static members forward to the OptionsStack methods of the same name.
        /// </summary>
        internal static double AllocateConfig(int value)
        {
            return OptionsStack.AllocateConfig(value);
        }
        internal static short RemoveToolbar(int value)
        {
            return OptionsStack.RemoveToolbar(value);
        }
        internal static double DisconnectStub(int value)
        {
            return OptionsStack.DisconnectStub(value);
        }
        /// <summary>
        /// An index outside 0..nextOptions - 1 throws from the array access.
        /// </summary>
        internal int ResolveDevice(int index)
        {
            return this.optionsDisposed[index];
        }
    }
    /// <summary>
    /// Pairs an OptionsStack owner with an int value. It also holds a shared line separator taken
    /// from Environment.NewLine.
    /// </summary>
    internal abstract class DiskTable
    {
        internal OptionsStack nextOptions;
        internal int pathMap;

        protected internal DiskTable(OptionsStack owner, int value)
        {
            this.nextOptions = owner;
            pathMap = value;
        }

        protected internal static readonly string optionsDisposed = Environment.NewLine;
    }
}
