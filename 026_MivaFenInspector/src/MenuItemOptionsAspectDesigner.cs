/*
 * Reads and writes per-item settings on the ResourceManagerAspectDesigner held in an emulator's rx
 * field, keyed by a NetworkEventArgsAspectDesigner value. Publish stores incoming
 * ViewCollectionAspectDesigner arguments into the matching field, ReduceAspect packs the same
 * fields back into a new argument array, and SplitBookmark writes selected fields to a stream.
 * Values these switches do not handle go to the XmlFileAttributeAspectDesigner base. Every method
 * casts rx without a check, so rx must hold a ResourceManagerAspectDesigner before any of them is
 * called.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace MivaFen.Inspector
{
    internal class MenuItemOptionsAspectDesigner : XmlFileAttributeAspectDesigner
    {
        public MenuItemOptionsAspectDesigner()
        { }

        /// <summary>
        /// Cases that end in break fall through to the shared tail after the switch, which looks
        /// the value up with FreeActivator, logs its InsertBookmark and sets a flag in rq. Cases
        /// that return skip that tail, so ChildNode, ClearAspect, InitConditions, ProductPackage,
        /// FromValue and unhandled values never touch rq here.
        /// </summary>
        public override Boolean Publish(EmulatorProviderAspectDesigner firstContainer, NetworkEventArgsAspectDesigner activeAddress, ViewCollectionAspectDesigner[] userDataDisposed)
        {
            ResourceManagerAspectDesigner firstKeyUnicode = (ResourceManagerAspectDesigner)firstContainer.rx;
            switch (activeAddress)
            {
                case NetworkEventArgsAspectDesigner.DebugHandler:
                {
                    // The length comes from one argument and the bytes from another; a zero length
                    // returns at once and leaves the current buffer and handlerLength as they
                    // were.
                    Int32 bitmap = userDataDisposed[PaneScopeAspectDesigner.HideSolution(2917305)].ReduceAspect();
                    if (bitmap == 0)
                    {
                        return PaneScopeAspectDesigner.HideSolution(2917309) != 0;
                    }
                    // A fresh buffer of exactly bitmap bytes replaces fontPosition and
                    // handlerLength is set to the same count, so the two agree after this case;
                    // Buffer.BlockCopy throws if the array from FormatPackage holds fewer than
                    // bitmap bytes past the source offset.
                    firstKeyUnicode.fontPosition = new Byte[bitmap];
                    Buffer.BlockCopy(userDataDisposed[PaneScopeAspectDesigner.HideSolution(2917313)].FormatPackage(), PaneScopeAspectDesigner.HideSolution(2917317), firstKeyUnicode.fontPosition, PaneScopeAspectDesigner.HideSolution(2917321), bitmap);
                    firstKeyUnicode.handlerLength = bitmap;
                    firstContainer.log(PaneScopeAspectDesigner.HideSolution(2917325));
                    break;
                }

                case NetworkEventArgsAspectDesigner.ChildNode:
                {
                    firstKeyUnicode.childKeywords = userDataDisposed[PaneScopeAspectDesigner.HideSolution(2917329)].ReduceAspect();
                    return PaneScopeAspectDesigner.HideSolution(2917333) != 0;
                }

                case NetworkEventArgsAspectDesigner.ClearAspect:
                {
                    // The new value is stored before currentNode runs so that call sees it.
                    firstKeyUnicode.nextColor = (ContextManagerAspectDesigner)userDataDisposed[PaneScopeAspectDesigner.HideSolution(2917337)].OrderPackage();
                    firstKeyUnicode.currentNode();
                    return PaneScopeAspectDesigner.HideSolution(2917341) != 0;
                }

                case NetworkEventArgsAspectDesigner.InitConditions:
                {
                    // The base class handles the value itself, and currentNode then runs whatever
                    // flag the base returned.
                    Boolean flag = base.Publish(firstContainer, activeAddress, userDataDisposed);
                    firstKeyUnicode.currentNode();
                    return flag;
                }

                case NetworkEventArgsAspectDesigner.ProductPackage:
                {
                    firstKeyUnicode.firstManager = (IconSiteAspectDesigner)userDataDisposed[PaneScopeAspectDesigner.HideSolution(2917345)].OrderPackage();
                    return PaneScopeAspectDesigner.HideSolution(2917349) != 0;
                }

                case NetworkEventArgsAspectDesigner.FromValue:
                {
                    // logSet is assigned before the base handles the value, so the base call
                    // already sees it.
                    firstKeyUnicode.logSet = PaneScopeAspectDesigner.HideSolution(2917353) != 0;
                    return base.Publish(firstContainer, activeAddress, userDataDisposed);
                }

                case NetworkEventArgsAspectDesigner.RequestValue:
                {
                    firstKeyUnicode.xp = userDataDisposed[PaneScopeAspectDesigner.HideSolution(2917357)].ReduceAspect();
                    break;
                }

                case NetworkEventArgsAspectDesigner.ControlTransferRequest:
                {
                    // xq is filled through versionToken from the argument's string form rather
                    // than from ReduceAspect; FoundIcon does the same for xs.
                    EmulatorProviderAspectDesigner.versionToken(out firstKeyUnicode.xq, userDataDisposed[PaneScopeAspectDesigner.HideSolution(2917361)].ToString());
                    break;
                }

                case NetworkEventArgsAspectDesigner.NewClickUri:
                {
                    firstKeyUnicode.xr = userDataDisposed[PaneScopeAspectDesigner.HideSolution(2917365)].ReduceAspect();
                    break;
                }

                case NetworkEventArgsAspectDesigner.FoundIcon:
                {
                    EmulatorProviderAspectDesigner.versionToken(out firstKeyUnicode.xs, userDataDisposed[PaneScopeAspectDesigner.HideSolution(2917369)].ToString());
                    break;
                }

                default:
                {
                    return base.Publish(firstContainer, activeAddress, userDataDisposed);
                }
            }

            // A null lookup returns before anything is logged and before rq changes, even though
            // the field in the switch has already been written.
            PartitionLayoutAspectDesigner sumOfProducts = firstContainer.FreeActivator(activeAddress);

            if (sumOfProducts != null)
            {
                firstContainer.log(sumOfProducts.InsertBookmark);
            }
            else
            {
                return PaneScopeAspectDesigner.HideSolution(2917373) != 0;
            }

            // The flag is combined into rq with OR, so flags set earlier stay set.
            firstContainer.rq |= (SymbolTreeAspectDesigner)PaneScopeAspectDesigner.HideSolution(2917377);

            return PaneScopeAspectDesigner.HideSolution(2917381) != 0;
        }

        /// <summary>
        /// Mirrors Publish: each handled value gets a new array whose elements carry the fields
        /// Publish stores for it, for example handlerLength and fontPosition for DebugHandler.
        /// InitConditions and FromValue, which Publish partly handles itself, are not listed here
        /// and go straight to the base.
        /// </summary>
        public override ViewCollectionAspectDesigner[] ReduceAspect(EmulatorProviderAspectDesigner firstContainer, NetworkEventArgsAspectDesigner activeAddress)
        {
            ResourceManagerAspectDesigner firstKeyUnicode = (ResourceManagerAspectDesigner)firstContainer.rx;
            ViewCollectionAspectDesigner[] subContext = null;

            switch (activeAddress)
            {
                case NetworkEventArgsAspectDesigner.DebugHandler:
                {
                    // Elements are used right after the array is created without being assigned,
                    // so this relies on ViewCollectionAspectDesigner being a value type that
                    // BuildDomain fills in place; with a reference type the elements would be
                    // null.
                    subContext = new ViewCollectionAspectDesigner[PaneScopeAspectDesigner.HideSolution(2917405)];
                    subContext[PaneScopeAspectDesigner.HideSolution(2917409)].BuildDomain(firstKeyUnicode.handlerLength);
                    subContext[PaneScopeAspectDesigner.HideSolution(2917413)].BuildDomain(firstKeyUnicode.fontPosition);
                    break;
                }

                case NetworkEventArgsAspectDesigner.ChildNode:
                {
                    subContext = new ViewCollectionAspectDesigner[PaneScopeAspectDesigner.HideSolution(2917417)];
                    subContext[PaneScopeAspectDesigner.HideSolution(2917421)].BuildDomain(firstKeyUnicode.childKeywords);
                    break;
                }

                case NetworkEventArgsAspectDesigner.ClearAspect:
                {
                    subContext = new ViewCollectionAspectDesigner[PaneScopeAspectDesigner.HideSolution(2917425)];
                    subContext[PaneScopeAspectDesigner.HideSolution(2917429)].BuildDomain(firstKeyUnicode.nextColor);
                    break;
                }

                case NetworkEventArgsAspectDesigner.ProductPackage:
                {
                    subContext = new ViewCollectionAspectDesigner[PaneScopeAspectDesigner.HideSolution(2917433)];
                    subContext[PaneScopeAspectDesigner.HideSolution(2917437)].BuildDomain(firstKeyUnicode.firstManager);
                    break;
                }

                case NetworkEventArgsAspectDesigner.ToScreen:
                {
                    // ToScreen first runs the private static helper below against the emulator and
                    // only then lets the base build the array.
                    MenuItemOptionsAspectDesigner.firstContainer(firstContainer);
                    return base.ReduceAspect(firstContainer, activeAddress);
                }

                case NetworkEventArgsAspectDesigner.RequestValue:
                {
                    subContext = new ViewCollectionAspectDesigner[PaneScopeAspectDesigner.HideSolution(2917441)];
                    subContext[PaneScopeAspectDesigner.HideSolution(2917445)].BuildDomain(firstKeyUnicode.xp);
                    break;
                }

                case NetworkEventArgsAspectDesigner.ControlTransferRequest:
                {
                    subContext = new ViewCollectionAspectDesigner[PaneScopeAspectDesigner.HideSolution(2917449)];
                    subContext[PaneScopeAspectDesigner.HideSolution(2917453)].BuildDomain(firstKeyUnicode.xq);
                    break;
                }

                case NetworkEventArgsAspectDesigner.NewClickUri:
                {
                    subContext = new ViewCollectionAspectDesigner[PaneScopeAspectDesigner.HideSolution(2917457)];
                    subContext[PaneScopeAspectDesigner.HideSolution(2917461)].BuildDomain(firstKeyUnicode.xr);
                    break;
                }

                case NetworkEventArgsAspectDesigner.FoundIcon:
                {
                    subContext = new ViewCollectionAspectDesigner[PaneScopeAspectDesigner.HideSolution(2917465)];
                    subContext[PaneScopeAspectDesigner.HideSolution(2917469)].BuildDomain(firstKeyUnicode.xs);
                    break;
                }

                default:
                {
                    return base.ReduceAspect(firstContainer, activeAddress);
                }
            }

            return subContext;
        }

        /// <summary>
        /// Each of the five fields, handlerLength, xp, xq, xr and xs, is written only if
        /// variableInstance accepts its own test value, so any subset may appear. Each write passes
        /// lastColor the stream, a format string from ImageOptionsAspectDesigner.BuildDomain and a
        /// values array holding that field.
        /// </summary>
        public override void SplitBookmark(EmulatorProviderAspectDesigner firstContainer, Stream activeAddress, ActivityListAspectDesigner userDataDisposed)
        {
            ResourceManagerAspectDesigner firstKeyUnicode = (ResourceManagerAspectDesigner)firstContainer.rx;

            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2917473)))
            {
                Object[] values = new Object[PaneScopeAspectDesigner.HideSolution(2917477)];
                values[PaneScopeAspectDesigner.HideSolution(2917481)] = firstKeyUnicode.handlerLength;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(769446), values);
            }

            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2917485)))
            {
                Object[] values = new Object[PaneScopeAspectDesigner.HideSolution(2917489)];
                values[PaneScopeAspectDesigner.HideSolution(2917493)] = firstKeyUnicode.xp;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766652), values);
            }

            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2917497)))
            {
                Object[] values = new Object[PaneScopeAspectDesigner.HideSolution(2917501)];
                values[PaneScopeAspectDesigner.HideSolution(2917505)] = firstKeyUnicode.xq;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766721), values);
            }

            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2917509)))
            {
                Object[] values = new Object[PaneScopeAspectDesigner.HideSolution(2917513)];
                values[PaneScopeAspectDesigner.HideSolution(2917517)] = firstKeyUnicode.xr;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766766), values);
            }

            if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2917521)))
            {
                Object[] values = new Object[PaneScopeAspectDesigner.HideSolution(2917525)];
                values[PaneScopeAspectDesigner.HideSolution(2917529)] = firstKeyUnicode.xs;
                EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(766825), values);
            }
        }

        /// <summary>
        /// Always calls activeAddress on the resource manager. Only when
        /// colorAvailable.DisableDrive is set, logSet is false and rs.userDataID equals the given
        /// value does it assign logSet and go on toward BuildIcon.
        /// </summary>
        private static void firstContainer(EmulatorProviderAspectDesigner firstContainer)
        {
            ResourceManagerAspectDesigner firstKeyUnicode = (ResourceManagerAspectDesigner)firstContainer.rx;

            firstKeyUnicode.activeAddress(PaneScopeAspectDesigner.HideSolution(2917533) != 0, PaneScopeAspectDesigner.HideSolution(2917537) != 0);

            if (firstKeyUnicode.colorAvailable.DisableDrive && !firstKeyUnicode.logSet && ((Int32)firstContainer.rs.userDataID == PaneScopeAspectDesigner.HideSolution(2917541)))
            {
                // logSet is written before the checks below, so it keeps its new value even when
                // EnableStore or UnregisterNode fails and the method returns early.
                firstKeyUnicode.logSet = PaneScopeAspectDesigner.HideSolution(2917545) != 0;

                // AllocateBitmap decides which of EnableStore or UnregisterNode must succeed; a
                // false result from that call skips BuildIcon and the write to ru.
                if (firstContainer.AllocateBitmap())
                {
                    if (!firstContainer.EnableStore(PaneScopeAspectDesigner.HideSolution(2917549)))
                    {
                        return;
                    }
                }
                else
                {
                    if (!firstContainer.UnregisterNode(PaneScopeAspectDesigner.HideSolution(2917553)))
                    {
                        return;
                    }
                }

                Object[] values = new Object[PaneScopeAspectDesigner.HideSolution(2917561)];
                values[PaneScopeAspectDesigner.HideSolution(2917565)] = firstKeyUnicode.lastData;
                values[PaneScopeAspectDesigner.HideSolution(2917569)] = firstKeyUnicode.parentData;

                // lastData and parentData are passed as the values for BuildIcon, and ru is set
                // after the call whatever BuildIcon returns.
                Boolean flag = firstContainer.BuildIcon((NetworkEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2917557), values);

                firstContainer.ru = PaneScopeAspectDesigner.HideSolution(2917573);
            }
        }
    }
}
