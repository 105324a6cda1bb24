/*
 * Wraps a PathLoader and exposes four of its properties as read-write properties that pass
 * straight through to it, so the wrapper and the loader share the same values. SaveMemory acts on
 * a DiskScope depending on the loader. When RegisterToolbar is set, its DisposeMethod kind,
 * compared with values from PaneManagerContextEditor.SaveLine, chooses between moving to a target,
 * loading a file into the scope's project, or launching a URI. Otherwise SortForm is the target.
 * AttachSymbol turns a target into a page index and stores it in the scope's CopyMenu only if it
 * passes a range check.
 */
using System;

namespace MivaFen.Inspector
{
    public class DriveEditor : ContextInvoker
    {
        /// <summary>
        /// The wrapped loader, which is also passed to the base constructor; every property below
        /// reads or writes it without a null check.
        /// </summary>
        private PathLoader nextWrapper;
        public DriveEditor(PathLoader lineAvailable)
            : base(lineAvailable)
        {
            nextWrapper = lineAvailable;
            // Set once per instance, from whether SaveLine returns non-zero for this key.
            lockMap = PaneManagerContextEditor.SaveLine(17209) != 0;
        }
        public ResourceDictionary AddStub
        {
            get
            {
                return nextWrapper.CloseControl;
            }
            set
            {
                nextWrapper.CloseControl = value;
                // Only the setter calls PublishPane, with a pane tree obtained by casting a
                // SaveLine result, so replacing the dictionary is announced while reading it has
                // no side effect.
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17181), null);
            }
        }
        public LineLayout AttachConnection
        {
            get
            {
                return nextWrapper.RegisterToolbar;
            }
            set
            {
                nextWrapper.RegisterToolbar = value;
            }
        }
        public DockingPaneAttribute SearchControl
        {
            get
            {
                return nextWrapper.SortForm;
            }
            set
            {
                nextWrapper.SortForm = value;
            }
        }
        public VectorInvoker CleanPackage
        {
            get
            {
                return nextWrapper.SearchDockingPane;
            }
            set
            {
                nextWrapper.SearchDockingPane = value;
            }
        }
        /// <summary>
        /// The three kinds are tested in order, and a kind that matches none of them does nothing;
        /// each branch casts RegisterToolbar to the type its kind implies.
        /// </summary>
        internal void SaveMemory(DiskScope lineAvailable)
        {
            if (nextWrapper.RegisterToolbar != null)
            {
                PathToken actionKind = nextWrapper.RegisterToolbar.DisposeMethod;
                if ((int)actionKind == PaneManagerContextEditor.SaveLine(17185))
                {
                    OutlineDictionary goToAction = nextWrapper.RegisterToolbar as OutlineDictionary;
                    AttachSymbol(lineAvailable, goToAction.HidePartition);
                }
                else if ((int)actionKind == PaneManagerContextEditor.SaveLine(17189))
                {
                    ActivityService remoteAction = nextWrapper.RegisterToolbar as ActivityService;
                    MethodConverter target = remoteAction.HidePartition;
                    if (target != null)
                    {
                        int pageIndex = target.ProcessMenu;
                        if (System.IO.File.Exists(remoteAction.SelectMenuItem))
                        {
                            // ReplaceTextFile runs before the page index and the file content are
                            // applied; when the target is null or no file exists at
                            // SelectMenuItem, the scope is left unchanged.
                            lineAvailable.EnableProject.ReplaceTextFile();
                            lineAvailable.CopyMenu = pageIndex;
                            lineAvailable.EnableProject.CopyLine(new ContextConverter(remoteAction.SelectMenuItem));
                        }
                    }
                }
                else if ((int)actionKind == PaneManagerContextEditor.SaveLine(17193))
                {
                    AspectTable launchAction = nextWrapper.RegisterToolbar as AspectTable;
                    Uri uri;
                    // Only absolute http, https, mailto and ftp URIs are passed to the shell, which would
                    // start any program or file it is given; a failure to open one is shown.
                    if (!Uri.TryCreate(launchAction.ClearResource, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeMailto && uri.Scheme != Uri.UriSchemeFtp))
                    {
                        // An unparsable value or one with any other scheme is dropped silently,
                        // unlike a launch failure, which is shown.
                        return;
                    }
                    try
                    {
                        System.Diagnostics.Process.Start(launchAction.ClearResource);
                    }
                    catch (Exception e)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(e.Message, InspectorProgram.MainForm.Text);
                    }
                }
            }
            else
            {
                AttachSymbol(lineAvailable, nextWrapper.SortForm);
            }
        }

        /// <summary>
        /// Turns a target into a page index. A ComponentEditor is first looked up by EditSymbol in
        /// the project's OpenQueue and replaced by the found entry's AttachNetwork, so the index
        /// comes from that entry rather than the given object; a lookup miss leaves nothing to do.
        /// </summary>
        private void AttachSymbol(DiskScope lineAvailable, DockingPaneAttribute managerInitialized)
        {
            if (managerInitialized != null)
            {
                ComponentEditor namedTarget = managerInitialized as ComponentEditor;
                if (namedTarget != null)
                {
                    managerInitialized = lineAvailable.EnableProject.AttachNetwork.OpenQueue[namedTarget.EditSymbol];
                    if (managerInitialized != null)
                    {
                        managerInitialized = (managerInitialized as ComponentEditor).AttachNetwork;
                    }
                }
            }
            if (managerInitialized != null)
            {
                // Default index, kept when the target is neither a TreeNodeDesigner nor a
                // MethodConverter.
                int pageIndex = PaneManagerContextEditor.SaveLine(17197);
                TreeNodeDesigner pageTarget = managerInitialized as TreeNodeDesigner;
                if (pageTarget != null)
                {
                    // The index is the reference's position in NavigateAssembly.
                    pageIndex = lineAvailable.EnableProject.AttachNetwork.NavigateAssembly.IndexOf(pageTarget.PublishReference);
                }
                else
                {
                    MethodConverter numberTarget = managerInitialized as MethodConverter;
                    if (numberTarget != null)
                    {
                        pageIndex = numberTarget.ProcessMenu;
                    }
                }
                // Indices below the SaveLine threshold are all accepted or all rejected by a
                // second SaveLine flag; any other index must be below NavigateAssembly.Count, so
                // with 5 entries index 4 is stored and index 5 is not.
                if (pageIndex < PaneManagerContextEditor.SaveLine(17201) ? PaneManagerContextEditor.SaveLine(17205) != 0 : pageIndex < lineAvailable.EnableProject.AttachNetwork.NavigateAssembly.Count)
                {
                    lineAvailable.CopyMenu = pageIndex;
                }
            }
        }
    }
}
