/*
 * Buffers input for a block transform run by an AddinAttribute, with optional padding handled by a
 * MenuEditor. DisconnectGroup resets state and sets up the engine. SplitSolution feeds data
 * through and emits whole blocks, and ProcessFunction finishes by padding or unpadding the last
 * block. FreeSelection and BuildControl size the output. Every call shares one block-sized pending
 * buffer, and HideDatabase wipes it.
 */
using System;

namespace MivaFen.Win
{
    internal class DatabaseTree
    {
        /// <summary>
        /// Pending input, exactly one engine block long. containerToken counts how many of its
        /// bytes are filled.
        /// </summary>
        private byte[] previousFont;
        private int containerToken;
        /// <summary>
        /// Padding flag set by DisconnectGroup: true adds padding on finish, false strips it.
        /// </summary>
        private bool reasonSet;
        private MenuEditor idInitialized;
        private AddinAttribute sessionSet;

        internal DatabaseTree()
        {
            this.sessionSet = new AddinAttribute();
            this.idInitialized = new MenuEditor();

            previousFont = new byte[this.sessionSet.SplitSolution()];
            containerToken = 0;
        }

        internal void DisconnectGroup(bool previousFont, byte[] containerToken, byte[] reasonSet)
        {
            this.reasonSet = previousFont;

            // Clears bytes left from earlier use before the engine is set up again.
            this.HideDatabase();

            this.sessionSet.BuildControl(previousFont, containerToken, reasonSet);
        }

        /// <summary>
        /// Output size for the given input plus what is buffered, rounded up to whole blocks. With
        /// padding, an already aligned total gains one more block. Example with 16-byte blocks and
        /// 5 buffered: 27 in gives 32, or 48 with padding; 20 in gives 25, rounded up to 32.
        /// </summary>
        internal int FreeSelection(int previousFont)
        {
            int origLen = previousFont + this.containerToken;
            int mod = origLen % this.previousFont.Length;

            if (mod == 0)
            {
                // we are right at the end of our buffer.
                if (this.reasonSet)
                {
                    // we need to produce an extra padding block if
                    // padding is enabled.
                    return origLen + this.previousFont.Length;
                }
            }
            else
            {
                // we are not right at the end of our buffer.
                // so we add padding to the next buffer block.
                return origLen - mod + this.previousFont.Length;
            }

            return origLen;
        }

        /// <summary>
        /// Bytes SplitSolution can emit now. The total is rounded down to whole blocks, and when it
        /// is aligned one block is held back for the finish. Example with 16-byte blocks: a total
        /// of 32 gives 16, and 25 gives 16.
        /// </summary>
        internal int BuildControl(int previousFont)
        {
            int origLen = previousFont + this.containerToken;

            // gets the bytes that can be transformed
            int mod = origLen % this.previousFont.Length;

            if (mod == 0)
            {
                return origLen - this.previousFont.Length;
            }

            return origLen - mod;
        }

        internal int CopyTextFile()
        {
            return this.sessionSet.SplitSolution();
        }

        internal int SplitSolution(
            byte[] previousFont,
            int containerToken,
            int reasonSet,
            byte[] idInitialized,
            int sessionSet)
        {
            if (reasonSet < 0)
            {
                throw new ArgumentException(BitmapOptions.ListMethod(519828));
            }

            int inputBlockSize = this.CopyTextFile(); // get the block length on this cipher
            // Output capacity is checked up front against what BuildControl says this call will
            // emit.
            int dataToCopy = this.BuildControl(reasonSet);

            // if the transformed data is too big, then throw an exception.
            if (dataToCopy > 0 && sessionSet + dataToCopy > idInitialized.Length)
            {
                throw new ArgumentException(BitmapOptions.ListMethod(519781));
            }

            int dataProcessed = 0;
            int gap = this.previousFont.Length - this.containerToken;
            // When the input exceeds the free space, the buffer is topped up and emitted first.
            // After that, full blocks go straight from the input to the output.
            if (reasonSet > gap)
            {
                Array.Copy(previousFont, containerToken, this.previousFont, this.containerToken, gap);
                dataProcessed += this.sessionSet.ProcessFunction(this.previousFont, 0, idInitialized, sessionSet);
                this.containerToken = 0;
                reasonSet -= gap;
                containerToken += gap;
                // The test is strictly greater than, so a final full block stays buffered for
                // ProcessFunction to pad or unpad. inputBlockSize equals the buffer length,
                // because both come from the engine's SplitSolution.
                while (reasonSet > this.previousFont.Length)
                {
                    dataProcessed += this.sessionSet.ProcessFunction(
                                                    previousFont,
                                                    containerToken,
                                                    idInitialized,
                                                    sessionSet + dataProcessed);
                    reasonSet -= inputBlockSize;
                    containerToken += inputBlockSize;
                }
            }

            // copy the rest to the buffer.
            Array.Copy(previousFont, containerToken, this.previousFont, this.containerToken, reasonSet);
            // The remainder, at most one block, waits for the next call.
            this.containerToken += reasonSet;

            return dataProcessed;
        }

        /// <summary>
        /// Writes the final output into previousFont starting at containerToken and returns the
        /// byte count. The object is reset on every path.
        /// </summary>
        internal int ProcessFunction(byte[] previousFont, int containerToken)
        {
            int blockSize = this.sessionSet.SplitSolution();
            int dataProducted = 0;

            if (this.reasonSet)
            {
                if (this.containerToken == blockSize)
                {
                    // Room for two blocks is needed, because the full buffer is emitted here and
                    // the padded block follows it.
                    if (containerToken + 2 * blockSize > previousFont.Length)
                    {
                        this.HideDatabase();
                        throw new ArgumentException(BitmapOptions.ListMethod(519781));
                    }

                    // we can encrypt the partial block because we are doing onestep and we have space.
                    dataProducted = this.sessionSet.ProcessFunction(this.previousFont, 0, previousFont, containerToken);
                    this.containerToken = 0;
                }

                // otherwise do the padding if is necessary (last cipher block to be encrypted).
                int pending = this.idInitialized.AllocateAssistant(this.previousFont, this.containerToken);
                // The padded buffer is emitted as the last block, after any block written just
                // above.
                dataProducted += this.sessionSet.ProcessFunction(this.previousFont, 0, previousFont,
                                                                  containerToken + dataProducted);
                this.HideDatabase();
            }
            else
            {
                // Without padding, the buffer must hold exactly one full block. Otherwise nothing
                // is written and 0 is returned.
                if (this.containerToken == blockSize)
                {
                    // we can encrypt a partial block because we are doing onestep and we have space.
                    dataProducted = this.sessionSet.ProcessFunction(this.previousFont, 0, this.previousFont, 0);
                    this.containerToken = 0;
                }
                else
                {
                    this.HideDatabase();
                    return 0;
                }

                try
                {
                    // The block is transformed in place. The count from the MenuEditor is then
                    // subtracted, so those trailing bytes are not copied out.
                    dataProducted -= this.idInitialized.ListMethod(this.previousFont);
                    Array.Copy(this.previousFont, 0, previousFont, containerToken, dataProducted);
                }
                finally
                {
                    this.HideDatabase();
                }
            }

            return dataProducted;
        }

        /// <summary>
        /// Zeroes the buffered bytes, empties the count and resets the engine too.
        /// </summary>
        internal void HideDatabase()
        {
            Array.Clear(this.previousFont, 0, this.previousFont.Length);
            this.containerToken = 0;
            this.sessionSet.HideDatabase();
        }
    }
}
