/*
 * Connects a stream-processing engine (ConditionSet) to a Stream in both directions.
 * ChangeFunction reads raw bytes from the base stream into a work buffer and lets the engine fill
 * the caller's array. BuildPlugin feeds the caller's array to the engine and writes what it emits
 * from the work buffer to the base stream. On the engine, keywordsInstance/valuesID/userDataHandle
 * describe input (array, offset, bytes left) and namesPosition/nodeAvailable/addressInstance
 * describe output. RemoveCommand drains pending output, ProcessCommand ends the engine, and mode
 * chooses ViewAction or EnableBuilder on every call.
 */
using System;
using System.IO;
namespace MivaFen.Xamarin.Android
{
    internal class ComponentConverter
    {
        private ConditionSet zStream;
        /// <summary>
        /// Set once a read from the base stream returns 0 bytes and never reset, so in mode 0 every
        /// later ChangeFunction call returns 0 at once.
        /// </summary>
        private bool inputExhausted;
        private FileDictionary flushMode;
        private TextFileEventArgs mode;
        private PluginToken level;
        private byte[] buffer;
        private Stream baseStream;
        private DockingPaneHelper strategy;

        private int bufferSize = 16384;

        internal ComponentConverter(Stream stream, TextFileEventArgs mode, PluginToken level)
        {
            flushMode = FileDictionary.keywordsInstance;
            baseStream = stream;
            this.mode = mode;
            this.level = level;
            // Reading ZStream creates the engine here, and zeroing its input count makes the first
            // ChangeFunction call refill from the base stream before running the engine.
            ZStream.userDataHandle = 0;
        }

        /// <summary>
        /// Builds the engine on first access: TextFileEventArgs.valuesID calls
        /// RebuildActivator(true), and any other mode copies strategy onto the engine and calls
        /// SaveTextFile with level; neither returned code is checked.
        /// </summary>
        private ConditionSet ZStream
        {
            get
            {
                if (zStream == null)
                {
                    zStream = new ConditionSet();
                    if (mode == TextFileEventArgs.valuesID)
                    {
                        int restart = zStream.RebuildActivator(true);
                    }
                    else
                    {
                        zStream.versionEnabled = strategy;
                        int questions = zStream.SaveTextFile(level, true);
                    }
                }

                return zStream;
            }
        }

        private byte[] WorkBuffer
        {
            get
            {
                if (buffer == null)
                {
                    buffer = new byte[bufferSize];
                }

                return buffer;
            }
        }

        /// <summary>
        /// Fills data from offset with engine output and returns the number of bytes produced. For
        /// example, with count 100, if the engine leaves addressInstance at 40 the result is 100 -
        /// 40 = 60. Any engine code other than 0 or 1 returns 0.
        /// </summary>
        internal int ChangeFunction(byte[] data, int offset, int count)
        {
            // This check runs before the null check, so a null array with count 0 returns 0
            // instead of throwing.
            if (count == 0)
            {
                return 0;
            }

            if (inputExhausted && (int) mode == 0)
            {
                return 0;
            }

            if (data == null)
            {
                throw new ArgumentNullException(PluginStack.ListDevice(72842));
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(PluginStack.ListDevice(506440));
            }

            if (offset < data.GetLowerBound(0))
            {
                throw new ArgumentOutOfRangeException(PluginStack.ListDevice(84619));
            }

            if (offset + count > data.GetLength(0))
            {
                throw new ArgumentOutOfRangeException(PluginStack.ListDevice(506440));
            }

            int retrievedValue = 0;
            zStream.namesPosition = data;
            zStream.nodeAvailable = offset;
            zStream.addressInstance = count;
            // Reading WorkBuffer allocates the buffer if needed, so the loop can then use the
            // buffer field directly.
            zStream.keywordsInstance = WorkBuffer;
            do
            {
                if ((zStream.userDataHandle == 0) && (!inputExhausted))
                {
                    zStream.valuesID = 0;
                    zStream.userDataHandle = baseStream.Read(buffer, 0, buffer.Length);
                    if (zStream.userDataHandle == 0)
                    {
                        inputExhausted = true;
                    }
                }

                retrievedValue = (int) mode == 0
                    ? zStream.ViewAction(flushMode)
                    : zStream.EnableBuilder(flushMode);
                // Code -5 after the base stream has run dry counts as end of data, not as a
                // failure.
                if (inputExhausted && retrievedValue == -5)
                {
                    return 0;
                }

                if (retrievedValue != 0 && retrievedValue != 1)
                {
                    return 0;
                }

                // Stops when input is gone, or the engine returned 1, and nothing has been
                // produced for this call, so the loop cannot spin without progress.
                if ((inputExhausted || retrievedValue == 1) && zStream.addressInstance == count)
                {
                    break;
                }
            } while (zStream.addressInstance > 0 && !inputExhausted && retrievedValue == 0);

            if (zStream.addressInstance > 0)
            {
                // In mode 0, when input is exhausted and the array still has room, one extra call
                // with FileDictionary.namesPosition lets the engine emit output it still holds.
                if (inputExhausted && (int) mode == 0)
                {
                    retrievedValue = zStream.ViewAction(FileDictionary.namesPosition);
                    if (retrievedValue != 0 && retrievedValue != 1)
                    {
                        return 0;
                    }
                }
            }

            retrievedValue = count - zStream.addressInstance;
            return retrievedValue;
        }

