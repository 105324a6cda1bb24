/*
 * Parses and applies a sequence-based substitution. ChangePlugin reads a format, the offset of a
 * MemorySerializer and a list of record offsets. Each nonzero record leads to a row of
 * PartitionStack rules. RegisterStream scans the input and uses ProcessResource to pick a row for
 * the current value. It then tries that row's rules against the values that follow. On the first
 * full match it emits values mapped through the lookups the rule names and skips over the matched
 * values. Values with no match are copied through unchanged.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono 
{
    internal class DiskToken : PackageConverter
    {
        #region Members...
        
        private MemorySerializer childFont;
        private PartitionStack[][] activeCaption;
        #endregion
        
        #region Constructors...
        
        internal DiskToken()
        {
        }
        #endregion
        
        #region Properties...
        
        internal MemorySerializer ReduceDomain
        {
            get { return childFont; }
        }
        
        internal PartitionStack[][] LoadServer
        {
            get { return activeCaption; }
        }
        #endregion

        #region Methods...

        internal static DiskToken ChangePlugin(Stream parentUserData)
        {
            // The script list offset and the record offsets are relative to this start.
            long ver = parentUserData.Position;
            DiskToken output = new DiskToken();
            output.versionToken = AllocateServer(parentUserData, ref output.isValid);
            ushort scriptListOffset = AllocateServer(parentUserData, ref output.isValid);
            ushort scriptCount = AllocateServer(parentUserData, ref output.isValid);
            ushort[] records = new ushort[scriptCount];
            // All record offsets are read before any seek, because the seeks below move the stream
            // away from this list.
            EditContext(parentUserData, records, ref output.isValid);
            if (scriptListOffset > 0)
            {
                parentUserData.Seek(ver + scriptListOffset, SeekOrigin.Begin);
                output.childFont = MemorySerializer.FormatMenuItem(parentUserData);
            }
            output.activeCaption = new PartitionStack[scriptCount][];
            
            ushort langSysCount;
            for (int i = 0; i < scriptCount; i++)
            {
                // A zero record offset leaves that row of the jagged array null, and lookups for
                // that index then skip the null row.
                if (records[i] != 0)
                {
                    parentUserData.Seek(ver + records[i], SeekOrigin.Begin);
                    langSysCount = AllocateServer(parentUserData, ref output.isValid);
                    ushort[] langSysRecords = new ushort[langSysCount];
                    EditContext(parentUserData, langSysRecords, ref output.isValid);
                    output.activeCaption[i] = new PartitionStack[langSysCount];
                    for (int k = 0; k < langSysCount; k++)
                    {
                        // Rule offsets are relative to their own record, so the target is ver +
                        // records[i] + langSysRecords[k].
                        parentUserData.Seek(ver + records[i] + langSysRecords[k], SeekOrigin.Begin);
                        output.activeCaption[i][k] = PartitionStack.FormatMenuItem(parentUserData);
                    }
                }
            }
            return output;
        }
        
        internal override bool DeletePlugin(int parentUserData)
        {
            // Relies on childFont having been parsed, which needs a nonzero script list offset.
            return childFont.DeletePlugin(parentUserData);
        }

        internal override ushort[] RegisterStream(params ushort[] parentUserData)
        {
            // The capacity is only a starting size. A match emits one value per pair in
            // JoinCommand, so the output can be shorter or longer than the input.
            List<ushort> newLookups = new List<ushort>(parentUserData.Length);
            bool substituted;
            for (int i = 0; i < parentUserData.Length; i++)
            {
                substituted = false;
                int scriptIndex =
                    childFont.ProcessResource(parentUserData[i]);
                // An index of -1, an index past the end of the rows, or a null row all mean no
                // rule applies.
                if (scriptIndex != -1 && scriptIndex < activeCaption.Length &&
                    activeCaption[scriptIndex] != null)
                {
                    foreach (PartitionStack langSys in
                        activeCaption[scriptIndex])
                    {
                        int inputIndex = 0;
                        int langSysIndex = i + 1;
                        // Compares the values after position i with ProcessTeltanex and stops at
                        // the first mismatch or at the end of the input.
                        while (langSysIndex < parentUserData.Length && 
                            inputIndex < langSys.ProcessTeltanex.Length)
                        {
                            if (parentUserData[langSysIndex] != 
                                langSys.ProcessTeltanex[inputIndex])
                            {
                                break;
                            }
                            langSysIndex++;
                            inputIndex++;
                        }
                        // Only a complete match counts. A sequence cut off by the end of the input
                        // fails.
                        if (inputIndex == langSys.ProcessTeltanex.Length)
                        {
                            int[] commandParameters = langSys.JoinCommand;
                            inputIndex = 0;
                            // JoinCommand is read as pairs of sequence index and lookup index.
                            // Index 0 means the current input value, and k means ProcessTeltanex[k
                            // - 1]. Pairs 0,3,2,5 emit the input value mapped by lookup 3, then
                            // ProcessTeltanex[1] mapped by lookup 5.
                            while (inputIndex < commandParameters.Length)
                            {
                                int sequenceIndex = commandParameters[inputIndex];
                                int lookupListIndex = commandParameters[inputIndex + 1];
                                int character = sequenceIndex == 0 ?
                                    parentUserData[i] :
                                    langSys.ProcessTeltanex[sequenceIndex - 1];
                                // The lookup comes from the shared
                                // AttachStub.CloneSelection.DisableForm list by index and is used
                                // as a CommandTree to map the value.
                                character = (ushort)(AttachStub.CloneSelection
                                    .DisableForm[lookupListIndex] as
                                    CommandTree).EnableMemory(character);
                                newLookups.Add((ushort)character);
                                inputIndex += 2;
                            }
                            substituted = true;
                            // Skips the matched values, and the loop's own increment steps past
                            // the current one. For example, at i = 2 with a sequence of length 2,
                            // i becomes 4 and the next value examined is at 5.
                            i += langSys.ProcessTeltanex.Length;
                            // The first matching rule in row order wins, and the remaining rules
                            // are not tried.
                            break;
                        }
                    }
                }
                if (!substituted)
                {
                    newLookups.Add(parentUserData[i]);
                }
            }
            return newLookups.ToArray();
        }
        
        public override string ToString()
        {
            return SymbolSerializer.PrintGroup(130734);
        }
        #endregion
    }
}
