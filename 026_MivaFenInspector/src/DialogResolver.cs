/*
 * Maps one input component to three output bytes, or back to a single gray level, through a
 * 256-entry packed lookup table that is built once for the type. Its settings live as keyed
 * entries of a QueueType dictionary held at slot 1 of the base class's QuoteView options. The
 * public constructor builds that structure and seeds defaults, and each settings property reads or
 * writes one entry of it. Allocate quantizes the input to a table index and unpacks that entry
 * into bytes, while NavigateDevice averages the same unpacked channels into one value.
 */
using System;
using System.ComponentModel;
namespace MivaFen.Inspector
{
    public class DialogResolver : ImageAttribute
    {
        /// <summary>
        /// Shared by every instance; each entry packs three 8-bit channels at bits 16–23, 8–15 and
        /// 0–7, which Allocate and NavigateDevice unpack with shifts and 0xFF masks.
        /// </summary>
        private static uint[] table;

        static DialogResolver()
        {
            uint[] values = new uint[256];
            // Runs in the static constructor before any instance exists, so the conversion methods
            // can index the table without checking it.
            PaneScopeAspectDesigner.SplitBookmark(values, 1296769);
            table = values;
        }

        internal DialogResolver(QueueOptions options) : base(options)
        {
            timer = ImageService.DialogResolver;
        }

        public DialogResolver() : base(new QueueOptions())
        {
            // The accessors below cast SortActivator[1] to QueueType and index into it, so they
            // rely on that slot holding the QueueType passed in the second of these two calls.
            SortActivator.DisposeOutline(SolutionEventArgs.currentReason);
            SortActivator.DisposeOutline(new QueueType());

            double[] validScalerNumbers = new double[3];
            validScalerNumbers[0] = 1;
            validScalerNumbers[1] = 1;
            validScalerNumbers[2] = 1;
            // Defaults go through the property setters, so ChangeNetwork's length check applies
            // and InsertProject stores its value as a ConnectionLayout.
            this.ChangeNetwork = validScalerNumbers;
            this.InsertProject = 1.0;
            this.timer = ImageService.DialogResolver;
        }

        internal QueueOptions SortActivator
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
				QueueType dictionary = (SortActivator[1] as QueueType);
                // A missing entry, or one that is not a QueueOptions, leaves this null, and the
                // getter then returns null rather than throwing.
                QueueOptions options = (dictionary[SolutionEventArgs.wrapperAvailable] as QueueOptions);
				if (options != null)
				{
					result = options.UpdatePage();
				}
                return result;
            }
            set
            {
                // Unlike DisconnectXmlFile, this setter rejects null, so this entry can be
                // replaced but never cleared through it.
                if (value == null || value.Length != 3)
                {
                    throw new ArgumentOutOfRangeException("value", "Value should be double[3];");
                }

                QueueType dictionary = (SortActivator[1] as QueueType);
                dictionary[SolutionEventArgs.wrapperAvailable] = new QueueOptions(value);
            }
        }

        public double[] DisconnectXmlFile
        {
            get
            {
                double[] result = null;
                QueueType dictionary = (SortActivator[1] as QueueType);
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
                QueueType dictionary = (SortActivator[1] as QueueType);
                if (value != null)
                {
                    dictionary[SolutionEventArgs.childMessage] = new QueueOptions(value);
                }
                else
                {
                    // Storing null clears the entry, after which the getter returns null.
                    dictionary[SolutionEventArgs.childMessage] = null;
                }
            }
        }

        public double InsertProject
        {
            get
            {
                QueueType dictionary = (SortActivator[1] as QueueType);
                // Looks the value up through ProcessMemory with the string key "gamma" and
                // double.NegativeInfinity as the second argument.
                return dictionary.ProcessMemory("gamma", double.NegativeInfinity);
            }
            set
            {
                QueueType dictionary = (SortActivator[1] as QueueType);
                dictionary[SolutionEventArgs.parentLock] = new ConnectionLayout(value);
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
            // Scales a 0–1 input to 0–255 and rounds by adding 0.5 before truncating: 0.5 gives
            // index 128, -0.1 gives -25 and is clamped to 0 below, and 1.2 gives 306 and is
            // clamped to 255.
            int quantLevel = (int) (source[sourcePos] * 255.0 + 0.5);

            if (quantLevel > 255)
            {
                quantLevel = 255;
            }

            if (quantLevel < 0)
            {
                quantLevel = 0;
            }
            
            // Writes three consecutive bytes from targetPos, taking the entry's highest channel
            // first.
            target[targetPos] = (byte)((int) (table[quantLevel] >> 16) & 0xFF);
            target[targetPos + 1] = (byte)((int) (table[quantLevel] >> 8) & 0xFF);
            target[targetPos + 2] = (byte)((int) table[quantLevel] & 0xFF);
        }

        internal override void NavigateDevice(double[] source, int sourcePos, double[] target, int targetPos)
        {
            int tableIndex = (int) (source[sourcePos] * 255.0 + 0.5);

            if (tableIndex > 255)
            {
                tableIndex = 255;
            }

            if (tableIndex < 0)
            {
                tableIndex = 0;
            }

            // The three channels are summed and divided by 3 in unsigned integer arithmetic before
            // the floating division, so the mean is truncated: channels 10, 20 and 40 sum to 70,
            // give 23, and produce 23/255.0 ≈ 0.0902, and the result stays within 0–1.
            target[targetPos] = (uint) (((int) (table[tableIndex] >> 16) & 0xFF) + ((int) (table[tableIndex] >> 8) & 0xFF) + ((int) table[tableIndex] & 0xFF)) / 3u / 255.0;
        }

        internal override PluginResolver SearchConnection(double[] output)
        {
            ToolboxTable service = new ToolboxTable(this);
            // Only output[0] is read; an empty array throws IndexOutOfRangeException.
            service.RemoveEmulator = output[0];
            return service;
        }
    }
}
