/*
 * Adaptive binary arithmetic coding over a caller-supplied byte buffer, with an encoder side
 * (InitEncoder, Encode or EncodeBit, Flush) and a decoder side (InitDecoder, Decode,
 * FinishDecoder), each with a raw bit mode (BypassEncode and BypassFlush, InitRawDecoder and
 * RawDecode). The contexts array holds one MqState per context, and contextIndex picks the one
 * that Encode and Decode read and then replace with its successor. Both directions use the same
 * interval, code register, bit counter and cursor fields, so an instance must be initialised for
 * one direction before use. Numeric constants come from PaneManagerContextEditor.SaveLine lookups.
 */
using System;

namespace MivaFen.Inspector
{
    internal class MqCoder
    {
        /// <summary>
        /// One MqState per context, chosen by contextIndex. Encode and Decode read the selected
        /// entry and then reassign it to that state's nextMps or nextLps successor, so the array
        /// carries the adaptation from one call to the next.
        /// </summary>
        private readonly MqState[] contexts = new MqState[PaneManagerContextEditor.SaveLine(2721787)];

        /// <summary>
        /// While encoding, this accumulates the lower end of the interval, and ByteOut drains its
        /// top bits into the buffer. While decoding, it holds input bits that Decode compares with
        /// the probability. In bypass and raw modes it collects or supplies single bits.
        /// </summary>
        private uint codeRegister;

        /// <summary>
        /// Interval width: each coded symbol subtracts the context probability from it, and
        /// renormalisation shifts it left until it is back in range.
        /// </summary>
        private uint intervalRegister;

        /// <summary>
        /// Bits left before the next byte is written by ByteOut or BypassEncode, or read by ByteIn
        /// or RawDecode. Those methods reload it, with a different count right after a byte equal
        /// to the special value they test.
        /// </summary>
        private uint bitCounter;

        private byte[] buffer;

        /// <summary>
        /// Holds the buffer bytes that initialisation overwrites at startOffset + ml, so
        /// FinishDecoder can put them back once coding is done.
        /// </summary>
        private byte[] savedBytes = new byte[PaneManagerContextEditor.SaveLine(2721791)];

        /// <summary>
        /// Index where the coded data begins; GetByteCount and FinishDecoder both measure from
        /// here.
        /// </summary>
        private int startOffset;

        private int contextIndex;

        /// <summary>
        /// InitEncoder and InitDecoder reset this. ByteIn adds to it only in the branch that feeds
        /// a constant instead of consuming a buffer byte, so after decoding it reflects how often
        /// that case occurred.
        /// </summary>
        public uint mj;

        /// <summary>
        /// Buffer cursor. While encoding it points at the last byte written, which ByteOut may
        /// still change by adding a carry. While decoding it points at the byte ByteIn examines.
        /// </summary>
        public int mk;

        /// <summary>
        /// Coded length, given to the decoder as activeMessage; startOffset + ml is where
        /// InitDecoderBuffer writes its two constant bytes.
        /// </summary>
        public int ml;

        public int mm;

        private const uint MarkerValue = 3735928559u;

        private const int ShiftLimit = 19;

        /// <summary>
        /// Measured from startOffset to mk, so it counts only the bytes the cursor has passed;
        /// after Flush it includes the step Flush may take past the final byte.
        /// </summary>
        public uint GetByteCount()
        {
            return (uint)(mk - startOffset);
        }

        /// <summary>
        /// The uint is cast to int without a range check, so a value outside the contexts array
        /// makes the next Encode or Decode throw IndexOutOfRangeException.
        /// </summary>
        public void SetContext(uint context)
        {
            contextIndex = (int)context;
        }

