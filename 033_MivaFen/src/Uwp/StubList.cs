/*
 * A singly linked record, chained through RemoveProject, that holds an index together with head
 * and tail FormResolver references, a counter, a size, two Control values and an optional
 * MethodEventArgs array. The constructor wraps the given MenuItemList in one new FormResolver, so
 * head and tail start out as the same object. It copies the size from the list's CleanServer
 * value. Every field is exposed through a read-write property with no checks, so callers must keep
 * head, tail, counter and size consistent themselves.
 */
using System;
using MivaFen;

namespace MivaFen.Uwp
{
    internal class StubList
    {
        private StubList nextStub;

        private FormResolver headResolver;

        private FormResolver tailResolver;

        /// <summary>
        /// The constructor leaves counter at its default of zero, and it changes only through
        /// SelectLine.
        /// </summary>
        private Int32 counter;

        private Int32 index;

        private Int32 size;

        private Control firstControl;

        private Control secondControl;

        private MethodEventArgs[] items;

        /// <summary>
        /// menuItems must not be null, because CleanServer is read from it. That value is copied
        /// into size once, so size is not updated afterward unless UnregisterStub is set.
        /// </summary>
        internal StubList(Int32 index, MenuItemList menuItems)
        {
            FormResolver resolver = new FormResolver();
            resolver.ToggleView = menuItems;
            this.index = index;
            this.size = menuItems.CleanServer;
            this.headResolver = resolver;
            this.tailResolver = resolver;

            this.firstControl = Control.lastData;
            this.secondControl = Control.lastData;
            // items stays null until UncheckAssembly is assigned, so readers must handle a null
            // array.
            this.items = null;

            this.nextStub = null;
        }

        internal StubList RemoveProject
        {
            get
            {
                return this.nextStub;
            }
            set
            {
                this.nextStub = value;
            }
        }

        internal FormResolver ClearStub
        {
            get
            {
                return this.headResolver;
            }
            set
            {
                this.headResolver = value;
            }
        }

        internal FormResolver SelectBitmap
        {
            get
            {
                return this.tailResolver;
            }
            set
            {
                this.tailResolver = value;
            }
        }

        internal Int32 SelectLine
        {
            get
            {
                return this.counter;
            }
            set
            {
                this.counter = value;
            }
        }

        internal Int32 BatchBuildDrive
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
            }
        }

        internal Int32 UnregisterStub
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }

        internal Control ReduceComponent
        {
            get
            {
                return this.firstControl;
            }
            set
            {
                this.firstControl = value;
            }
        }

        internal Control SortImage
        {
            get
            {
                return this.secondControl;
            }
            set
            {
                this.secondControl = value;
            }
        }

        internal MethodEventArgs[] UncheckAssembly
        {
            get
            {
                return this.items;
            }
            set
            {
                this.items = value;
            }
        }
    }
}
