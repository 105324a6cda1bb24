/*
 * Splits the values held by each PartitionLoader into runs that share one category from
 * SearchEditor, and tags each run with that category and a direction. QuoteAction walks every
 * value in order and asks SearchEditor for its category. It starts a new run only when two
 * different non-neutral categories meet; values whose category is QueueOptions.managerInitialized
 * join whatever run is open. Runs never cross from one PartitionLoader to the next. The direction
 * of each loader picks the SelectionSet passed to VectorStack and changes how SearchEditor treats
 * values 0 to 591.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;
using Boolean = System.Boolean;
using Int16 = System.Int16;
using Int32 = System.Int32;

namespace MivaFen.Wpf
{
    internal class DomainTree
    {
        /// <summary>
        /// Returns runs in input order, at least one per PartitionLoader. The run left open at the
        /// end of each loader is always added, even when that loader holds no values and the run is
        /// empty.
        /// </summary>
        internal static List<QueueHelper> QuoteAction(List<PartitionLoader> logPosition)
        {
            List<QueueHelper> list = new List<QueueHelper>();
            // queueOptions holds the category of the open run. It stays managerInitialized until
            // the first non-neutral value is seen, so a run made only of neutral values is tagged
            // managerInitialized.
            QueueOptions queueOptions = QueueOptions.managerInitialized;
            List<Int32> list2 = new List<Int32>();
            for (Int32 i = 0; i < logPosition.Count; i++)
            {
                Int32[] firstWindow = logPosition[i].firstWindow;
                for (Int32 j = 0; j < firstWindow.Length; j++)
                {
                    QueueOptions queueOptions2 = SearchEditor(firstWindow[j], logPosition[i].pathHeader);
                    // Stay in the current run when the new value is neutral, when the run has no
                    // category yet, or when the categories match. Example: categories A, neutral,
                    // A, B give one run of three values tagged A, and then B opens the next run.
                    if (queueOptions2 == QueueOptions.managerInitialized || queueOptions == QueueOptions.managerInitialized || queueOptions2 == queueOptions)
                    {
                        list2.Add(firstWindow[j]);
                    }
                    else
                    {
                        // Closes the open run with the category it had before this value. Neutral
                        // values picked up just before the switch stay with the old run.
                        // RightToLeft maps to SelectionSet 2 and any other direction to 1.
                        VectorStack vectorStack = new VectorStack((SelectionSet)((logPosition[i].pathHeader == PdfTextDirection.RightToLeft) ? 2 : 1), queueOptions, "");
                        QueueHelper item = new QueueHelper(list2.ToArray(), vectorStack);
                        list.Add(item);
                        list2.Clear();
                        list2.Add(firstWindow[j]);
                    }
                    // A neutral value never changes the run's category, so a run keeps the first
                    // non-neutral category it met.
                    if (queueOptions2 != QueueOptions.managerInitialized)
                    {
                        queueOptions = queueOptions2;
                    }
                }
                VectorStack vectorStack2 = new VectorStack((SelectionSet)((logPosition[i].pathHeader == PdfTextDirection.RightToLeft) ? 2 : 1), queueOptions, "");
                QueueHelper item2 = new QueueHelper(list2.ToArray(), vectorStack2);
                list.Add(item2);
                list2.Clear();
                // Reset so that the next loader starts with no category and nothing carries over
                // between loaders.
                queueOptions = QueueOptions.managerInitialized;
            }
            return list;
        }

        /// <summary>
        /// Maps one value to a QueueOptions category by fixed ranges. A value outside them gets the
        /// neutral managerInitialized; this includes negatives and gaps such as 592 to 1423, 1792
        /// to 2159 and 3456 to 3583.
        /// </summary>
        internal static QueueOptions SearchEditor(Int32 logPosition, PdfTextDirection managerInitialized)
        {
            QueueOptions result = QueueOptions.managerInitialized;
            // Values 0 to 591 count as pathHeader, except in right-to-left text, where they are
            // neutral and so join the run around them.
            if (logPosition >= 0 && logPosition <= 591)
            {
                if (managerInitialized == PdfTextDirection.RightToLeft)
                {
                    return QueueOptions.managerInitialized;
                }
                return QueueOptions.pathHeader;
            }
            // The ranges below don't overlap, so the order of the tests doesn't change the result;
            // several categories take two or more separate ranges.
            if ((logPosition >= 1424 && logPosition <= 1535) || (logPosition >= 64256 && logPosition <= 64335))
            {
                result = QueueOptions.valuesDisposed;
            }
            else if ((logPosition >= 1536 && logPosition <= 1791) || (logPosition >= 2160 && logPosition <= 2207) || (logPosition >= 2208 && logPosition <= 2303) || (logPosition >= 64336 && logPosition <= 65023) || (logPosition >= 65136 && logPosition <= 65279) || (logPosition >= 69312 && logPosition <= 69375))
            {
                result = QueueOptions.currentNames;
            }
            else if ((logPosition >= 2304 && logPosition <= 2431) || (logPosition >= 43232 && logPosition <= 43263) || (logPosition >= 72448 && logPosition <= 72543))
            {
                result = QueueOptions.lockMap;
            }
            else if (logPosition >= 2432 && logPosition <= 2559)
            {
                result = QueueOptions.generatorDisposed;
            }
            else if (logPosition >= 2560 && logPosition <= 2687)
            {
                result = QueueOptions.nextPath;
            }
            else if (logPosition >= 2688 && logPosition <= 2815)
            {
                result = QueueOptions.addressInstance;
            }
            else if (logPosition >= 2816 && logPosition <= 2943)
            {
                result = QueueOptions.filterMap;
            }
            else if (logPosition >= 2944 && logPosition <= 3071)
            {
                result = QueueOptions.firstWindow;
            }
            else if (logPosition >= 3072 && logPosition <= 3199)
            {
                result = QueueOptions.nextReason;
            }
            else if (logPosition >= 3200 && logPosition <= 3327)
            {
                result = QueueOptions.nextHandler;
            }
            else if (logPosition >= 3328 && logPosition <= 3455)
            {
                result = QueueOptions.keywordsList;
            }
            else if (logPosition >= 3584 && logPosition <= 3711)
            {
                result = QueueOptions.lineSet;
            }
            else if (logPosition >= 3712 && logPosition <= 3839)
            {
                result = QueueOptions.pathHandle;
            }
            else if ((logPosition >= 4096 && logPosition <= 4255) || (logPosition >= 43616 && logPosition <= 43647) || (logPosition >= 43488 && logPosition <= 43519))
            {
                result = QueueOptions.uriHeader;
            }
            else if ((logPosition >= 6016 && logPosition <= 6143) || (logPosition >= 6624 && logPosition <= 6655))
            {
                result = QueueOptions.caption;
            }
            return result;
        }
    }
}
