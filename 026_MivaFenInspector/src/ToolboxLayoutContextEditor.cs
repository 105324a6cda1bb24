/*
 * Moves the fields of a DockingPaneEventArgsContextEditor, found in the context's userData, into
 * and out of GroupOptionsContextEditor arrays, and passes them to
 * TemplateResolverContextEditor.sessionEnabled against a stream. ReplaceComponent stores one
 * incoming value for each ComponentResolverContextEditor key. AttachDrive puts the matching field
 * back into an array slot. ToggleDatabase writes each field section whose windowSet flag is on.
 * Keys that neither switch lists go to FunctionSiteContextEditor. All three overrides read the
 * same userData object, so a value stored by ReplaceComponent is the one the other two later read.
 */
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Provides layout save and restore logic for the toolbox docking state.
    /// </summary>
    internal class ToolboxLayoutContextEditor : FunctionSiteContextEditor
    {
        /// <inheritdoc />
        public ToolboxLayoutContextEditor()
            : base()
        {
        }

        ///<inheritdoc />
        public override bool ReplaceComponent(TemplateResolverContextEditor lineAvailable, ComponentResolverContextEditor managerInitialized, GroupOptionsContextEditor[] activeMessage)
        {
            // userData must hold a DockingPaneEventArgsContextEditor. Otherwise the as cast yields
            // null and any case that assigns a field throws NullReferenceException. Only the
            // default branch leaves lockSetting untouched.
            DockingPaneEventArgsContextEditor lockSetting = lineAvailable.userData as DockingPaneEventArgsContextEditor;

            // Each key writes one field from one activeMessage slot, and the conversion depends on
            // the field: RebuildAddin for the cast token types, AttachDrive for plain values,
            // SaveLine for closeRequested, and reasonPosition for the two string-based fields.
            switch (managerInitialized)
            {
                case ComponentResolverContextEditor.configFiltered:
                    // configFiltered and loadQuery both target pauseCount, but each applies only
                    // when the current pane's name equals its own SaveLine value. Otherwise
                    // pauseCount keeps its old value, and the method still runs the shared tail
                    // after the switch.
                    if ((int)lineAvailable.currentPane.currentName == PaneManagerContextEditor.SaveLine(2915258))
                    {
                        lockSetting.pauseCount = (DockingPaneTokenContextEditor)activeMessage[PaneManagerContextEditor.SaveLine(2915262)].RebuildAddin();
                    }
                break;
                case ComponentResolverContextEditor.loadQuery:
                    if ((int)lineAvailable.currentPane.currentName == PaneManagerContextEditor.SaveLine(2915266))
                    {
                        lockSetting.pauseCount = (DockingPaneTokenContextEditor)activeMessage[PaneManagerContextEditor.SaveLine(2915270)].RebuildAddin();
                    }
                break;
                case ComponentResolverContextEditor.resetConfig:
                    lockSetting.typeDelay = activeMessage[PaneManagerContextEditor.SaveLine(2915274)].AttachDrive();
                break;
                case ComponentResolverContextEditor.unregister:
                    lockSetting.closeRequested = (MenuSiteContextEditor)activeMessage[PaneManagerContextEditor.SaveLine(2915278)].SaveLine();
                break;
                case ComponentResolverContextEditor.monitor:
                    lockSetting.blockMessage = activeMessage[PaneManagerContextEditor.SaveLine(2915282)].AttachDrive();
                break;
                case ComponentResolverContextEditor.initConfigUpdates:
                    lockSetting.barColor = activeMessage[PaneManagerContextEditor.SaveLine(2915286)].AttachDrive();
                break;
                case ComponentResolverContextEditor.RebuildMap:
                    // reasonPosition receives the slot's ToString text and fills endCommand
                    // through the out parameter, so the field is overwritten with whatever that
                    // call assigns.
                    TemplateResolverContextEditor.reasonPosition(out lockSetting.endCommand, activeMessage[PaneManagerContextEditor.SaveLine(2915290)].ToString());
                break;
                case ComponentResolverContextEditor.sendFailClean:
                    lockSetting.taskMode = activeMessage[PaneManagerContextEditor.SaveLine(2915294)].AttachDrive();
                break;
                case ComponentResolverContextEditor.suppressProgramExit:
                    TemplateResolverContextEditor.reasonPosition(out lockSetting.directPath, activeMessage[PaneManagerContextEditor.SaveLine(2915298)].ToString());
                break;
                case ComponentResolverContextEditor.importMap:
                    // importMap and the key after it return here directly, so they never reach
                    // CloseControl or the updateFlags change after the switch.
                    lockSetting.progressPercent = (ProcessSetContextEditor)activeMessage[PaneManagerContextEditor.SaveLine(2915242)].RebuildAddin();
                    return PaneManagerContextEditor.SaveLine(2915246) != 0;
                case ComponentResolverContextEditor.UpdateLicencesInfo:
                    // When objectValue has another type, the as cast leaves newErrorHashes null
                    // instead of throwing.
                    lockSetting.newErrorHashes = activeMessage[PaneManagerContextEditor.SaveLine(2915250)].objectValue as TemplateResolverContextEditor.DatabaseFactoryContextEditor;
                    return PaneManagerContextEditor.SaveLine(2915254) != 0;
                default:
                    // Unknown keys are left wholly to the base class, including what it returns.
                    return base.ReplaceComponent(lineAvailable, managerInitialized, activeMessage);
            }

            // Only keys that break out of the switch reach this point. When CloseControl returns
            // null for the key, the method returns early and updateFlags stays unchanged.
            FunctionInvokerContextEditor inlineOrExternalMode = lineAvailable.CloseControl(managerInitialized);
            if (inlineOrExternalMode is object)
            {
                // The found object's CopyLine goes to captionCache before any flag is changed.
                lineAvailable.captionCache(inlineOrExternalMode.CopyLine);
            }
            else
            {
                return PaneManagerContextEditor.SaveLine(2915302) != 0;
            }

            // The OR adds bits to updateFlags without clearing any that are already set, so
            // repeating the call once the bits are present leaves the value the same.
            lineAvailable.updateFlags = (StreamSiteContextEditor)((int)lineAvailable.updateFlags | PaneManagerContextEditor.SaveLine(2915306));

            // Like every return here, this result is a SaveLine value compared with zero, so that
            // lookup decides which bool comes back.
            return PaneManagerContextEditor.SaveLine(2915310) != 0;
        }

        ///<inheritdoc />
        public override GroupOptionsContextEditor[] AttachDrive(TemplateResolverContextEditor lineAvailable, ComponentResolverContextEditor managerInitialized)
        {
            // This needs the same userData type as ReplaceComponent, because every listed key
            // reads a field of lockSetting.
            DockingPaneEventArgsContextEditor lockSetting = lineAvailable.userData as DockingPaneEventArgsContextEditor;
            // Each call builds a fresh array whose length comes from SaveLine. Each key fills a
            // single slot and leaves the rest at their default.
            GroupOptionsContextEditor[] positionSetting = new GroupOptionsContextEditor[PaneManagerContextEditor.SaveLine(2915314)];

            switch (managerInitialized)
            {
                case ComponentResolverContextEditor.configFiltered:
                case ComponentResolverContextEditor.loadQuery:
                    // Both keys read pauseCount into the same slot, matching ReplaceComponent,
                    // where both write it. The pane-name check made on the write side is not
                    // repeated here.
                    positionSetting[PaneManagerContextEditor.SaveLine(2915354)].NavigateXmlFile((object)lockSetting.pauseCount);
                break;
                case ComponentResolverContextEditor.resetConfig:
                    positionSetting[PaneManagerContextEditor.SaveLine(2915358)].NavigateXmlFile((object)lockSetting.typeDelay);
                break;
                case ComponentResolverContextEditor.unregister:
                    positionSetting[PaneManagerContextEditor.SaveLine(2915362)].NavigateXmlFile((object)lockSetting.closeRequested);
                break;
                case ComponentResolverContextEditor.monitor:
                    positionSetting[PaneManagerContextEditor.SaveLine(2915366)].NavigateXmlFile((object)lockSetting.blockMessage);
                break;
                case ComponentResolverContextEditor.initConfigUpdates:
                    positionSetting[PaneManagerContextEditor.SaveLine(2915370)].NavigateXmlFile((object)lockSetting.barColor);
                break;
                case ComponentResolverContextEditor.RebuildMap:
                    // endCommand, directPath and newErrorHashes are passed without the explicit
                    // object cast that the other fields get.
                    positionSetting[PaneManagerContextEditor.SaveLine(2915374)].NavigateXmlFile(lockSetting.endCommand);
                break;
                case ComponentResolverContextEditor.sendFailClean:
                    positionSetting[PaneManagerContextEditor.SaveLine(2915378)].NavigateXmlFile((object)lockSetting.taskMode);
                break;
                case ComponentResolverContextEditor.suppressProgramExit:
                    positionSetting[PaneManagerContextEditor.SaveLine(2915382)].NavigateXmlFile(lockSetting.directPath);
                break;
                case ComponentResolverContextEditor.importMap:
                    positionSetting[PaneManagerContextEditor.SaveLine(2915346)].NavigateXmlFile((object)lockSetting.progressPercent);
                break;
                case ComponentResolverContextEditor.UpdateLicencesInfo:
                    positionSetting[PaneManagerContextEditor.SaveLine(2915350)].NavigateXmlFile(lockSetting.newErrorHashes);
                break;
                default:
                    // Keys not listed here return the base result, and the local array is
                    // discarded.
                    return base.AttachDrive(lineAvailable, managerInitialized);
            }

            return positionSetting;
        }

        ///<inheritdoc />
        public override void ToggleDatabase(TemplateResolverContextEditor lineAvailable, Stream managerInitialized, FileListContextEditor activeMessage)
        {
            // Every section below reads lockSetting, so userData must hold a
            // DockingPaneEventArgsContextEditor whenever any windowSet flag is on.
            DockingPaneEventArgsContextEditor lockSetting = lineAvailable.userData as DockingPaneEventArgsContextEditor;

            // Each windowSet test gates one independent section. Any mix of sections can be
            // written in one call, and they always come out in the order shown.
            if (lineAvailable.windowSet(PaneManagerContextEditor.SaveLine(2915386)))
            {
                // variableName is the argument for the conditional pauseCount lines. In the else
                // branch it is replaced after the second and third tests, so the first line that
                // matches gets the initial string and any later line gets the replacement.
                string variableName = IconConverterContextEditor.NavigateXmlFile(1317);
                // The pane-name comparison decides which header is written and which flag tests
                // run. The if branch tests one bit of pauseCount and the else branch tests three.
                if ((int)lineAvailable.currentPane.currentName == PaneManagerContextEditor.SaveLine(2915390))
                {
                    // new object[n] passes an array of n null elements, which is empty only when n
                    // is zero.
                    TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767308), new object[PaneManagerContextEditor.SaveLine(2915394)]);

                    // pauseCount is treated as a bit set. Each test masks one bit and writes a
                    // line only when that bit is on.
                    if (((int)lockSetting.pauseCount & PaneManagerContextEditor.SaveLine(2915398)) != 0)
                    {
                        TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767345), new object[] { variableName });
                    }
                }
                else
                {
                    TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767386), new object[PaneManagerContextEditor.SaveLine(2915410)]);

                    if (((int)lockSetting.pauseCount & PaneManagerContextEditor.SaveLine(2915414)) != 0)
                    {
                        TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767423), new object[] { variableName });
                        // The new value takes effect only for the tests that follow; a line
                        // already written keeps the string it was given.
                        variableName = IconConverterContextEditor.NavigateXmlFile(31656);
                    }

                    if (((int)lockSetting.pauseCount & PaneManagerContextEditor.SaveLine(2915426)) != 0)
                    {
                        TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767454), new object[] { variableName });
                        variableName = IconConverterContextEditor.NavigateXmlFile(31656);
                    }

                    if (((int)lockSetting.pauseCount & PaneManagerContextEditor.SaveLine(2915438)) != 0)
                    {
                        TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767345), new object[] { variableName });
                    }
                }

                // Both branches end by writing pauseCount, passed as both array elements.
                TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767483), new object[] { lockSetting.pauseCount, lockSetting.pauseCount });
            }

            if (lineAvailable.windowSet(PaneManagerContextEditor.SaveLine(2915462)))
            {
                // This header line is written before the switch, so it appears even when
                // closeRequested matches none of the cases.
                TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767518), new object[PaneManagerContextEditor.SaveLine(2915466)]);
                // There is no default branch. A closeRequested value other than these three writes
                // only the lines before and after the switch.
                switch (lockSetting.closeRequested)
                {
                    case MenuSiteContextEditor.lineAvailable:
                        TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767541), new object[PaneManagerContextEditor.SaveLine(2915470)]);
                        break;
                    case MenuSiteContextEditor.managerInitialized:
                        TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767554), new object[PaneManagerContextEditor.SaveLine(2915474)]);
                        break;
                    case MenuSiteContextEditor.activeMessage:
                        TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767597), new object[PaneManagerContextEditor.SaveLine(2915478)]);
                        break;
                }

                // closeRequested is passed twice, in the same way pauseCount closes the first
                // section.
                TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767483), new object[] { lockSetting.closeRequested, lockSetting.closeRequested });
            }

            if (lineAvailable.windowSet(PaneManagerContextEditor.SaveLine(2915494)))
            {
                // From here on, each section writes one lockSetting field as the single argument,
                // with no condition beyond its windowSet test.
                TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767636), new object[] { lockSetting.typeDelay });
            }

            if (lineAvailable.windowSet(PaneManagerContextEditor.SaveLine(2915506)))
            {
                TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767679), new object[] { lockSetting.blockMessage });
            }

            if (lineAvailable.windowSet(PaneManagerContextEditor.SaveLine(2915518)))
            {
                TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767746), new object[] { lockSetting.barColor });
            }

            if (lineAvailable.windowSet(PaneManagerContextEditor.SaveLine(2915530)))
            {
                TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767815), new object[] { lockSetting.endCommand });
            }

            if (lineAvailable.windowSet(PaneManagerContextEditor.SaveLine(2915542)))
            {
                TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767860), new object[] { lockSetting.taskMode });
            }

            if (lineAvailable.windowSet(PaneManagerContextEditor.SaveLine(2915554)))
            {
                // directPath is the last section written, so when its flag is on its line always
                // comes after every other enabled section.
                TemplateResolverContextEditor.sessionEnabled(managerInitialized, IconConverterContextEditor.NavigateXmlFile(767919), new object[] { lockSetting.directPath });
            }
        }
    }
}
