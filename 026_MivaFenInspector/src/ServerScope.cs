/*
 * Declares two unrelated types. AssemblyStream is an abstract base holding three MenuType slots, a
 * DockingPaneType target, a PackageSet whose four members start equal, and several range-checked
 * settings. Its UnregisterContext walks a byte array as consecutive segments, calling
 * syncObject.RebuildAddin on selected ones and returning the total advance. Its ClearQueue turns
 * values masked out of an integer into run lengths, written backward into a byte array.
 * ServerScope stores a char, an int and a byte array, and RebuildAddin totals that array.
 */
using System;

namespace MivaFen.Inspector
{
    public abstract class AssemblyStream
    {
        /// <summary>
        /// Receives the RebuildAddin calls made by UnregisterContext and backs the EditMenuItem
        /// property.
        /// </summary>
        internal DockingPaneType syncObject;
        protected double managerSet;
        internal double nextVersion;
        protected MenuType activeWindow;
        protected MenuType cancelSet;
        protected MenuType keywordsCollection;
        protected string logAvailable;
        /// <summary>
        /// Backs CopyRegistry, AttachReference, CopyMenu and IncreaseCommand. ChangePath returns
        /// this same instance, so assigning its members through ChangePath changes what those four
        /// properties return.
        /// </summary>
        private PackageSet uriLength;
        protected double reasonToken;
        protected double nextWindow;

