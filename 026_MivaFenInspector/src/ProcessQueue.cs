/*
 * Builds a context menu for a ProjectSerializer the first time that owner raises its
 * lastSyncObject event, then on each raise decides whether to attach the menu to the owner's
 * ContextMenuStrip or detach it. Just before the menu opens, each item's Enabled flag is refreshed
 * from a query on the owner, and clicking an item calls the matching owner action. Item texts fall
 * back to strings from IconConverterContextEditor when the designer-editable label properties are
 * null or empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector;

[TypeConverter(typeof(ExpandableObjectConverter))]
public sealed class ProcessQueue : Component
{
    private readonly ProjectSerializer owner;
    private ContextMenuStrip? contextMenuStrip;
    private ToolStripMenuItem? openDocumentMenuItem;
    private ToolStripMenuItem? viewStructureMenuItem;
    private ToolStripMenuItem? viewPdfStructureMenuItem;
    private ToolStripMenuItem? advancedEditorMenuItem;
    private string? openDocumentLabel;
    private string? viewStructureLabel;
    private string? viewPdfStructureLabel;
    private string? advancedEditorLabel;
    private Image? openDocumentIcon;
    private Image? viewPdfCodeIcon;
    private Image? viewXpsCodeIcon;
    private Image? advancedEditorIcon;

    internal ProcessQueue(ProjectSerializer inspector)
    {
        owner = inspector;
        // This subscription drives the component: in the shown code ProcessContextMenu runs only
        // from this event handler.
        owner.lastSyncObject += HandleQueryContext;
    }

    private void HandleQueryContext(object? sender, EventArgs e)
    {
        ProcessContextMenu();
    }

    private void ProcessContextMenu()
    {
        // When ControlContext.NavigateXmlFile is true, the call returns before building the menu
        // or touching the owner's ContextMenuStrip.
        if (ControlContext.NavigateXmlFile)
            return;

        // Items are created once, reading the label and icon properties at that moment, so later
        // changes to those properties do not reach items already built.
        if (contextMenuStrip is null)
        {
            contextMenuStrip = new ContextMenuStrip();
            openDocumentMenuItem = new ToolStripMenuItem(OpenDocumentLabelValue, OpenDocumentIcon, HandleOpenDocumentClick);
            _ = contextMenuStrip.Items.Add(openDocumentMenuItem);
            viewStructureMenuItem = new ToolStripMenuItem(ViewStructureLabelValue, ViewXpsCodeIcon, HandleViewCodeClick);
            _ = contextMenuStrip.Items.Add(viewStructureMenuItem);
            viewPdfStructureMenuItem = new ToolStripMenuItem(ViewPdfStructureLabelValue, ViewPdfCodeIcon, HandleViewPdfCodeClick);
            _ = contextMenuStrip.Items.Add(viewPdfStructureMenuItem);
            _ = contextMenuStrip.Items.Add(new ToolStripSeparator());
            advancedEditorMenuItem = new ToolStripMenuItem(AdvancedEditorLabelValue, AdvancedEditorIcon, HandleAdvancedEditorClick);
            _ = contextMenuStrip.Items.Add(advancedEditorMenuItem);
            contextMenuStrip.Opening += HandleContextMenuStripOpening;
        }

        // The menu is detached when the first test is non-zero, otherwise attached when the second
        // is. With no ProcessBookmark, the first test is whether the owner holds this menu and the
        // second uses a SaveLine value; with a ProcessBookmark, the first uses a SaveLine value
        // and the second is whether the owner has no menu. Only the low eight bits of each result
        // count.
        if ((byte)(owner.ProcessBookmark != null ? PaneManagerContextEditor.SaveLine(0) : owner.ContextMenuStrip == contextMenuStrip ? 1 : 0) != 0)
        {
            owner.ContextMenuStrip = null;
        }
        else if ((byte)(owner.ProcessBookmark == null ? PaneManagerContextEditor.SaveLine(4) : owner.ContextMenuStrip == null ? 1 : 0) != 0)
        {
            owner.ContextMenuStrip = contextMenuStrip;
        }
    }

    /// <summary>
    /// Opening fires before the menu shows, so enablement reflects the owner's state at each
    /// opening; the items are non-null here because they are created in the same block that
    /// subscribes this handler.
    /// </summary>
    private void HandleContextMenuStripOpening(object? sender, CancelEventArgs e)
    {
        openDocumentMenuItem!.Enabled = owner.EnableReference();
        viewStructureMenuItem!.Enabled = owner.InsertDisk();
        viewPdfStructureMenuItem!.Enabled = owner.OrderAssistant();
        advancedEditorMenuItem!.Enabled = owner.AttachStream();
    }

    private void HandleOpenDocumentClick(object? sender, EventArgs e)
    {
        owner.FormatEmulator();
    }

    private void HandleViewCodeClick(object? sender, EventArgs e)
    {
        owner.LoadBitmap();
    }

    private void HandleViewPdfCodeClick(object? sender, EventArgs e)
    {
        owner.SelectBitmap();
    }

    private void HandleAdvancedEditorClick(object? sender, EventArgs e)
    {
        owner.RemoveImage();
    }

    /// <summary>
    /// The label properties are Localizable, so designer values can be stored per culture; null and
    /// empty both select the default text.
    /// </summary>
    [Category("BuiltIn-ContextMenu")]
    [DefaultValue(null)]
    [Localizable(true)]
    public string? OpenDocumentLabel
    {
        get => openDocumentLabel;
        set => openDocumentLabel = value;
    }

    [Category("BuiltIn-ContextMenu")]
    [DefaultValue(null)]
    [Localizable(true)]
    public string? ViewStructureLabel
    {
        get => viewStructureLabel;
        set => viewStructureLabel = value;
    }

    [Category("BuiltIn-ContextMenu")]
    [DefaultValue(null)]
    [Localizable(true)]
    public string? ViewPdfStructureLabel
    {
        get => viewPdfStructureLabel;
        set => viewPdfStructureLabel = value;
    }

    [Category("BuiltIn-ContextMenu")]
    [DefaultValue(null)]
    [Localizable(true)]
    public string? AdvancedEditorLabel
    {
        get => advancedEditorLabel;
        set => advancedEditorLabel = value;
    }

    /// <summary>
    /// Example: with OpenDocumentLabel set to "", IsNullOrEmpty is true and the text comes from
    /// IconConverterContextEditor.NavigateXmlFile(1).
    /// </summary>
    internal string OpenDocumentLabelValue => !string.IsNullOrEmpty(OpenDocumentLabel) ? OpenDocumentLabel! : IconConverterContextEditor.NavigateXmlFile(1);

    internal string ViewStructureLabelValue => !string.IsNullOrEmpty(ViewStructureLabel) ? ViewStructureLabel! : IconConverterContextEditor.NavigateXmlFile(8);

    internal string ViewPdfStructureLabelValue => !string.IsNullOrEmpty(ViewPdfStructureLabel) ? ViewPdfStructureLabel! : IconConverterContextEditor.NavigateXmlFile(17);

    internal string AdvancedEditorLabelValue => !string.IsNullOrEmpty(AdvancedEditorLabel) ? AdvancedEditorLabel! : IconConverterContextEditor.NavigateXmlFile(28);

    /// <summary>
    /// Icons go to the items as given; the structure item uses ViewXpsCodeIcon and the PDF
    /// structure item uses ViewPdfCodeIcon.
    /// </summary>
    [Category("BuiltIn-ContextMenu")]
    [DefaultValue(null)]
    public Image? OpenDocumentIcon { get => openDocumentIcon; set => openDocumentIcon = value; }

    [Category("BuiltIn-ContextMenu")]
    [DefaultValue(null)]
    public Image? ViewPdfCodeIcon { get => viewPdfCodeIcon; set => viewPdfCodeIcon = value; }

    [Category("BuiltIn-ContextMenu")]
    [DefaultValue(null)]
    public Image? ViewXpsCodeIcon { get => viewXpsCodeIcon; set => viewXpsCodeIcon = value; }

    [Category("BuiltIn-ContextMenu")]
    [DefaultValue(null)]
    public Image? AdvancedEditorIcon { get => advancedEditorIcon; set => advancedEditorIcon = value; }
}
