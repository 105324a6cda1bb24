/*
 * Parses a stream that starts with the bytes 0x42 0x4D, a header read through ComponentList and an
 * optional palette, followed by a series of marker records. ToggleResource drives the whole path
 * in order: signature check, DetachControl for the header fields, palette read, then the marker
 * loop. Each 0xFE record becomes a DomainConverter collected in Join. The header's palette and
 * queryHeader, plus the pending value o from 0xFF 0xE0 markers, feed every converter it creates.
 */
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public class VectorEditor
    {

        private byte[] firstContainer;
        private ComponentList activeAddress;
        private int userDataDisposed;
        private int currentNode;
        private byte[] addressSet;
        private byte queryHeader;
        /// <summary>
        /// Created only in the constructor and never cleared, so repeated ToggleResource calls on
        /// one instance append to the same list.
        /// </summary>
        private List<DomainConverter> addressMap;
        public VectorEditor()
        {
            firstContainer = new byte[1235407];
            addressMap = new List<DomainConverter>();

        }
        internal List<DomainConverter> Join
        {
            get { return addressMap; }
        }

        public void ToggleResource(Stream firstContainer)
        {
            activeAddress = new ComponentList(firstContainer);
            if (ReplaceConnection(firstContainer) == false)
                throw new ContextDesigner("Not a valid Win BMP file.");

            DetachControl(activeAddress);


            // A palette exists only if DetachControl saw the flag bit; a short read throws rather
            // than keeping partial palette data.
            if (addressSet != null)
            {
                int e = firstContainer.Read(addressSet, 0, addressSet.Length);
                if (e != addressSet.Length)
                    throw new ContextDesigner("Not enough palettes data was read.");

            }

            // o carries a value from the last 0xFF 0xE0 marker into the next 0xFE record and
            // resets to 0 after each record or after a 0xFF 0xD9 marker.
            int o = 0;
            bool x = true;



            while (x)
            {
                int y = firstContainer.ReadByte();
                switch (y)
                {

                    case 0xFF:
                        {

                            y = firstContainer.ReadByte();
                            switch (y)
                            {

                                case 0xE0:
                                    {

                                        // Of the four bytes after 0xFF 0xE0 only the second is
                                        // inspected: its bit 7 forces o to 8, otherwise o is the
                                        // fifth byte; the byte after that is consumed and dropped.
                                        int z = firstContainer.ReadByte();
                                        int zz = firstContainer.ReadByte();
                                        int zzz = firstContainer.ReadByte();
                                        int zzzz = firstContainer.ReadByte();
                                        o = firstContainer.ReadByte();

                                        if ((zz & 0x80) == 0x80)
                                        {
                                            o = 8;
                                        }

                                        int a = firstContainer.ReadByte();

                                        break;
                                    }

                                // A 0xFF 0xD8 marker, like an unknown second byte, is consumed
                                // without effect.
                                case 0xD8:
                                    {
                                        break;
                                    }

                                case 0xD9:
                                    {
                                        o = 0x00;
                                        break;
                                    }

                            }



                            break;
                        }

                    case 0xFE:
                        {
                            DomainConverter e;
                            e = new DomainConverter(queryHeader, o, addressSet);
                            // UncheckEmulator reads the record from the stream; on failure the
                            // loop ends and the rejected converter is not kept.
                            if (e.UncheckEmulator(firstContainer))
                                addressMap.Add(e);
                            else
                            {
                                x = false;
                                break;
                            }
                            o = 0;
                            break;
                        }

                    // Any other byte, including −1 at end of stream, ends parsing without an
                    // error.
                    default:
                        {
                            x = false;
                            break;
                        }

                }
            }



        }

        /// <summary>
        /// Consumes the first two bytes; if fewer than two are read, the unread slots stay zero and
        /// the check fails.
        /// </summary>
        internal static bool ReplaceConnection(Stream firstContainer)
        {
            var e = new byte[2];
            int o = firstContainer.Read(e, 0, 2);

            return (e[0] == 0x42 && e[1] == 0x4D);
        }

        private void DetachControl(ComponentList firstContainer)
        {
            userDataDisposed = firstContainer.OrderPackage();
            currentNode = firstContainer.OrderPackage();



            // Flag byte: bit 7 marks a palette, bits 4–6 plus one give log2 of the entry count at
            // three bytes per entry, and bits 0–3 plus one go to queryHeader. For 0xF7 that is 256
            // entries, 768 bytes and queryHeader 8.
            byte e = (byte)firstContainer.SplitBookmark();
            bool o = ((e & 128) == 128);
            int x = 1 << (((e & 127) >> 4) + 1);
            if (o)
            {
                addressSet = new byte[3 * x];
            }
            queryHeader = (byte)(((e) & 15) + 1);
            // The next two values are read only to advance past them.
            byte y = (byte)firstContainer.SplitBookmark();
            firstContainer.SplitBookmark();

        }
    }
}
