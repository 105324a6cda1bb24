namespace MivaFen.Inspector
{
    internal partial class StoreInfo
    {
        /// <summary>
        /// Reads the strip offsets (tag 273) and strip byte counts (tag 279) when the image has both,
        /// as the WPF copy of this decoder does. A tag with one value holds it in the entry itself;
        /// otherwise the values sit at the entry's offset, as SHORT or LONG numbers. Values lying
        /// outside the stream, or counts that do not pair up with the offsets, leave the offsets
        /// null, so no strip is read.
        /// </summary>
        private void OrderComponent()
        {
            PageQueue offsetInfo;
            PageQueue byteCountInfo;
            if (!objInfoMap.TryGetValue(MenuSettings.dataHeader, out offsetInfo) || !objInfoMap.TryGetValue(MenuSettings.idAvailable, out byteCountInfo))
            {
                return;
            }

            stripOffsets = ReadStripValues(offsetInfo);
            if (stripOffsets == null)
            {
                return;
            }

            stripByteCounts = ReadStripValues(byteCountInfo);
            if (stripByteCounts == null || stripByteCounts.Length != stripOffsets.Length)
            {
                stripOffsets = null;
            }
        }

        private uint[] ReadStripValues(PageQueue objInfo)
        {
            if (objInfo.DisposeMethod == 1)
            {
                return new uint[] { objInfo.EditConfig };
            }

            if (!IsRangeWithin(reader.EditConfig, (long) objInfo.EditConfig, (long) objInfo.DisposeMethod * 2))
            {
                return null;
            }

            reader.EditConfig.Seek((long) objInfo.EditConfig, System.IO.SeekOrigin.Begin);
            var values = new uint[objInfo.DisposeMethod];
            for (var i = 0; i < values.Length; i++)
            {
                values[i] = objInfo.ToggleDatabase == GroupLoader.managerInitialized ? reader.RebuildAddin() : reader.AttachDrive();
            }

            return values;
        }

        /// <summary>
        /// Builds the image dictionary for the given compression, predictor and photometric kind
        /// (the WPF copy's stream object: subtype, size, bits per component, the filter and decode
        /// parameters each compression needs, the strips copied or re-encoded, and a soft mask from
        /// the extra samples). Every entry is written under a key name this part reads from its
        /// hidden table, and the compression and photometric values it tests are hidden numbers, so
        /// it throws that the table is not shipped.
        /// </summary>
        private WindowType SelectProcess(LineInfo compression, int predictor, StubHelper photometric, bool option)
        {
            throw HiddenTable.NotShipped();
        }
    }
}
