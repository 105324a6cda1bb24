/*
 * Implements a byte-wise RC4-style stream transformation on top of MemoryType. Each entry point
 * first builds a byte array with AttachBitmap from its two integer arguments and passes it to
 * PublishPane, then XORs the data with keystream bytes drawn from the shared 256-entry table
 * idAvailable. Buffers, whole streams and stream-to-stream copies use the same loop. DetachVector
 * keeps its two indices in fields, so successive chunks continue one keystream until SelectProcess
 * resets them. XOR with the same keystream both applies and removes the transformation, so the
 * paired RemoveGroup and ShowConnection overloads do identical work.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.IO;

    public class DeploymentManager : MemoryType
    {
        /// <summary>
        /// First keystream index for DetachVector; it survives between calls so chunked input
        /// continues one keystream, and SelectProcess sets it back to zero.
        /// </summary>
        private int lockMap = 0;

        /// <summary>
        /// Second keystream index, paired with lockMap under the same lifetime rules.
        /// </summary>
        private int rootUri = 0;

        public DeploymentManager()
        {

            // Writes through base.EditBuilder, so the checks in the overriding setter are not
            // applied to this initial zero.
            base.EditBuilder = 0;
        }

        public override int EditBuilder
        {
            get
            {

                return base.EditBuilder;
            }

            set
            {
                // Accepts only values between the first two SaveLine bounds that are also a
                // multiple of the third SaveLine value; any other value throws before anything is
                // stored.
                if (value < PaneManagerContextEditor.SaveLine(1686532) || value > PaneManagerContextEditor.SaveLine(1686536) || value % PaneManagerContextEditor.SaveLine(1686540) != 0)
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(533989), IconConverterContextEditor.NavigateXmlFile(534119));
                }

                // One further value inside that range is accepted only while SaveDevice is true.
                if (!this.SaveDevice && value == PaneManagerContextEditor.SaveLine(1686552))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(533989), IconConverterContextEditor.NavigateXmlFile(534305));
                }

                base.EditBuilder = value;
            }
        }

        /// <summary>
        /// Reads lineAvailable until ReadByte returns -1 and XORs each byte with the next keystream
        /// byte; the indices start at zero on every call, so each call restarts the keystream from
        /// the current contents of idAvailable.
        /// </summary>
        private void ResolveImage(Stream lineAvailable, Stream managerInitialized)
        {
            int lock1 = 0;
            int rootNodeValueCommon = 0;
            int lock2;
            while ((lock2 = lineAvailable.ReadByte()) != -1)
            {
                // Masking with 255 keeps both indices in 0..255, e.g. 255 + 1 wraps to 0.
                lock1 = (lock1 + 1) & 255;
                rootNodeValueCommon = (idAvailable[lock1] + rootNodeValueCommon) & 255;
                byte index3 = idAvailable[lock1];

                // Swapping the two entries keeps idAvailable a permutation of the same 256 values
                // while changing it for the next byte.
                idAvailable[lock1] = idAvailable[rootNodeValueCommon];

                idAvailable[rootNodeValueCommon] = index3;

                // The keystream byte is the entry at the sum of the two swapped entries, taken mod
                // 256.
                lock2 ^= idAvailable[(idAvailable[lock1] + idAvailable[rootNodeValueCommon]) & 255];

                managerInitialized.WriteByte((byte)lock2);
            }
        }

        /// <summary>
        /// Transforms the whole input into a new DirectoryContext and returns it, so the input is
        /// fully consumed before the call returns.
        /// </summary>
        private TeltanexManager ResolveImage(Stream lineAvailable)
        {
            DirectoryContext what = new DirectoryContext();

            this.ResolveImage(lineAvailable, what);

            return what;
        }

        internal override byte[] RemoveGroup(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            byte[] display = this.AttachBitmap(managerInitialized, activeMessage, null);
            this.PublishPane(display, 0, display.Length);
            // The result goes into a new array of the same length, so the caller's input array is
            // not overwritten.
            byte[] about = new byte[lineAvailable.Length];
            this.ResolveImage(lineAvailable, 0, lineAvailable.Length, about);
            return about;
        }

        internal override byte[] ShowConnection(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            byte[] display = this.AttachBitmap(managerInitialized, activeMessage, null);
            this.PublishPane(display, 0, display.Length);
            byte[] about = new byte[lineAvailable.Length];
            this.ResolveImage(lineAvailable, 0, lineAvailable.Length, about);
            return about;
        }

        /// <summary>
        /// Sets up the table from the two integers and zeroes the persistent indices; this must run
        /// before a series of DetachVector calls.
        /// </summary>
        internal override void SelectProcess(int lineAvailable, int managerInitialized)
        {
            byte[] display = this.AttachBitmap(lineAvailable, managerInitialized, null);
            this.PublishPane(display, 0, display.Length);
            this.lockMap = 0;
            this.rootUri = 0;
        }

        /// <summary>
        /// Transforms activeMessage bytes starting at offset managerInitialized and writes them to
        /// lastPropStore; the indices are not restarted, so with no other call in between, two
        /// calls of 10 bytes give the same output as one call of 20.
        /// </summary>
        internal override void DetachVector(byte[] lineAvailable, int managerInitialized, int activeMessage, Stream lastPropStore)
        {
            byte[] display = new byte[activeMessage];
            for (int change = 0; change < activeMessage; change++)
            {
                this.lockMap = (this.lockMap + 1) & 255;
                this.rootUri = (idAvailable[this.lockMap] + this.rootUri) & 255;
                byte index5 = idAvailable[this.lockMap];
                idAvailable[this.lockMap] = idAvailable[this.rootUri];
                idAvailable[this.rootUri] = index5;
                display[change] = (byte)(lineAvailable[managerInitialized + change] ^ idAvailable[(idAvailable[this.lockMap] + idAvailable[this.rootUri]) & 255]);
            }

            lastPropStore.Write(display, 0, activeMessage);
        }

        internal override void BuildBitmap(Stream lineAvailable)
        {
        }

        /// <summary>
        /// Sets up the table from activeMessage and lastPropStore, then copies lineAvailable to
        /// managerInitialized through the keystream one byte at a time.
        /// </summary>
        internal override void CloneMenuItem(Stream lineAvailable, Stream managerInitialized, int activeMessage, int lastPropStore)
        {
            byte[] display = this.AttachBitmap(activeMessage, lastPropStore, null);
            this.PublishPane(display, 0, display.Length);
            this.ResolveImage(lineAvailable, managerInitialized);
        }

        internal override Stream RemoveGroup(Stream lineAvailable, int managerInitialized, int activeMessage)
        {
            byte[] display = this.AttachBitmap(managerInitialized, activeMessage, null);
            this.PublishPane(display, 0, display.Length);
            return this.ResolveImage(lineAvailable);
        }

        internal override Stream ShowConnection(Stream lineAvailable, int managerInitialized, int activeMessage)
        {
            byte[] display = this.AttachBitmap(managerInitialized, activeMessage, null);
            this.PublishPane(display, 0, display.Length);
            return this.ResolveImage(lineAvailable);
        }

        internal override AspectStack DetachRegistry()
        {
            int suffix = base.EditBuilder;
            int random;
            int caret;
            // With SaveDevice set, both numbers are 14; otherwise an EditBuilder of 128 gives 16
            // and 14, and any other value gives 14 and 16.
            if (this.SaveDevice)
            {
                random = 14;
                caret = 14;
            }
            else if (base.EditBuilder == 128)
            {
                random = 16;
                caret = 14;
            }
            else
            {
                random = 14;
                caret = 16;
            }

            // Starts from the entries the base class returns and adds the two fields, ExitImage as
            // an integer and the two chosen numbers.
            AspectStack lenient = base.DetachRegistry();
            lenient[IconConverterContextEditor.NavigateXmlFile(14649)] = new BuilderResolver(this.reasonPosition);
            lenient[IconConverterContextEditor.NavigateXmlFile(30316)] = new BuilderResolver(this.currentCategory);
            lenient[IconConverterContextEditor.NavigateXmlFile(2455)] = new Component((int)this.ExitImage);
            lenient[IconConverterContextEditor.NavigateXmlFile(49149)] = new Component(random);
            lenient[IconConverterContextEditor.NavigateXmlFile(14981)] = new Component(caret);
            // True exactly when SaveDevice is false, because only that branch leaves both numbers
            // at 14; e.g. EditBuilder 128 gives random 16 and enters this block.
            if (random != 14 || caret == 16)
            {
                lenient[IconConverterContextEditor.NavigateXmlFile(504529)] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(504516));
                lenient[IconConverterContextEditor.NavigateXmlFile(504540)] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(504516));
                // Builds a nested dictionary with two string entries and the EditBuilder value
                // read at the start, and stores it under one more entry of the outer dictionary.
                AddinHelper by = new AddinHelper();
                by[IconConverterContextEditor.NavigateXmlFile(499544)] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(505187));
                by[IconConverterContextEditor.NavigateXmlFile(499017)] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(500499));
                by[IconConverterContextEditor.NavigateXmlFile(496465)] = new Component(suffix);
                AddinHelper page = new AddinHelper();
                page[IconConverterContextEditor.NavigateXmlFile(504516)] = by;
                lenient[IconConverterContextEditor.NavigateXmlFile(499537)] = page;
                if (this.SaveDevice)
                {
                    lenient[IconConverterContextEditor.NavigateXmlFile(500748)] = new StubResolver(true);
                }
            }

            return lenient;
        }
    }
}
