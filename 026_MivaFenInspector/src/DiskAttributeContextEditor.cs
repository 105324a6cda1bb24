namespace MivaFen.Inspector
{
    /// <summary>
    /// Buffered source of compressed bytes. AttachNetwork refills buffer and bytesAvailable, and
    /// returns false when no more input exists.
    /// </summary>
    internal abstract class DiskAttributeContextEditor
    {
        private byte[] buffer;

        private int bytesAvailable;

        private int position;

        public abstract void EditSymbol();

        public abstract bool AttachNetwork();

        protected DiskAttributeContextEditor()
        {
        }

        /// <summary>
        /// Subclasses call this after each refill. Reading restarts at the position set here, and
        /// count bytes are readable.
        /// </summary>
        protected void lineAvailable(byte[] data, int count)
        {
            bytesAvailable = count;
            buffer = data;
            position = PaneManagerContextEditor.SaveLine(2930108);
        }

        /// <summary>
        /// Skips count bytes, refilling as often as needed. A count at or below the threshold does
        /// nothing, and the result of each refill is ignored.
        /// </summary>
        public virtual void ReduceDialog(int count)
        {
            if (count > PaneManagerContextEditor.SaveLine(2930112))
            {
                while (count > bytesAvailable)
                {
                    count -= bytesAvailable;
                    bool flag = AttachNetwork();
                }

                position += count;
                bytesAvailable -= count;
            }
        }

        /// <summary>
        /// Restart-marker recovery. nodeLength is classified as not a marker, out of range, a
        /// nearby expected marker, or something else, and the chosen action is traced on each pass.
        /// One action discards the marker and succeeds, one reports success, and one tries to
        /// resync through valuesEnabled. A failed resync returns failure; otherwise the loop
        /// classifies nodeLength again.
        /// </summary>
        public virtual bool JoinEmulator(ProcessStackContextEditor info, int desired)
        {
            object[] startArgs = new object[PaneManagerContextEditor.SaveLine(2930120)];
            startArgs[PaneManagerContextEditor.SaveLine(2930124)] = info.nodeLength;
            startArgs[PaneManagerContextEditor.SaveLine(2930128)] = desired;
            info.currentName((DiskListContextEditor)PaneManagerContextEditor.SaveLine(2930116), startArgs);
            while (true)
            {
                int action;
                if (info.nodeLength < PaneManagerContextEditor.SaveLine(2930132))
                {
                    action = PaneManagerContextEditor.SaveLine(2930136);
                }
                else if (info.nodeLength < PaneManagerContextEditor.SaveLine(2930140) || info.nodeLength > PaneManagerContextEditor.SaveLine(2930144))
                {
                    action = PaneManagerContextEditor.SaveLine(2930148);
                }
                else if (info.nodeLength == PaneManagerContextEditor.SaveLine(2930152) + (desired + PaneManagerContextEditor.SaveLine(2930156) & PaneManagerContextEditor.SaveLine(2930160)) || info.nodeLength == PaneManagerContextEditor.SaveLine(2930164) + (desired + PaneManagerContextEditor.SaveLine(2930168) & PaneManagerContextEditor.SaveLine(2930172)))
                {
                    action = PaneManagerContextEditor.SaveLine(2930176);
                }
                else if (info.nodeLength == PaneManagerContextEditor.SaveLine(2930180) + (desired - PaneManagerContextEditor.SaveLine(2930184) & PaneManagerContextEditor.SaveLine(2930188)) || info.nodeLength == PaneManagerContextEditor.SaveLine(2930192) + (desired - PaneManagerContextEditor.SaveLine(2930196) & PaneManagerContextEditor.SaveLine(2930200)))
                {
                    action = PaneManagerContextEditor.SaveLine(2930204);
                }
                else
                {
                    action = PaneManagerContextEditor.SaveLine(2930208);
                }

                int level = PaneManagerContextEditor.SaveLine(2930212);
                int code = PaneManagerContextEditor.SaveLine(2930216);
                object[] traceArgs = new object[PaneManagerContextEditor.SaveLine(2930220)];
                traceArgs[PaneManagerContextEditor.SaveLine(2930224)] = info.nodeLength;
                traceArgs[PaneManagerContextEditor.SaveLine(2930228)] = action;
                info.logHeader(level, (DiskListContextEditor)code, traceArgs);
                switch (action - PaneManagerContextEditor.SaveLine(2930232))
                {
                    case 2:
                        return PaneManagerContextEditor.SaveLine(2930248) != 0;
                    case 0:
                        info.nodeLength = PaneManagerContextEditor.SaveLine(2930236);
                        return PaneManagerContextEditor.SaveLine(2930240) != 0;
                    case 1:
                        if (!info.valuesEnabled.lastPropStore())
                        {
                            return PaneManagerContextEditor.SaveLine(2930244) != 0;
                        }

                        break;
                }
            }
        }

        public virtual void CopyLine()
        {
        }

        /// <summary>
        /// Reads a two-byte big-endian value, high byte first; for example bytes 0x01 and 0x02 give
        /// 258. If input ends after the first byte, value keeps only the shifted high byte and the
        /// call reports failure.
        /// </summary>
        public virtual bool ReplaceTextFile(out int value)
        {
            if (!PublishReference())
            {
                value = PaneManagerContextEditor.SaveLine(2930252);
                return PaneManagerContextEditor.SaveLine(2930256) != 0;
            }

            bytesAvailable -= PaneManagerContextEditor.SaveLine(2930260);
            int index = position;
            position = index + PaneManagerContextEditor.SaveLine(2930264);
            value = buffer[index] << PaneManagerContextEditor.SaveLine(2930268);
            if (!PublishReference())
            {
                return PaneManagerContextEditor.SaveLine(2930272) != 0;
            }

            bytesAvailable -= PaneManagerContextEditor.SaveLine(2930276);
            index = position;
            position = index + PaneManagerContextEditor.SaveLine(2930280);
            value = value + buffer[index];
            return PaneManagerContextEditor.SaveLine(2930284) != 0;
        }

        /// <summary>
        /// Reads a single byte, refilling first only when the buffer is empty; on end of input
        /// value is set and the call reports failure.
        /// </summary>
        public virtual bool HidePartition(out int value)
        {
            if (bytesAvailable == 0 && !AttachNetwork())
            {
                value = PaneManagerContextEditor.SaveLine(2930288);
                return PaneManagerContextEditor.SaveLine(2930292) != 0;
            }

            bytesAvailable -= PaneManagerContextEditor.SaveLine(2930296);
            int index = position;
            position = index + PaneManagerContextEditor.SaveLine(2930300);
            value = buffer[index];
            return PaneManagerContextEditor.SaveLine(2930304) != 0;
        }

        /// <summary>
        /// Copies at most the bytes already buffered and never refills, so the return value can be
        /// less than count, including zero.
        /// </summary>
        public virtual int DetachStore(byte[] destination, int count)
        {
            int num = count;
            if (num > bytesAvailable)
            {
                num = bytesAvailable;
            }

            for (int i = PaneManagerContextEditor.SaveLine(2930308); i < num; i += PaneManagerContextEditor.SaveLine(2930320))
            {
                destination[i] = buffer[position];
                position += PaneManagerContextEditor.SaveLine(2930312);
                bytesAvailable -= PaneManagerContextEditor.SaveLine(2930316);
            }

            return num;
        }

        /// <summary>
        /// True when at least one byte is buffered or a refill supplies more.
        /// </summary>
        public virtual bool PublishReference()
        {
            return (bytesAvailable != 0 || AttachNetwork()) ? (PaneManagerContextEditor.SaveLine(2930328) != 0) : (PaneManagerContextEditor.SaveLine(2930324) != 0);
        }
    }
}
