namespace MivaFen.Xamarin.Mac
{
    using System;

    /// <summary>
    /// Group Set
    /// </summary>
    internal class GroupSet : object
    {
        /// <summary>
        /// The address instance.
        /// </summary>
        private readonly Byte addressInstance;

        /// <summary>
        /// The query header.
        /// </summary>
        private readonly Byte queryHeader;

        /// <summary>
        /// The current category.
        /// </summary>
        private readonly Byte currentCategory;

        /// <summary>
        /// The url handle.
        /// </summary>
        private readonly Byte urlHandle;

        /// <summary>
        /// The lock header.
        /// </summary>
        private readonly Byte lockHeader;

        /// <summary>
        /// The parent manager.
        /// </summary>
        private readonly Byte parentManager;

        /// <summary>
        /// The log handle.
        /// </summary>
        private readonly Byte logHandle;

        /// <summary>
        /// The active url.
        /// </summary>
        private readonly Byte activeUrl;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupSet"/> class.
        /// </summary>
        /// <param name="addressInstance">The address instance.</param>
        /// <param name="queryHeader">The query header.</param>
        /// <param name="currentCategory">The current category.</param>
        /// <param name="urlHandle">The url handle.</param>
        /// <param name="lockHeader">The lock header.</param>
        /// <param name="parentManager">The parent manager.</param>
        /// <param name="logHandle">The log handle.</param>
        /// <param name="activeUrl">The active url.</param>
        public GroupSet(Byte addressInstance, Byte queryHeader, Byte currentCategory, Byte urlHandle, Byte lockHeader, Byte parentManager, Byte logHandle, Byte activeUrl)
        {
            // All eight values are copied in the given order, and the parameter order must match
            // the callers, since two of them feed the computed value and one is subtracted from
            // it. Any byte is accepted, including zero, and no combination is rejected here.
            this.addressInstance = addressInstance;
            this.queryHeader = queryHeader;
            this.currentCategory = currentCategory;
            this.urlHandle = urlHandle;
            this.lockHeader = lockHeader;
            this.parentManager = parentManager;
            this.logHandle = logHandle;
            this.activeUrl = activeUrl;
        }

        /// <summary>
        /// Gets the process line.
        /// </summary>
        /// <value>
        /// The process line.
        /// </value>
        public Byte ProcessLine
        {
            get
            {
                // Exposed under a different name from its field; this value is the first factor of
                // the computed product.
                return this.addressInstance;
            }
        }

        /// <summary>
        /// Gets the build activity.
        /// </summary>
        /// <value>
        /// The build activity.
        /// </value>
        public Byte BuildActivity
        {
            get
            {
                // This value is the second factor of the computed product.
                return this.queryHeader;
            }
        }

        /// <summary>
        /// Gets the disconnect command.
        /// </summary>
        /// <value>
        /// The disconnect command.
        /// </value>
        public Byte DisconnectCommand
        {
            // The result is recomputed on every read from the first three stored values, which
            // never change after construction, so repeated reads always agree.
            get
            {
                // Byte operands are promoted to int, so the product and subtraction are computed
                // without overflow and only the cast truncates to the low eight bits. With 20, 15
                // and 4 the result is 300 - 4 = 296, returned as 40. A negative result also wraps,
                // so 2 * 3 - 10 = -4 gives 252. The cast is unchecked unless the project enables
                // checked arithmetic, in which case these cases throw an overflow exception
                // instead of wrapping.
                return (Byte)((this.addressInstance * this.queryHeader) - this.currentCategory);
            }
        }

        /// <summary>
        /// Gets the disconnect plugin.
        /// </summary>
        /// <value>
        /// The disconnect plugin.
        /// </value>
        public Byte DisconnectPlugin
        {
            get
            {
                // This value is the amount subtracted from the product.
                return this.currentCategory;
            }
        }

        /// <summary>
        /// Gets the list database.
        /// </summary>
        /// <value>
        /// The list database.
        /// </value>
        public Byte ListDatabase
        {
            get
            {
                return this.urlHandle;
            }
        }

        /// <summary>
        /// Gets the print activity.
        /// </summary>
        /// <value>
        /// The print activity.
        /// </value>
        public Byte PrintActivity
        {
            get
            {
                return this.lockHeader;
            }
        }

        /// <summary>
        /// Gets the test stub.
        /// </summary>
        /// <value>
        /// The test stub.
        /// </value>
        public Byte TestStub
        {
            get
            {
                return this.parentManager;
            }
        }

        /// <summary>
        /// Gets the toggle form.
        /// </summary>
        /// <value>
        /// The toggle form.
        /// </value>
        public Byte ToggleForm
        {
            get
            {
                return this.logHandle;
            }
        }

        /// <summary>
        /// Gets the allocate resource.
        /// </summary>
        /// <value>
        /// The allocate resource.
        /// </value>
        public Byte AllocateResource
        {
            get
            {
                return this.activeUrl;
            }
        }
    }
}
