/*
 * Builds a page tree. BuildImage pushes a TreeNodeDesigner onto the inherited rootAddress stack,
 * replaces logMap with a new list, runs ReduceReference, feeds each StoreSettings entry under
 * keywordsCollection to a ConditionSet, and then calls UnregisterQueue. PrintActivity records each
 * DriveSettings it receives in the OutlineService exposed by UpdateView.
 */
using System.Collections.Generic;
using System.CodeDom;
using System.Resources;

namespace MivaFen.Inspector
{
    internal class PackageConverter : PageTree
    {
        private OutlineService idCache;

        internal PackageConverter()
        {
            idCache = new OutlineService();
        }

        internal OutlineService UpdateView
        {
            get
            {
                return idCache;
            }
        }

        internal override void BuildImage()
        {
            rootAddress.Push(new TreeNodeDesigner());

            logMap = new List<DriveSettings>();

            ReduceReference();

            WindowInfo items = lineEnabled.SelectToolbox[TextFileConverter.keywordsCollection] as WindowInfo;
            if (items != null)
            {
                ConditionSet builder = new ConditionSet(null, this, variableLength);
                builder.ShowDockingPane = lineEnabled;

                // Walks indices from ReplaceFile(10996) up to FormatEditor, in steps of
                // ReplaceFile(11008). Entries that are not StoreSettings are skipped, and
                // ToggleVector runs once after the loop even if nothing matched.
                for (int i = ConfigSetDomainLoader.ReplaceFile(10996); i < items.FormatEditor; i = i + ConfigSetDomainLoader.ReplaceFile(11008))
                {
                    StoreSettings pageElementMemberReference = items[i] as StoreSettings;
                    if (pageElementMemberReference != null)
                    {
                        builder.FreeBookmark(pageElementMemberReference.RebuildProcess, ConfigSetDomainLoader.ReplaceFile(11000) != 0, ConfigSetDomainLoader.ReplaceFile(11004) != 0);

                    }
                }

                builder.ToggleVector();
            }

            UnregisterQueue();
        }

        protected override void PrintActivity(DriveSettings logID, List<DriveSettings> firstContainer)
        {
            // Every item goes into idCache, but only ActivatorList items are appended to the
            // caller's list.
            idCache.Add(logID);
            ActivatorList activators = logID as ActivatorList;
            if (activators != null)
            {
                firstContainer.Add(activators);
            }
        }
    }
}
