/*
 * Reads three consecutive sections from a stream and joins their bodies into one PdfBlockStream.
 * Before each body it checks a two-byte header and reads a 32-bit little-endian length. The three
 * stored lengths are returned through parentFilter, but the third body's size is derived from the
 * total stream length instead.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
    internal class PaneInvoker
    {
        internal static PdfBlockStream OrderNetwork(Stream activeOptions, out int[] parentFilter)
        {
            int fileLenth = (int)activeOptions.Length;
            int nextByte = 0;
            PdfBlockStream pf = new PdfBlockStream();
            parentFilter = new int[3];
            // Expected type byte for each section, indexed by i; every section must also begin
            // with 0x80.
            byte[] wantedHex = new byte[] { 0x01, 0x02, 0x01 };

            for (int i = 0; i < 3; i++)
            {
                // ReadByte returns -1 at the end of the stream, so a truncated header also fails
                // this check.
                if (activeOptions.ReadByte() != 0x80)
                {
                    throw new Exception(TreeNodeService.ClearVector(70061) + i.ToString() + TreeNodeService.ClearVector(70078));
                }

                if (activeOptions.ReadByte() != wantedHex[i])
                {
                    throw new Exception(TreeNodeService.ClearVector(70061) + i.ToString() + TreeNodeService.ClearVector(70151));
                }

                // little-endian representation
                nextByte = activeOptions.ReadByte();
                nextByte += activeOptions.ReadByte() << 8;
                nextByte += activeOptions.ReadByte() << 16;
                nextByte += activeOptions.ReadByte() << 24;
                parentFilter[i] = nextByte;
                int sectionLength = nextByte;

                if (i == 2)
                {
                    // last section
                    sectionLength = fileLenth - (6 * 3) - parentFilter[0] - parentFilter[1];
                }

                // Rejects a negative length, which includes one whose top byte has its high bit
                // set, and any length longer than the bytes left after the header.
                if (sectionLength < 0 || sectionLength > fileLenth - activeOptions.Position)
                {
                    throw new Exception(TreeNodeService.ClearVector(70061) + i.ToString() + ": invalid section length");
                }

                byte[] fileSection = new byte[sectionLength];
                int bytesRead = 0;
                // Read may return fewer bytes than requested, so this loops until the section is
                // filled or the stream ends.
                while (bytesRead < sectionLength)
                {
                    int n = activeOptions.Read(fileSection, bytesRead, sectionLength - bytesRead);
                    if (n <= 0)
                    {
                        break;
                    }
                    bytesRead += n;
                }
                pf.Write(fileSection, 0, sectionLength);
            }

            return pf;
        }
    }
}
