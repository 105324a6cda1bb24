using System.Drawing.Imaging;
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents rendering process context.
    /// </summary>
    internal class ProcessContext
    {
        /// <summary>
        /// Initializes new instance of <see cref="ProcessContext"/> class.
        /// </summary>
        /// <param name="processContextStack">Process context stack.</param>
        /// <param name="contextStack">Context stack when parallel context processing is performed on the same context.</param>
        /// <param name="contextProcessingStart">Represents an offset in the context stack list indicating the start index in the context stack where the current context processing begins.</param>
        /// <param name="contextProcessingEnd">Represents an offset in the context stack list indicating the end index in the context stack where the current context processing ends.</param>
        /// <param name="contextProcessingIndex">Represents an offset in the context stack list indicating the current index in the context stack.</param>
        /// <param name="processContextStackIndex">Process context stack index.</param>
        internal ProcessContext(int processContextStack, QueueList[] contextStack, int contextProcessingStart, int contextProcessingEnd, int contextProcessingIndex, int processContextStackIndex)
        {
            m_processContextStack = processContextStack;
            m_contextStack = contextStack;
            m_contextProcessingStart = contextProcessingStart;

            m_contextProcessingEnd = contextProcessingEnd;
            m_contextProcessingIndex = contextProcessingIndex;
            m_processContextStackIndex = processContextStackIndex;

            // Every new context begins with no processed items, whatever the stack offsets passed
            // in.
            m_contextProcessed = 0;

            // Both colour spaces start at the default token, so a pass that sets neither still has
            // a defined stroking and non-stroking space.
            m_contextStrokingColorSpace = ReferenceToken.Default;

            m_contextNonStrokingColorSpace = ReferenceToken.Default;

            // No parallel pass exists until one is assigned; callers must treat a null
            // ParallelContextStack and ParallelProcessContext as "no parallel processing".
            m_parallelContextStack = null;

            m_parallelProcessContext = null;
        }

        private ProcessContext m_parallelProcessContext;
        /// <summary>
        /// The array is held by reference, so this context reads and writes the same queues as
        /// whoever passed it in, and replacing it through ContextStack changes what both list
        /// properties return.
        /// </summary>
        private QueueList[] m_contextStack;
        /// <summary>
        /// Start and end are fixed at construction and have no setters; only the current index
        /// moves during a pass.
        /// </summary>
        private int m_contextProcessingStart;
        private int m_contextProcessingEnd;
        private int m_processContextStackIndex;
        private int m_processContextStack;
        private int m_contextProcessed;
        /// <summary>
        /// Nothing ties the current index to the start and end bounds; whoever advances it must
        /// keep it within that range.
        /// </summary>
        private int m_contextProcessingIndex;
        private ReferenceToken m_contextStrokingColorSpace;
        private ReferenceToken m_contextNonStrokingColorSpace;
        private QueueList[] m_parallelContextStack;

        /// <summary>
        /// Gets or sets parallel <see cref="ProcessContext"/> used to perform parallel context operators processing separately from currently processed context.
        /// </summary>
        internal ProcessContext ParallelProcessContext
        {
            get { return m_parallelProcessContext; }
            set { m_parallelProcessContext = value; }
        }

        /// <summary>
        /// Gets or sets context stack that represents a <see cref="QueueList"/> list containing context operands objects.
        /// </summary>
        internal QueueList[] ContextStack
        {
            get
            {
                return m_contextStack;
            }
            set
            {
                m_contextStack = value;
            }
        }

        /// <summary>
        /// Gets context processing offset indicating the start of the context processing stack.
        /// </summary>
        internal int ContextProcessingStart
        {
            get
            {
                return m_contextProcessingStart;
            }
        }

        /// <summary>
        /// Gets the <see cref="QueueList"/> in the process context list that represents process context stack list.
        /// </summary>
        internal QueueList ProcessContextStackList
        {
            get
            {
                if (m_contextStack == null)
                {
                    return null;
                }

                // Indexes the array without a bounds check, so ContextProcessingStart must lie
                // within ContextStack; a null stack yields null rather than throwing.
                return m_contextStack[m_contextProcessingStart];
            }
        }

        /// <summary>
        /// Gets context processing offset indicating the end of the context processing stack.
        /// </summary>
        internal int ContextProcessingEnd
        {
            get
            {
                return m_contextProcessingEnd;
            }
        }

        /// <summary>
        /// Gets the <see cref="QueueList"/> in the process context list that represents context stack list.
        /// </summary>
        internal QueueList ContextStackList
        {
            get
            {
                if (m_contextStack == null)
                {
                    return null;
                }

                // Indexes the array without a bounds check, so ContextProcessingEnd must lie
                // within ContextStack; a null stack yields null rather than throwing.
                return m_contextStack[m_contextProcessingEnd];
            }
        }

        /// <summary>
        /// Gets the number of stacks between the start and the end of the context processing.
        /// </summary>
        internal int ContextProcessingCount
        {
            get
            {
                // The range is inclusive at both ends, hence the added one: start 2 and end 5 give
                // 4 stacks, and start equal to end gives 1. Nothing here keeps end at or above
                // start, so an end below start yields zero or a negative count.
                return m_contextProcessingEnd - m_contextProcessingStart + 1;
            }
        }

        /// <summary>
        /// Gets or sets process context stack.
        /// </summary>
        internal int ProcessContextStack
        {
            get
            {
                return m_processContextStack;
            }
            set
            {
                m_processContextStack = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of processed context items.
        /// </summary>
        internal int ContextProcessed
        {
            get
            {
                return m_contextProcessed;
            }
            set
            {
                m_contextProcessed = value;
            }
        }

        /// <summary>
        /// Sets or gets context processing offset indicating the current context processing index.
        /// </summary>
        internal int ContextProcessingIndex
        {
            get
            {
                return m_contextProcessingIndex;
            }
            set
            {
                m_contextProcessingIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets context stroking color space object.
        /// </summary>
        internal ReferenceToken ContextStrokingColorSpace
        {
            get
            {
                return m_contextStrokingColorSpace;
            }
            set
            {
                m_contextStrokingColorSpace = value;
            }
        }

        /// <summary>
        /// Gets or sets context non-stroking color space object.
        /// </summary>
        internal ReferenceToken ContextNonStrokingColorSpace
        {
            get
            {
                return m_contextNonStrokingColorSpace;
            }
            set
            {
                m_contextNonStrokingColorSpace = value;
            }
        }

        /// <summary>
        /// Get or sets an array of <see cref="QueueList"/> in the process context list that represent parallel context stack list.
        /// </summary>
        internal QueueList[] ParallelContextStack
        {
            get
            {
                return m_parallelContextStack;
            }
            set
            {
                m_parallelContextStack = value;
            }
        }
    }

    /// <summary>
    /// Holds a process context stack index, a graphics state and an annotation flag together, with
    /// no checks or defaults beyond the field defaults of zero, null and false.
    /// </summary>
    internal class ActivatorStream
    {
        int m_processContextStack;
        /// <summary>
        /// The graphics state is stored by reference, so changes made through it are seen by every
        /// holder of the same StoreTable.
        /// </summary>
        StoreTable m_graphicsState;
        bool m_handleAnnotation;

        internal int ProcessContextStack
        {
            get
            {
                return m_processContextStack;
            }
            set
            {
                m_processContextStack = value;
            }
        }

        internal StoreTable GraphicsState
        {
            get
            {
                return m_graphicsState;
            }
            set
            {
                m_graphicsState = value;
            }
        }

		internal bool HandleAnnotation
		{
			get
			{
				return m_handleAnnotation;
			}
			set
			{
				m_handleAnnotation = value;
			}
		}
    }
}
