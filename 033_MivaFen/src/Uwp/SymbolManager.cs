/*
 * Positions marks against glyph extents taken from the OtfFont, working on the glyph and position
 * arrays of an ActivatorContext. SaveAddin maps combining classes onto the classes 200–234 that
 * FormatDomain understands, and JoinDeployment rewrites the stored class of each qualifying glyph.
 * CleanAspect cuts the buffer into pieces, DisconnectBitmap splits each piece into a starting
 * glyph plus its following glyphs, and CloseConfig places each mark through FormatDomain against
 * shared, mutable extents, so that successive marks stack. UnregisterNetwork clears values when
 * the starting glyph has no extents. OrderPane separately sets CopyDeployment or AddMenu for
 * glyphs by their ViewComponent() kind.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class SymbolManager
    {
        #region Methods

        /// <summary>
        /// Classes of 200 and above are returned untouched; everything else may be remapped by the
        /// two stages below.
        /// </summary>
        internal static int SaveAddin(int codePoint, int combiningClass)
        {
            if (combiningClass >= 200)
                return combiningClass;
            // Clearing the low 8 bits and comparing with 3584 matches code points 3584–3839. In
            // that range, listed code points with class 0 get 232, 230 or 220, and 3642 with a
            // nonzero class becomes 222.
            if ((codePoint & ~0xff) == 3584)
            {
                if (combiningClass == 0)
                {
                    switch (codePoint)
                    {
                        case 3633:
                        case 3636:
                        case 3637:
                        case 3638:
                        case 3639:
                        case 3655:
                        case 3660:
                        case 3661:
                        case 3662:
                            combiningClass = 232;
                            break;
                        case 3761:
                        case 3764:
                        case 3765:
                        case 3766:
                        case 3767:
                        case 3771:
                        case 3788:
                        case 3789:
                            combiningClass = 230;
                            break;
                        case 3772:
                            combiningClass = 220;
                            break;
                    }
                }
                else if (codePoint == 3642)
                    combiningClass = 222;
            }
            // Collapses the listed small classes onto 214, 220, 222, 228, 230 or 232; unlisted
            // values, including 0, fall through unchanged. Examples: (3633, 0) becomes 232 and
            // passes this switch as is; a code point outside the range with class 27 returns 230.
            switch (combiningClass)
            {
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                    return 220;
                case 13:
                    return 214;
                case 10:
                    return 232;
                case 11:
                case 14:
                    return 228;
                case 26:
                case 27:
                case 28:
                case 29:
                case 31:
                case 32:
                case 34:
                case 35:
                case 36:
                    return 230;
                case 30:
                case 33:
                    return 220;
                case 3:
                    return 222;
                case 107:
                    return 232;
                case 118:
                    return 220;
                case 122:
                    return 230;
                case 129:
                    return 220;
                case 132:
                    return 230;
                case 131:
                    return 220;
            }
            return combiningClass;
        }

        /// <summary>
        /// Rewrites in place the stored class of every glyph whose EnablePlugin() is 12, passing
        /// its CloneFunction and current ChangeSelection() through SaveAddin.
        /// </summary>
        internal static void JoinDeployment(BuilderQueue shaper, OtfFont font, ActivatorContext buffer)
        {
            int count = buffer.SelectAddin;
            ReferenceSerializer[] infos = buffer.ProcessAddin;
            for (int i = 0; i < count; i++)
            {
                if (infos[i].EnablePlugin() == 12)
                {
                    int combiningClass = infos[i].ChangeSelection();
                    combiningClass = SaveAddin(infos[i].CloneFunction, combiningClass);
                    infos[i].NavigatePackage(combiningClass);
                }
            }
        }

        /// <summary>
        /// Acts only on glyphs where DeployEditor() is true and UnregisterToolbar() is false.
        /// Values are derived from sizeX (font.AllocateCommand) into CopyDeployment, or from sizeY
        /// (font.DeleteEditor), negated, into AddMenu.
        /// </summary>
        internal static void OrderPane(BuilderQueue shaper, OtfFont font, ActivatorContext buffer)
        {
            ReferenceSerializer[] infos = buffer.ProcessAddin;
            Connection[] positions = buffer.TestControl;
            // horizontal covers PaneSite.handlerInstance and PaneSite.wrapperCollection; every
            // other direction writes AddMenu instead of CopyDeployment.
            bool horizontal = buffer.DeleteEditor.handlerInstance == PaneSite.handlerInstance || buffer.DeleteEditor.handlerInstance == PaneSite.wrapperCollection;
            int count = buffer.SelectAddin;
            int sizeX = font.AllocateCommand;
            int sizeY = font.DeleteEditor;
            for (int index = 0; index < count; index++)
            {
                if (infos[index].DeployEditor() && !infos[index].UnregisterToolbar())
                {
                    // A nonzero buffer.DeployEditor names one code point that gets a quarter of
                    // the size, for example sizeX 1000 gives 250. The switch below can still
                    // overwrite that value.
                    if (buffer.DeployEditor != 0)
                    {
                        if (infos[index].CloneFunction == buffer.DeployEditor)
                        {
                            if (horizontal)
                                positions[index].CopyDeployment = sizeX / 4;
                            else
                                positions[index].AddMenu = -sizeY / 4;
                        }
                    }
                    NetworkLoader spaceType = infos[index].ViewComponent();
                    int glyph;
                    switch (spaceType)
                    {
                        // Kinds not listed leave the position as it is.
                        default:
                            continue;
                        case NetworkLoader.handlerInstance:
                        case NetworkLoader.wrapperCollection:
                        case NetworkLoader.pathInitialized:
                        case NetworkLoader.sessionLength:
                        case NetworkLoader.messageList:
                        case NetworkLoader.nextAddress:
                        case NetworkLoader.rootCancel:
                            // The enum's numeric value is the divisor, rounded to nearest: if a
                            // kind's value were 4 and sizeX were 1000, CopyDeployment would be
                            // (1000 + 2) / 4 = 250.
                            if (horizontal)
                                positions[index].CopyDeployment = (sizeX + (int)spaceType/2) / (int)spaceType;
                            else
                                positions[index].AddMenu = -(sizeY + (int)spaceType / 2) / (int)spaceType;
                            continue;
                        case NetworkLoader.handlerSet:
                            // Four eighteenths of the size, truncated: sizeX 1000 gives 4000 / 18
                            // = 222.
                            if (horizontal)
                                positions[index].CopyDeployment = sizeX * 4 / 18;
                            else
                                positions[index].AddMenu = -sizeY * 4 / 18;
                            continue;
                        case NetworkLoader.previousReason:
                            // Uses the first of '0'–'9' that the font maps (SplitProject returns
                            // -1 when a character is absent); if no digit maps, the value is left
                            // unchanged.
                            for (char digit = '0'; digit <= '9'; digit++)
                            {
                                glyph = font.SplitProject(digit, null);
                                if (glyph != -1)
                                {
                                    if (horizontal)
                                        positions[index].CopyDeployment = font.BatchBuildForm(glyph);
                                    else
                                        positions[index].AddMenu = font.DeployEditor(glyph);
                                    break;
                                }
                            }
                            continue;
                        case NetworkLoader.addressCount:
                            // Tries '.' and then ','; if neither maps to a glyph, the position is
                            // left as it was.
                            if ((glyph = font.SplitProject('.', null)) == -1)
                            {
                                if ((glyph = font.SplitProject(',', null)) == -1)
                                    continue;
                            }
                            if (horizontal)
                                positions[index].CopyDeployment = font.BatchBuildForm(glyph);
                            else
                                positions[index].AddMenu = font.DeployEditor(glyph);
                            continue;
                        case NetworkLoader.currentLog:
                            // Halves the existing value with integer division, which truncates
                            // toward zero, so -501 becomes -250.
                            if (horizontal)
                                positions[index].CopyDeployment /= 2;
                            else
                                positions[index].AddMenu /= 2;
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Places the marks of one cluster: start is the glyph they attach to, and start+1 up to
        /// end-1 follow it. The base extents are shifted by that glyph's ExitDockingPane and
        /// re-based to DisconnectBitmap 0, with UnregisterNetwork set from font.BatchBuildForm.
        /// Glyphs with a nonzero ChangeSelection() are placed by FormatDomain, get CopyDeployment
        /// and AddMenu cleared and have the running offset added. Other glyphs feed their
        /// CopyDeployment and AddMenu into that offset.
        /// </summary>
        internal static void CloseConfig(BuilderQueue shaper, OtfFont font, ActivatorContext buffer, int start, int end, bool adjustOffsets)
        {
            // direction is worked out from the shaper at most once, the first time a ligature
            // component is chosen while it still equals 0.
            PaneSite direction = PaneSite.keywordsSet;
            buffer.PublishNetwork(start, end);
            DeviceEditor baseExtents = font.CleanProcess(buffer.ProcessAddin[start].CloneFunction);
            // Without extents for the starting glyph, no mark is placed; UnregisterNetwork only
            // clears the marks' values.
            if (baseExtents == null)
            {
                UnregisterNetwork(buffer, start + 1, end, adjustOffsets);
                return;
            }
            baseExtents.CleanAspect += buffer.TestControl[start].ExitDockingPane;
            baseExtents.DisconnectBitmap = 0;
            baseExtents.UnregisterNetwork = font.BatchBuildForm(buffer.ProcessAddin[start].CloneFunction);
            int ligatureId = buffer.ProcessAddin[start].EditDirectory();
            int componentCount = buffer.ProcessAddin[start].FindStore();
            int offsetX = 0;
            int offsetY = 0;
            // For PaneSite.handlerInstance and PaneSite.pathInitialized, the offset starts at
            // minus the starting glyph's CopyDeployment and AddMenu; for other directions it
            // starts at 0.
            if (buffer.DeleteEditor.handlerInstance == PaneSite.handlerInstance || buffer.DeleteEditor.handlerInstance == PaneSite.pathInitialized)
            {
                offsetX -= buffer.TestControl[start].CopyDeployment;
                offsetY -= buffer.TestControl[start].AddMenu;
            }
            DeviceEditor componentExtents = new DeviceEditor(baseExtents);
            int lastComponent = -1;
            // Starting at 0xff means the first mark usually copies componentExtents into
            // clusterExtents.
            int lastCombiningClass = 0xff;
            DeviceEditor clusterExtents = new DeviceEditor(baseExtents);
            ReferenceSerializer[] infos = buffer.ProcessAddin;
            for (int index = start + 1; index < end; index++)
            {
                if (infos[index].ChangeSelection() != 0)
                {
                    int combiningClass;
                    if (componentCount > 1)
                    {
                        int markLigatureId = infos[index].EditDirectory();
                        int component = infos[index].BatchBuildDisk() - 1;
                        // A mark outside the base's ligature (id 0 or a different id), or with a
                        // component out of range, attaches to the last component; with
                        // componentCount 3, BatchBuildDisk() 5 gives 4, which becomes 2.
                        if (ligatureId == 0 || ligatureId != markLigatureId || component >= componentCount)
                            component = componentCount - 1;
                        if (lastComponent != component)
                        {
                            lastComponent = component;
                            lastCombiningClass = 0xff;
                            componentExtents.CopyDeployment(baseExtents);
                            if (direction == 0)
                            {
                                if (ConditionContext.AddPlugin(shaper.ProcessAddin.handlerInstance))
                                    direction = shaper.ProcessAddin.handlerInstance;
                                else
                                    direction = ConditionContext.FindXmlFile(shaper.ProcessAddin.DisconnectBitmap);
                            }
                            // Each component gets an equal slice of the width, counted from the
                            // left for PaneSite.handlerInstance and from the right otherwise. With
                            // width 900 and 3 components, component 0 gets DisconnectBitmap 0 in
                            // the first case and 600 in the second, each with width 300.
                            if (direction == PaneSite.handlerInstance)
                                componentExtents.DisconnectBitmap += (component * componentExtents.UnregisterNetwork) / componentCount;
                            else
                                componentExtents.DisconnectBitmap += (componentCount - 1 - component) * componentExtents.UnregisterNetwork / componentCount;
                            componentExtents.UnregisterNetwork /= componentCount;
                        }
                    }
                    combiningClass = infos[index].ChangeSelection();
                    // Marks of the same class share clusterExtents, which FormatDomain grows, so
                    // they stack on each other; a new class restarts from componentExtents.
                    if (lastCombiningClass != combiningClass)
                    {
                        lastCombiningClass = combiningClass;
                        clusterExtents.CopyDeployment(componentExtents);
                    }
                    FormatDomain(shaper, font, buffer, clusterExtents, index, combiningClass);
                    // Clearing the mark's CopyDeployment and AddMenu and adding the running offset
                    // keeps the mark tied to the starting glyph even when other glyphs come
                    // between them.
                    buffer.TestControl[index].CopyDeployment = 0;
                    buffer.TestControl[index].AddMenu = 0;
                    buffer.TestControl[index].AddPlugin += offsetX;
                    buffer.TestControl[index].ExitDockingPane += offsetY;
                }
                else if (buffer.DeleteEditor.handlerInstance == PaneSite.handlerInstance || buffer.DeleteEditor.handlerInstance == PaneSite.pathInitialized)
                {
                    offsetX -= buffer.TestControl[index].CopyDeployment;
                    offsetY -= buffer.TestControl[index].AddMenu;
                }
                else
                {
                    // For the remaining directions, each non-mark glyph pushes the offset forward
                    // by its own values.
                    offsetX += buffer.TestControl[index].CopyDeployment;
                    offsetY += buffer.TestControl[index].AddMenu;
                }
            }
        }

        /// <summary>
        /// Splits start..end into runs that begin at a glyph whose BatchBuildForm() is false and go
        /// on over following glyphs where it is true, then hands each run to CloseConfig. Ranges
        /// shorter than two glyphs are skipped, as are leading glyphs where it is true. Example:
        /// flags F T T F T give runs [0,3) and [3,5).
        /// </summary>
        internal static void DisconnectBitmap(BuilderQueue shaper, OtfFont font, ActivatorContext buffer, int start, int end, bool adjustOffsets)
        {
            if (end - start < 2)
                return;
            ReferenceSerializer[] infos = buffer.ProcessAddin;
            for (int i = start; i < end; i++)
            {
                if (!infos[i].BatchBuildForm())
                {
                    int j = i + 1;
                    for (; j < end; j++)
                        if (!infos[j].BatchBuildForm())
                            break;
                    CloseConfig(shaper, font, buffer, i, j, adjustOffsets);
                    // Setting i to j - 1, plus the loop increment, resumes at j, the first glyph
                    // of the next run.
                    i = j - 1;
                }
            }
        }

        /// <summary>
        /// Works over the whole buffer: it cuts before every glyph after the first whose
        /// BatchBuildForm() is false and passes each piece to DisconnectBitmap. With count 5 and
        /// flags F T F T T, the pieces are [0,2) and [2,5), and the last piece is handled after the
        /// loop.
        /// </summary>
        internal static void CleanAspect(BuilderQueue shaper, OtfFont font, ActivatorContext buffer, bool adjustOffsets)
        {
            int start = 0;
            int count = buffer.SelectAddin;
            ReferenceSerializer[] infos = buffer.ProcessAddin;
            for (int i = 1; i < count; i++)
            {
                if (!infos[i].BatchBuildForm())
                {
                    DisconnectBitmap(shaper, font, buffer, start, i, adjustOffsets);
                    start = i;
                }
            }
            DisconnectBitmap(shaper, font, buffer, start, count, adjustOffsets);
        }

        /// <summary>
        /// Clears CopyDeployment and AddMenu for glyphs whose EnablePlugin() is 12. With
        /// adjustOffsets, the cleared values are first subtracted from AddPlugin and
        /// ExitDockingPane, so CopyDeployment 500 and AddPlugin 0 end as AddPlugin -500 and
        /// CopyDeployment 0.
        /// </summary>
        internal static void UnregisterNetwork(ActivatorContext buffer, int start, int end, bool adjustOffsets)
        {
            ReferenceSerializer[] infos = buffer.ProcessAddin;
            for (int i = start; i < end; i++)
            {
                if (infos[i].EnablePlugin() == 12)
                {
                    if (adjustOffsets)
                    {
                        buffer.TestControl[i].AddPlugin -= buffer.TestControl[i].CopyDeployment;
                        buffer.TestControl[i].ExitDockingPane -= buffer.TestControl[i].AddMenu;
                    }
                    buffer.TestControl[i].CopyDeployment = 0;
                    buffer.TestControl[i].AddMenu = 0;
                }
            }
        }

        /// <summary>
        /// Places one mark against baseExtents, then grows baseExtents so the next mark of the same
        /// class stacks past it. Missing mark extents leave the position untouched. Otherwise
        /// AddPlugin and ExitDockingPane start from 0, the first switch sets AddPlugin and the
        /// second sets ExitDockingPane; classes in neither vertical list keep ExitDockingPane at 0.
        /// </summary>
        internal static void FormatDomain(BuilderQueue shaper, OtfFont font, ActivatorContext buffer, DeviceEditor baseExtents, int index, int combiningClass)
        {
            DeviceEditor markExtents = font.CleanProcess(buffer.ProcessAddin[index].CloneFunction);
            if (markExtents == null)
                return;
            // A sixteenth of font.DeleteEditor, for example 2048 gives 128; several classes below
            // move the base extents by this amount.
            int gap = font.DeleteEditor / 16;
            Connection position = buffer.TestControl[index];
            position.AddPlugin = position.ExitDockingPane = 0;
            switch (combiningClass)
            {
                case 200:
                case 218:
                case 228:
                    // Lines up the mark's DisconnectBitmap with the base's DisconnectBitmap.
                    position.AddPlugin += baseExtents.DisconnectBitmap - markExtents.DisconnectBitmap;
                    break;
                case 216:
                case 222:
                case 232:
                    // Lines up the far edges: the base's DisconnectBitmap plus UnregisterNetwork
                    // equals the mark's.
                    position.AddPlugin += baseExtents.DisconnectBitmap + baseExtents.UnregisterNetwork - markExtents.UnregisterNetwork - markExtents.DisconnectBitmap;
                    break;
                default:
                    // 233 and 234 center the mark on the base's far edge for
                    // PaneSite.handlerInstance and on its near edge for
                    // PaneSite.wrapperCollection; other directions fall through to centering.
                    if (combiningClass == 233 || combiningClass == 234)
                    {
                        if (buffer.DeleteEditor.handlerInstance == PaneSite.handlerInstance)
                        {
                            position.AddPlugin += baseExtents.DisconnectBitmap + baseExtents.UnregisterNetwork - markExtents.UnregisterNetwork / 2 - markExtents.DisconnectBitmap;
                            break;
                        }
                        else if (buffer.DeleteEditor.handlerInstance == PaneSite.wrapperCollection)
                        {
                            position.AddPlugin += baseExtents.DisconnectBitmap - markExtents.UnregisterNetwork / 2 - markExtents.DisconnectBitmap;
                            break;
                        }
                    }
                    // Centers the mark: base 0/1000 and mark 50/200
                    // (DisconnectBitmap/UnregisterNetwork) give 0 + (1000 - 200) / 2 - 50 = 350.
                    position.AddPlugin += baseExtents.DisconnectBitmap + (baseExtents.UnregisterNetwork - markExtents.UnregisterNetwork) / 2 - markExtents.DisconnectBitmap;
                    break;
            }
            switch (combiningClass)
            {
                case 200:
                case 202:
                case 218:
                case 220:
                case 222:
                case 233:
                    // For these four classes, the base's CleanAspect + FormatDomain edge moves by
                    // gap before the mark is set against it.
                    if (combiningClass == 233 || combiningClass == 218 || combiningClass == 220 || combiningClass == 222)
                        baseExtents.FormatDomain -= gap;
                    position.ExitDockingPane = baseExtents.CleanAspect + baseExtents.FormatDomain - markExtents.CleanAspect;
                    // If the result has the same sign as gap, the mark stays at 0 and the amount
                    // is taken off baseExtents.FormatDomain instead.
                    if ((gap > 0) == (position.ExitDockingPane > 0))
                    {
                        baseExtents.FormatDomain -= position.ExitDockingPane;
                        position.ExitDockingPane = 0;
                    }
                    // Adding the mark's FormatDomain moves the CleanAspect + FormatDomain edge, so
                    // the next mark of this class stacks beyond this one.
                    baseExtents.FormatDomain += markExtents.FormatDomain;
                    break;
                case 214:
                case 216:
                case 228:
                case 230:
                case 232:
                case 234:
                    // CleanAspect moves by gap while FormatDomain takes the opposite amount, which
                    // keeps CleanAspect + FormatDomain fixed.
                    if (combiningClass == 234 || combiningClass == 228 || combiningClass == 230 || combiningClass == 232)
                    {
                        baseExtents.CleanAspect += gap;
                        baseExtents.FormatDomain -= gap;
                    }
                    position.ExitDockingPane = baseExtents.CleanAspect - (markExtents.CleanAspect + markExtents.FormatDomain);
                    // A result of the opposite sign to gap is halved: gap 128 and ExitDockingPane
                    // -100 give correction 50, ExitDockingPane -50 and the base CleanAspect moved
                    // by 50.
                    if ((gap > 0) != (position.ExitDockingPane > 0))
                    {
                        int correction = -position.ExitDockingPane / 2;
                        baseExtents.CleanAspect += correction;
                        baseExtents.FormatDomain -= correction;
                        position.ExitDockingPane += correction;
                    }
                    // The mark's FormatDomain moves CleanAspect and is added back to FormatDomain,
                    // so the base grows on the CleanAspect side while CleanAspect + FormatDomain
                    // stays put.
                    baseExtents.CleanAspect -= markExtents.FormatDomain;
                    baseExtents.FormatDomain += markExtents.FormatDomain;
                    break;
            }
        }

        #endregion
    } // class SymbolManager
} // namespace MivaFen.Uwp
