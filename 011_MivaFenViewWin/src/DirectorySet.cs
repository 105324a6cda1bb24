/*
 * Routes mouse, key, paint and DPI events on a PDF view to an inner tool that is picked again on
 * each left press. A left press first finishes and disposes the previous inner tool. It then
 * checks the page's text fragments under the mouse: a hit creates a DeviceInfo tool, and a miss
 * creates a rectangle selection tool. The press is then replayed on the new tool. Every later
 * event goes to that tool, and nothing happens while no tool has been picked yet.
 */
using System.Drawing;
using MivaFen.Annotations;
using System.Windows.Forms;

namespace MivaFen.View.Win;

internal class DirectorySet : RegistryTable
{
    /// <summary>
    /// Null until the first left press. After that it is replaced on each left press with a
    /// non-null sender.
    /// </summary>
    private RegistryTable register;

    private PathVisualAppearance transformer;

    private PdfTextMarkupAnnotationType hostCandidate;

    internal DirectorySet(PdfDocumentView server, PathVisualAppearance Transformer, PdfTextMarkupAnnotationType HostCandidate)
        : base(server)
    {
        transformer = Transformer;
        hostCandidate = HostCandidate;
    }

    internal override bool RebuildAction(KeyEventArgs args)
    {
        // With no inner tool, this and BatchBuildServer return true.
        return register?.RebuildAction(args) ?? true;
    }

    internal override bool BatchBuildServer(Point mouse, MouseButtons buttons)
    {
        return register?.BatchBuildServer(mouse, buttons) ?? true;
    }

    internal override void CopyLine(PluginSerializer sender, Point mouse, MouseButtons buttons)
    {
        if (buttons == MouseButtons.Left && sender != null)
        {
            RemoveOutline();
            // Set after RemoveOutline, which finishes the old tool on the page it worked on.
            lastCancel = sender;
            MivaFen.Content.PdfTextFragmentCollection textFragments = captionID.Document.ProcessDisk(captionID, sender.DisableDevice.Page).BuildPage;
            int index;
            // Any result other than -1 means text lies under the mouse. The out index is not used
            // here.
            if (DeviceInfo.ProcessDeployment(sender, textFragments, mouse, out index) != -1)
            {
                register = new DeviceInfo(captionID, transformer, hostCandidate);
            }
            else
            {
                // The fill flag is true, so the selection rectangle stays drawn after the button
                // is released.
                register = new OutlineLayout(captionID, captionID.SelectionRectangleAppearance, true);
            }
            // The new tool receives the same press, so its drag starts at this point.
            register.CopyLine(sender, mouse, buttons);
        }
    }

    internal override void LoadActivity(PluginSerializer sender, Point mouse, MouseButtons buttons)
    {
        register?.LoadActivity(sender, mouse, buttons);
    }

    internal override void SaveForm(PluginSerializer sender, Point mouse, MouseButtons buttons)
    {
        register?.SaveForm(sender, mouse, buttons);
    }

    internal override void DisableVector(PluginSerializer sender, Point mouse, MouseButtons buttons)
    {
        register?.DisableVector(sender, mouse, buttons);
    }

    internal override void ToggleStub(System.Drawing.Graphics graphics)
    {
        register?.ToggleStub(graphics);
    }

    internal override void RegisterCommand(int destDpiX)
    {
        register?.RegisterCommand(destDpiX);
    }

    protected override void JoinTeltanex()
    {
        RemoveOutline();
    }

    private void RemoveOutline()
    {
        if (register != null)
        {
            // The press and release are replayed at the last page's (ToggleStub, CheckPage) point
            // so the old tool completes its cycle before Dispose. OutlineLayout subtracts those
            // same values, which makes this point the page origin (0, 0).
            Point eventLocation = new Point(lastCancel.ToggleStub, lastCancel.CheckPage);
            register.CopyLine(lastCancel, eventLocation, MouseButtons.Left);
            register.SaveForm(lastCancel, eventLocation, MouseButtons.Left);
            register.Dispose();
        }
    }
}
