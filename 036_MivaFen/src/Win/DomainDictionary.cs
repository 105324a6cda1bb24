/*
 * Walks the QueueStream entries of a MethodAttribute and applies those that match the current
 * layout token of a DomainType. GeneratePane runs the walk only when the first entry's
 * RegisterDrive is 0. RefineOptionSchemeSettings then filters each entry by RegisterStore and
 * dispatches it by its own RegisterDrive. For drive 0, it hands the entry to an ActionSet built
 * from the DatabaseHelper's state and the OtfFont. The DomainType given at construction is the
 * shared model that every step reads and changes.
 */
namespace MivaFen.Win
{
    internal partial class DomainDictionary
    {
        public DomainDictionary(DatabaseHelper parentComponent, MivaFen.Graphics.Fonts.Otf.OtfFont otfFont, DomainType parentNode)
        {
            this.parentComponent = parentComponent;
            this.otfFont = otfFont;

            this.parentNode = parentNode;

            this.currentOptionIndentationLevel = 0;
        }

        DatabaseHelper parentComponent;
        MivaFen.Graphics.Fonts.Otf.OtfFont otfFont;
        DomainType parentNode;
        int currentOptionIndentationLevel;


        internal void GeneratePane(MethodAttribute aMethodAttribute)
        {
            if (aMethodAttribute.ProcessPackage.Length == 0)
            {
                return; // no options to process
            }

            // Only the first entry's RegisterDrive decides whether any entry is processed; later
            // entries are not checked here.
            if (aMethodAttribute.ProcessPackage[0].RegisterDrive == 0)
            {
                bool wasTextIndented = RefineOptionSchemeSettings(aMethodAttribute);
            }
        }

        bool RefineOptionSchemeSettings(MethodAttribute aMethodAttribute)
        {
            this.parentNode.JoinPath(0, -1);

            bool wasOptionsProcessed = false;
            bool wasProcessingTemporarilyDisabled = false;

            this.currentOptionIndentationLevel = 0;

            // parentOption is read from entry i on each loop pass, so every entry is tested in
            // turn; the loop also advances the indentation level.
            for (int i = 0, count = aMethodAttribute.ProcessPackage.Length; i < count; i++)
            {
                QueueStream parentOption = aMethodAttribute.ProcessPackage[i];
                // An entry applies only when its RegisterStore equals the flag that
                // AssemblyAttribute.DisconnectControl gives for the model's current nextReason;
                // non-matching entries still advance the level below.
                if (AssemblyAttribute.DisconnectControl(this.parentNode.QuoteAssembly.nextReason) == parentOption.RegisterStore)
                {
                    // True when the entry's ReplaceAddin differs from whether nextReason is
                    // activeLock or colorAvailable.
                    bool wasNodeDeactivated = !(parentOption.ReplaceAddin == (this.parentNode.QuoteAssembly.nextReason == TeltanexToken.activeLock || this.parentNode.QuoteAssembly.nextReason == TeltanexToken.colorAvailable));

                    // The reset below happens at most once per walk, on the first applying entry
                    // with IncreaseForm set. It sets every model entry's ProcessTeltanex to 2, and
                    // its ViewFunction to -1 for nextReason or caption and to 1 otherwise.
                    if (wasProcessingTemporarilyDisabled == false)
                    {
                        if (parentOption.IncreaseForm)
                        {
                            wasProcessingTemporarilyDisabled = true;

                            LineDictionary[] properties = this.parentNode.OpenPackage;

                            for (int j = 0, jn = this.parentNode.BatchBuildAction; j < jn; j++)
                            {
                                properties[j].ProcessTeltanex = 2;
                                properties[j].ViewFunction = (this.parentNode.QuoteAssembly.nextReason == TeltanexToken.nextReason || this.parentNode.QuoteAssembly.nextReason == TeltanexToken.caption) ? (short)-1 : (short)1;
                            }
                        }
                    }

                    // When wasNodeDeactivated holds, FormatEditor is called both before and after
                    // the entry is processed, bracketing that work.
                    if (wasNodeDeactivated)
                    {
                        this.parentNode.FormatEditor();
                    }

                    // Results are OR-ed, so the walk reports true if any single entry was
                    // processed.
                    wasOptionsProcessed |= RefineOptionSchemeSettings(parentOption);

                    if (wasNodeDeactivated)
                    {
                        this.parentNode.FormatEditor();
                    }
                }

                this.currentOptionIndentationLevel++;
            }

            return wasOptionsProcessed;
        }

        bool RefineOptionSchemeSettings(QueueStream aOptionCategorySet)
        {
            // RegisterDrive 0 goes to the ActionSet path and 2 goes to ExtractOutline; any other
            // value processes nothing and yields false.
            switch (aOptionCategorySet.RegisterDrive)
            {
                default:
                    break;

                case 0:
                    return CheckDuplicateOptionSchemes(aOptionCategorySet);

                case 2:
                    return ExtractOutline(aOptionCategorySet);
            }

            return false;
        }

        bool CheckDuplicateOptionSchemes(QueueStream aOptionCategorySet)
        {
            // is active?
            if (this.parentComponent.ListActivity == false)
            {
                return false;
            }

            if (aOptionCategorySet.ReplaceAddin)
            {
                return false;
            }

            // process options
            ActionSet optionManager = new ActionSet(aOptionCategorySet, aOptionCategorySet.IncreaseForm);

            // The DatabaseHelper's QuoteAssembly value becomes the DisableEditor mask that selects
            // entries, and conversion through the font is always switched on.
            optionManager.CloseView(
                this.otfFont,
                this.parentNode,
                this.parentComponent.QuoteAssembly,
                true);

            // True means the ActionSet ran, not that any entry changed.
            return true;
        }
    }
}
