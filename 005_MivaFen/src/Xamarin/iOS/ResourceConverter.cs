/*
 * Builds a list of matchers from a queue's entries and tries them in order against a selection
 * site, stopping at the first that reports a match. ResourceConverter picks a token type for each
 * entry from its BuildActivity code. StreamEditor and AssemblyAttribute look up the site's key,
 * choose a group of entries by the index found, and try each entry, with AssemblyAttribute's depth
 * match writing its shortest result back to the site. ViewToken matches nothing, and OutlineLoader
 * keeps a size-capped stack of DirectoryTable entries.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Xamarin.iOS
{
    #region ResourceConverter.cs
    internal class ResourceConverter : PageOptions
    {
        /// <summary>
        /// One slot per entry of queue.IncreaseAction, at the same index; slots whose code has no
        /// case stay null.
        /// </summary>
        private ActivatorToken[] tokens;
        //Fields

        public ResourceConverter(VectorQueue queue)
        {//Constructor

            this.firstColor = queue;
            this.tokens = new ActivatorToken[queue.IncreaseAction.Length];
                    
            for(int index = 0; index < this.tokens.Length; index++)
	        {
                // The BuildActivity code decides both the token type and the cast applied to the
                // entry, so an entry whose runtime type does not fit its code makes the cast throw
                // InvalidCastException. Case 8 uses a static factory instead of a constructor, and
                // case 9 does not read the entry at all.
                switch (queue.IncreaseAction[index].BuildActivity)
                {
                    case 1:
                        this.tokens[index] = new AddinLayout((NodeLoader)queue.IncreaseAction[index]);
                        break;
                    case 2:
                        this.tokens[index] = new RegistryToken((TextFileAttribute)queue.IncreaseAction[index]);
                        break;
                    case 3:
                        this.tokens[index] = new QueueEventArgs((FileHelper)queue.IncreaseAction[index]);
                        break;
                    case 4:
                        this.tokens[index] = new RegistryInvoker((VectorToken)queue.IncreaseAction[index]);
                        break;
                    case 5:
                        this.tokens[index] = new LineSettings((QueueTable)queue.IncreaseAction[index]);
                        break;
                    case 6:
                        this.tokens[index] = new ToolbarEventArgs((ActivatorSettings)queue.IncreaseAction[index]);
                        break;
                    case 7:
                        this.tokens[index] = new AssemblyAttribute((TemplateStack)queue.IncreaseAction[index]);
                        break;
                    case 8:
                        this.tokens[index] = OptionsToken.CleanQueue((AssistantOptions)queue.IncreaseAction[index]);
                        break;
                    case 9:
                        this.tokens[index] = new ViewToken(DiskService.ShowVector(82800));
                        break;
                default:
                    break;
                }
		
	        }

        }//Constructor

        /// <summary>
        /// Tries the tokens in array order and returns true at the first AttachNode that matches,
        /// so later tokens are never asked; an empty array or no match gives false.
        /// </summary>
        internal override bool ShowVector(SelectionSite site)
        {
            bool found = false;

            for (int index = 0; index < this.tokens.Length; index++) 
            { 
                found = this.tokens[index].AttachNode(site);

                if (found) { break; }

            }//end of for


            return found;

        }

        /// <summary>
        /// Delegates to ReduceOutline on the object stored in firstColor, which the constructor
        /// sets to the queue.
        /// </summary>
        internal override bool AttachNode(int value)
        {
            return firstColor.ReduceOutline(value);
        }



    } 
    #endregion ResourceConverter.cs

    #region ViewToken.cs
    /// <summary>
    /// Both matching methods always return false, so the text passed in only comes back through
    /// ToString.
    /// </summary>
    internal class ViewToken : ActivatorToken
    {
        protected string firstColor;
        //Fields

        internal ViewToken(string text)
        {//Constructor

            firstColor = text;

        }//Constructor

        public virtual bool AttachNode(SelectionSite site)
        {
            return false;
        }

        public virtual bool ProcessAction(MethodResolver resolver)
        {
            return false;
        }

        public override string ToString()
        {
            return firstColor;
        }

    } 
    #endregion ViewToken.cs

    #region StreamEditor.cs
    internal class StreamEditor : OptionsToken
    {
        private BookmarkManager manager;
        //Fields
        
        internal StreamEditor(BookmarkManager source)
        {//Constructor

            manager = source;

        }//Constructor

        public override bool AttachNode(SelectionSite site)
        {
            // The site's SaveAspect key is looked up in the manager's table, and -1 means the key
            // is not there.
            int index = manager.QuoteTeltanex.LoadOptions(site.FindMenuItem.DisableDomain().SaveAspect);

            if (index == -1)
            {
                return false;
            }
            else
            {
                AssemblyContext.EditorService service = new AssemblyContext.EditorService();
                // One EditorService instance fills three of the six layout slots.
                ImageLayout layout = new ImageLayout(service, null, service, null, service, null);
                // An index past the end of CopyContext also gives false instead of throwing.
                if (index >= manager.CopyContext.Length) { return false; }
                ComponentEditor[] entries = (this.manager.CopyContext[index]);

                return MatchAny(entries, site, layout);

            }


        }


        /// <summary>
        /// Tries each entry in order, passing its own arrays and lengths with a start of 0, and
        /// stops at the first match; an empty array gives false.
        /// </summary>
        private bool MatchAny(ComponentEditor[] entries, SelectionSite site, ImageLayout layout)
        {
            for (int i = 0; i < entries.Length; i++)
            {
                if (DisconnectDialog(site, entries[i].DisableStore.Length, entries[i].DisableStore, 0,
                entries[i].FindOptions, entries[i].FindOptions.Length, entries[i].CloneView, entries[i].CloneView.Length,
                entries[i].CloseDomain, layout)) { return true; }

            }

            return false;
        }


    }
    #endregion StreamEditor.cs

    #region AssemblyAttribute.cs
    /// <summary>
    /// Matches a site by one of three lookups chosen by the stack's TogglePath, and each lookup
    /// ends in MatchDepth.
    /// </summary>
    internal class AssemblyAttribute : RegistryDictionary
    { 
        private TemplateStack source;
        internal AssemblyAttribute(TemplateStack stack)
        {//Constructor
            source = stack;
        }
        /// <summary>
        /// Scratch buffer of 64 ints that FindMenuItem fills and DisposePane then reads within one
        /// MatchDepth call; it is shared by every call on this instance.
        /// </summary>
        protected int[] queryInstance = new int[64];
        public override bool AttachNode(SelectionSite site)
        {
            // Each TogglePath value implies the subtype that source is cast to; any value other
            // than 1, 2 or 3 gives no match.
            switch (source.TogglePath)
            {
                case 1: return MatchByIndex(site, (DialogEditor)source);
                case 2: return MatchByRoot(site, (ConditionSet)source);
                case 3: return MatchByPath(site, (ImageSite)source);
                default: return false;
            }
        }

        private bool MatchByIndex(SelectionSite site, DialogEditor editor)
        {

            // Same key lookup as in StreamEditor, but there is no bounds check on OpenClient after
            // the -1 test.
            int index = editor.QuoteTeltanex.LoadOptions(site.FindMenuItem.DisableDomain().SaveAspect);

            if (index == -1)
            {
                return false;
            }
            else
            {
                EmulatorFactory[] factories = editor.OpenClient[index];

                ImageLayout layout = new ImageLayout(null, null, new AssemblyContext.EditorService(), null, null, null);
                return MatchAny(factories, site, layout);

            }

        }

        /// <summary>
        /// Returns true at the first factory that matches, otherwise false, including for an empty
        /// array.
        /// </summary>
        private bool MatchAny(EmulatorFactory[] factories, SelectionSite site, ImageLayout layout)
        {

            bool found = false;
            for (int i = 0; i < factories.Length; i++)
            {

                if(MatchEntry(factories[i], site, layout)) 
                { 
                    return true; 
                }

            }

            return found;
        }

        private bool MatchEntry(EmulatorFactory factory, SelectionSite site, ImageLayout layout)
        {
            return MatchDepth(site, factory.DisableStore.Length, factory.DisableStore, 0, factory.CloseDomain, layout);
        }
                
        private bool MatchByRoot(SelectionSite site, ConditionSet set)
        {
            // ReduceOutline gates the lookup, so EditTeltanex runs only for keys the source
            // accepts, and its result is used as an index without a -1 check.
            if (!source.ReduceOutline(site.FindMenuItem.DisableDomain().SaveAspect)) { return false; }

            SymbolService symbols = set.TogglePartition;
            int rootIndex = symbols.EditTeltanex(site.FindMenuItem.DisableDomain().SaveAspect);

            EmulatorFactory[] factories = set.OpenClient[rootIndex];

            ImageLayout layout = new ImageLayout(null, null, new OptionsToken.LineList(), symbols, null, null);

            return MatchAny(factories, site, layout);

        }

        private bool MatchByPath(SelectionSite site, ImageSite image)
        {

            // The first template must know the site's key, or there is no match.
            if ((image.DeleteTemplate[0].LoadOptions(site.FindMenuItem.DisableDomain().SaveAspect)) == -1) { return false; }

            int[] capacities = image.CloseDomain;
            OptionsToken.GroupAttribute group = new OptionsToken.GroupAttribute(image.DeleteTemplate);
            ImageLayout layout = new ImageLayout(null, null, group, group.AttachNode, null, null);

            // The first template was checked above, so matching starts at index 1 with depth one
            // less than the template count; for example, 4 templates give depth 3, starting at 1.
            return MatchDepth(site, image.DeleteTemplate.Length - 1, group.AttachNode, 1, capacities, layout);
        }

        /// <summary>
        /// Runs FindMenuItem with the layout's AddConnection and PrintCondition, which writes the
        /// shortest value back through ref and fills queryInstance.
        /// </summary>
        private bool MatchDepth(SelectionSite site, int depth,
             int[] items, int start, int[] capacities,
            ImageLayout layout)

        {
            int shortest = 0;

            if (AssemblyContext.FindMenuItem(site, depth,
                items, start, layout.AddConnection, layout.PrintCondition,
                ref shortest, this.queryInstance, null))
            {
                // On success, the shortest value is recorded on the site, and DisposePane then
                // applies the buffer with depth + 1.
                site.FindMenuItem.QuotePlugin(site.FindMenuItem.DetachDomain, shortest);

                OptionsToken.DisposePane(site, depth + 1, this.queryInstance, capacities, shortest);
                return true;
            }
            else
            {
                // On failure the shortest value is still written to the site, through
                // UncheckConfig instead.
                site.FindMenuItem.UncheckConfig(site.FindMenuItem.DetachDomain, shortest);

                return false;
            }
        }
    } 
    #endregion AssemblyAttribute.cs

    #region OutlineLoader.cs
    internal class OutlineLoader
    {
        /// <summary>
        /// Entries are pushed by SearchClient, removed by SortQueue and read without removal by
        /// AddConnection.
        /// </summary>
        private Stack<DirectoryTable> stack;

        internal OutlineLoader()
        {
            stack = new Stack<DirectoryTable>();
        }

        internal int ShowVector { get { return stack.Count; } }

        /// <summary>
        /// Both factory methods build an entry but do not push it; this one always sets the flag to
        /// false, while ProcessAction takes the flag from its caller.
        /// </summary>
        internal DirectoryTable AttachNode(int value, DockingPaneResolver resolver)
        {  
            return new DirectoryTable
            {
                ShowVector = value,
                AttachNode = resolver,
                ProcessAction = false
            }; 
        }
        internal DirectoryTable ProcessAction(int value, DockingPaneResolver resolver, bool flag)
        {
            return new DirectoryTable
            {
                ShowVector = value,
                AttachNode = resolver,
                ProcessAction = flag
            };
        }

        internal void SearchClient(WindowInvoker invoker, DirectoryTable entry)
        {
            // Pushes only while the count is below QuoteTextFile + 2, so with QuoteTextFile = 3
            // the stack holds at most 5 entries; later pushes are dropped silently.
            if (this.stack.Count < invoker.QuoteTextFile + 2) { this.stack.Push(entry); }
        }

        internal DirectoryTable SortQueue()
        {
            DirectoryTable result = null;

            // Returns null on an empty stack instead of throwing.
            if (stack.Count > 0) { result = this.stack.Pop(); }

            return result;
        }

        internal DirectoryTable AddConnection()
        {
            DirectoryTable result = null;

            // Like SortQueue it returns null when empty, but it leaves the top entry in place.
            if (stack.Count > 0) { result = this.stack.Peek(); }

            return result;
        }

    } //End of OutlineLoader
    #endregion OutlineLoader.cs
}
