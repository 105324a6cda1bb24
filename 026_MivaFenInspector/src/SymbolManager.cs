/*
 * Represents an operator whose operand is an ImageList name, plus an ActionType resolved lazily
 * from the QueueType tables reachable from FormatMenu.SaveActivator. ExitStub caches the first
 * match it finds. A failed search leaves the cache null, so the next read searches again.
 * FindEmulator writes the name, one separator byte and the operator text, but only when the
 * ImageList is set.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class SymbolManager : MenuResolver
    {
        private ImageList queryMap;

        private ActionType lastTimer;

        public ImageList OrderAction
        {
            get
            {
                return queryMap;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(108622));
                }
                queryMap = value;
            }
        }

        public ActionType ExitStub
        {
            get
            {
                // With nothing cached, FormatMenu must already be set, because SaveActivator is
                // read before the search begins.
                if (lastTimer == null)
                {
                    bool flag = PaneScopeAspectDesigner.HideSolution(1617768) != 0;
                    QueueType queueType = FormatMenu.SaveActivator;
                    // The search climbs QueueType tables through their nextOptions entries. At
                    // each level it looks for a dataDisposed table, then an activeVariable table
                    // inside that, then an ImageCollection stored under queryMap. The first hit is
                    // wrapped in a new ActionType and cached. Otherwise the walk follows the next
                    // nextOptions link, ending when that link is missing or not a QueueType.
                    while (flag)
                    {
                        QueueType queueType2 = queueType[SolutionEventArgs.dataDisposed] as QueueType;
                        while (flag ? queueType2 == null : PaneScopeAspectDesigner.HideSolution(1617776) != 0)
                        {
                            queueType = queueType[SolutionEventArgs.nextOptions] as QueueType;
                            if (queueType == null)
                            {
                                flag = PaneScopeAspectDesigner.HideSolution(1617772) != 0;
                                continue;
                            }
                            queueType2 = queueType[SolutionEventArgs.dataDisposed] as QueueType;
                        }
                        if (queueType2 != null)
                        {
                            QueueType queueType3 = queueType2[SolutionEventArgs.activeVariable] as QueueType;
                            if (queueType3 != null)
                            {
                                ImageCollection imageCollection = queueType3[queryMap] as ImageCollection;
                                if (imageCollection != null)
                                {
                                    lastTimer = new ActionType(imageCollection);
                                    flag = PaneScopeAspectDesigner.HideSolution(1617780) != 0;
                                }
                            }
                        }
                        if (lastTimer == null)
                        {
                            // queueType can already be null here if the inner loop ran off the end
                            // of the chain, hence the test before indexing.
                            queueType = (queueType == null ? null : queueType[SolutionEventArgs.nextOptions] as QueueType);
                            flag = (queueType != null);
                        }
                    }
                }
                return lastTimer;
            }
            set
            {
                // Null is refused, so once a value has been set or found, later reads return it
                // without searching.
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(108649));
                }
                lastTimer = value;
            }
        }

        public SymbolManager()
            : base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617788))
        {
        }

        public SymbolManager(ImageList firstContainer)
            : base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617792))
        {
            queryMap = firstContainer;
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            // With no ImageList, nothing is written, not even the operator text.
            if (queryMap != null)
            {
                CommandSettings.BuildDomain(firstContainer, queryMap.DisconnectToolbar);
                firstContainer.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(1617784));
                base.FindEmulator(firstContainer);
            }
        }
    }
}
