/*
 * Holds an ordered list of ServerDictionary items and presents them as one unit: its text joins
 * the items' DetachVector values in list order, and its height is the sum of their HidePartition
 * values. CopyMethod splits the unit into at most two new units for a given available height.
 * Whole items go into the first unit while they fit. The first item that overflows is asked to
 * split itself, and the remaining items go to the second unit.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    class DomainEventArgs : EmulatorFactory
    {
        /// <summary>
        /// List order matters: text is joined in this order, and CopyMethod fills the first page
        /// from the front.
        /// </summary>
        List<ServerDictionary> logHeader;

        internal DomainEventArgs()
        {
            logHeader = new List<ServerDictionary>();
        }

        internal List<ServerDictionary> ResolveImage
        {
            get { return logHeader; }
        }

        internal string DetachVector
        {
            get
            {
                string text = "";

                // With no items, neither branch adds anything.
                if (logHeader.Count == 1)
                {
                    text = logHeader[0].DetachVector;
                }
                else
                {
                    for (int i = 0; i < logHeader.Count; i++)
                    {
                        text += logHeader[i].DetachVector;
                    }
                }
                
	
                return text;
            }
        }

        internal override double HidePartition
        {
            get
            {
                double height = 0;

                for (int i = 0; i < logHeader.Count; i++)
                {
                    height += logHeader[i].HidePartition;
                }
	
                return height;
            }
        }

        /// <summary>
        /// Example: heights 3, 4, 5 with lineAvailable 8 put the first two (7) on page 1 and pass 1
        /// to the third item's own CopyMethod.
        /// </summary>
        internal DomainEventArgs[] CopyMethod(double lineAvailable)
        {
            DomainEventArgs resultPage1 = new DomainEventArgs();
            DomainEventArgs resultPage2 = new DomainEventArgs();

            int i = 0;
            double height = 0;

            while (i < logHeader.Count && height + logHeader[i].HidePartition <= lineAvailable)
            {
                resultPage1.ResolveImage.Add(logHeader[i]);
                height += logHeader[i].HidePartition;

                i += 1;
            }

            if (i < logHeader.Count)
            {
                double recurseSpace = lineAvailable - height;
                ServerDictionary[] elementItems = logHeader[i].CopyMethod(recurseSpace);

                // A null first part means nothing of the split item fit, so page 1 gets no null
                // entry.
                if (elementItems[0] != null)
                {
                    resultPage1.ResolveImage.Add(elementItems[0]);
                }

                if (elementItems.Length > 1)
                {
                    resultPage2.ResolveImage.Add(elementItems[1]);
                }

                i += 1;
            }

            while (i < logHeader.Count)
            {
                resultPage2.ResolveImage.Add(logHeader[i]);
                i += 1;
            }

            // A one-element result tells the caller that everything fit on page 1.
            if (resultPage2.ResolveImage.Count > 0)
            {
                return new DomainEventArgs[] { resultPage1, resultPage2 };
            }

            return new DomainEventArgs[] { resultPage1 };
        }
        public override string ToString()
        {
            return DetachVector;
        }
    }
}