        /// <summary>
        /// Feeds count bytes to the engine and writes its output to the base stream one work buffer
        /// at a time. It returns the input left unconsumed, which is 0 once all of it was taken.
        /// </summary>
        internal int BuildPlugin(byte[] data, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }

            ZStream.keywordsInstance = data;
            zStream.valuesID = offset;
            zStream.userDataHandle = count;
            bool codePtr = false;
            do
            {
                zStream.namesPosition = WorkBuffer;
                zStream.nodeAvailable = 0;
                zStream.addressInstance = buffer.Length;
                int someString = (int) mode == 0
                    ? zStream.ViewAction(flushMode)
                    : zStream.EnableBuilder(flushMode);
                if (someString != 0 && someString != 1)
                {
                    return 0;
                }

                baseStream.Write(buffer, 0, buffer.Length - zStream.addressInstance);
                // Ends when all input is consumed and the buffer was not filled, or when a call
                // produced nothing; a full buffer means more output may be pending.
                codePtr = zStream.userDataHandle == 0 &&
                          zStream.addressInstance != 0 || buffer.Length -
                    zStream.addressInstance == 0;
            } while (!codePtr);

            return zStream.userDataHandle;
        }

        /// <summary>
        /// Calls the engine repeatedly with FileDictionary.namesPosition and writes each non-empty
        /// chunk until output stops. It does nothing if no engine exists and stops quietly on an
        /// error code.
        /// </summary>
        internal void RemoveCommand()
        {
            if (zStream == null)
            {
                return;
            }

            bool codePtr = false;
            do
            {
                zStream.namesPosition = WorkBuffer;
                zStream.nodeAvailable = 0;
                zStream.addressInstance = buffer.Length;
                int retrievedValue = (int) mode == 0
                    ? zStream.ViewAction(FileDictionary.namesPosition)
                    : zStream.EnableBuilder(FileDictionary.namesPosition);
                if (retrievedValue != 1 && retrievedValue != 0)
                {
                    return;
                }

                if (buffer.Length - zStream.addressInstance > 0)
                {
                    baseStream.Write(buffer, 0, buffer.Length - zStream.addressInstance);
                }

                codePtr = zStream.userDataHandle == 0 && zStream.addressInstance != 0 ||
                          buffer.Length - zStream.addressInstance == 0;
            } while (!codePtr);
        }

        /// <summary>
        /// Ends the engine with the call that matches mode, then drops it. Afterwards RemoveCommand
        /// returns early, and the next ZStream access builds a new engine.
        /// </summary>
        internal void ProcessCommand()
        {
            if (ZStream == null)
            {
                return;
            }

            if ((int) mode == 0)
            {
                zStream.UnregisterDockingPane();
            }
            else
            {
                int pdfData = zStream.QuoteMemory();
            }

            zStream = null;
        }
    }
}
