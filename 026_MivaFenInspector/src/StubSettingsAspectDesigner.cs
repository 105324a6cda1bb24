/*
 * Reads, writes and prints a group of settings kept in a ProjectInfoAspectDesigner, which is
 * reached through the container's rx field. Publish takes an id and an array of values and stores
 * one value in the field that matches the id. After most stores it logs the id's bookmark and sets
 * bits in the container's rq flags. ReduceAspect does the reverse: it returns an array holding the
 * field that matches the id. SplitBookmark writes the selected fields as formatted text to a
 * stream, and each group of output depends on a variableInstance check.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Handles a fixed set of ids itself and passes every other id to
    /// XmlFileAttributeAspectDesigner, so the base class keeps handling whatever this override does
    /// not cover.
    /// </summary>
    internal class StubSettingsAspectDesigner : XmlFileAttributeAspectDesigner
    {
        public StubSettingsAspectDesigner()
        {
            
        }

        /// <summary>
        /// Stores one incoming value in the settings object and returns a bool. Ids that match no
        /// branch go to base.Publish unchanged. The ids for vj and vs return right after their
        /// store. Every other store falls through to the bookmark and flag step at the end.
        /// </summary>
        public override bool Publish(EmulatorProviderAspectDesigner firstContainer, NetworkEventArgsAspectDesigner activeAddress, ViewCollectionAspectDesigner[] userDataDisposed)
        {
            // firstContainer.rx must be a ProjectInfoAspectDesigner. Otherwise the as cast gives
            // null, and the first field access on a handled id throws NullReferenceException.
            ProjectInfoAspectDesigner lastColor = firstContainer.rx as ProjectInfoAspectDesigner;

            // The id is matched as an int, so it can be compared with the looked-up constants and
            // shifted into switch offsets.
            int property = (int)activeAddress;

            // Splits the ids into two ranges around a looked-up bound, and each half has its own
            // switch. An id exactly equal to the bound goes to the first half.
            if (property <= PaneScopeAspectDesigner.HideSolution(2913653))
            {
                if (property == PaneScopeAspectDesigner.HideSolution(2913657))
                {
                    // vk is only replaced when rs.generatorCache matches the expected value. If it
                    // doesn't match, nothing is stored, but control still reaches the bookmark and
                    // flag step below.
                    if ((int)firstContainer.rs.generatorCache == PaneScopeAspectDesigner.HideSolution(2913697))
                        lastColor.vk = (ToolbarInvokerAspectDesigner) userDataDisposed[PaneScopeAspectDesigner.HideSolution(2913701)].OrderPackage();
                }
                else if (property == PaneScopeAspectDesigner.HideSolution(2913661))
                {
                    if ((int)firstContainer.rs.generatorCache == PaneScopeAspectDesigner.HideSolution(2913705))
                        lastColor.vk = (ToolbarInvokerAspectDesigner) userDataDisposed[PaneScopeAspectDesigner.HideSolution(2913709)].OrderPackage();
                }
                else
                {
                    // Subtracting the base id turns three consecutive ids into cases 0, 1 and 2.
                    // For example, base+2 lands in case 2 and is stored in vn.
                    switch (property - PaneScopeAspectDesigner.HideSolution(2913665))
                    {
                        case 0:
                        {
                            lastColor.vm = userDataDisposed[PaneScopeAspectDesigner.HideSolution(2913713)].ReduceAspect();
                            break;
                        }
                        case 1:
                        {
                            // The value comes from HideSolution() and is cast to the
                            // AddinSetAspectDesigner type of vl. SplitBookmark later matches this
                            // field against three named members.
                            lastColor.vl = (AddinSetAspectDesigner) userDataDisposed[PaneScopeAspectDesigner.HideSolution(2913717)].HideSolution();
                            break;
                        }
                        case 2:
                        {
                            lastColor.vn = userDataDisposed[PaneScopeAspectDesigner.HideSolution(2913721)].ReduceAspect();
                            break;
                        }
                        default:
                        {
                            // Ids in the first range that are not among the handled offsets are
                            // left entirely to the base class, with no bookmark or flag change.
                            return base.Publish(firstContainer, activeAddress, userDataDisposed);
                        }
                    }
                }
            }
            else
            {
                // The second range uses its own base id. Offsets 0 to 3 fill vo, vp, vq and vr,
                // and all other offsets are tested against two single ids in the default branch.
                switch (property - PaneScopeAspectDesigner.HideSolution(2913669))
                {
                    case 0:
                    {
                        lastColor.vo = userDataDisposed[PaneScopeAspectDesigner.HideSolution(2913725)].ReduceAspect();
                        break;
                    }
                    case 1:
                    {
                        // vp is filled through the out parameter of versionToken, from the
                        // ToString() text of the array element, not from a direct cast. vr at
                        // offset 3 works the same way.
                        EmulatorProviderAspectDesigner.versionToken(out lastColor.vp, userDataDisposed[PaneScopeAspectDesigner.HideSolution(2913729)].ToString());
                        break;
                    }
                    case 2:
                    {
                        lastColor.vq = userDataDisposed[PaneScopeAspectDesigner.HideSolution(2913733)].ReduceAspect();
                        break;
                    }
                    case 3:
                    {
                        EmulatorProviderAspectDesigner.versionToken(out lastColor.vr, userDataDisposed[PaneScopeAspectDesigner.HideSolution(2913737)].ToString());
                        break;
                    }
                    default:
                    {
                        // Two single ids that the offset switch cannot reach are tested here. Both
                        // return straight away, so they skip the bookmark logging and the rq flag
                        // update.
                        if (property == PaneScopeAspectDesigner.HideSolution(2913673))
                        {
                            lastColor.vj = (PageOptionsAspectDesigner) userDataDisposed[PaneScopeAspectDesigner.HideSolution(2913681)].OrderPackage();
                            return PaneScopeAspectDesigner.HideSolution(2913685) != 0;
                        }
                        if (property == PaneScopeAspectDesigner.HideSolution(2913677))
                        {
                            // The element's a_ member is converted with as, so vs becomes null
                            // when a_ is not a DirectoryEditorAspectDesigner.
                            lastColor.vs = userDataDisposed[PaneScopeAspectDesigner.HideSolution(2913689)].a_ as EmulatorProviderAspectDesigner.DirectoryEditorAspectDesigner;
                            return PaneScopeAspectDesigner.HideSolution(2913693) != 0;
                        }
                        return base.Publish(firstContainer, activeAddress, userDataDisposed);
                    }
                }
            }

            // Looks up the bookmark entry for the id. When there is none, the method returns
            // early, and neither the log call nor the rq flag change happens.
            PartitionLayoutAspectDesigner marker = firstContainer.FreeActivator(activeAddress);
            if (marker != null)
                firstContainer.log(marker.InsertBookmark);
            else
                return PaneScopeAspectDesigner.HideSolution(2913741) != 0;

            // rq is treated as a bit set. ORing in a mask adds bits and never clears existing
            // ones, so calling Publish again for the same id leaves rq unchanged after the first
            // time.
            firstContainer.rq = (SymbolTreeAspectDesigner)((int)firstContainer.rq | PaneScopeAspectDesigner.HideSolution(2913745));

            return PaneScopeAspectDesigner.HideSolution(2913749) != 0;
        }

        /// <summary>
        /// Builds a result array for a single id, with only the slot for the matching field filled
        /// from the settings object. Ids that are not handled return base.ReduceAspect instead.
        /// </summary>
        public override ViewCollectionAspectDesigner[] ReduceAspect(EmulatorProviderAspectDesigner firstContainer, NetworkEventArgsAspectDesigner activeAddress)
        {
            ProjectInfoAspectDesigner lastColor = firstContainer.rx as ProjectInfoAspectDesigner;

            // The array length comes from a looked-up constant and is the same for every handled
            // id. Only the slot chosen by the matching branch gets a value.
            ViewCollectionAspectDesigner[] lineHighLight = new ViewCollectionAspectDesigner[PaneScopeAspectDesigner.HideSolution(2913753)];

            int property = (int)activeAddress;

            if (property <= PaneScopeAspectDesigner.HideSolution(2913757))
            {
                // One unsigned compare tests both ends of a range. An id below the start wraps to
                // a very large uint. For example, with start 10 and width 1, id 9 gives 4294967295
                // and is rejected, while id 11 gives 1 and is accepted into the vk slot.
                if ((uint)(property - PaneScopeAspectDesigner.HideSolution(2913761)) <= (uint)PaneScopeAspectDesigner.HideSolution(2913765))
                {
                    lineHighLight[PaneScopeAspectDesigner.HideSolution(2913793)]
                        .BuildDomain((object)lastColor.vk);
                }
                else
                {
                    // Same offset scheme as in Publish: cases 0 to 2 return vm, vl and vn, and any
                    // other offset goes to the base class.
                    switch (property - PaneScopeAspectDesigner.HideSolution(2913769))
                    {
                        case 0:
                        {
                            lineHighLight[PaneScopeAspectDesigner.HideSolution(2913797)]
                                .BuildDomain((object)lastColor.vm);
                            break;
                        }
                        case 1:
                        {
                            lineHighLight[PaneScopeAspectDesigner.HideSolution(2913801)]
                                .BuildDomain((object)lastColor.vl);
                            break;
                        }
                        case 2:
                        {
                            lineHighLight[PaneScopeAspectDesigner.HideSolution(2913805)]
                                .BuildDomain((object)lastColor.vn);
                            break;
                        }
                        default:
                        {
                            return base.ReduceAspect(firstContainer, activeAddress);
                        }
                    }
                }
            }
            else
            {
                switch (property - PaneScopeAspectDesigner.HideSolution(2913773))
                {
                    case 0:
                    {
                        lineHighLight[PaneScopeAspectDesigner.HideSolution(2913809)]
                            .BuildDomain((object)lastColor.vo);
                        break;
                    }
                    case 1:
                    {
                        // vp and vr are passed without the (object) cast used for the other
                        // fields, so the BuildDomain overload is chosen from their own declared
                        // type.
                        lineHighLight[PaneScopeAspectDesigner.HideSolution(2913813)]
                            .BuildDomain(lastColor.vp);
                        break;
                    }
                    case 2:
                    {
                        lineHighLight[PaneScopeAspectDesigner.HideSolution(2913817)]
                            .BuildDomain((object)lastColor.vq);
                        break;
                    }
                    case 3:
                    {
                        lineHighLight[PaneScopeAspectDesigner.HideSolution(2913821)]
                            .BuildDomain(lastColor.vr);
                        break;
                    }
                    default:
                    {
                        // The two single ids handled here return vj and vs. They break to the
                        // shared return, and anything else is sent to the base class.
                        if (property == PaneScopeAspectDesigner.HideSolution(2913777))
                        {
                            lineHighLight[PaneScopeAspectDesigner.HideSolution(2913785)]
                                .BuildDomain((object)lastColor.vj);
                            break;
                        }
                        if (property == PaneScopeAspectDesigner.HideSolution(2913781))
                        {
                            lineHighLight[PaneScopeAspectDesigner.HideSolution(2913789)]
                                .BuildDomain(lastColor.vs);
                            break;
                        }
                        return base.ReduceAspect(firstContainer, activeAddress);
                    }
                }
            }

            // Only reached after a handled id has filled its slot. The base class results are
            // returned directly from inside the switches.
            return lineHighLight;
        }

        /// <summary>
        /// Writes the settings to activeAddress as formatted lines, each through
        /// EmulatorProviderAspectDesigner.lastColor with a format string looked up by
        /// ImageOptionsAspectDesigner.BuildDomain. Each block is written only when its
        /// variableInstance check on the container passes, and the blocks always come out in the
        /// order below.
        /// </summary>
        public override void SplitBookmark(EmulatorProviderAspectDesigner firstContainer, Stream activeAddress, ActivityListAspectDesigner userDataDisposed)
        {
            ProjectInfoAspectDesigner lastColor = firstContainer.rx as ProjectInfoAspectDesigner;

            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2913825)))
            {
                // firstItem is the leading argument for the first flag line written. Later flag
                // lines may get a different string after it is replaced further down.
                String firstItem = ImageOptionsAspectDesigner.BuildDomain(1317);

                // The rs.generatorCache value picks between two layouts. One writes a single
                // optional flag line, and the other tests three bits of vk separately.
                if ((int)firstContainer.rs.generatorCache == PaneScopeAspectDesigner.HideSolution(2913829))
                {
                    EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766214), new object[PaneScopeAspectDesigner.HideSolution(2913833)]);

                    // vk is treated as a bit mask. Each line is written only when its bit is set,
                    // so a vk of zero writes only the heading line of this layout.
                    if (((int)lastColor.vk & PaneScopeAspectDesigner.HideSolution(2913837)) != 0)
                    {
                        object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2913841)];
                        arguments[PaneScopeAspectDesigner.HideSolution(2913845)] = firstItem;
                        EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766251), arguments);
                    }
                }
                else
                {
                    EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766292), new object[PaneScopeAspectDesigner.HideSolution(2913849)]);

                    if (((int)lastColor.vk & PaneScopeAspectDesigner.HideSolution(2913853)) != 0)
                    {
                        object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2913857)];
                        arguments[PaneScopeAspectDesigner.HideSolution(2913861)] = firstItem;
                        EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766329), arguments);
                        // Once one flag line has been written, firstItem is replaced, so any later
                        // flag line in this layout gets the replacement as its leading argument
                        // instead of the first string.
                        firstItem = ImageOptionsAspectDesigner.BuildDomain(31343);
                    }
                    if (((int)lastColor.vk & PaneScopeAspectDesigner.HideSolution(2913865)) != 0)
                    {
                        object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2913869)];
                        arguments[PaneScopeAspectDesigner.HideSolution(2913873)] = firstItem;
                        EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766360), arguments);
                        firstItem = ImageOptionsAspectDesigner.BuildDomain(31343);
                    }
                    // Unlike the two checks above, this one does not replace firstItem afterwards,
                    // and it reuses the same format as the first layout's single flag line.
                    if (((int)lastColor.vk & PaneScopeAspectDesigner.HideSolution(2913877)) != 0)
                    {
                        object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2913881)];
                        arguments[PaneScopeAspectDesigner.HideSolution(2913885)] = firstItem;
                        EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766251), arguments);
                    }
                }

                // After either layout, vk is written once more, filling two argument slots, with a
                // format that the vl block also uses below.
                object[] flagArguments = new object[PaneScopeAspectDesigner.HideSolution(2913889)];
                flagArguments[PaneScopeAspectDesigner.HideSolution(2913893)] = lastColor.vk;
                flagArguments[PaneScopeAspectDesigner.HideSolution(2913897)] = lastColor.vk;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766389), flagArguments);
            }

            // Writes a heading, then one line chosen by the value of vl, then the raw vl value in
            // the shared format.
            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2913901)))
            {
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766424), new object[PaneScopeAspectDesigner.HideSolution(2913905)]);

                // There is no default branch, so a vl value other than the three named members
                // writes no line here. The raw value is still written below.
                switch (lastColor.vl)
                {
                    case AddinSetAspectDesigner.firstContainer:
                        EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766447), new object[PaneScopeAspectDesigner.HideSolution(2913909)]);
                        break;
                    case AddinSetAspectDesigner.activeAddress:
                        EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766460), new object[PaneScopeAspectDesigner.HideSolution(2913913)]);
                        break;
                    case AddinSetAspectDesigner.userDataDisposed:
                        EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766503), new object[PaneScopeAspectDesigner.HideSolution(2913917)]);
                        break;
                }

                // vl fills two argument slots, in the same pattern as the vk summary above.
                object[] modeArguments = new object[PaneScopeAspectDesigner.HideSolution(2913921)];
                modeArguments[PaneScopeAspectDesigner.HideSolution(2913925)] = lastColor.vl;
                modeArguments[PaneScopeAspectDesigner.HideSolution(2913929)] = lastColor.vl;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766389), modeArguments);
            }

            // The remaining blocks each write one field, vm, vn, vo, vp, vq and vr in that order.
            // Each uses a one-value argument array and its own format, and each depends on its own
            // variableInstance check.
            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2913933)))
            {
                object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2913937)];
                arguments[PaneScopeAspectDesigner.HideSolution(2913941)] = lastColor.vm;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766542), arguments);
            }

            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2913945)))
            {
                object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2913949)];
                arguments[PaneScopeAspectDesigner.HideSolution(2913953)] = lastColor.vn;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766585), arguments);
            }

            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2913957)))
            {
                object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2913961)];
                arguments[PaneScopeAspectDesigner.HideSolution(2913965)] = lastColor.vo;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766652), arguments);
            }

            // vp is the field filled by versionToken in Publish. Here it is passed to the format
            // as the value stored there, not as the original element text.
            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2913969)))
            {
                object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2913973)];
                arguments[PaneScopeAspectDesigner.HideSolution(2913977)] = lastColor.vp;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766721), arguments);
            }

            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2913981)))
            {
                object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2913985)];
                arguments[PaneScopeAspectDesigner.HideSolution(2913989)] = lastColor.vq;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766766), arguments);
            }

            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2913993)))
            {
                object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2913997)];
                arguments[PaneScopeAspectDesigner.HideSolution(2914001)] = lastColor.vr;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766825), arguments);
            }
        }
    }
}
