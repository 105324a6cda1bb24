/*
 * Adds VectorTree entries to a PackageSettings built from the commands it walks. OrderPartition
 * returns early on two flag tests and on a NetworkDictionary lookup. Otherwise it prepares a
 * template entry, resets the cursor with DetachClient and ShowConnection, and walks until
 * ShowConnection reaches ExitToolbar. Each qualifying command yields an entry made from the
 * template with three fields copied from that command, which is then passed to TestOutline. Other
 * commands are stepped past with AttachBitmap, and DeployNode is called once after the walk.
 */
namespace MivaFen.Inspector
{
    class EditorDesigner
    {
        internal static bool OrderPartition(NetworkDictionary lineAvailable,
                                                             PackageSettings managerInitialized,
                                                             int activeMessage,
                                                             int lastPropStore,
                                                             int childVariable,
                                                             int messageCollection)
        {
            // Either flag test returns a fixed SaveLine-derived bool without touching the
            // settings.
            if ((managerInitialized.dataHeader & PaneManagerContextEditor.SaveLine(1470878)) > PaneManagerContextEditor.SaveLine(1470882))
            {
                return PaneManagerContextEditor.SaveLine(1470886) != PaneManagerContextEditor.SaveLine(2);
            }
            else if ((managerInitialized.categorySet & PaneManagerContextEditor.SaveLine(1470890)) == PaneManagerContextEditor.SaveLine(1470894))
            {
                return PaneManagerContextEditor.SaveLine(1470898) != PaneManagerContextEditor.SaveLine(2);
            }
            else
            {
                // AddStub's answer becomes the JoinEmulator of the template entry; one particular
                // answer ends the call early instead.
                int sourceBottom = lineAvailable.AddStub(PaneManagerContextEditor.SaveLine(1470902), null);
                if (sourceBottom == PaneManagerContextEditor.SaveLine(1470906))
                {
                    return PaneManagerContextEditor.SaveLine(1470910) != PaneManagerContextEditor.SaveLine(2);
                }
                else
                {
                    VectorTree rotationBrush = new VectorTree();
                    // This first value is overwritten by sourceBottom a few lines later, so only
                    // sourceBottom remains on the template.
                    rotationBrush.JoinEmulator = PaneManagerContextEditor.SaveLine(1470914);
                    rotationBrush.ExitToolbar = (byte)lastPropStore;
                    // EditBuilder is set from messageCollection only when this equality test,
                    // turned into 0 or 1, matches a SaveLine value. Otherwise the template keeps
                    // its default.
                    if ((messageCollection == PaneManagerContextEditor.SaveLine(1470918) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1470922))
                    {
                        rotationBrush.EditBuilder = (byte)messageCollection;
                    }
                    rotationBrush.JoinEmulator = sourceBottom;
                    managerInitialized.DetachClient();
                    managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470926);
                    // Holds the ProcessMenu of the last accepted command, so a repeated
                    // ProcessMenu is judged by the first arm of the test below.
                    int points = PaneManagerContextEditor.SaveLine(1470930);
                    while (managerInitialized.ShowConnection < managerInitialized.ExitToolbar)
                    {
                        int methodAttribute = managerInitialized.LoadCommand().ProcessMenu;
                        // When ProcessMenu repeats, a SaveLine value decides. Otherwise the
                        // command qualifies only if its ProcessMenu, masked by a SaveLine value,
                        // equals activeMessage. The byte result is then compared with SaveLine(2).
                        if ((byte)(points == methodAttribute ? PaneManagerContextEditor.SaveLine(1470938) : (methodAttribute & PaneManagerContextEditor.SaveLine(1470934)) == activeMessage ? 1 : 0) != PaneManagerContextEditor.SaveLine(2))
                        {
                            points = methodAttribute;
                            // Each entry is built from the template and then given the current
                            // command's HidePartition, ReplaceTextFile and ProcessMenu.
                            VectorTree registerTens = new VectorTree(rotationBrush);
                            registerTens.HidePartition = managerInitialized.LoadCommand().HidePartition;
                            registerTens.ReplaceTextFile = managerInitialized.LoadCommand().ReplaceTextFile;
                            registerTens.ProcessMenu = managerInitialized.LoadCommand().ProcessMenu;
                            if ((childVariable == PaneManagerContextEditor.SaveLine(1470942) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1470946))
                            {
                                // While the cursor is in range and ProcessMenu is unchanged, the
                                // loop continues by whether the command's ExitToolbar equals
                                // childVariable. Once it is out of range or ProcessMenu changes, a
                                // SaveLine value decides.
                                while ((byte)(!(managerInitialized.ShowConnection < managerInitialized.ExitToolbar && points == managerInitialized.LoadCommand().ProcessMenu) ? PaneManagerContextEditor.SaveLine(1470950) : managerInitialized.LoadCommand().ExitToolbar == childVariable ? 1 : 0) != PaneManagerContextEditor.SaveLine(2))
                                {
                                    bool extendCase = managerInitialized.AttachBitmap();
                                }
                            }
                            managerInitialized.TestOutline(registerTens);
                        }
                        else
                        {
                            // A non-qualifying command is passed over by AttachBitmap, and its
                            // result is not used.
                            bool returnDelimiter = managerInitialized.AttachBitmap();
                        }
                    }
                    // DeployNode runs once after the walk, and the method then returns a
                    // SaveLine-derived bool whatever DeployNode returns.
                    bool markerAttribute = managerInitialized.DeployNode();
                    return PaneManagerContextEditor.SaveLine(1470954) != PaneManagerContextEditor.SaveLine(2);
                }
            }
        }
    }
}