        /// <summary>
        /// Encoder setup: the cursor starts before startOffset, so the first byte written by
        /// ByteOut lands at the offset after it steps forward.
        /// </summary>
        public void InitEncoder(byte[] lineAvailable, int managerInitialized)
        {
            SetContext((byte)PaneManagerContextEditor.SaveLine(2721151));
            intervalRegister = (uint)PaneManagerContextEditor.SaveLine(2721155);
            codeRegister = (uint)PaneManagerContextEditor.SaveLine(2721159);
            startOffset = managerInitialized;
            mk = startOffset - PaneManagerContextEditor.SaveLine(2721163);
            bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721167);
            buffer = lineAvailable;
            // Clearing mj here keeps a count left over from an earlier decode on this instance out
            // of the encoder state.
            mj = (uint)PaneManagerContextEditor.SaveLine(2721171);
        }

        /// <summary>
        /// Byte overload used by InitEncoder, InitDecoder and EncodeSegmentMark, which limits the
        /// index to 0 through 255.
        /// </summary>
        public void SetContext(byte context)
        {
            contextIndex = context;
        }

        /// <summary>
        /// The symbol equal to the context's current value takes the CodeMps path; any other
        /// symbol takes CodeLps.
        /// </summary>
        public void Encode(uint lineAvailable)
        {
            if (contexts[contextIndex].mps == lineAvailable)
            {
                CodeMps();
                return;
            }
            CodeLps();
        }

        /// <summary>
        /// Maps false and true to two different SaveLine constants and codes that value in the
        /// current context, so the context's mps must use the same two values for the MPS path to
        /// be taken.
        /// </summary>
        public void EncodeBit(bool lineAvailable)
        {
            int num;
            if (!lineAvailable)
            {
                num = PaneManagerContextEditor.SaveLine(2721175);
            }
            else
            {
                num = PaneManagerContextEditor.SaveLine(2721179);
            }
            Encode((uint)num);
        }

        /// <summary>
        /// Flush order matters: SetBits picks the final code value first, then two
        /// ByteOut calls push out the remaining high bits.
        /// </summary>
        public void Flush()
        {
            SetBits();
            // The shift uses the bit count ByteOut is waiting for, so the pending bits sit where
            // ByteOut extracts them; ByteOut then reloads bitCounter before the second shift.
            codeRegister <<= ((int)bitCounter & PaneManagerContextEditor.SaveLine(2721183));
            ByteOut();
            codeRegister <<= ((int)bitCounter & PaneManagerContextEditor.SaveLine(2721187));
            ByteOut();
            // Unless the last byte written equals the special value, the cursor steps past it so
            // GetByteCount includes that byte.
            if (buffer[mk] != PaneManagerContextEditor.SaveLine(2721191))
            {
                mk += PaneManagerContextEditor.SaveLine(2721195);
            }
        }

