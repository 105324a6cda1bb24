/*
 * Writes an operator whose operand is an ImageList name. Under a flag condition it also records
 * the ImageAttribute's QuoteView in nested QueueType tables hung off FormatMenu.SaveActivator.
 * Without an ImageList, FindEmulator writes nothing at all, not even the operator. previousNode is
 * recomputed only when FormatDisk is assigned. The constructors set handlerCount directly and
 * leave the flag false.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class AspectSite : MenuResolver
    {
        private ImageList previousLock;

        private bool previousNode;

        private ImageAttribute handlerCount;

        public ImageList DeployDockingPane
        {
            get
            {
                return previousLock;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(108687));
                }
                previousLock = value;
            }
        }

        public ImageAttribute FormatDisk
        {
            get
            {
                return handlerCount;
            }
            set
            {
                // Compares references, not contents, of the incoming and current attribute, then
                // matches that result against a constant to set previousNode. Assigning null while
                // handlerCount is already null counts as the same reference.
                previousNode = ((object)value == handlerCount) == (PaneScopeAspectDesigner.HideSolution(1618268) != 0);
                handlerCount = value;
            }
        }

        public AspectSite()
            : base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618280))
        {
        }

        public AspectSite(ImageList firstContainer)
            : base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618284))
        {
            // Unlike the DeployDockingPane setter, this stores the argument without a null check.
            // FindEmulator then simply writes nothing.
            previousLock = firstContainer;
        }

        internal AspectSite(ImageList firstContainer , ImageAttribute activeAddress)
            : this(firstContainer)
        {
            handlerCount = activeAddress;
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            if (previousLock != null)
            {
                // Output order is the name, one separator byte, then the operator text from the
                // base class.
                CommandSettings.BuildDomain(firstContainer, previousLock.DisconnectToolbar);
                firstContainer.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(1618272));
                base.FindEmulator(firstContainer);
                if (previousNode && handlerCount != null ? FormatMenu != null : PaneScopeAspectDesigner.HideSolution(1618276) != 0)
                {
                    // Get-or-create at each level: a missing entry, or one that is not a
                    // QueueType, is replaced by a new table. Repeated calls reuse the same tables
                    // and overwrite the value stored under this ImageList.
                    QueueType queueType = FormatMenu.SaveActivator[SolutionEventArgs.dataDisposed] as QueueType;
                    if (queueType == null)
                    {
                        queueType = new QueueType();
                        FormatMenu.SaveActivator[SolutionEventArgs.dataDisposed] = queueType;
                    }
                    QueueType queueType2 = queueType[SolutionEventArgs.previousManager] as QueueType;
                    if (queueType2 == null)
                    {
                        queueType2 = new QueueType();
                        queueType[SolutionEventArgs.previousManager] = queueType2;
                    }
                    queueType2[previousLock] = handlerCount.QuoteView;
                }
            }
        }
    }
}
