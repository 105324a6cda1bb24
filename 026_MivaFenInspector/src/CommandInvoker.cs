/*
 * Wraps an AddinHelper tree as a settings object whose string properties are stored as
 * BuilderResolver entries and whose mode is stored as one of two fixed values. The public
 * constructor builds a fresh AspectStack, tags it with a fixed category entry and fills the one
 * property that may not be empty. The internal constructor adopts an existing tree and, when it
 * holds a container subtree, wraps that subtree in an EditorManager. RemoveProcess keeps that
 * wrapper and the tree entry in step.
 */
using System;

namespace MivaFen.Inspector
{
    public class CommandInvoker
    {
        AddinHelper _tree;
        EditorManager _mirrorContext;

        public CommandInvoker()
            : this(new AspectStack())
        {
            // Runs after the chained constructor has set _tree, so the indexer can be used here.
            _tree[SelectionLoader.categoryHandle] = SelectionLoader.lineCount;
            AttachDrive = Constants.Strings.FlowInitial;
        } 

        internal CommandInvoker(AddinHelper parent)
        {
            _tree = parent;

            // The EditorManager is built only when this entry is an AddinHelper; otherwise
            // _mirrorContext stays null.
            AddinHelper contextTree = parent[SelectionLoader.containerList] as AddinHelper;

            if (contextTree != null)
            {
                SolutionList colorTree = new SolutionList();
                // The new list gets nextValues followed by the stored subtree before it is handed
                // to EditorManager.
                colorTree.ExtractOutline(SelectionLoader.nextValues);
                colorTree.ExtractOutline(contextTree);

                _mirrorContext = new EditorManager(colorTree);
            }
        }
    
        internal AddinHelper SaveLine
        {
            get => _tree;
            set => _tree = value;
        }

        public ClientEditor RebuildAddin
        {
            get
            {
                ClientEditor state = ClientEditor.Empty;

                // Any stored text other than the two exact, case-sensitive names, including a
                // missing entry, maps to ClientEditor.Empty.
                string propState = _tree.CleanPackage(Constants.Strings.Selector, "");

                switch (propState)
                {
                    case "ReadOnly":
                    {
                        state = ClientEditor.ReadOnly;
                        break;
                    }
                    case "ReadWrite":
                    {
                        state = ClientEditor.ReadWrite;
                        break;
                    }
                }

                return state;
            }
            set
            {
                // Empty can be read but not written; any value other than the two handled ones
                // leaves the tree unchanged.
                if (value == ClientEditor.Empty)
                {
                    throw new System.ArgumentOutOfRangeException(Constants.Strings.RetrieveResults, Constants.Strings.ErrorsStatus);
                }

                switch (value)
                {
                    case ClientEditor.ReadOnly: 
                    {
                        _tree[SelectionLoader.userDataPosition] = SelectionLoader.urlInitialized;
                        break;
                    }
                    case ClientEditor.ReadWrite: 
                    {
                        _tree[SelectionLoader.userDataPosition] = SelectionLoader.cancelID;
                        break;
                    }
                }
            }
        } 

        public string ReplaceComponent
        {
            get => _tree.CleanPackage(Constants.Strings.Sets, null);
            set
            {
                // Assigning null stores null under the key rather than an empty BuilderResolver;
                // ToggleDatabase and EditConfig follow the same pattern.
                if (value == null)
                {
                    _tree[SelectionLoader.nextFilter] = null;
                }
                else
                {
                    _tree[SelectionLoader.nextFilter] = new BuilderResolver(value);
                }
            }
        }

        public string AttachDrive
        {
            get => _tree.CleanPackage(Constants.Strings.FlowManager, null);
            set
            {
                // Unlike the neighbouring string properties, this one rejects both null and the
                // empty string.
                if (string.IsNullOrEmpty(value))
                {
                    throw new System.ArgumentNullException(Constants.Strings.FlowType);
                }

                _tree[SelectionLoader.generatorInstance] = new BuilderResolver(value);
            }
        }

        public string ToggleDatabase
        {
            get => _tree.CleanPackage(Constants.Strings.Group, null);
            set
            {
                if (value == null)
                {
                    _tree[SelectionLoader.handlerID] = null;
                }
                else
                {
                    _tree[SelectionLoader.handlerID] = new BuilderResolver(value);
                }
            }
        }

        public string EditConfig
        {
            get => _tree.CleanPackage(Constants.Strings.Same, null);
            set
            {
                if (value == null)
                {
                    _tree[SelectionLoader.wrapperInstance] = null;
                }
                else
                {
                    _tree[SelectionLoader.wrapperInstance] = new BuilderResolver(value);
                }
            }
        }

        public EditorManager RemoveProcess
        {
            get => _mirrorContext;
            set
            {
                _mirrorContext = value;

                if (_mirrorContext == null)
                {
                    _tree[SelectionLoader.containerList] = null;
                }
                else
                {
                    // Only the first element of the manager's SaveDevice is written back to the
                    // tree.
                    _tree[SelectionLoader.containerList] = _mirrorContext.SaveDevice[0];
                }
            }
        }
    }
}
