/*
 * Filters the items collected by BookmarkAttribute and lets subscribers to userDataID inspect,
 * replace or remove each DiskCollection resource. The resource is looked up by name in a nested
 * dictionary of the target's SaveActivator. An item whose name is missing there is dropped unless
 * a handler supplies a replacement. Handler changes are written back into that dictionary before
 * the item is kept or dropped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Inspector
{
    public class NodeStack : BookmarkAttribute
    {
        /// <summary>
        /// When false, handlers receive a null resource instead of one built from the stored
        /// object.
        /// </summary>
        private bool handler;

        public NodeStack()
        {
            this.handler = false;
        }

        public event EventHandler<DomainContext> userDataID;

        public bool InsertProject
        {
            get { return this.handler; }
            set { this.handler = value; }
        }
        protected override void IncreaseDatabase(MenuResolver firstContainer, List<MenuResolver> activeAddress)
        {
            var image = firstContainer as DiskCollection;
            if (image != null)
            {
                // If either dictionary lookup fails, the item is kept unchanged and no event is
                // raised.
                var element = this.ChangeNetwork.SaveActivator[SolutionEventArgs.dataDisposed] as QueueType;
                if (element != null)
                {
                    var dictionary = element[SolutionEventArgs.activeVariable] as QueueType;
                    if (dictionary != null)
                    {
                        ImageCollection xObject = dictionary[image.ViewDeployment] as ImageCollection;
                        if (xObject == null)
                        {
                            // A name with no stored object drops the item, though a handler below
                            // can still supply a replacement.
                            firstContainer = null;
                        }

                        CommandTree resource = ((xObject == null) || (this.handler == false)) ? null : ResourceScope.AddProcess(xObject);
                        // Copied to a local so the null check and the invocation use the same
                        // delegate list.
                        EventHandler<DomainContext> resourceHandler = this.userDataID;
                        if (resourceHandler != null)
                        {
                            DomainContext eventArgs = new DomainContext(resource, image.ViewDeployment);
                            resourceHandler(this, eventArgs);

                            // With Join unset, the item stays kept or dropped as decided above.
                            if (eventArgs.Join == true)
                            {
                                if (eventArgs.ToggleResource != null)
                                {
                                    // The replacement is stored under the new name, which defaults
                                    // to the original, and the item is rebuilt to refer to that
                                    // name.
                                    dictionary[eventArgs.ReplaceConnection] = (WindowLoader)eventArgs.ToggleResource.PrintNetwork;
                                    firstContainer = new DiskCollection(eventArgs.ReplaceConnection);
                                }
                                else
                                {
                                    firstContainer = null;

                                    // Removal clears the dictionary entry as well as dropping the
                                    // item.
                                    dictionary[image.ViewDeployment] = null;
                                }
                            }
                        }
                    }
                }
            }

            // Any item that is not a DiskCollection reaches this point unchanged and is always
            // added.
            if (firstContainer != null)
            {
                // Add processed resource to the list.
                activeAddress.Add(firstContainer);
            }
        }
    }
}
