/*
 * A text line built from an ordered list of line elements. Width queries add up element widths,
 * skipping elements whose HideSolution is true when they sit at the end. Output walks the elements
 * from ConnectVector to ResolveProject and, when a positive width is given, spreads the leftover
 * space evenly over the HideSolution elements before writing. After writing, the stream is moved
 * back by the total width that was emitted. Elements are appended through ShowIcon and the index
 * properties are recomputed from the list on every read.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class ConditionSettings : PdfTextLine
    {
        #region Fields

        protected List<ContextEventArgs> currentManager;
        protected ContextEventArgs parentAddress;
        protected int syncObjectLength;

        #endregion Fields

        #region Constructors

        internal ConditionSettings()
            : base(null)
        {
            currentManager = new List<ContextEventArgs>();
            parentAddress = null;
            syncObjectLength = -1;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Sums every element width without offsets, trailing HideSolution elements included.
        /// </summary>
        internal override double OpenAssistant
        {
            get
            {
                double result = 0;
                for (int i = 0; i < currentManager.Count; ++i)
                {
                    result += currentManager[i].SplitAddin(false);
                }
                return result;
            }
        }

        /// <summary>
        /// True when any element in the written range has HideSolution set; an empty range returns
        /// false.
        /// </summary>
        internal override bool RegisterSymbol
        {
            get
            {
                int fin = ResolveProject;
                for (int i = ConnectVector; i <= fin; ++i)
                {
                    if (currentManager[i].HideSolution)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion Properties

        #region Methods

        internal virtual int ConnectVector
        {
            get { return 0; }
        }

        /// <summary>
        /// Walks back from the last element past HideSolution elements; returns -1 for an empty
        /// list or one made only of such elements.
        /// </summary>
        internal virtual int ResolveProject
        {
            get
            {
                int m = currentManager.Count - 1;
                while (m >= 0 && currentManager[m].HideSolution)
                {
                    --m;
                }
                return m;
            }
        }

        /// <summary>
        /// Width without offsets of the elements up to ResolveProject, so trailing HideSolution
        /// elements do not count.
        /// </summary>
        internal override double RemoveStream
        {
            get
            {
                int fin = ResolveProject;

                while (fin >= 0 && currentManager[fin].HideSolution)
                {
                    --fin;
                }

                double result = 0;
                for (int i = 0; i <= fin; ++i)
                {
                    result += currentManager[i].SplitAddin(false);
                }
                return result;
            }
        }

        internal virtual ConditionSettings SplitAddin()
        {
            return null;
        }

        internal virtual void ShowIcon(ContextEventArgs element)
        {
            currentManager.Add(element);
        }

        internal override void HideCommand(System.IO.Stream stream, byte[] buffer, byte[] scratch, double availableWidth)
        {
            double extra = 0;
            int ini = ConnectVector;
            int fin = ResolveProject;

            // Elements marked WindowToken.currentManager are left out of both the count and the
            // width; since HideSolution also accepts that value, the ones counted here are those
            // with kind 0.
            if (availableWidth > 0)
            {
                int parunj = 0;
                double width = 0;
                for (int i = ini; i <= fin; ++i)
                {
                    if (this.currentManager[i].CleanServer != WindowToken.currentManager)
                    {
                        if (this.currentManager[i].HideSolution)
                        {
                            ++parunj;
                        }
                        width += this.currentManager[i].SplitAddin(true);
                    }
                }

                // Example: availableWidth 100, measured width 80 and four counted elements give
                // extra = 5; when width exceeds availableWidth, extra is negative and the extra >
                // 0 test below adds no space.
                if (parunj > 0)
                {
                    extra = (availableWidth - width) / parunj;
                    // Zero is then passed to every element, so the leftover is applied here as
                    // extra space rather than inside each element.
                    availableWidth = 0;
                }
            }

            double rintWidth = 0;
            for (int i = ini; i <= fin; ++i)
            {
                if (this.currentManager[i].CleanServer != WindowToken.currentManager)
                {
                    // Each element writes itself, then its width with offsets and any extra space
                    // are added to rintWidth.
                    bool did = this.currentManager[i].ConnectVector(stream, buffer, scratch, availableWidth);
                    rintWidth += this.currentManager[i].SplitAddin(true);
                    if (this.currentManager[i].HideSolution && extra > 0)
                    {
                        DomainScope.ExtractView(stream, extra, 0);
                        rintWidth += extra;
                    }
                }
            }

            // Moves by the negated total of every width and extra space written above.
            DomainScope.ExtractView(stream, -rintWidth, 0);
        }

        #endregion Methods
    }
}