        public AssemblyStream()
        {
            // The three MenuType slots start as PackageSerializer instances built from constant
            // byte triples. The setters of FindServer, SelectTreeNode and LoadQueue can replace
            // them.
            activeWindow = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1263717), (byte)PaneManagerContextEditor.SaveLine(1263721), (byte)PaneManagerContextEditor.SaveLine(1263725));
            cancelSet = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1263729), (byte)PaneManagerContextEditor.SaveLine(1263733), (byte)PaneManagerContextEditor.SaveLine(1263737));
            keywordsCollection = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1263741), (byte)PaneManagerContextEditor.SaveLine(1263745), (byte)PaneManagerContextEditor.SaveLine(1263749));
            syncObject = new DockingPaneType();
            reasonToken = PaneManagerContextEditor.AttachDrive(1263753);
            nextWindow = PaneManagerContextEditor.AttachDrive(1263761);
            uriLength = new PackageSet();
            // This chained assignment gives all four PackageSet members the same constant.
            uriLength.ReplaceComponent = uriLength.AttachDrive = uriLength.ToggleDatabase = uriLength.EditConfig = PaneManagerContextEditor.AttachDrive(1263769);
        }

        internal NetworkSet EditMenuItem
        {
            get
            {
                return syncObject.NavigateXmlFile;
            }
            set
            {
                syncObject.NavigateXmlFile = value;
            }
        }

        internal double CopyRegistry
        {
            get
            {
                return uriLength.ReplaceComponent;
            }
        }

        internal double AttachReference
        {
            get
            {
                return uriLength.AttachDrive;
            }
        }

        internal double CopyMenu
        {
            get
            {
                return uriLength.ToggleDatabase;
            }
        }

        internal double IncreaseCommand
        {
            get
            {
                return uriLength.EditConfig;
            }
        }

        internal double CloneMemory
        {
            get
            {
                return managerSet;
            }
            set
            {
                managerSet = value;
            }
        }

        internal double AddDockingPane
        {
            get
            {
                return nextVersion;
            }
            set
            {
                nextVersion = value;
            }
        }

        /// <summary>
        /// EnableProject and UpdateWindow delegate to the virtual GenerateBuilder and
        /// ReduceOptions, so subclasses change these values by overriding those methods.
        /// </summary>
        public double EnableProject
        {
            get
            {
                return GenerateBuilder();
            }
        }

        public double UpdateWindow
        {
            get
            {
                return ReduceOptions();
            }
        }

        public MenuType FindServer
        {
            get
            {
                return activeWindow;
            }
            set
            {
                activeWindow = value;
            }
        }

        public MenuType SelectTreeNode
        {
            get
            {
                return cancelSet;
            }
            set
            {
                cancelSet = value;
            }
        }

        public MenuType LoadQueue
        {
            get
            {
                return keywordsCollection;
            }
            set
            {
                keywordsCollection = value;
            }
        }

        public string CloseDockingPane
        {
            get
            {
                return logAvailable;
            }
            set
            {
                // The virtual SelectMenu is compared with a constant to decide on rejection. The
                // base SelectMenu ignores its argument, so the base class rejects either every
                // string or none. A rejected value leaves logAvailable unchanged.
                if ((SelectMenu(value) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1263593))
                {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(1674), IconConverterContextEditor.NavigateXmlFile(53188));
                }

                logAvailable = value;
            }
        }

        public PackageSet ChangePath
        {
            get
            {
                return uriLength;
            }
        }

        public double ExtractBitmap
        {
            get
            {
                return reasonToken;
            }
            set
            {
                // NaN makes value <= limit false, so NaN follows the same path as a value above
                // the limit.
                if ((!(value <= PaneManagerContextEditor.AttachDrive(1263597)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1263605))
                {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(53313), IconConverterContextEditor.NavigateXmlFile(53334));
                }

                reasonToken = value;
            }
        }

        public virtual double PublishNode
        {
            get
            {
                return nextWindow;
            }
            set
            {
                // Same limit logic as ExtractBitmap, but this property is virtual, and an override
                // replaces the whole check.
                if ((!(value <= PaneManagerContextEditor.AttachDrive(1263609)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1263617))
                {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(53431), IconConverterContextEditor.NavigateXmlFile(53452));
                }

                nextWindow = value;
            }
        }

        protected virtual void RegisterProcess()
        {
        }

        protected virtual double GenerateBuilder()
        {
            return PaneManagerContextEditor.AttachDrive(1263621);
        }

        protected virtual double ReduceOptions()
        {
            return PaneManagerContextEditor.AttachDrive(1263629);
        }

        protected internal virtual bool SelectMenu(string lineAvailable)
        {
            return PaneManagerContextEditor.SaveLine(1263637) != 0;
        }

        protected internal virtual void NavigateActivity()
        {
        }

        /// <summary>
        /// The base version ignores all five arguments and returns a constant.
        /// </summary>
        internal virtual double DisableToolbar(char lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable)
        {
            return PaneManagerContextEditor.AttachDrive(1263641);
        }

        /// <summary>
        /// Treats each visited byte times lastPropStore as a segment length, starting at the
        /// running position managerInitialized. When draw is set, syncObject.RebuildAddin receives
        /// that start, activeMessage, the length, childVariable and cancelSet. Example: if the loop
        /// visits bytes {2,3} with lastPropStore 1.5, the advance is 2×1.5 + 3×1.5 = 7.5, whatever
        /// draw is.
        /// </summary>
        protected internal double UnregisterContext(byte[] lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, bool messageCollection)
        {
            double start = managerInitialized;
            bool draw = messageCollection;
            for (int index = PaneManagerContextEditor.SaveLine(1263649); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(1263657))
            {
                if (draw)
                {
                    syncObject.RebuildAddin(managerInitialized, activeMessage, lineAvailable[index] * lastPropStore, childVariable, cancelSet);
                }

                managerInitialized += lineAvailable[index] * lastPropStore;
                // draw is recomputed from its previous value by comparison with a constant, so
                // whether segments alternate depends on that constant. messageCollection only sets
                // the state for the first visited byte.
                draw = (draw ? 1 : 0) == PaneManagerContextEditor.SaveLine(1263653);
            }

            // Subtracting start yields the advance, because managerInitialized was reused as the
            // running position.
            return managerInitialized - start;
        }

        /// <summary>
        /// Fills result from the end backward: first an optional trailing lastPropStore byte, then
        /// one length per run of equal masked values. Too many runs push position below zero and
        /// throw IndexOutOfRangeException, while fewer runs leave leading zeros. Because runLength
        /// is a byte, a run longer than 255 steps wraps.
        /// </summary>
        protected internal byte[] ClearQueue(int lineAvailable, byte managerInitialized, int activeMessage, byte lastPropStore)
        {
            // One extra slot is reserved at the end for lastPropStore only when it passes the size
            // test; position then starts just before that slot.
            byte[] result = new byte[lastPropStore > PaneManagerContextEditor.SaveLine(1263661) ? activeMessage + PaneManagerContextEditor.SaveLine(1263665) : activeMessage];
            int position = result.Length - PaneManagerContextEditor.SaveLine(1263669);
            if (lastPropStore > PaneManagerContextEditor.SaveLine(1263673))
            {
                result[position] = lastPropStore;
                position -= PaneManagerContextEditor.SaveLine(1263677);
            }

            byte runLength = (byte)PaneManagerContextEditor.SaveLine(1263681);
            int previous = lineAvailable & PaneManagerContextEditor.SaveLine(1263685);
            for (int bit = PaneManagerContextEditor.SaveLine(1263689); bit < managerInitialized; bit += PaneManagerContextEditor.SaveLine(1263713))
            {
                // The shift amount is masked with a constant, so once bit exceeds that mask the
                // same positions are read again.
                int current = lineAvailable >> (bit & PaneManagerContextEditor.SaveLine(1263693)) & PaneManagerContextEditor.SaveLine(1263697);
                if (current == previous)
                {
                    runLength = (byte)(runLength + PaneManagerContextEditor.SaveLine(1263701));
                }
                else
                {
                    // A change of value stores the finished run and restarts the count from a
                    // constant.
                    result[position] = runLength;
                    position -= PaneManagerContextEditor.SaveLine(1263705);
                    runLength = (byte)PaneManagerContextEditor.SaveLine(1263709);
                }

                previous = current;
            }

            // The last run is never stored inside the loop, so it is written here. This write
            // happens even when managerInitialized is zero, and it then stores the initial
            // runLength.
            result[position] = runLength;
            return result;
        }
    }

    /// <summary>
    /// Holder for a char, an int and a byte array, exposed through ReplaceComponent, AttachDrive
    /// and ToggleDatabase; IconHelper overrides its RebuildAddin.
    /// </summary>
    internal class ServerScope
    {
        protected char lineAvailable;
        protected int managerInitialized;
        protected byte[] activeMessage;

        internal ServerScope()
        {
        }

        internal ServerScope(char lineAvailable, int managerInitialized, byte[] activeMessage)
        {
            this.lineAvailable = lineAvailable;
            this.managerInitialized = managerInitialized;
            this.activeMessage = activeMessage;
        }

        internal char ReplaceComponent
        {
            get
            {
                return lineAvailable;
            }
            set
            {
                lineAvailable = value;
            }
        }

        internal int AttachDrive
        {
            get
            {
                return managerInitialized;
            }
            set
            {
                managerInitialized = value;
            }
        }

        /// <summary>
        /// The getter returns the stored array itself, so a caller that changes its elements
        /// changes what RebuildAddin adds up.
        /// </summary>
        internal byte[] ToggleDatabase
        {
            get
            {
                return activeMessage;
            }
            set
            {
                activeMessage = value;
            }
        }

        /// <summary>
        /// With no array, the starting constant is returned. When the argument equals a constant,
        /// raw byte values are added. Otherwise each byte above a threshold adds argument × unit,
        /// and every other byte adds unit. Example: with argument 3, unit u, and three visited
        /// bytes of which two pass the threshold, the result is start + 3u + 3u + u.
        /// </summary>
        internal virtual double RebuildAddin(double lineAvailable)
        {
            double total = PaneManagerContextEditor.AttachDrive(1264073);
            double unit = PaneManagerContextEditor.AttachDrive(1264081);
            if (activeMessage != null)
            {
                if (lineAvailable == PaneManagerContextEditor.AttachDrive(1264089))
                {
                    for (int index = PaneManagerContextEditor.SaveLine(1264097); index < activeMessage.Length; index += PaneManagerContextEditor.SaveLine(1264101))
                    {
                        total += activeMessage[index];
                    }
                }
                else
                {
                    for (int index = PaneManagerContextEditor.SaveLine(1264105); index < activeMessage.Length; index += PaneManagerContextEditor.SaveLine(1264113))
                    {
                        if (activeMessage[index] > PaneManagerContextEditor.SaveLine(1264109))
                        {
                            total += lineAvailable * unit;
                        }
                        else
                        {
                            total += unit;
                        }
                    }
                }
            }

            return total;
        }
    }
}
