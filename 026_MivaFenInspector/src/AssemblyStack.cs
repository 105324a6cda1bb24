/*
 * Supplies a four-item right-click menu for an IconSite owner and keeps it attached or detached as
 * the owner changes. The constructor subscribes to the owner's namesLength event, and each raise
 * runs UpdateContextMenu, which builds the ContextMenuStrip once and then decides whether the
 * owner should show it. Captions come from the string properties, falling back to text read from
 * TextFileTokenDomainLoader when a property is null or empty, and images come from the Image
 * properties, both read only when the menu is built. Before the menu shows, OnMenuOpening asks the
 * owner which items may be enabled, and each click forwards to one owner method.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class AssemblyStack : Component
    {
        /// <summary>
        /// Fixed at construction; every enablement query and every click is sent to this owner.
        /// </summary>
        private IconSite owner;
        /// <summary>
        /// Null until the first UpdateContextMenu call that gets past the CloneDialog check, then
        /// built once and reused for every later call.
        /// </summary>
        private ContextMenuStrip contextMenu;
        /// <summary>
        /// The four item fields are set together while the menu is built; OnMenuOpening is hooked
        /// only at that point, so it never sees them null.
        /// </summary>
        private ToolStripMenuItem firstItem;
        private ToolStripMenuItem secondItem;
        private ToolStripMenuItem thirdItem;
        private ToolStripMenuItem fourthItem;
        /// <summary>
        /// Backing text for the localizable caption properties; null or empty means the default
        /// caption from the string table is used instead.
        /// </summary>
        private string secondItemText;
        private string firstItemText;
        private string thirdItemText;
        private string fourthItemText = null;
        /// <summary>
        /// Image fields are handed to the items only when the menu is built, so setting an image
        /// afterwards leaves an existing item unchanged.
        /// </summary>
        private Image firstItemImage = null;
        private Image secondItemImage = null;
        private Image thirdItemImage = null;
        private Image fourthItemImage = null;

        /// <summary>
        /// Only subscribes; no menu exists and nothing is attached until the owner raises
        /// namesLength for the first time.
        /// </summary>
        internal AssemblyStack(IconSite owner)
        {
            this.owner = owner;
            this.owner.namesLength += new EventHandler(OnOwnerChanged);
        }

        private void OnOwnerChanged(object sender, EventArgs e)
        {
            UpdateContextMenu();
        }

        /// <summary>
        /// Builds the menu once and reuses it, then attaches or detaches it on the owner depending
        /// on IncreaseTeltanex; returns at once while ActivatorResolver.CloneDialog is true.
        /// </summary>
        private void UpdateContextMenu()
        {
            // While the flag is true nothing is built or attached, so a later namesLength event
            // has to retry.
            if (ActivatorResolver.CloneDialog) return;
            if (contextMenu == null)
            {
                // Items are added in a fixed order (first, second, third, a separator, then
                // fourth), each taking its caption, image and click handler at this moment.
                ContextMenuStrip m = new ContextMenuStrip();

                firstItem = new ToolStripMenuItem(PrintReference, UpdateView, new EventHandler(OnFirstItemClick));
                int index = m.Items.Add(firstItem);

                secondItem = new ToolStripMenuItem(EditMenuItem, ListNetwork, new EventHandler(OnSecondItemClick));
                m.Items.Add(secondItem);
                thirdItem = new ToolStripMenuItem(UpdateEmulator, EnableLine, new EventHandler(OnThirdItemClick));
                m.Items.Add(thirdItem);
                m.Items.Add(new ToolStripSeparator());
                fourthItem = new ToolStripMenuItem(FormatMethod, ShowMenu, new EventHandler(OnFourthItemClick));
                m.Items.Add(fourthItem);
                // Hooking Opening makes enablement be recomputed from the owner every time the
                // menu is about to show, rather than stored.
                m.Opening += new System.ComponentModel.CancelEventHandler(OnMenuOpening);
                // Stored only after every item is added, so if construction throws, the null check
                // above builds the menu again on the next call.
                contextMenu = m;
            }
            // The host menu is cleared only if it is the one built here, so a menu the host set
            // itself is kept. The branch taken depends on decoded constants and on whether
            // IncreaseTeltanex is set.
            if (owner.IncreaseTeltanex != null ? (byte)ConfigSetDomainLoader.ReplaceFile(0) != 0 : owner.ContextMenuStrip == contextMenu) owner.ContextMenuStrip = null;
            else if (owner.IncreaseTeltanex == null ? (byte)ConfigSetDomainLoader.ReplaceFile(4) != 0 : owner.ContextMenuStrip == null) owner.ContextMenuStrip = contextMenu;
        }

        /// <summary>
        /// Each Enabled value comes fresh from one owner query on every opening; e.Cancel is never
        /// set, so the menu still opens when all four items are disabled.
        /// </summary>
        private void OnMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            firstItem.Enabled = this.owner.OpenDeployment();
            secondItem.Enabled = this.owner.CheckCondition();
            thirdItem.Enabled = this.owner.DisconnectTeltanex();
            fourthItem.Enabled = this.owner.UnregisterIcon();
        }

        /// <summary>
        /// Each click handler ignores sender and event data and calls exactly one owner method.
        /// </summary>
        private void OnFirstItemClick(object sender, EventArgs e)
        {
            this.owner.CloneConnection();
        }

        private void OnSecondItemClick(object sender, EventArgs e)
        {
            this.owner.CloseMemory();
        }

        private void OnThirdItemClick(object sender, EventArgs e)
        {
            this.owner.ChangeComponent();
        }

        private void OnFourthItemClick(object sender, EventArgs e)
        {
            this.owner.ReplacePackage();
        }

        /// <summary>
        /// The property-to-item mapping is crossed: RemoveAspect holds the second item's caption,
        /// GenerateEmulator the first, DetachWindow the third and UncheckServer the fourth.
        /// Changing one after the menu is built does not rename the item.
        /// </summary>
        [Category("BuiltIn-ContextMenu")]
        [DefaultValue(null)]
        [Localizable(true)]
        public string RemoveAspect
        {
            get
            {
                return secondItemText;
            }

            set
            {
                secondItemText = value;
            }
        }

        [Localizable(true)]
        [Category("BuiltIn-ContextMenu")]
        [DefaultValue(null)]
        public string GenerateEmulator
        {
            get
            {
                return firstItemText;
            }

            set
            {
                firstItemText = value;
            }
        }

        [Localizable(true)]
        [Category("BuiltIn-ContextMenu")]
        [DefaultValue(null)]
        public string DetachWindow
        {
            get
            {
                return thirdItemText;
            }

            set
            {
                thirdItemText = value;
            }
        }

        [Localizable(true)]
        [DefaultValue(null)]
        [Category("BuiltIn-ContextMenu")]
        public string UncheckServer
        {
            get
            {
                return fourthItemText;
            }

            set
            {
                fourthItemText = value;
            }
        }


        /// <summary>
        /// Caption of the first item: GenerateEmulator when it has text, otherwise the string
        /// stored at byte offset 1 of the TextFileTokenDomainLoader table; an empty string falls
        /// back just like null.
        /// </summary>
        internal string PrintReference
        {
            get { return !string.IsNullOrEmpty(GenerateEmulator) ? GenerateEmulator : TextFileTokenDomainLoader.CloneDialog(1); }
        }

        /// <summary>
        /// Same fallback rule for the second item, using RemoveAspect and the string at byte offset
        /// 8.
        /// </summary>
        internal string EditMenuItem
        {
            get { return !string.IsNullOrEmpty(RemoveAspect) ? RemoveAspect : TextFileTokenDomainLoader.CloneDialog(8); }
        }

        /// <summary>
        /// Same fallback rule for the third item, using DetachWindow and the string at byte offset
        /// 17.
        /// </summary>
        internal string UpdateEmulator
        {
            get { return !string.IsNullOrEmpty(DetachWindow) ? DetachWindow : TextFileTokenDomainLoader.CloneDialog(17); }
        }

        /// <summary>
        /// Same fallback rule for the fourth item, which sits after the separator, using
        /// UncheckServer and the string at byte offset 28.
        /// </summary>
        internal string FormatMethod
        {
            get { return !string.IsNullOrEmpty(UncheckServer) ? UncheckServer : TextFileTokenDomainLoader.CloneDialog(28); }
        }

        /// <summary>
        /// Image for the first item; null gives an item with text only.
        /// </summary>
        [Category("BuiltIn-ContextMenu")]
        [DefaultValue(null)]
        public Image UpdateView
        {
            get
            {
                return firstItemImage;
            }

            set
            {
                firstItemImage = value;
            }
        }

        [Category("BuiltIn-ContextMenu")]
        [DefaultValue(null)]
        public Image ListNetwork
        {
            get
            {
                return secondItemImage;
            }

            set
            {
                secondItemImage = value;
            }
        }

        [DefaultValue(null)]
        [Category("BuiltIn-ContextMenu")]
        public Image EnableLine
        {
            get
            {
                return thirdItemImage;
            }

            set
            {
                thirdItemImage = value;
            }
        }

        [Category("BuiltIn-ContextMenu")]
        [DefaultValue(null)]
        public Image ShowMenu
        {
            get
            {
                return fourthItemImage;
            }

            set
            {
                fourthItemImage = value;
            }
        }
    }
}
