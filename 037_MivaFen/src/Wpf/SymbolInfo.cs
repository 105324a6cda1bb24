/*
 * Holds the values kept for one numbered entry. The number, its stream and a flag are given at
 * construction. A formatter, a security handler, an array of offsets and a single offset are set
 * later by callers. ListCondition is the only member that does more than get or set a field.
 */
using System;
using System.IO;
using MivaFen.Standards;
using MivaFen.Core.Security;
using MivaFen.Core;

namespace MivaFen.Wpf
{
	internal class SymbolInfo
        {
            private PdfStandardFormatter m_formatter;
            private int m_number;
            private Stream m_stream;
            private PdfSecurityHandler m_securityHandler;
            private long[] m_offsets;
            private long m_offset;
            private bool m_flag;

            internal SymbolInfo(int number, Stream stream, PdfSecurityHandler securityHandler, bool flag)
            {
                // The formatter, offsets and offset stay null or zero until their setters run. The
                // security handler can be replaced later through PrintDisk.
                m_number = number;
                m_stream = stream;
                m_flag = flag;
                m_securityHandler = securityHandler;
            }

            internal PdfStandardFormatter PublishComponent
            {
                get
                {
                    return m_formatter;
                }
                set
                {
                    m_formatter = value;
                }
            }

            internal int BatchBuildPage
            {
                get
                {
                    return m_number;
                }
            }

            internal Stream SelectControl
            {
                get
                {
                    return m_stream;
                }
            }

            internal PdfSecurityHandler PrintDisk
            {
                get
                {
                    return m_securityHandler;
                }
                set
                {
                    m_securityHandler = value;
                }
            }

            internal long[] DeployOutline
            {
                get
                {
                    return m_offsets;
                }
                set
                {
                    m_offsets = value;
                }
            }

            internal long TestAssembly
            {
                get
                {
                    return m_offset;
                }
                set
                {
                    m_offset = value;
                }
            }

            internal bool RegisterMemory
            {
                get
                {
                    return m_flag;
                }
            }

            internal void ListCondition(long index)
            {
                // Resizes the offsets array to index + 1 entries, keeping existing values and
                // zero-filling new slots; if there is no array yet, Array.Resize creates one. So
                // index 4 gives five entries, and a smaller index shortens the array.
                Array.Resize(ref m_offsets, (int)(index + 1));
            }
        }
}
