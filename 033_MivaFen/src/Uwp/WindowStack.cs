/*
 * Buffers input bytes in a block-sized array and passes whole blocks to generatorList, with
 * closeNetwork called on the final block. IncreaseStub feeds data but always keeps the last bytes
 * buffered, even a full block, so AddContext can treat them at the end. RegisterConnection and
 * DisposeOutline compute the matching output sizes. OpenCondition sets the mode flag and resets
 * state before use, and AddContext resets it again when done.
 */
using System;
using MivaFen.Core;

//*******************************************************************************//
//                                                                               //
//    WindowStack class.                                                         //
//                                                                               //
//*******************************************************************************//

namespace MivaFen.Uwp
{
    internal class WindowStack
    {
        #region Fields

        /// <summary>
        /// Holds the bytes not yet passed on. Its length is the block size that
        /// generatorList.IncreaseStub() reports.
        /// </summary>
        private byte[] panelService;
        /// <summary>
        /// Count of bytes currently held in panelService.
        /// </summary>
        private int networkLocation;
        /// <summary>
        /// Mode flag set by OpenCondition. It decides whether DisposeOutline adds a block and which
        /// path AddContext takes.
        /// </summary>
        private bool chartService;
        private PathDesigner closeNetwork;
        private Deployment generatorList;

        #endregion

        #region WindowStack

        internal WindowStack()
        {
            this.generatorList = new Deployment();
            this.closeNetwork = new PathDesigner();
            this.panelService = new byte[this.generatorList.IncreaseStub()];
            this.networkLocation = 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears any buffered bytes before passing the mode and both arrays to
        /// generatorList.RegisterConnection.
        /// </summary>
        internal void OpenCondition(bool modeClaimed, byte[] snapshotClaimed, byte[] modeSession)
        {
            this.chartService = modeClaimed;

            this.OpenDrive();
            this.generatorList.RegisterConnection(modeClaimed, snapshotClaimed, modeSession);
        }

        /// <summary>
        /// Rounds held plus new bytes up to whole blocks, and an exact multiple gains one more
        /// block only when chartService is set. With 16-byte blocks and 5 bytes held, 11 new bytes
        /// give 32 with the flag and 16 without, and 20 new bytes give 32.
        /// </summary>
        internal int DisposeOutline(int networkEntry)
        {
            int result;
            int i = networkEntry + networkLocation;
            int modulo = i % panelService.Length;
            if (modulo == 0)
            {
                if (chartService)
                {
                    result = i + panelService.Length;
                }
                else
                {
                    result = i;
                }
            }
            else
            {
                result = i - modulo + panelService.Length;
            }

            return result;
        }

        /// <summary>
        /// Rounds held plus new bytes down to whole blocks, one block less on an exact multiple,
        /// because IncreaseStub keeps a full last block buffered. With 16-byte blocks, 25 bytes
        /// give 16 and 32 bytes also give 16.
        /// </summary>
        internal int RegisterConnection(int networkEntry)
        {
            int result;
            int i = networkEntry + networkLocation;
            int modulo = i % panelService.Length;
            if (modulo == 0)
            {
                result = i - panelService.Length;
            }
            else
            {
                result = i - modulo;
            }

            return result;
        }

        internal int DetachActivator()
        {
            return this.generatorList.IncreaseStub();
        }

        internal int IncreaseStub(byte[] teacherTable, int teacherColumn, int modeSession, byte[] displayNote, int modeClaimed)
        {
            if (modeSession < 0)
            {
                throw new ArgumentException("Can't have a negative input length!");
            }

            int movement = this.DetachActivator();

            int currentLocation = this.RegisterConnection(modeSession);

            // The output size check is skipped when no block will be produced.
            if (currentLocation > 0 && modeClaimed + currentLocation > displayNote.Length)
            {
                throw new ArgumentException("output buffer too short");
            }

            int numberCompressedBytes = 0;

            int toSupply = this.panelService.Length - this.networkLocation;

            // When the input overflows the buffer, the buffer is topped up and processed first.
            // Whole blocks are then taken straight from the input while more than a block remains,
            // and the rest, up to a full block, is buffered below.
            if (modeSession > toSupply)
            {
                Array.Copy(teacherTable, teacherColumn, this.panelService, this.networkLocation, toSupply);

                numberCompressedBytes += this.generatorList.AddContext(this.panelService, 0, displayNote, modeClaimed);

                this.networkLocation = 0;
                modeSession -= toSupply;
                teacherColumn += toSupply;

                while (modeSession > this.panelService.Length)
                {
                    numberCompressedBytes += this.generatorList.AddContext(teacherTable, teacherColumn, displayNote, modeClaimed + numberCompressedBytes);
                    modeSession -= movement;
                    teacherColumn += movement;
                }
            }

            Array.Copy(teacherTable, teacherColumn, this.panelService, this.networkLocation, modeSession);
            this.networkLocation += modeSession;

            return numberCompressedBytes;
        }

        /// <summary>
        /// In chartService mode a full buffer is processed first, which needs room for two blocks.
        /// closeNetwork.ChangeGroup then gets the buffer and its fill level, and the buffer is
        /// processed once more. Otherwise the buffer must be exactly full: it is processed in
        /// place, shortened by the count ConnectView returns and copied out, and a partly full
        /// buffer yields 0 after a reset.
        /// </summary>
        internal int AddContext(byte[] cborValue, int totalOut)
        {
            int movement = this.generatorList.IncreaseStub();

            int digits = 0;

            if (this.chartService)
            {
                if (this.networkLocation == movement)
                {
                    if (totalOut + 2 * movement > cborValue.Length)
                    {
                        this.OpenDrive();
                        throw new ArgumentException("output buffer too short");
                    }

                    digits = this.generatorList.AddContext(this.panelService, 0, cborValue, totalOut);

                    this.networkLocation = 0;
                }

                this.closeNetwork.ChangeGroup(this.panelService, this.networkLocation);

                digits += this.generatorList.AddContext(this.panelService, 0, cborValue, totalOut + digits);

                this.OpenDrive();
            }
            else
            {
                if (this.networkLocation == movement)
                {
                    digits = this.generatorList.AddContext(this.panelService, 0, this.panelService, 0);

                    this.networkLocation = 0;
                }
                else
                {
                    this.OpenDrive();

                    return 0;
                }

                try
                {
                    digits -= this.closeNetwork.ConnectView(this.panelService);

                    Array.Copy(this.panelService, 0, cborValue, totalOut, digits);
                }
                finally
                {
                    // Resets even if ConnectView or the copy throws.
                    this.OpenDrive();
                }
            }

            return digits;
        }

        /// <summary>
        /// Zeroes the buffer so no earlier bytes remain, and resets generatorList as well.
        /// </summary>
        internal void OpenDrive()
        {
            Array.Clear(this.panelService, 0, this.panelService.Length);
            this.networkLocation = 0;
            this.generatorList.OpenDrive();
        }

        #endregion
    }
}