        /// <summary>
        /// Starts raw-bit mode from an empty code register; BypassEncode then fills it bit by bit
        /// without touching the contexts or the interval.
        /// </summary>
        public void BypassInit()
        {
            codeRegister = (uint)PaneManagerContextEditor.SaveLine(2721199);
            bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721203);
        }

        public void BypassEncode(uint lineAvailable)
        {
            // One counter value is treated as needing a reload, so the counter is set afresh
            // before the decrement.
            if ((int)bitCounter == PaneManagerContextEditor.SaveLine(2721207))
            {
                bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721211);
            }
            bitCounter -= (uint)PaneManagerContextEditor.SaveLine(2721215);
            // Each raw bit lands at position bitCounter, so bits fill a byte from its high end
            // downward.
            codeRegister += lineAvailable << ((int)bitCounter & PaneManagerContextEditor.SaveLine(2721219));
            // A full byte is stored when the counter reaches zero. If that byte equals the special
            // value, the following byte gets a different bit count, the same rule ByteOut applies.
            if (bitCounter == 0)
            {
                buffer[mk] = (byte)codeRegister;
                bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721223);
                if (buffer[mk] == PaneManagerContextEditor.SaveLine(2721227))
                {
                    bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721231);
                }
                mk += PaneManagerContextEditor.SaveLine(2721235);
                codeRegister = (uint)PaneManagerContextEditor.SaveLine(2721239);
            }
        }

        public uint BypassExtraBytes(bool lineAvailable)
        {
            // Returns the first constant when at least a threshold of bits is pending and either
            // the counter is not at one particular value or, with lineAvailable false, the
            // previous byte equals the special value; otherwise returns the second.
            if (bitCounter >= (uint)PaneManagerContextEditor.SaveLine(2721243) && ((int)bitCounter != PaneManagerContextEditor.SaveLine(2721247) || (!lineAvailable && buffer[mk - PaneManagerContextEditor.SaveLine(2721251)] == PaneManagerContextEditor.SaveLine(2721255))))
            {
                return (uint)PaneManagerContextEditor.SaveLine(2721259);
            }
            return (uint)PaneManagerContextEditor.SaveLine(2721263);
        }

        public void BypassFlush(bool lineAvailable)
        {
            // In the first branch a partly filled byte is padded and written. In the other two, at
            // one particular counter value, trailing bytes equal to the special value are dropped
            // by stepping the cursor back; the third branch applies only with lineAvailable false
            // and needs two matching earlier bytes.
            if (bitCounter < (uint)PaneManagerContextEditor.SaveLine(2721267) || ((int)bitCounter == PaneManagerContextEditor.SaveLine(2721271) && (lineAvailable || buffer[mk - PaneManagerContextEditor.SaveLine(2721275)] != PaneManagerContextEditor.SaveLine(2721279))))
            {
                byte b = (byte)PaneManagerContextEditor.SaveLine(2721283);
                while (bitCounter > (uint)PaneManagerContextEditor.SaveLine(2721299))
                {
                    bitCounter -= (uint)PaneManagerContextEditor.SaveLine(2721287);
                    codeRegister = (uint)(codeRegister + (b << ((int)bitCounter & PaneManagerContextEditor.SaveLine(2721291))));
                    // Subtracting from a constant flips b between its start value and the constant
                    // minus that value, so the padding alternates from bit to bit.
                    b = (byte)(PaneManagerContextEditor.SaveLine(2721295) - b);
                }
                buffer[mk] = (byte)codeRegister;
                mk += PaneManagerContextEditor.SaveLine(2721303);
            }
            else if ((int)bitCounter == PaneManagerContextEditor.SaveLine(2721307) && buffer[mk - PaneManagerContextEditor.SaveLine(2721311)] == PaneManagerContextEditor.SaveLine(2721315))
            {
                mk -= PaneManagerContextEditor.SaveLine(2721319);
            }
            else if ((int)bitCounter == PaneManagerContextEditor.SaveLine(2721323) && !lineAvailable && buffer[mk - PaneManagerContextEditor.SaveLine(2721327)] == PaneManagerContextEditor.SaveLine(2721331) && buffer[mk - PaneManagerContextEditor.SaveLine(2721335)] == PaneManagerContextEditor.SaveLine(2721339))
            {
                mk -= PaneManagerContextEditor.SaveLine(2721343);
            }
        }

        /// <summary>
        /// ResetStates first gives all contexts the common state, and three are then given their
        /// own state and MPS; any SetState made before this call is lost.
        /// </summary>
        public void InitContextStates()
        {
            ResetStates();
            SetState((uint)PaneManagerContextEditor.SaveLine(2721347), (uint)PaneManagerContextEditor.SaveLine(2721351), PaneManagerContextEditor.SaveLine(2721355));
            SetState((uint)PaneManagerContextEditor.SaveLine(2721359), (uint)PaneManagerContextEditor.SaveLine(2721363), PaneManagerContextEditor.SaveLine(2721367));
            SetState((uint)PaneManagerContextEditor.SaveLine(2721371), (uint)PaneManagerContextEditor.SaveLine(2721375), PaneManagerContextEditor.SaveLine(2721379));
        }

        public void RestartEncoder()
        {
            // Restarts coding without rewinding to startOffset: the registers are reset, and the
            // cursor backs up so ByteOut continues from the last byte already written.
            intervalRegister = (uint)PaneManagerContextEditor.SaveLine(2721383);
            codeRegister = (uint)PaneManagerContextEditor.SaveLine(2721387);
            bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721391);
            mk -= PaneManagerContextEditor.SaveLine(2721395);
            // Matches ByteOut's rule: if the byte now under the cursor equals the special value,
            // the next byte is filled with a different bit count.
            if (buffer[mk] == PaneManagerContextEditor.SaveLine(2721399))
            {
                bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721403);
            }
        }

        public void ErtermFlush()
        {
            // The loop step subtracts bitCounter as ByteOut leaves it, so each pass counts off the
            // bits of the byte just emitted until the starting total falls to the limit.
            for (int num = PaneManagerContextEditor.SaveLine(2721407) - (int)bitCounter + PaneManagerContextEditor.SaveLine(2721411); num > PaneManagerContextEditor.SaveLine(2721423); num -= (int)bitCounter)
            {
                codeRegister <<= ((int)bitCounter & PaneManagerContextEditor.SaveLine(2721415));
                bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721419);
                ByteOut();
            }
            // A final byte is written only when the last byte is not the special value.
            if (buffer[mk] != PaneManagerContextEditor.SaveLine(2721427))
            {
                ByteOut();
            }
        }

        public void EncodeSegmentMark()
        {
            SetContext((byte)PaneManagerContextEditor.SaveLine(2721431));
            // Codes num % modulus for each step of num in one fixed context, which gives a fixed
            // pattern of symbols.
            for (uint num = (uint)PaneManagerContextEditor.SaveLine(2721435); num < (uint)PaneManagerContextEditor.SaveLine(2721447); num += (uint)PaneManagerContextEditor.SaveLine(2721443))
            {
                Encode(num % (uint)PaneManagerContextEditor.SaveLine(2721439));
            }
        }

        /// <summary>
        /// activeMessage is the coded length. InitDecoderBuffer writes constant bytes just past it,
        /// so the buffer must have room there.
        /// </summary>
        public void InitDecoder(byte[] lineAvailable, int managerInitialized, uint activeMessage, uint lastPropStore)
        {
            InitDecoderBuffer(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            this.SetContext((byte)PaneManagerContextEditor.SaveLine(2721451));
            mj = (uint)PaneManagerContextEditor.SaveLine(2721455);
            // With zero length there is no byte to read, so the code register starts from a
            // constant instead of buffer[mk].
            if (activeMessage == 0)
            {
                codeRegister = (uint)PaneManagerContextEditor.SaveLine(2721459);
            }
            else
            {
                codeRegister = (uint)buffer[mk] << PaneManagerContextEditor.SaveLine(2721463);
            }
            // The first ByteIn loads the next byte before the shift and counter step make the
            // code register line up with the interval.
            DetachVector();
            codeRegister <<= PaneManagerContextEditor.SaveLine(2721467);
            bitCounter -= (uint)PaneManagerContextEditor.SaveLine(2721471);
            intervalRegister = (uint)PaneManagerContextEditor.SaveLine(2721475);
        }

        /// <summary>
        /// Shares the buffer setup with InitDecoder, but leaves the code register and counter set
        /// so that the first RawDecode call fetches a byte itself.
        /// </summary>
        public void InitRawDecoder(byte[] lineAvailable, int managerInitialized, uint activeMessage, uint lastPropStore)
        {
            InitDecoderBuffer(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            codeRegister = (uint)PaneManagerContextEditor.SaveLine(2721479);
            bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721483);
        }

        public void FinishDecoder()
        {
            // Undoes InitDecoderBuffer's overwrite; it must run after decoding, or the buffer keeps the
            // padding bytes.
            Buffer.BlockCopy(savedBytes, PaneManagerContextEditor.SaveLine(2721487), buffer, startOffset + ml, PaneManagerContextEditor.SaveLine(2721491));
        }

        /// <summary>
        /// The decoded symbol is returned through lineAvailable. The interval is reduced by the
        /// context probability first; a code whose upper bits are at or above the probability falls
        /// in the MPS part, and that part is subtracted out.
        /// </summary>
        public void Decode(ref uint lineAvailable)
        {
            MqState state = contexts[contextIndex];
            intervalRegister -= state.probability;
            if (codeRegister >> PaneManagerContextEditor.SaveLine(2721495) >= state.probability)
            {
                codeRegister -= state.probability << PaneManagerContextEditor.SaveLine(2721499);
                // If the interval still has its test bit set, no renormalisation is needed and the
                // MPS is returned as is; otherwise MpsExchange decides the symbol.
                if (((int)intervalRegister & PaneManagerContextEditor.SaveLine(2721503)) == 0)
                {
                    MpsExchange(state, ref lineAvailable);
                    RenormalizeDecoder();
                }
                else
                {
                    lineAvailable = state.mps;
                }
            }
            else
            {
                // Below the probability, LpsExchange picks the symbol and sets the interval before
                // renormalising.
                LpsExchange(state, ref lineAvailable);
                RenormalizeDecoder();
            }
        }

        public uint RawDecode()
        {
            // The refill rule mirrors ByteIn. codeRegister still holds the previous byte, and only
            // after a byte equal to the special value is the next byte checked against a limit.
            if (bitCounter == 0)
            {
                if ((int)codeRegister != PaneManagerContextEditor.SaveLine(2721507))
                {
                    codeRegister = buffer[mk];
                    mk += PaneManagerContextEditor.SaveLine(2721531);
                    bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721535);
                }
                else if (buffer[mk] <= PaneManagerContextEditor.SaveLine(2721511))
                {
                    codeRegister = buffer[mk];
                    mk += PaneManagerContextEditor.SaveLine(2721523);
                    bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721527);
                }
                else
                {
                    // A next byte above the limit is not consumed; a constant is fed instead and
                    // the cursor stays put.
                    codeRegister = (uint)PaneManagerContextEditor.SaveLine(2721515);
                    bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721519);
                }
            }
            bitCounter -= (uint)PaneManagerContextEditor.SaveLine(2721539);
            // Shifts down by the remaining count and masks, returning the bit at position
            // bitCounter, high bits first.
            return codeRegister >> ((int)bitCounter & PaneManagerContextEditor.SaveLine(2721543)) & (uint)PaneManagerContextEditor.SaveLine(2721547);
        }

        public void ResetStates()
        {
            // Every context index in the loop's range gets this same initial state, which wipes
            // any earlier SetState.
            MqState state = MqState.states[PaneManagerContextEditor.SaveLine(2721551)];
            for (uint num = (uint)PaneManagerContextEditor.SaveLine(2721555); num < (uint)PaneManagerContextEditor.SaveLine(2721563); num += (uint)PaneManagerContextEditor.SaveLine(2721559))
            {
                contexts[(int)num] = state;
            }
        }

        public void SetState(uint context, uint state, int mps)
        {
            // The table index is state plus mps shifted left, so the table holds one block of
            // states per MPS value; a state or mps out of range throws.
            contexts[(int)context] = MqState.states[(int)state + (mps << PaneManagerContextEditor.SaveLine(2721567))];
        }

        private void ByteOut()
        {
            // Case one: after a byte equal to the special value, the next byte takes its bits with
            // a different shift and mask, and the counter gets a different reload.
            if (buffer[mk] == PaneManagerContextEditor.SaveLine(2721571))
            {
                mk += PaneManagerContextEditor.SaveLine(2721575);
                buffer[mk] = (byte)(codeRegister >> PaneManagerContextEditor.SaveLine(2721579));
                codeRegister &= (uint)PaneManagerContextEditor.SaveLine(2721583);
                bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721587);
            }
            else if (((int)codeRegister & PaneManagerContextEditor.SaveLine(2721591)) != 0)
            {
                // Case two: a set carry bit in the code register is added into the byte already
                // written before a new byte is started.
                buffer[mk] = (byte)(buffer[mk] + PaneManagerContextEditor.SaveLine(2721611));
                // If the carry turns that byte into the special value, the carry bit is cleared
                // and the new byte follows the case-one shift, mask and counter.
                if (buffer[mk] == PaneManagerContextEditor.SaveLine(2721615))
                {
                    codeRegister &= (uint)PaneManagerContextEditor.SaveLine(2721619);
                    mk += PaneManagerContextEditor.SaveLine(2721623);
                    buffer[mk] = (byte)(codeRegister >> PaneManagerContextEditor.SaveLine(2721627));
                    codeRegister &= (uint)PaneManagerContextEditor.SaveLine(2721631);
                    bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721635);
                }
                else
                {
                    mk += PaneManagerContextEditor.SaveLine(2721639);
                    buffer[mk] = (byte)(codeRegister >> PaneManagerContextEditor.SaveLine(2721643));
                    codeRegister &= (uint)PaneManagerContextEditor.SaveLine(2721647);
                    bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721651);
                }
            }
            else
            {
                // Case three has no carry and no special previous byte, so a byte is written with
                // the normal shift, mask and counter.
                mk += PaneManagerContextEditor.SaveLine(2721595);
                buffer[mk] = (byte)(codeRegister >> PaneManagerContextEditor.SaveLine(2721599));
                codeRegister &= (uint)PaneManagerContextEditor.SaveLine(2721603);
                bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721607);
            }
        }

        private void RenormalizeEncoder()
        {
            // Being a do-while, this always shifts at least once. Interval and code shift
            // together, and a byte goes out whenever the counter empties, until the interval's
            // test bit is set again.
            do
            {
                intervalRegister <<= PaneManagerContextEditor.SaveLine(2721655);
                codeRegister <<= PaneManagerContextEditor.SaveLine(2721659);
                bitCounter -= (uint)PaneManagerContextEditor.SaveLine(2721663);
                if (bitCounter == 0)
                {
                    ByteOut();
                }
            }
            while (((int)intervalRegister & PaneManagerContextEditor.SaveLine(2721667)) == 0);
        }

        private void CodeMps()
        {
            MqState state = contexts[contextIndex];
            intervalRegister -= state.probability;
            // If the interval keeps its test bit after the subtraction, the MPS is coded by adding
            // the probability to the code and the state stays; otherwise a conditional exchange is
            // needed.
            if (((int)intervalRegister & PaneManagerContextEditor.SaveLine(2721671)) == 0)
            {
                // When the remaining interval is smaller than the probability, the two parts swap:
                // the interval becomes the probability and the code is left alone. Either way the
                // state moves to nextMps.
                if (intervalRegister < state.probability)
                {
                    intervalRegister = state.probability;
                }
                else
                {
                    codeRegister += state.probability;
                }
                contexts[contextIndex] = state.nextMps;
                RenormalizeEncoder();
            }
            else
            {
                codeRegister += state.probability;
            }
        }

        private void CodeLps()
        {
            MqState state = contexts[contextIndex];
            intervalRegister -= state.probability;
            // This is the opposite assignment to CodeMps. A remaining interval below the
            // probability is kept and the code moves up; otherwise the interval is cut to the
            // probability. The state always moves to nextLps before renormalising.
            if (intervalRegister < state.probability)
            {
                codeRegister += state.probability;
            }
            else
            {
                intervalRegister = state.probability;
            }
            contexts[contextIndex] = state.nextLps;
            RenormalizeEncoder();
        }

        private void SetBits()
        {
            // num is the upper end of the current interval. OR-ing the constant into the code sets
            // low bits, and if that reaches the upper end the code steps back down by a constant
            // to stay inside.
            uint num = codeRegister + intervalRegister;
            codeRegister |= (uint)PaneManagerContextEditor.SaveLine(2721675);
            if (codeRegister >= num)
            {
                codeRegister -= (uint)PaneManagerContextEditor.SaveLine(2721679);
            }
        }

        private void InitDecoderBuffer(byte[] lineAvailable, int managerInitialized, uint activeMessage, uint lastPropStore)
        {
            buffer = lineAvailable;
            ml = (int)activeMessage;
            mk = managerInitialized;
            startOffset = managerInitialized;
            // Copies the bytes that the two writes below will overwrite into savedBytes, so
            // FinishDecoder can restore them.
            for (int i = PaneManagerContextEditor.SaveLine(2721683); i < PaneManagerContextEditor.SaveLine(2721691); i += PaneManagerContextEditor.SaveLine(2721687))
            {
                savedBytes[i] = buffer[startOffset + ml + i];
            }
            // These two constant bytes sit right after the coded data, so ByteIn reading past the
            // end sees fixed values instead of whatever follows in the buffer.
            buffer[startOffset + ml] = (byte)PaneManagerContextEditor.SaveLine(2721695);
            buffer[startOffset + ml + PaneManagerContextEditor.SaveLine(2721699)] = (byte)PaneManagerContextEditor.SaveLine(2721703);
        }

        private void MpsExchange(MqState state, ref uint bit)
        {
            // When the reduced interval is below the probability, the result is one of two
            // constants, chosen by whether mps is zero, and the state moves to nextLps. Otherwise
            // the MPS is returned and the state moves to nextMps.
            if (intervalRegister < state.probability)
            {
                bit = (uint)((state.mps != 0) ? PaneManagerContextEditor.SaveLine(2721707) : PaneManagerContextEditor.SaveLine(2721711));
                contexts[contextIndex] = state.nextLps;
            }
            else
            {
                bit = state.mps;
                contexts[contextIndex] = state.nextMps;
            }
        }

        private void LpsExchange(MqState state, ref uint bit)
        {
            // A small interval here returns the MPS and moves the state to nextMps. Otherwise the
            // result is one of two constants, chosen by whether mps is zero, and the state moves
            // to nextLps. Both branches set the interval to the probability.
            if (intervalRegister < state.probability)
            {
                intervalRegister = state.probability;
                bit = state.mps;
                contexts[contextIndex] = state.nextMps;
            }
            else
            {
                intervalRegister = state.probability;
                bit = (uint)((state.mps == 0) ? PaneManagerContextEditor.SaveLine(2721719) : PaneManagerContextEditor.SaveLine(2721715));
                contexts[contextIndex] = state.nextLps;
            }
        }

        private void ByteIn()
        {
            // Reads one byte ahead of the cursor, so a byte must exist past mk; at the end, the
            // constant bytes InitDecoderBuffer writes supply it.
            uint num = buffer[mk + PaneManagerContextEditor.SaveLine(2721723)];
            // A current byte other than the special value lets the next byte be consumed with the
            // normal shift and counter.
            if (buffer[mk] != PaneManagerContextEditor.SaveLine(2721727))
            {
                mk += PaneManagerContextEditor.SaveLine(2721759);
                codeRegister += num << PaneManagerContextEditor.SaveLine(2721763);
                bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721767);
            }
            else if (num <= (uint)PaneManagerContextEditor.SaveLine(2721731))
            {
                // After a special byte, a next byte up to the limit is consumed with a different
                // shift and counter.
                mk += PaneManagerContextEditor.SaveLine(2721747);
                codeRegister += num << PaneManagerContextEditor.SaveLine(2721751);
                bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721755);
            }
            else
            {
                // A larger next byte is not consumed: a constant is added instead, the cursor
                // stays, and mj records the event.
                codeRegister += (uint)PaneManagerContextEditor.SaveLine(2721735);
                bitCounter = (uint)PaneManagerContextEditor.SaveLine(2721739);
                mj += (uint)PaneManagerContextEditor.SaveLine(2721743);
            }
        }

        /// <summary>
        /// Decoder renormalisation; ByteIn runs before the shift whenever the bit counter is
        /// empty, so the register always has bits to shift in.
        /// </summary>
        private void RenormalizeDecoder()
        {
            do
            {
                if (bitCounter == 0)
                {
                    ByteIn();
                }
                intervalRegister <<= PaneManagerContextEditor.SaveLine(2721771);
                codeRegister <<= PaneManagerContextEditor.SaveLine(2721775);
                bitCounter -= (uint)PaneManagerContextEditor.SaveLine(2721779);
            }
            while (intervalRegister < (uint)PaneManagerContextEditor.SaveLine(2721783));
        }

        private void SelectProcess()
        {
            // Thin wrapper around RenormalizeDecoder.
            RenormalizeDecoder();
        }

        private void DetachVector()
        {
            // Thin wrapper that InitDecoder calls to load the byte after the one at the cursor.
            ByteIn();
        }
    }
}
