/*
 * Parses two offset-indexed tables from a stream, where each entry lives at an offset measured
 * from the table's own start. Both parsers record the stream position on entry and set IsValid
 * from whether a positive declared length fits in the stream. They then read a header of counts
 * and offsets, seek to each offset and pass the stream to another parser for that entry. When
 * entries are parsed, the stream is left wherever the last entry's parse ended, not just after the
 * header.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Android
{
    internal class NetworkHelper : OtfTable
    {
        private ushort lastAddress;
        private ushort[] handlerID;
        private ComponentDictionary[] captionCollection;
        internal NetworkHelper() : base()
        { }
        internal ushort ClearToolbar
        {
            get
            {
                return this.lastAddress;
            }
            set
            {
                this.lastAddress = value;
            }
        }
        internal ushort[] TestPlugin
        {
            get
            {
                return this.handlerID;
            }
            set
            {
                this.handlerID = value;
            }
        }
        internal ComponentDictionary[] CopyPlugin
        {
            get
            {
                return this.captionCollection;
            }
            set
            {
                this.captionCollection = value;
            }
        }
        internal static NetworkHelper DisconnectOptions(Stream lockHeader, int lastVariable, OptionsResolver activeSession, AssemblyStream session)
        {
            long lockInstance = lockHeader.Position;
            NetworkHelper builder = new NetworkHelper();
            if (lastVariable > 0)
            {
                // Only a positive declared length is checked. For example, start 100 and length 40
                // on a 120-byte stream gives 140 > 120, which marks the table invalid; a length of
                // 0 or less skips the check.
                builder.IsValid = lockInstance + lastVariable <= lockHeader.Length;
            }
            builder.lastAddress = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            builder.handlerID = new ushort[builder.lastAddress];
            OtfTable.CheckVector(lockHeader, builder.handlerID, ref builder.isValid);
            // The result array always matches the offset count, but it stays full of nulls when
            // neither activeSession nor session is supplied.
            builder.captionCollection = new ComponentDictionary[builder.lastAddress];
            // activeSession takes precedence: when both are given, only ConditionSettings parses
            // the entries.
            if (activeSession != null)
            {
                for (int i = 0; i < builder.lastAddress; i++)
                {
                    // Offsets are relative to the table start, so start 100 with offset 12 places
                    // the stream at byte 112.
                    long taskIdInfo = lockHeader.Seek((long)lockInstance + builder.handlerID[i], SeekOrigin.Begin);
                    builder.captionCollection[i] = ConditionSettings.DisconnectOptions(lockHeader, 0, activeSession);
                }
            }
            else if (session != null)
            {
                for (int i = 0; i < builder.lastAddress; i++)
                {
                    long onTestFilterId = lockHeader.Seek((long)lockInstance + builder.handlerID[i], SeekOrigin.Begin);
                    builder.captionCollection[i] = CommandEventArgs.DisconnectOptions(lockHeader, 0, session);
                }
            }
            return builder;
        }
    }
    internal class ControlSite : OtfTable
    {
        private Activity[] firstVariable;
        internal ControlSite() : base()
        { }
        internal Activity[] FindNode
        {
            get
            {
                return this.firstVariable;
            }
            set
            {
                this.firstVariable = value;
            }
        }
        internal static ControlSite DisconnectOptions(Stream lockHeader, int lastVariable, Graphics.PdfTrueTypeFontFeatures activeSession)
        {
            long lockInstance = lockHeader.Position;
            ControlSite builder = new ControlSite();
            if (lastVariable > 0)
            {
                builder.IsValid = lockInstance + lastVariable <= lockHeader.Length;
            }
            int length = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            int[] templateCount = new int[length];
            int[] generalSystem = new int[length];
            // All value/offset pairs are read in one pass before any seek, because seeking inside
            // this loop would move the stream off the header.
            for (int i = 0; i < length; i++)
            {
                templateCount[i] = (int)OtfTable.RemoveAssistant(lockHeader, ref builder.isValid);
                generalSystem[i] = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            }
            builder.firstVariable = new Activity[length];
            for (int i = 0; i < length; i++)
            {
                long addressConfigurationSite = lockHeader.Seek((long)lockInstance + generalSystem[i], SeekOrigin.Begin);
                builder.firstVariable[i] = new Activity();
                // The first value of each pair is cast straight to DeploymentSite, and the second
                // is the offset of that entry's data from the table start.
                builder.firstVariable[i].UnregisterPage = (DeploymentSite)templateCount[i];
                builder.firstVariable[i].CopyPage = NetworkSerializer.DisconnectOptions(lockHeader, 0);
            }
            return builder;
        }
    }
}
