/*
 * Builds Windows Forms context menus for an object of the ContextInvoker family and writes the
 * user's choice back to that object. DetachStore records the target, a DiskScope and a size number
 * in fields, then chooses a set of submenus from the target's device kind. Each submenu builder
 * adds one parent item whose children carry an object[] Tag holding the target, a property key and
 * a value. Every clickable item routes to OpenQueue, which reads that Tag, checks the device kind
 * again and passes the key and value to a setter written for that concrete type. Icons come from
 * embedded resources through DetachClient, whose variant and resolution depend on the size number.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using DevExpress.XtraGrid.Views.Base;
namespace MivaFen.Inspector
{
    /// <summary>
    /// Creation of the environment code for structures of contextual menu functions
    /// </summary>
    class StoreEventArgs
    {
        /// <summary>
        /// The object the current menu edits. Every tagged item stores this reference, so OpenQueue
        /// acts on the object the menu was built for even after a later DetachStore call replaces
        /// the field. CloneMenuItem also reads its OpenQueue member while building.
        /// </summary>
        ContextInvoker editorWorking;
        /// <summary>
        /// Receives SelectBitmap from the item PublishReference adds. It is read when that item is
        /// clicked, not when the menu is built, so it holds whatever the most recent DetachStore
        /// call on this instance stored.
        /// </summary>
        DiskScope viewerHeader;
        /// <summary>
        /// Size number passed to DetachStore. DetachClient compares it with two thresholds to pick
        /// the resource variant of each icon, and scales it into the bitmap resolution. It is only
        /// read during menu construction.
        /// </summary>
        int attachedSet;
        /// <summary>
        /// These constants share their names with the parameters of the methods below. Inside each
        /// method the parameter hides the constant, so every use of these names in a method body
        /// refers to the parameter, not to these strings.
        /// </summary>
        const string lineAvailable = "Delete";
        const string managerInitialized = "Contents";
        const string activeMessage = "OutlineColor";
        const string lastPropStore = "FillColor";
        const string childVariable = "TextColor";
        const string messageCollection = "Opacity";
        const string activeManager = "IconName";
        const string addressAvailable = "BorderStyle";
        const string lockMap = "BorderWidth";
        const string rootUri = "CloudIntensity";
        const string currentName = "DownloadDocument";
        const string categoryEnabled = "UploadDocument";
        const string childAddress = "LineStartSymbol";
        const string logHeader = "LineEndSymbol";
        /// <summary>
        /// Builder menu structure for contextual menus
        /// </summary>
        internal ContextMenuStrip DetachStore(DiskScope lineAvailable, ContextInvoker managerInitialized, int activeMessage)
        {
            // The fields are set before any builder runs, because every builder reads
            // editorWorking and DetachClient reads attachedSet. Because of the hiding rule above,
            // activeMessage here is the int size, lineAvailable is the DiskScope and
            // managerInitialized is the target.
            this.attachedSet = activeMessage;
            this.viewerHeader = lineAvailable;
            this.editorWorking = managerInitialized;
            // The device kind read here decides which submenus appear. OpenQueue reads the same
            // property again at click time to pick the setter, so if the kind changes in between,
            // the click goes to the setter for the new kind.
            StoreContext device = managerInitialized.OpenQueue.ChangeDevice;
            ContextMenuStrip menu = new ContextMenuStrip();
            // Both margin flags come from SaveLine values compared with zero, so any nonzero value
            // shows the margin.
            menu.ShowCheckMargin = PaneManagerContextEditor.SaveLine(14252) != 0;
            menu.ShowImageMargin = PaneManagerContextEditor.SaveLine(14256) != 0;
            // Subtracting an offset maps device kinds onto the case labels. A difference with no
            // case (10, 12 to 14, a negative value, or anything above 17) adds no submenus, which
            // leaves only the item PublishReference appends. Several kinds share a builder: 15 to
            // 17 use OrderComponent, and 4 and 5 use EditBuilder.
            switch ((int)device - PaneManagerContextEditor.SaveLine(14260))
            {
                case 6:
                    {
                        ProcessMenu(menu);
                        break;
                    }
                case 3:
                    {
                        DisableAssistant(menu);
                        break;
                    }
                case 1:
                    {
                        AddAssembly(menu);
                        break;
                    }
                case 9:
                    {
                        CopyMethod(menu);
                        break;
                    }
                case 7:
                    {
                        DisposeGroup(menu);
                        break;
                    }
                case 8:
                    {
                        SaveAspect(menu);
                        break;
                    }
                case 15:
                case 16:
                case 17:
                    {
                        // The flag compares the raw device value, not the difference, with its own
                        // constant. Among kinds 15 to 17, only the kind equal to that constant
                        // gets the AttachCommand submenu; the others get the same menu without it.
                        OrderComponent(menu, (int)managerInitialized.OpenQueue.ChangeDevice == PaneManagerContextEditor.SaveLine(14264));
                        break;
                    }
                case 2:
                    {
                        ExitToolbar(menu);
                        break;
                    }
                case 4:
                case 5:
                    {
                        // Same rule as the 15 to 17 group. Among kinds 4 and 5, only the device
                        // value matching SaveLine(14268) gets the AttachCommand submenu.
                        EditBuilder(menu, (int)managerInitialized.OpenQueue.ChangeDevice == PaneManagerContextEditor.SaveLine(14268));
                        break;
                    }
                case 0:
                    {
                        FreeView(menu);
                        break;
                    }
                case 11:
                    {
                        SelectMenuItem(menu);
                        break;
                    }
            }
            // Every path through the switch reaches this call, including unmatched kinds, so this
            // item is always the last entry of the returned menu.
            PublishReference(menu);
            return menu;
        }

        /// <summary>
        /// Appends the one item whose click changes no property. Its Tag key is
        /// NavigateXmlFile(19645), which OpenQueue tests first and answers by calling SelectBitmap
        /// on viewerHeader with the stored target. Only the target and key slots are written; the
        /// value slot keeps its default null.
        /// </summary>
        private void PublishReference(ContextMenuStrip lineAvailable)
        {
            ComponentResolver menuItem = new ComponentResolver();
            // The same string serves as both the icon name and the Tag key, so changing it here
            // alters both the image lookup and the match in OpenQueue.
            menuItem.Image = DetachClient(IconConverterContextEditor.NavigateXmlFile(19645));
            menuItem.Click += OpenQueue;
            // The array length and each slot index come from SaveLine. OpenQueue reads target, key
            // and value from the positions it computes itself, so the slots written here, and in
            // every other tagged builder, must line up with those positions.
            object[] tag = new object[PaneManagerContextEditor.SaveLine(14272)];
            tag[PaneManagerContextEditor.SaveLine(14276)] = editorWorking;
            tag[PaneManagerContextEditor.SaveLine(14280)] = IconConverterContextEditor.NavigateXmlFile(19645);
            menuItem.Tag = tag;
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// Menu for device kind 6. Items appear in call order: the settings submenu; then, through
        /// SaveDevice, the dash, width and 19830 colour submenus; then the 19855 colour submenu;
        /// then the numeric submenu under key 20491.
        /// </summary>
        private void ProcessMenu(ContextMenuStrip lineAvailable)
        {
            CloneMenuItem(lineAvailable);
            SaveDevice(lineAvailable);
            DetachVector(lineAvailable);
            ChangeDomain(lineAvailable);
        }

        /// <summary>
        /// Menu for kind 11: the SaveDevice group plus the 19855 colour submenu. These are the
        /// dash, width and both colour keys that ExtractOutline, the setter for this kind, handles.
        /// </summary>
        private void SelectMenuItem(ContextMenuStrip lineAvailable)
        {
            SaveDevice(lineAvailable);
            DetachVector(lineAvailable);
        }

        /// <summary>
        /// Menu for kind 3. CheckAddin casts editorWorking to StreamSite, so this path needs a
        /// target of that type. The name submenu comes first and the two file items come last;
        /// FormatTeltanex and LoadCommand lead to the open and save dialogs in ExitImage.
        /// </summary>
        private void DisableAssistant(ContextMenuStrip lineAvailable)
        {
            CheckAddin(lineAvailable);
            CloneMenuItem(lineAvailable);
            SelectProcess(lineAvailable);
            DetachVector(lineAvailable);
            ChangeDomain(lineAvailable);
            FormatTeltanex(lineAvailable);
            LoadCommand(lineAvailable);
        }

        /// <summary>
        /// Menu for kind 1: the width submenu, then the colour submenus under keys 19830, 19855 and
        /// 19874, in that order.
        /// </summary>
        private void AddAssembly(ContextMenuStrip lineAvailable)
        {
            SelectIcon(lineAvailable);
            SelectProcess(lineAvailable);
            DetachVector(lineAvailable);
            BuildBitmap(lineAvailable);
        }

        /// <summary>
        /// Menu for kind 9, whose setter is AddAspect. It holds the settings submenu, the
        /// SaveDevice group and the numeric submenu, but not the 19855 colour submenu, which
        /// AddAspect has no branch for.
        /// </summary>
        private void CopyMethod(ContextMenuStrip lineAvailable)
        {
            CloneMenuItem(lineAvailable);
            SaveDevice(lineAvailable);
            ChangeDomain(lineAvailable);
        }

        /// <summary>
        /// Menu for kind 7. FreeActivator and ExtractTemplate cast editorWorking to OptionsStack,
        /// so a target of another type throws InvalidCastException here. The two MenuSerializer
        /// submenus come first; DeployNode handles their keys 20766 and 20824.
        /// </summary>
        private void DisposeGroup(ContextMenuStrip lineAvailable)
        {
            FreeActivator(lineAvailable);
            ExtractTemplate(lineAvailable);
            CloneMenuItem(lineAvailable);
            SaveDevice(lineAvailable);
            DetachVector(lineAvailable);
            ChangeDomain(lineAvailable);
        }

        /// <summary>
        /// Menu for kind 8: only the SaveDevice group, matching the dash, width and 19830 colour
        /// branches of TestSelection.
        /// </summary>
        private void SaveAspect(ContextMenuStrip lineAvailable)
        {
            SaveDevice(lineAvailable);
        }

        /// <summary>
        /// Menu for kinds 15 to 17. The flag computed in DetachStore adds the AttachCommand submenu
        /// last. The body matches EditBuilder, so a change meant for both has to be made in both.
        /// </summary>
        private void OrderComponent(ContextMenuStrip lineAvailable, bool managerInitialized)
        {
            CloneMenuItem(lineAvailable);
            SaveDevice(lineAvailable);
            DetachVector(lineAvailable);
            ChangeDomain(lineAvailable);
            if (managerInitialized == true)
            {
                AttachCommand(lineAvailable);
            }
        }

        /// <summary>
        /// Menu for kind 2. LoadReference casts editorWorking to FileScope and puts the name
        /// submenu first. There is no SaveDevice group, which matches AttachBitmap: it handles only
        /// the 19855 colour, numeric and name keys.
        /// </summary>
        private void ExitToolbar(ContextMenuStrip lineAvailable)
        {
            LoadReference(lineAvailable);
            CloneMenuItem(lineAvailable);
            DetachVector(lineAvailable);
            ChangeDomain(lineAvailable);
        }

        /// <summary>
        /// Menu for kinds 4 and 5. It uses the same sequence as OrderComponent and adds
        /// AttachCommand only when the flag is true.
        /// </summary>
        private void EditBuilder(ContextMenuStrip lineAvailable, bool managerInitialized)
        {
            CloneMenuItem(lineAvailable);
            SaveDevice(lineAvailable);
            DetachVector(lineAvailable);
            ChangeDomain(lineAvailable);
            if (managerInitialized == true)
            {
                AttachCommand(lineAvailable);
            }
        }

        /// <summary>
        /// Menu for kind 0. ResolveNetwork's cast needs a DomainLayout target. SelectProcess and
        /// DetachVector add the two colour submenus that BatchBuildNetwork's 19830 and 19855
        /// branches handle.
        /// </summary>
        private void FreeView(ContextMenuStrip lineAvailable)
        {
            ResolveNetwork(lineAvailable);
            CloneMenuItem(lineAvailable);
            SelectProcess(lineAvailable);
            DetachVector(lineAvailable);
            ChangeDomain(lineAvailable);
        }

        /// <summary>
        /// Fills one colour submenu with sixteen fixed colours, each labelled with its own resource
        /// string. The order of these calls is the dropdown order. The key passes through unchanged
        /// so the setter knows which colour property the click targets.
        /// </summary>
        private void RemoveGroup(ToolStripMenuItem lineAvailable, string managerInitialized)
        {
            ShowConnection(lineAvailable, managerInitialized, Color.Black, IconConverterContextEditor.NavigateXmlFile(19658));
            ShowConnection(lineAvailable, managerInitialized, Color.White, IconConverterContextEditor.NavigateXmlFile(19669));
            ShowConnection(lineAvailable, managerInitialized, Color.Gray, IconConverterContextEditor.NavigateXmlFile(19680));
            ShowConnection(lineAvailable, managerInitialized, Color.Silver, IconConverterContextEditor.NavigateXmlFile(19689));
            ShowConnection(lineAvailable, managerInitialized, Color.Maroon, IconConverterContextEditor.NavigateXmlFile(19702));
            ShowConnection(lineAvailable, managerInitialized, Color.Red, IconConverterContextEditor.NavigateXmlFile(19715));
            ShowConnection(lineAvailable, managerInitialized, Color.Purple, IconConverterContextEditor.NavigateXmlFile(19722));
            ShowConnection(lineAvailable, managerInitialized, Color.Fuchsia, IconConverterContextEditor.NavigateXmlFile(19735));
            ShowConnection(lineAvailable, managerInitialized, Color.Green, IconConverterContextEditor.NavigateXmlFile(19750));
            ShowConnection(lineAvailable, managerInitialized, Color.Lime, IconConverterContextEditor.NavigateXmlFile(19761));
            ShowConnection(lineAvailable, managerInitialized, Color.Olive, IconConverterContextEditor.NavigateXmlFile(19770));
            ShowConnection(lineAvailable, managerInitialized, Color.Yellow, IconConverterContextEditor.NavigateXmlFile(19781));
            ShowConnection(lineAvailable, managerInitialized, Color.Navy, IconConverterContextEditor.NavigateXmlFile(19794));
            ShowConnection(lineAvailable, managerInitialized, Color.Blue, IconConverterContextEditor.NavigateXmlFile(19803));
            ShowConnection(lineAvailable, managerInitialized, Color.Teal, IconConverterContextEditor.NavigateXmlFile(19812));
            ShowConnection(lineAvailable, managerInitialized, Color.Aqua, IconConverterContextEditor.NavigateXmlFile(19821));
        }

        /// <summary>
        /// Builds one colour choice. The Color is boxed into the Tag and unboxed by the setters
        /// with (Color). They rebuild it from R, G and B only, so the alpha channel never reaches
        /// PackageSerializer.
        /// </summary>
        private void ShowConnection(ToolStripMenuItem lineAvailable, string managerInitialized, Color activeMessage, string lastPropStore)
        {
            ProjectConverter colorItem = new ProjectConverter(activeMessage);
            colorItem.Text = lastPropStore;
            colorItem.Click += OpenQueue;
            object[] tag = new object[PaneManagerContextEditor.SaveLine(14284)];
            tag[PaneManagerContextEditor.SaveLine(14288)] = editorWorking;
            tag[PaneManagerContextEditor.SaveLine(14292)] = managerInitialized;
            tag[PaneManagerContextEditor.SaveLine(14296)] = activeMessage;
            colorItem.Tag = tag;
            lineAvailable.DropDownItems.Add(colorItem);
        }

        /// <summary>
        /// Colour submenu under key 19830. The same string is the icon name for DetachClient and
        /// the key in each child's Tag; the setters store this colour inside a style object's
        /// RemoveProcess, or in ListControl.
        /// </summary>
        private void SelectProcess(ContextMenuStrip lineAvailable)
        {
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(IconConverterContextEditor.NavigateXmlFile(19830));
            // The children get the key the parent was named with, which is the value every setter
            // compares against.
            RemoveGroup(menuItem, IconConverterContextEditor.NavigateXmlFile(19830));
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// Colour submenu under key 19855. Setters assign it to BatchBuildNetwork on most targets,
        /// to ResolveNetwork on VectorDictionary and to CleanAssistant on FileScope.
        /// </summary>
        private void DetachVector(ContextMenuStrip lineAvailable)
        {
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(IconConverterContextEditor.NavigateXmlFile(19855));
            RemoveGroup(menuItem, IconConverterContextEditor.NavigateXmlFile(19855));
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// Colour submenu under key 19874; AddAssembly is its only caller.
        /// </summary>
        private void BuildBitmap(ContextMenuStrip lineAvailable)
        {
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(IconConverterContextEditor.NavigateXmlFile(19874));
            RemoveGroup(menuItem, IconConverterContextEditor.NavigateXmlFile(19874));
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// The parent gets no Click handler and no Tag, so OpenQueue never sees it. Its single
        /// child is a DomainSettings built from the target's OpenQueue object, and whatever that
        /// child does when clicked is defined by DomainSettings, not by this class.
        /// </summary>
        private void CloneMenuItem(ContextMenuStrip lineAvailable)
        {
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(IconConverterContextEditor.NavigateXmlFile(19893));
            DomainSettings settingsItem = new DomainSettings(editorWorking.OpenQueue);
            menuItem.DropDownItems.Add(settingsItem);
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// Builds one name choice for ResolveNetwork. The icon is the prefix joined to the name,
        /// and the Tag stores the plain name, which BatchBuildNetwork assigns to ViewPane as a
        /// string. The bool given to ComponentResolver is the nonzero test of a SaveLine value.
        /// </summary>
        private void DetachRegistry(ToolStripMenuItem lineAvailable, string managerInitialized, string activeMessage, string lastPropStore)
        {
            ComponentResolver subItem = new ComponentResolver(PaneManagerContextEditor.SaveLine(14300) != 0);
            subItem.Image = DetachClient(activeMessage + lastPropStore);
            subItem.Click += OpenQueue;
            object[] tag = new object[PaneManagerContextEditor.SaveLine(14304)];
            tag[PaneManagerContextEditor.SaveLine(14308)] = editorWorking;
            tag[PaneManagerContextEditor.SaveLine(14312)] = managerInitialized;
            tag[PaneManagerContextEditor.SaveLine(14316)] = lastPropStore;
            subItem.Tag = tag;
            lineAvailable.DropDownItems.Add(subItem);
        }

        /// <summary>
        /// Name submenu for DomainLayout targets. The cast throws InvalidCastException for any
        /// other type. The parent icon shows the current ViewPane when it is one of the fifteen
        /// listed names; otherwise it shows the default name.
        /// </summary>
        private void ResolveNetwork(ContextMenuStrip lineAvailable)
        {
            string astrAddon = IconConverterContextEditor.NavigateXmlFile(19910);
            // The default, NavigateXmlFile(19927), is itself in the list below, so the parent icon
            // matches one child's icon even when ViewPane is null or unknown.
            string astrAddin = IconConverterContextEditor.NavigateXmlFile(19927);
            DomainLayout layout = (DomainLayout)editorWorking;
            string astrViewType = layout.ViewPane;
            // String == compares by value, so the match is exact and case-sensitive.
            if (astrViewType == IconConverterContextEditor.NavigateXmlFile(19936)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(19947)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(19960)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(19975)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(19986)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(19995)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(20008)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(20015)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(19927)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(20040)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(20059)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(20080)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(20105)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(20114)
                || astrViewType == IconConverterContextEditor.NavigateXmlFile(20129))
            {
                astrAddin = layout.ViewPane;
            }
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(astrAddon + astrAddin);
            // Every child uses key NavigateXmlFile(20152) and differs only in its name. The call
            // order here is the dropdown order and mirrors the comparison list above.
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(19936));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(19947));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(19960));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(19975));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(19986));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(19995));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20008));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20015));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(19927));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20040));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20059));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20080));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20105));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20114));
            DetachRegistry(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20129));
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// Same shape as DetachRegistry, used for FileScope names. The stored string reaches
        /// AttachBitmap, which assigns it to SaveComponent.
        /// </summary>
        private void ViewVector(ToolStripMenuItem lineAvailable, string managerInitialized, string activeMessage, string lastPropStore)
        {
            ComponentResolver subItem = new ComponentResolver(PaneManagerContextEditor.SaveLine(14404) != 0);
            subItem.Image = DetachClient(activeMessage + lastPropStore);
            subItem.Click += OpenQueue;
            object[] tag = new object[PaneManagerContextEditor.SaveLine(14408)];
            tag[PaneManagerContextEditor.SaveLine(14412)] = editorWorking;
            tag[PaneManagerContextEditor.SaveLine(14416)] = managerInitialized;
            tag[PaneManagerContextEditor.SaveLine(14420)] = lastPropStore;
            subItem.Tag = tag;
            lineAvailable.DropDownItems.Add(subItem);
        }

        /// <summary>
        /// Name submenu for FileScope targets, built like ResolveNetwork but with fourteen names.
        /// The cast throws for any other type.
        /// </summary>
        private void LoadReference(ContextMenuStrip lineAvailable)
        {
            string astrAddon = IconConverterContextEditor.NavigateXmlFile(20169);
            // The default NavigateXmlFile(20200) is one of the fourteen names, so a SaveComponent
            // outside the list, or null, still gives the parent the icon of an existing child.
            string astrAddin = IconConverterContextEditor.NavigateXmlFile(20200);
            FileScope viewSource = (FileScope)editorWorking;
            string viewStyleMode = viewSource.SaveComponent;
            if (viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20211)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20228)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20237)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20262)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20200)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20287)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20312)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20327)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20338)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20359)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20392)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20415)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20454)
                || viewStyleMode == IconConverterContextEditor.NavigateXmlFile(20463))
            {
                astrAddin = viewSource.SaveComponent;
            }
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(astrAddon + astrAddin);
            // These children use the same key as ResolveNetwork's. The click reaches a different
            // setter because OpenQueue dispatches on the target's kind, not on the key.
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20211));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20228));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20237));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20262));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20200));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20287));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20312));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20327));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20338));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20359));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20392));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20415));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20454));
            ViewVector(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20463));
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// One numeric choice. The label fills the format string NavigateXmlFile(20482) with the
        /// number. The int is boxed into the Tag and unboxed with (int) by the setter.
        /// </summary>
        private void QuoteComponent(ToolStripMenuItem lineAvailable, string managerInitialized, int activeMessage)
        {
            ProjectType widthItem = new ProjectType(activeMessage);
            widthItem.Text = String.Format(IconConverterContextEditor.NavigateXmlFile(20482), activeMessage);
            widthItem.Click += OpenQueue;
            object[] tag = new object[PaneManagerContextEditor.SaveLine(14500)];
            tag[PaneManagerContextEditor.SaveLine(14504)] = editorWorking;
            tag[PaneManagerContextEditor.SaveLine(14508)] = managerInitialized;
            tag[PaneManagerContextEditor.SaveLine(14512)] = activeMessage;
            widthItem.Tag = tag;
            lineAvailable.DropDownItems.Add(widthItem);
        }

        /// <summary>
        /// Eleven numeric choices under key 20491. Each setter divides the chosen int by an
        /// AttachDrive constant and stores the result, as a double named opacity, in CleanOptions.
        /// </summary>
        private void ChangeDomain(ContextMenuStrip lineAvailable)
        {
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(IconConverterContextEditor.NavigateXmlFile(20491));
            QuoteComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20491), PaneManagerContextEditor.SaveLine(14516));
            QuoteComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20491), PaneManagerContextEditor.SaveLine(14520));
            QuoteComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20491), PaneManagerContextEditor.SaveLine(14524));
            QuoteComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20491), PaneManagerContextEditor.SaveLine(14528));
            QuoteComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20491), PaneManagerContextEditor.SaveLine(14532));
            QuoteComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20491), PaneManagerContextEditor.SaveLine(14536));
            QuoteComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20491), PaneManagerContextEditor.SaveLine(14540));
            QuoteComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20491), PaneManagerContextEditor.SaveLine(14544));
            QuoteComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20491), PaneManagerContextEditor.SaveLine(14548));
            QuoteComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20491), PaneManagerContextEditor.SaveLine(14552));
            QuoteComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20491), PaneManagerContextEditor.SaveLine(14556));
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// One dash-style choice. The DashStyle is boxed into the Tag and unboxed by the setters,
        /// which test it against DashStyle.Solid and a band of other styles. Its label is the same
        /// string ResolveImage uses, so these items differ only in the style passed to DriveQueue.
        /// </summary>
        private void CleanComponent(ToolStripMenuItem lineAvailable, string managerInitialized, DashStyle activeMessage)
        {
            DriveQueue dashItem = new DriveQueue(activeMessage);
            dashItem.Text = IconConverterContextEditor.NavigateXmlFile(20506);
            dashItem.Click += OpenQueue;
            object[] tag = new object[PaneManagerContextEditor.SaveLine(14560)];
            tag[PaneManagerContextEditor.SaveLine(14564)] = editorWorking;
            tag[PaneManagerContextEditor.SaveLine(14568)] = managerInitialized;
            tag[PaneManagerContextEditor.SaveLine(14572)] = activeMessage;
            dashItem.Tag = tag;
            lineAvailable.DropDownItems.Add(dashItem);
        }

        /// <summary>
        /// Five dash-style choices under key 20509. The styles come from SaveLine values cast to
        /// DashStyle.
        /// </summary>
        private void ClearResource(ContextMenuStrip lineAvailable)
        {
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(IconConverterContextEditor.NavigateXmlFile(20509));
            CleanComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20509), (DashStyle)PaneManagerContextEditor.SaveLine(14576));
            CleanComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20509), (DashStyle)PaneManagerContextEditor.SaveLine(14580));
            CleanComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20509), (DashStyle)PaneManagerContextEditor.SaveLine(14584));
            CleanComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20509), (DashStyle)PaneManagerContextEditor.SaveLine(14588));
            CleanComponent(menuItem, IconConverterContextEditor.NavigateXmlFile(20509), (DashStyle)PaneManagerContextEditor.SaveLine(14592));
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// One width choice. The int reaches the setter under key 20532, which stores it in
        /// EditConfig of the style object. Its label text is shared with the dash items.
        /// </summary>
        private void ResolveImage(ToolStripMenuItem lineAvailable, string managerInitialized, int activeMessage)
        {
            AssistantScope widthItem = new AssistantScope(activeMessage);
            widthItem.Text = IconConverterContextEditor.NavigateXmlFile(20506);
            widthItem.Click += OpenQueue;
            object[] tag = new object[PaneManagerContextEditor.SaveLine(14596)];
            tag[PaneManagerContextEditor.SaveLine(14600)] = editorWorking;
            tag[PaneManagerContextEditor.SaveLine(14604)] = managerInitialized;
            tag[PaneManagerContextEditor.SaveLine(14608)] = activeMessage;
            widthItem.Tag = tag;
            lineAvailable.DropDownItems.Add(widthItem);
        }

        /// <summary>
        /// Five width choices under key 20532. The values come from SaveLine.
        /// </summary>
        private void SelectIcon(ContextMenuStrip lineAvailable)
        {
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(IconConverterContextEditor.NavigateXmlFile(20532));
            ResolveImage(menuItem, IconConverterContextEditor.NavigateXmlFile(20532), PaneManagerContextEditor.SaveLine(14612));
            ResolveImage(menuItem, IconConverterContextEditor.NavigateXmlFile(20532), PaneManagerContextEditor.SaveLine(14616));
            ResolveImage(menuItem, IconConverterContextEditor.NavigateXmlFile(20532), PaneManagerContextEditor.SaveLine(14620));
            ResolveImage(menuItem, IconConverterContextEditor.NavigateXmlFile(20532), PaneManagerContextEditor.SaveLine(14624));
            ResolveImage(menuItem, IconConverterContextEditor.NavigateXmlFile(20532), PaneManagerContextEditor.SaveLine(14628));
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// Shared group of the dash, width and 19830 colour submenus, in that order. Seven device
        /// builders use it, so a change here alters all of their menus.
        /// </summary>
        private void SaveDevice(ContextMenuStrip lineAvailable)
        {
            ClearResource(lineAvailable);
            SelectIcon(lineAvailable);
            SelectProcess(lineAvailable);
        }

        /// <summary>
        /// One symbol choice. The icon name is the prefix with the number's decimal text appended.
        /// The int is stored in the Tag for QuoteWindow or PublishPane to assign.
        /// </summary>
        private void ExtractStub(ToolStripMenuItem lineAvailable, string managerInitialized, int activeMessage)
        {
            ComponentResolver subItem = new ComponentResolver();
            subItem.Image = DetachClient(IconConverterContextEditor.NavigateXmlFile(20555) + activeMessage.ToString());
            subItem.Click += OpenQueue;
            object[] tag = new object[PaneManagerContextEditor.SaveLine(14632)];
            tag[PaneManagerContextEditor.SaveLine(14636)] = editorWorking;
            tag[PaneManagerContextEditor.SaveLine(14640)] = managerInitialized;
            tag[PaneManagerContextEditor.SaveLine(14644)] = activeMessage;
            subItem.Tag = tag;
            lineAvailable.DropDownItems.Add(subItem);
        }

        /// <summary>
        /// Two symbol choices under key 20555. This runs only when DetachStore's flag is true.
        /// </summary>
        private void AttachCommand(ContextMenuStrip lineAvailable)
        {
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(IconConverterContextEditor.NavigateXmlFile(20555));
            ExtractStub(menuItem, IconConverterContextEditor.NavigateXmlFile(20555), PaneManagerContextEditor.SaveLine(14648));
            ExtractStub(menuItem, IconConverterContextEditor.NavigateXmlFile(20555), PaneManagerContextEditor.SaveLine(14652));
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// Top-level item with no value slot set. ExitImage answers key 20584 with an open-file
        /// dialog and never reads activeMessage, so the empty slot is unused.
        /// </summary>
        private void FormatTeltanex(ContextMenuStrip lineAvailable)
        {
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(IconConverterContextEditor.NavigateXmlFile(20584));
            menuItem.Click += OpenQueue;
            object[] tag = new object[PaneManagerContextEditor.SaveLine(14656)];
            tag[PaneManagerContextEditor.SaveLine(14660)] = editorWorking;
            tag[PaneManagerContextEditor.SaveLine(14664)] = IconConverterContextEditor.NavigateXmlFile(20584);
            menuItem.Tag = tag;
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// Top-level item for key 20613, which ExitImage answers with a save-file dialog. It also
        /// leaves the value slot empty.
        /// </summary>
        private void LoadCommand(ContextMenuStrip lineAvailable)
        {
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(IconConverterContextEditor.NavigateXmlFile(20613));
            menuItem.Click += OpenQueue;
            object[] tag = new object[PaneManagerContextEditor.SaveLine(14668)];
            tag[PaneManagerContextEditor.SaveLine(14672)] = editorWorking;
            tag[PaneManagerContextEditor.SaveLine(14676)] = IconConverterContextEditor.NavigateXmlFile(20613);
            menuItem.Tag = tag;
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// Same shape as DetachRegistry, used for the StreamSite name submenu. ExitImage assigns
        /// the stored string to ViewPane.
        /// </summary>
        private void IncreaseDockingPane(ToolStripMenuItem lineAvailable, string managerInitialized, string activeMessage, string lastPropStore)
        {
            ComponentResolver subItem = new ComponentResolver(PaneManagerContextEditor.SaveLine(14680) != 0);
            subItem.Image = DetachClient(activeMessage + lastPropStore);
            subItem.Click += OpenQueue;
            object[] tag = new object[PaneManagerContextEditor.SaveLine(14684)];
            tag[PaneManagerContextEditor.SaveLine(14688)] = editorWorking;
            tag[PaneManagerContextEditor.SaveLine(14692)] = managerInitialized;
            tag[PaneManagerContextEditor.SaveLine(14696)] = lastPropStore;
            subItem.Tag = tag;
            lineAvailable.DropDownItems.Add(subItem);
        }

        /// <summary>
        /// StreamSite name submenu. Only three names are checked explicitly; any other ViewPane,
        /// including null, leaves the default NavigateXmlFile(20683). That default is also the
        /// second child, so the parent icon matches a child in every case.
        /// </summary>
        private void CheckAddin(ContextMenuStrip lineAvailable)
        {
            string astrAddon = IconConverterContextEditor.NavigateXmlFile(20646);
            string astrAddin = IconConverterContextEditor.NavigateXmlFile(20683);
            StreamSite astrEnable = (StreamSite)editorWorking;
            string accProject = astrEnable.ViewPane;
            if (accProject == IconConverterContextEditor.NavigateXmlFile(20702))
            {
                astrAddin = IconConverterContextEditor.NavigateXmlFile(20702);
            }
            else if (accProject == IconConverterContextEditor.NavigateXmlFile(20713))
            {
                astrAddin = IconConverterContextEditor.NavigateXmlFile(20713);
            }
            else if (accProject == IconConverterContextEditor.NavigateXmlFile(20728))
            {
                astrAddin = IconConverterContextEditor.NavigateXmlFile(20728);
            }
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(astrAddon + astrAddin);
            // The child order differs from the if-chain above: the default name sits second in the
            // dropdown.
            IncreaseDockingPane(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20702));
            IncreaseDockingPane(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20683));
            IncreaseDockingPane(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20713));
            IncreaseDockingPane(menuItem, IconConverterContextEditor.NavigateXmlFile(20152), astrAddon, IconConverterContextEditor.NavigateXmlFile(20728));
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// One MenuSerializer choice. The icon name uses the enum's ToString text, which is the
        /// member name when the value is defined and its number otherwise. DeployNode unboxes the
        /// value with (MenuSerializer).
        /// </summary>
        private void NavigateAssembly(ToolStripMenuItem lineAvailable, string managerInitialized, string activeMessage, MenuSerializer lastPropStore)
        {
            ComponentResolver subItem = new ComponentResolver(PaneManagerContextEditor.SaveLine(14700) != 0);
            subItem.Image = DetachClient(activeMessage + lastPropStore.ToString());
            subItem.Click += OpenQueue;
            object[] tag = new object[PaneManagerContextEditor.SaveLine(14704)];
            tag[PaneManagerContextEditor.SaveLine(14708)] = editorWorking;
            tag[PaneManagerContextEditor.SaveLine(14712)] = managerInitialized;
            tag[PaneManagerContextEditor.SaveLine(14716)] = lastPropStore;
            subItem.Tag = tag;
            lineAvailable.DropDownItems.Add(subItem);
        }

        /// <summary>
        /// Submenu for OptionsStack.UncheckDirectory under key 20766. The default icon text comes
        /// from a fixed MenuSerializer value; the current value replaces it only when it passes the
        /// range check below.
        /// </summary>
        private void FreeActivator(ContextMenuStrip lineAvailable)
        {
            string astrAddon = IconConverterContextEditor.NavigateXmlFile(20735);
            string astrAddin = ((MenuSerializer)PaneManagerContextEditor.SaveLine(14720)).ToString();
            OptionsStack options = (OptionsStack)editorWorking;
            MenuSerializer astrEnumCaptionPattern = options.UncheckDirectory;
            // Casting to uint turns a negative value into a number above two billion. So, for a
            // non-negative limit, this one comparison keeps only values from zero up to the limit.
            // For example, -1 becomes 4294967295, fails the test, and the default icon stays.
            if ((uint)(int)astrEnumCaptionPattern <= (uint)PaneManagerContextEditor.SaveLine(14724))
            {
                astrAddin = options.UncheckDirectory.ToString();
            }
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(astrAddon + astrAddin);
            NavigateAssembly(menuItem, IconConverterContextEditor.NavigateXmlFile(20766), astrAddon, (MenuSerializer)PaneManagerContextEditor.SaveLine(14728));
            NavigateAssembly(menuItem, IconConverterContextEditor.NavigateXmlFile(20766), astrAddon, (MenuSerializer)PaneManagerContextEditor.SaveLine(14732));
            NavigateAssembly(menuItem, IconConverterContextEditor.NavigateXmlFile(20766), astrAddon, (MenuSerializer)PaneManagerContextEditor.SaveLine(14736));
            NavigateAssembly(menuItem, IconConverterContextEditor.NavigateXmlFile(20766), astrAddon, (MenuSerializer)PaneManagerContextEditor.SaveLine(14740));
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// Same as FreeActivator, but for QuoteToolbox under key 20824. DeployNode tells the two
        /// submenus apart by key.
        /// </summary>
        private void ExtractTemplate(ContextMenuStrip lineAvailable)
        {
            string astrAddon = IconConverterContextEditor.NavigateXmlFile(20797);
            string astrAddin = ((MenuSerializer)PaneManagerContextEditor.SaveLine(14744)).ToString();
            OptionsStack options = (OptionsStack)editorWorking;
            MenuSerializer astrEnumCaptionPattern = options.QuoteToolbox;
            if ((uint)(int)astrEnumCaptionPattern <= (uint)PaneManagerContextEditor.SaveLine(14748))
            {
                astrAddin = options.QuoteToolbox.ToString();
            }
            ComponentResolver menuItem = new ComponentResolver();
            menuItem.Image = DetachClient(astrAddon + astrAddin);
            NavigateAssembly(menuItem, IconConverterContextEditor.NavigateXmlFile(20824), astrAddon, (MenuSerializer)PaneManagerContextEditor.SaveLine(14752));
            NavigateAssembly(menuItem, IconConverterContextEditor.NavigateXmlFile(20824), astrAddon, (MenuSerializer)PaneManagerContextEditor.SaveLine(14756));
            NavigateAssembly(menuItem, IconConverterContextEditor.NavigateXmlFile(20824), astrAddon, (MenuSerializer)PaneManagerContextEditor.SaveLine(14760));
            NavigateAssembly(menuItem, IconConverterContextEditor.NavigateXmlFile(20824), astrAddon, (MenuSerializer)PaneManagerContextEditor.SaveLine(14764));
            lineAvailable.Items.Add(menuItem);
        }

        /// <summary>
        /// Click handler shared by every tagged item. The sender has to be a ToolStripItem whose
        /// Tag is an object[]; otherwise tag is null and the indexing throws. The PublishReference
        /// key is checked before the device kind, so that item works for any target type.
        /// </summary>
        private void OpenQueue(object lineAvailable, EventArgs managerInitialized)
        {
            ToolStripItem menuItem = lineAvailable as ToolStripItem;
            object[] tag = menuItem.Tag as object[];
            ContextInvoker astrDrive = tag[PaneManagerContextEditor.SaveLine(14768)] as ContextInvoker;
            string astrAddon = tag[PaneManagerContextEditor.SaveLine(14772)] as string;
            object anyItem = tag[PaneManagerContextEditor.SaveLine(14776)];
            // String == compares by value, so this matches only the exact key PublishReference
            // stored.
            if (astrAddon == IconConverterContextEditor.NavigateXmlFile(19645))
            {
                viewerHeader.SelectBitmap(astrDrive);
            }
            else
            {
                // The kind is read from the target stored in the Tag, not from editorWorking, so
                // each menu keeps acting on its own object. The case labels repeat those in
                // DetachStore, and a difference with no case ignores the click.
                StoreContext device = astrDrive.OpenQueue.ChangeDevice;
                switch ((int)device - PaneManagerContextEditor.SaveLine(14780))
                {
                    case 6:
                        {
                            // An as-cast gives null when the target is not the expected type, and
                            // any setter branch that then touches the target throws
                            // NullReferenceException. So each kind here has to belong to the type
                            // named in its cast.
                            TestOutline(astrDrive as ToolbarTable, astrAddon, anyItem);
                            break;
                        }
                    case 3:
                        {
                            ExitImage(astrDrive as StreamSite, astrAddon, anyItem);
                            break;
                        }
                    case 9:
                        {
                            AddAspect(astrDrive as EditorService, astrAddon, anyItem);
                            break;
                        }
                    case 7:
                        {
                            DeployNode(astrDrive as OptionsStack, astrAddon, anyItem);
                            break;
                        }
                    case 8:
                        {
                            TestSelection(astrDrive as DriveEditor, astrAddon, anyItem);
                            break;
                        }
                    case 15:
                    case 16:
                    case 17:
                        {
                            QuoteWindow(astrDrive as SelectionAttribute, astrAddon, anyItem);
                            break;
                        }
                    case 2:
                        {
                            AttachBitmap(astrDrive as FileScope, astrAddon, anyItem);
                            break;
                        }
                    case 4:
                    case 5:
                        {
                            PublishPane(astrDrive as MenuItemEventArgs, astrAddon, anyItem);
                            break;
                        }
                    case 0:
                        {
                            BatchBuildNetwork(astrDrive as DomainLayout, astrAddon, anyItem);
                            break;
                        }
                    case 11:
                        {
                            ExtractOutline(astrDrive as VectorDictionary, astrAddon, anyItem);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Setter for ToolbarTable. Style keys edit the ResourceDictionary held in AddStub,
        /// creating one when it is null and assigning it back so a new object gets attached. The
        /// 19855 colour and the numeric key write directly to the table. A key with no branch
        /// changes nothing.
        /// </summary>
        private void TestOutline(ToolbarTable lineAvailable, string managerInitialized, object activeMessage)
        {
            ResourceDictionary lineStyle = null;
            if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20509))
            {
                // Unboxing needs the exact DashStyle that CleanComponent stored; a value of
                // another type would throw InvalidCastException.
                DashStyle dashStyle = (DashStyle)activeMessage;
                lineStyle = lineAvailable.AddStub;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                // Solid gets its own kind and leaves ToggleDatabase untouched. Other styles inside
                // the band get a different kind plus a dash array from AddStub, scaled by the
                // current width. Styles outside both tests leave the kind and the array as they
                // were.
                if (dashStyle == DashStyle.Solid)
                {
                    lineStyle.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14792);
                }
                else if ((uint)((int)dashStyle - PaneManagerContextEditor.SaveLine(14784)) <= (uint)PaneManagerContextEditor.SaveLine(14788))
                {
                    lineStyle.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14796);
                    // The array is computed from EditConfig as it is at this moment. The width
                    // branch below only sets EditConfig, so an existing dash array keeps lengths
                    // from the earlier width until a dash style is chosen again.
                    lineStyle.ToggleDatabase = AddStub(dashStyle, lineStyle.EditConfig);
                }
                lineAvailable.AddStub = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20532))
            {
                // Unboxed as int, matching the boxed int that ResolveImage stored.
                int width = (int)activeMessage;
                lineStyle = lineAvailable.AddStub;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                lineStyle.EditConfig = width;
                lineAvailable.AddStub = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19830))
            {
                Color color = (Color)activeMessage;
                lineStyle = lineAvailable.AddStub;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                // Only R, G and B are passed on, so any transparency in the chosen Color is
                // dropped.
                lineStyle.RemoveProcess = new PackageSerializer(color.R, color.G, color.B);
                lineAvailable.AddStub = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19855))
            {
                Color color = (Color)activeMessage;
                lineAvailable.BatchBuildNetwork = new PackageSerializer(color.R, color.G, color.B);
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20491))
            {
                // The int from ChangeDomain's menu is divided by an AttachDrive constant to
                // produce the stored value.
                double opacity = (int)activeMessage / PaneManagerContextEditor.AttachDrive(14800);
                lineAvailable.CleanOptions = opacity;
            }
        }

        /// <summary>
        /// Setter for VectorDictionary, whose style properties live on the target itself. Unlike
        /// the other dash branches, a style that matches neither test writes the default kind from
        /// SaveLine(14808) and a null array, which clears any previous pattern.
        /// </summary>
        private void ExtractOutline(VectorDictionary lineAvailable, string managerInitialized, object activeMessage)
        {
            if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20509))
            {
                DashStyle dashStyle = (DashStyle)activeMessage;
                // Starting from a default means every path below assigns a kind, even for styles
                // outside both tests.
                BookmarkEditor lineKind = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14808);
                double[] atgInSpot = null;
                if (dashStyle == DashStyle.Solid)
                {
                    lineKind = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14820);
                }
                else if ((uint)((int)dashStyle - PaneManagerContextEditor.SaveLine(14812)) <= (uint)PaneManagerContextEditor.SaveLine(14816))
                {
                    lineKind = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14824);
                    atgInSpot = AddStub(dashStyle, lineAvailable.LoadReference);
                }
                // atgInSpot was computed from LoadReference before this call. The kind and the
                // array are then written together, before OrderComponent() runs on the target.
                lineAvailable.QuoteWindow();
                lineAvailable.QuoteComponent = lineKind;
                lineAvailable.ChangeDomain = atgInSpot;
                lineAvailable.OrderComponent();
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20532))
            {
                // Only the width changes; an existing dash array is not recomputed from it.
                lineAvailable.LoadReference = (int)activeMessage;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19830))
            {
                Color color = (Color)activeMessage;
                lineAvailable.ViewVector = new PackageSerializer(color.R, color.G, color.B);
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19855))
            {
                Color color = (Color)activeMessage;
                lineAvailable.ResolveNetwork = new PackageSerializer(color.R, color.G, color.B);
            }
        }

        /// <summary>
        /// Setter for StreamSite. It handles the colours, the numeric value, the ViewPane name and
        /// the two file actions; the file branches do not read activeMessage.
        /// </summary>
        private void ExitImage(StreamSite lineAvailable, string managerInitialized, object activeMessage)
        {
            if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19830))
            {
                Color color = (Color)activeMessage;
                lineAvailable.ListControl = new PackageSerializer(color.R, color.G, color.B);
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19855))
            {
                Color color = (Color)activeMessage;
                lineAvailable.BatchBuildNetwork = new PackageSerializer(color.R, color.G, color.B);
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20491))
            {
                double opacity = (int)activeMessage / PaneManagerContextEditor.AttachDrive(14828);
                lineAvailable.CleanOptions = opacity;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20152))
            {
                // The cast needs the string that IncreaseDockingPane stored in the Tag.
                lineAvailable.ViewPane = (string)activeMessage;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20613))
            {
                // Save branch: offers the bytes held in SavePage for writing to a user-chosen
                // file. The filter string is the same one the open branch uses.
                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.Filter = IconConverterContextEditor.NavigateXmlFile(20851);
                // Prefills the dialog with the stored file name AddMethod, or an empty name when
                // there is none.
                saveDialog.FileName = lineAvailable.AddMethod != null ? lineAvailable.AddMethod : "";
                // Compares the DialogResult, cast to int, with a SaveLine value; only that result
                // writes the file.
                if ((int)saveDialog.ShowDialog() == PaneManagerContextEditor.SaveLine(14836))
                {
                    try
                    {
                        // Writes the whole SavePage array. Any exception, such as an unwritable
                        // path or a null array, is caught and printed to the console, and the
                        // target is left unchanged.
                        System.IO.File.WriteAllBytes(saveDialog.FileName, lineAvailable.SavePage);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(IconConverterContextEditor.NavigateXmlFile(20866) + ex.ToString());
                    }
                }
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20584))
            {
                // Open branch: loads a file chosen by the user into the target.
                OpenFileDialog openDialog = new OpenFileDialog();
                openDialog.Filter = IconConverterContextEditor.NavigateXmlFile(20851);
                if ((int)openDialog.ShowDialog() == PaneManagerContextEditor.SaveLine(14840))
                {
                    try
                    {
                        // The bytes are assigned before the name, and a failed read throws before
                        // either assignment, so neither property changes. Only the file name
                        // without its directory is kept in AddMethod, which the save branch offers
                        // back as the default name.
                        lineAvailable.SavePage = System.IO.File.ReadAllBytes(openDialog.FileName);
                        lineAvailable.AddMethod = System.IO.Path.GetFileName(openDialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(IconConverterContextEditor.NavigateXmlFile(20927) + ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Setter for EditorService. Its line style lives in UnregisterTreeNode and follows the
        /// same create-if-null and assign-back steps as TestOutline. There is no 19855 branch.
        /// </summary>
        private void AddAspect(EditorService lineAvailable, string managerInitialized, object activeMessage)
        {
            ResourceDictionary lineStyle = null;
            if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20509))
            {
                DashStyle dashStyle = (DashStyle)activeMessage;
                lineStyle = lineAvailable.UnregisterTreeNode;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                if (dashStyle == DashStyle.Solid)
                {
                    lineStyle.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14852);
                }
                else if ((uint)((int)dashStyle - PaneManagerContextEditor.SaveLine(14844)) <= (uint)PaneManagerContextEditor.SaveLine(14848))
                {
                    lineStyle.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14856);
                    lineStyle.ToggleDatabase = AddStub(dashStyle, lineStyle.EditConfig);
                }
                lineAvailable.UnregisterTreeNode = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20532))
            {
                int width = (int)activeMessage;
                lineStyle = lineAvailable.UnregisterTreeNode;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                lineStyle.EditConfig = width;
                lineAvailable.UnregisterTreeNode = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19830))
            {
                Color color = (Color)activeMessage;
                lineStyle = lineAvailable.UnregisterTreeNode;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                lineStyle.RemoveProcess = new PackageSerializer(color.R, color.G, color.B);
                lineAvailable.UnregisterTreeNode = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20491))
            {
                double opacity = (int)activeMessage / PaneManagerContextEditor.AttachDrive(14860);
                lineAvailable.CleanOptions = opacity;
            }
        }

        /// <summary>
        /// Setter for OptionsStack. The line style lives in FindPartition; the 19855 colour and the
        /// numeric value go on the target. Two MenuSerializer keys, written by the children of
        /// FreeActivator and ExtractTemplate, go to UncheckDirectory and QuoteToolbox.
        /// </summary>
        private void DeployNode(OptionsStack lineAvailable, string managerInitialized, object activeMessage)
        {
            ResourceDictionary lineStyle = null;
            if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20509))
            {
                DashStyle dashStyle = (DashStyle)activeMessage;
                lineStyle = lineAvailable.FindPartition;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                if (dashStyle == DashStyle.Solid)
                {
                    lineStyle.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14912);
                }
                else if ((uint)((int)dashStyle - PaneManagerContextEditor.SaveLine(14904)) <= (uint)PaneManagerContextEditor.SaveLine(14908))
                {
                    lineStyle.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14916);
                    lineStyle.ToggleDatabase = AddStub(dashStyle, lineStyle.EditConfig);
                }
                lineAvailable.FindPartition = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20532))
            {
                int width = (int)activeMessage;
                lineStyle = lineAvailable.FindPartition;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                lineStyle.EditConfig = width;
                lineAvailable.FindPartition = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19830))
            {
                Color color = (Color)activeMessage;
                lineStyle = lineAvailable.FindPartition;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                lineStyle.RemoveProcess = new PackageSerializer(color.R, color.G, color.B);
                lineAvailable.FindPartition = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19855))
            {
                Color color = (Color)activeMessage;
                lineAvailable.BatchBuildNetwork = new PackageSerializer(color.R, color.G, color.B);
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20491))
            {
                double opacity = (int)activeMessage / PaneManagerContextEditor.AttachDrive(14920);
                lineAvailable.CleanOptions = opacity;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20766))
            {
                // The value has to be a boxed MenuSerializer; unboxing any other type throws
                // InvalidCastException.
                MenuSerializer startSymbol = (MenuSerializer)activeMessage;
                lineAvailable.UncheckDirectory = startSymbol;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20824))
            {
                MenuSerializer endSymbol = (MenuSerializer)activeMessage;
                lineAvailable.QuoteToolbox = endSymbol;
            }
        }

        /// <summary>
        /// Setter for DriveEditor. It covers only the dash, width and 19830 colour keys that
        /// SaveAspect's menu offers; any other key changes nothing.
        /// </summary>
        private void TestSelection(DriveEditor lineAvailable, string managerInitialized, object activeMessage)
        {
            ResourceDictionary lineStyle = null;
            if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20509))
            {
                DashStyle dashStyle = (DashStyle)activeMessage;
                lineStyle = lineAvailable.AddStub;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                if (dashStyle == DashStyle.Solid)
                {
                    lineStyle.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14936);
                }
                else if ((uint)((int)dashStyle - PaneManagerContextEditor.SaveLine(14928)) <= (uint)PaneManagerContextEditor.SaveLine(14932))
                {
                    lineStyle.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14940);
                    lineStyle.ToggleDatabase = AddStub(dashStyle, lineStyle.EditConfig);
                }
                lineAvailable.AddStub = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20532))
            {
                int width = (int)activeMessage;
                lineStyle = lineAvailable.AddStub;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                lineStyle.EditConfig = width;
                lineAvailable.AddStub = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19830))
            {
                Color color = (Color)activeMessage;
                lineStyle = lineAvailable.AddStub;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                lineStyle.RemoveProcess = new PackageSerializer(color.R, color.G, color.B);
                lineAvailable.AddStub = lineStyle;
            }
        }

        /// <summary>
        /// Setter for SelectionAttribute. It covers every key that OrderComponent's menu offers,
        /// including the AttachCommand symbols.
        /// </summary>
        private void QuoteWindow(SelectionAttribute lineAvailable, string managerInitialized, object activeMessage)
        {
            ResourceDictionary lineStyle = null;
            if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20509))
            {
                DashStyle dashStyle = (DashStyle)activeMessage;
                lineStyle = lineAvailable.AddStub;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                if (dashStyle == DashStyle.Solid)
                {
                    lineStyle.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14952);
                }
                else if ((uint)((int)dashStyle - PaneManagerContextEditor.SaveLine(14944)) <= (uint)PaneManagerContextEditor.SaveLine(14948))
                {
                    lineStyle.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14956);
                    lineStyle.ToggleDatabase = AddStub(dashStyle, lineStyle.EditConfig);
                }
                lineAvailable.AddStub = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20532))
            {
                int width = (int)activeMessage;
                lineStyle = lineAvailable.AddStub;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                lineStyle.EditConfig = width;
                lineAvailable.AddStub = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19830))
            {
                Color color = (Color)activeMessage;
                lineStyle = lineAvailable.AddStub;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                lineStyle.RemoveProcess = new PackageSerializer(color.R, color.G, color.B);
                lineAvailable.AddStub = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19855))
            {
                Color color = (Color)activeMessage;
                lineAvailable.BatchBuildNetwork = new PackageSerializer(color.R, color.G, color.B);
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20491))
            {
                double opacity = (int)activeMessage / PaneManagerContextEditor.AttachDrive(14960);
                lineAvailable.CleanOptions = opacity;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20555))
            {
                // The symbol lives on WindowQueue, so the target has to be that type as well.
                // Otherwise the as-cast gives null and the assignment throws
                // NullReferenceException.
                int symbol = (int)activeMessage;
                ((object)lineAvailable as WindowQueue).DetachClient = symbol;
            }
        }

        /// <summary>
        /// Setter for FileScope. The 19855 colour goes to CleanAssistant, the numeric value to
        /// CleanOptions, and the name from LoadReference's submenu to SaveComponent, which
        /// LoadReference reads to pick the parent icon next time.
        /// </summary>
        private void AttachBitmap(FileScope lineAvailable, string managerInitialized, object activeMessage)
        {
            if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19855))
            {
                Color color = (Color)activeMessage;
                lineAvailable.CleanAssistant = new PackageSerializer(color.R, color.G, color.B);
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20491))
            {
                double opacity = (int)activeMessage / PaneManagerContextEditor.AttachDrive(14968);
                lineAvailable.CleanOptions = opacity;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20152))
            {
                lineAvailable.SaveComponent = (string)activeMessage;
            }
        }

        /// <summary>
        /// Setter for MenuItemEventArgs, with the same branches as QuoteWindow; the symbol is
        /// written through MemoryHelper.
        /// </summary>
        private void PublishPane(MenuItemEventArgs lineAvailable, string managerInitialized, object activeMessage)
        {
            ResourceDictionary lineStyle = null;
            if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20509))
            {
                DashStyle dashStyle = (DashStyle)activeMessage;
                lineStyle = lineAvailable.AddStub;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                if (dashStyle == DashStyle.Solid)
                {
                    lineStyle.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14984);
                }
                else if ((uint)((int)dashStyle - PaneManagerContextEditor.SaveLine(14976)) <= (uint)PaneManagerContextEditor.SaveLine(14980))
                {
                    lineStyle.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(14988);
                    lineStyle.ToggleDatabase = AddStub(dashStyle, lineStyle.EditConfig);
                }
                lineAvailable.AddStub = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20532))
            {
                int width = (int)activeMessage;
                lineStyle = lineAvailable.AddStub;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                lineStyle.EditConfig = width;
                lineAvailable.AddStub = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19830))
            {
                Color color = (Color)activeMessage;
                lineStyle = lineAvailable.AddStub;
                if (lineStyle == null)
                {
                    lineStyle = new ResourceDictionary();
                }
                lineStyle.RemoveProcess = new PackageSerializer(color.R, color.G, color.B);
                lineAvailable.AddStub = lineStyle;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19855))
            {
                Color color = (Color)activeMessage;
                lineAvailable.BatchBuildNetwork = new PackageSerializer(color.R, color.G, color.B);
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20491))
            {
                double opacity = (int)activeMessage / PaneManagerContextEditor.AttachDrive(14992);
                lineAvailable.CleanOptions = opacity;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20555))
            {
                // Same requirement as in QuoteWindow: the target has to be a MemoryHelper as well,
                // or the as-cast yields null and the assignment throws.
                int symbol = (int)activeMessage;
                ((object)lineAvailable as MemoryHelper).DetachClient = symbol;
            }
        }

        /// <summary>
        /// Setter for DomainLayout. The name stored in ViewPane is the value ResolveNetwork
        /// compares to choose the parent icon the next time the menu is built.
        /// </summary>
        private void BatchBuildNetwork(DomainLayout lineAvailable, string managerInitialized, object activeMessage)
        {
            if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19830))
            {
                Color color = (Color)activeMessage;
                lineAvailable.ListControl = new PackageSerializer(color.R, color.G, color.B);
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(19855))
            {
                Color color = (Color)activeMessage;
                lineAvailable.BatchBuildNetwork = new PackageSerializer(color.R, color.G, color.B);
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20491))
            {
                double opacity = (int)activeMessage / PaneManagerContextEditor.AttachDrive(15000);
                lineAvailable.CleanOptions = opacity;
            }
            else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(20152))
            {
                lineAvailable.ViewPane = (string)activeMessage;
            }
        }

        /// <summary>
        /// Builds the dash array for a style, scaled by the line width passed in. The switch index
        /// is the style minus an offset. Differences 0 to 3 give arrays whose lengths come from
        /// SaveLine; anything else returns null. Scaled entries are width times a constant and
        /// fixed entries are plain constants, so in case 1 doubling the width doubles only the
        /// entry multiplied by managerInitialized.
        /// </summary>
        private double[] AddStub(DashStyle lineAvailable, double managerInitialized)
        {
            double[] atgInSpot = null;
            switch ((int)lineAvailable - PaneManagerContextEditor.SaveLine(15008))
            {
                case 0:
                    {
                        atgInSpot = new double[PaneManagerContextEditor.SaveLine(15012)];
                        atgInSpot[PaneManagerContextEditor.SaveLine(15016)] = managerInitialized * PaneManagerContextEditor.AttachDrive(15020);
                        atgInSpot[PaneManagerContextEditor.SaveLine(15028)] = managerInitialized * PaneManagerContextEditor.AttachDrive(15032);
                        break;
                    }
                case 1:
                    {
                        atgInSpot = new double[PaneManagerContextEditor.SaveLine(15168)];
                        atgInSpot[PaneManagerContextEditor.SaveLine(15172)] = PaneManagerContextEditor.AttachDrive(15176);
                        atgInSpot[PaneManagerContextEditor.SaveLine(15184)] = managerInitialized * PaneManagerContextEditor.AttachDrive(15188);
                        break;
                    }
                // Writes four entries: three scale with the width and one is a fixed constant.
                case 2:
                    {
                        atgInSpot = new double[PaneManagerContextEditor.SaveLine(15040)];
                        atgInSpot[PaneManagerContextEditor.SaveLine(15044)] = managerInitialized * PaneManagerContextEditor.AttachDrive(15048);
                        atgInSpot[PaneManagerContextEditor.SaveLine(15056)] = managerInitialized * PaneManagerContextEditor.AttachDrive(15060);
                        atgInSpot[PaneManagerContextEditor.SaveLine(15068)] = PaneManagerContextEditor.AttachDrive(15072);
                        atgInSpot[PaneManagerContextEditor.SaveLine(15080)] = managerInitialized * PaneManagerContextEditor.AttachDrive(15084);
                        break;
                    }
                // Writes six entries: four scale with the width and two are fixed constants,
                // placed in the third and fifth writes.
                case 3:
                    {
                        atgInSpot = new double[PaneManagerContextEditor.SaveLine(15092)];
                        atgInSpot[PaneManagerContextEditor.SaveLine(15096)] = managerInitialized * PaneManagerContextEditor.AttachDrive(15100);
                        atgInSpot[PaneManagerContextEditor.SaveLine(15108)] = managerInitialized * PaneManagerContextEditor.AttachDrive(15112);
                        atgInSpot[PaneManagerContextEditor.SaveLine(15120)] = PaneManagerContextEditor.AttachDrive(15124);
                        atgInSpot[PaneManagerContextEditor.SaveLine(15132)] = managerInitialized * PaneManagerContextEditor.AttachDrive(15136);
                        atgInSpot[PaneManagerContextEditor.SaveLine(15144)] = PaneManagerContextEditor.AttachDrive(15148);
                        atgInSpot[PaneManagerContextEditor.SaveLine(15156)] = managerInitialized * PaneManagerContextEditor.AttachDrive(15160);
                        break;
                    }
            }
            return atgInSpot;
        }

        /// <summary>
        /// Loads an embedded icon. The name gets a variant chosen from attachedSet and a trailing
        /// suffix, then is looked up with a fixed prefix among the executing assembly's manifest
        /// resources. The name has to match exactly; a missing resource gives a null stream, which
        /// the image load cannot read.
        /// </summary>
        private Bitmap DetachClient(string lineAvailable)
        {
            string anyResFileType = IconConverterContextEditor.NavigateXmlFile(20998);
            // Two thresholds pick one of three variants: below the first, the first string; below
            // the second, the next; otherwise the last. The initial value equals the first
            // branch's result.
            if (attachedSet < PaneManagerContextEditor.SaveLine(15196))
            {
                anyResFileType = IconConverterContextEditor.NavigateXmlFile(20998);
            }
            else if (attachedSet < PaneManagerContextEditor.SaveLine(15200))
            {
                anyResFileType = IconConverterContextEditor.NavigateXmlFile(21005);
            }
            else
            {
                anyResFileType = IconConverterContextEditor.NavigateXmlFile(21012);
            }
            lineAvailable = lineAvailable + anyResFileType + IconConverterContextEditor.NavigateXmlFile(21019);
            using (Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(IconConverterContextEditor.NavigateXmlFile(21028) + lineAvailable))
            {
                // The multiplication and division run in int arithmetic, so the quotient is
                // truncated to a whole number before it becomes a float. An attachedSet of 0 gives
                // a resolution of 0.
                float resolution = PaneManagerContextEditor.SaveLine(15204) * attachedSet / PaneManagerContextEditor.SaveLine(15208);
                Bitmap bitmap;
                // Image.FromStream needs its stream to stay open for the image's lifetime. Copying
                // into a new Bitmap lets both the source and the resource stream be disposed,
                // while the returned copy stays usable.
                using (Image source = Bitmap.FromStream(resource))
                {
                    bitmap = new Bitmap(source);
                }
                // This changes only the resolution metadata, not the pixel dimensions.
                bitmap.SetResolution(resolution, resolution);
                return bitmap;
            }
        }
        /// <summary>
        /// Nothing is set up here. DetachStore has to run first, because the builders read
        /// editorWorking and attachedSet and OpenQueue reads viewerHeader.
        /// </summary>
        public StoreEventArgs()
        {
        }
    }
}
