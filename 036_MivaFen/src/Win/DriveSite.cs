/*
 * Base for handlers that match a sequence of items against a rule and then run nested actions at
 * the matched positions. ExtractConfig picks the concrete subclass from CheckDisk. Subclasses call
 * IncreaseControl, which runs PathSet.OrderOptions, then two cursor checks here (OrderOptions and
 * ReplaceEmulator), and then commits or releases the range. ListFile finally runs the actions
 * against the per-instance position buffer. BuilderContext and DirectoryInvoker are the two match
 * tests handed to PathSet.
 */
using System;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen;
using MivaFen.Graphics.Text;
using MivaFen.IO;
using MivaFen.Objects;

namespace MivaFen.Win
{
    internal class DriveSite : OptionsScope
    {
        /// <summary>
        /// Holds the matched positions written by PathSet.OrderOptions, which ListFile then shifts
        /// in place; the same array is reused by every call on this instance.
        /// </summary>
        protected int[] containerHeader = new int[64];

        public DriveSite()
        {
        }

        internal static DriveSite ExtractConfig(DatabaseContext containerControl)
        {
            DriveSite effectFile = null;

            // Any CheckDisk other than 1, 2 or 3 returns null.
            switch (containerControl.CheckDisk)
            {
                case 1:
                    {
                        // The cast through object compiles whatever the static types are; a
                        // mismatched runtime type throws InvalidCastException.
                        effectFile = new ComponentContext((TreeNodeQueue)(object)containerControl);
                        break;
                    }
                case 2:
                    {
                        effectFile = new AssemblyStream((ComponentLayout)(object)containerControl);
                        break;
                    }
                case 3:
                    {
                        effectFile = new DirectoryScope((CommandInfo)(object)containerControl);
                        break;
                    }
            }

            return effectFile;
        }

        protected bool NavigateMemory(DiskService boundsHelper, int valueConcept, int[] queryID, int containerHeader, int menuCoordinates, int modeCoordinates, int[] helpTopic, QueueScope colorToken)
        {
            // With ReplaceEmulator set, both counts must be 0 to proceed; otherwise
            // PathSet.IncreaseControl always runs. For example, ReplaceEmulator true with
            // menuCoordinates 1 returns false without matching.
            if (boundsHelper.ReplaceEmulator
                ? menuCoordinates == 0 && modeCoordinates == 0
                : true)
            {
                return PathSet.IncreaseControl(boundsHelper, valueConcept, queryID, containerHeader, colorToken.DetachPane, colorToken.ReplaceEmulator);
            }

            return false;
        }

        protected bool IncreaseControl(ActivityStack containerControl, int valueConcept, int[] queryID, int containerHeader, int[] menuCoordinates, int modeCoordinates, int[] helpTopic, int colorToken, int[] nodeSet, QueueScope variableLength)
        {
            // If PathSet.OrderOptions fails, tvDottedLine stays at NavigateView, so FreeTemplate
            // gets the same start and end.
            int tvDottedLine = containerControl.ResolveConfig.NavigateView;
            int keywordsEntity = 0;
            bool matched = false;

            if (PathSet.OrderOptions(containerControl, valueConcept, queryID, containerHeader, variableLength.DetachPane, variableLength.ReplaceEmulator, ref keywordsEntity, this.containerHeader, null))
            {
                int tvNotification = keywordsEntity;
                tvDottedLine = tvNotification;

                // A zero end position counts as no match even when PathSet succeeded; otherwise
                // OrderOptions may overwrite tvDottedLine with the position where its own check
                // stopped.
                matched = keywordsEntity != 0 && OrderOptions(containerControl, variableLength, helpTopic, colorToken, keywordsEntity, ref tvDottedLine);
            }

            if (!matched)
            {
                containerControl.ResolveConfig.FreeTemplate(containerControl.ResolveConfig.NavigateView, tvDottedLine);
                return false;
            }

            // containerHeight starts at AddVector; ReplaceEmulator overwrites it with the cursor
            // position it reached, and that value then goes to HideProject or CloseDatabase.
            int containerHeight = containerControl.ResolveConfig.AddVector;

            if (!ReplaceEmulator(containerControl, variableLength, menuCoordinates, modeCoordinates, ref containerHeight))
            {
                containerControl.ResolveConfig.HideProject(containerHeight, tvDottedLine);
                return false;
            }

            containerControl.ResolveConfig.CloseDatabase(containerHeight, tvDottedLine);

            ListFile(containerControl, valueConcept + 1, this.containerHeader, nodeSet, keywordsEntity);

            return true;
        }

        /// <summary>
        /// These hooks return null by default, and subclasses may override them to supply match
        /// tests.
        /// </summary>
        protected virtual PathSet.EditorSerializer IncreaseStream()
        {
            return null;
        }

        protected virtual PathSet.EditorSerializer ProcessResource()
        {
            return null;
        }

        protected virtual PathSet.EditorSerializer DetachPane()
        {
            return null;
        }

        protected bool OrderOptions(ActivityStack containerControl, QueueScope valueConcept, int[] queryID, int containerHeader, int menuCoordinates, ref int modeCoordinates)
        {
            ViewStack containerAssembly = containerControl.CleanDialog;
            // The cursor starts one before menuCoordinates and must step containerHeader times. On
            // the first failed step, the position it reports goes out through modeCoordinates and
            // the method returns false.
            containerAssembly.PublishDatabase(menuCoordinates - 1);
            containerAssembly.ReplaceEmulator(valueConcept.ReplaceMenuItem, valueConcept.PublishDatabase);
            containerAssembly.ReplaceMenuItem(queryID, 0);
            int[] swapDirection = new int[1];

            for (int youWarnMessageFormat = 0; youWarnMessageFormat < containerHeader; youWarnMessageFormat++)
            {
                if (!containerAssembly.ExtractConfig(swapDirection))
                {
                    modeCoordinates = swapDirection[0];
                    return false;
                }
            }

            // On success the end value is one past the cursor's last position.
            modeCoordinates = containerAssembly.ProcessResource + 1;
            return true;
        }

        protected virtual bool ReplaceEmulator(ActivityStack containerControl, QueueScope valueConcept, int[] queryID, int containerHeader, ref int menuCoordinates)
        {
            ViewStack containerAssembly = containerControl.CleanDialog;
            // Unlike OrderOptions, this check starts at DeployBuilder and steps with
            // NavigateMemory, and its end value is the cursor's last position itself rather than
            // one past it.
            containerAssembly.PublishDatabase(containerControl.ResolveConfig.DeployBuilder);
            containerAssembly.ReplaceEmulator(valueConcept.IncreaseStream, valueConcept.ProcessResource);
            containerAssembly.ReplaceMenuItem(queryID, 0);
            int[] swapDirection = new int[1];

            for (int youWarnMessageFormat = 0; youWarnMessageFormat < containerHeader; youWarnMessageFormat++)
            {
                if (!containerAssembly.NavigateMemory(swapDirection))
                {
                    menuCoordinates = swapDirection[0];
                    return false;
                }
            }

            menuCoordinates = containerAssembly.ProcessResource;
            return true;
        }

        /// <summary>
        /// Runs the recorded actions in pairs from containerHeader. The low 16 bits of the even
        /// entry select a matched position, and the low 16 bits of the odd entry go to
        /// FreeDatabase. Before that, every position in queryID is rebased from NavigateView onto
        /// DeployBuilder.
        /// </summary>
        internal static void ListFile(ActivityStack containerControl, int valueConcept, int[] queryID, int[] containerHeader, int menuCoordinates)
        {
            PluginStack qri = containerControl.ResolveConfig;
            int qe = qri.DeployBuilder;
            // The match end is rebased the same way; for example, DeployBuilder 10, NavigateView 4
            // and end 7 give 13.
            int pressedThreshold = qe + menuCoordinates - qri.NavigateView;
            int keywordBasedProperty = qe - qri.NavigateView;

            for (int rule = 0; rule < valueConcept; rule++)
            {
                queryID[rule] += keywordBasedProperty;
            }

            for (int index = 0; index < containerHeader.Length; index += 2)
            {
                int messageType = containerHeader[index] & 65535;

                if (messageType < valueConcept)
                {
                    // The sum DeployBuilder + FindFunction is taken before the action, so its
                    // change afterwards gives messageLine, the number of items the action added or
                    // removed.
                    int constantImmediateCandidate = qri.DeployBuilder + qri.FindFunction;

                    if (queryID[messageType] < constantImmediateCandidate)
                    {
                        // When DisconnectTemplate rejects a position, all remaining actions are
                        // skipped, but the final DisconnectTemplate(pressedThreshold) still runs.
                        if (!qri.DisconnectTemplate(queryID[messageType]))
                        {
                            break;
                        }

                        if (containerControl.FreeDatabase(containerHeader[index + 1] & 65535))
                        {
                            int messageLine = qri.DeployBuilder + qri.FindFunction - constantImmediateCandidate;

                            if (messageLine != 0)
                            {
                                pressedThreshold += messageLine;

                                // If the adjusted end now falls before this position, the end
                                // moves up to it and messageLine grows by the gap.
                                if (pressedThreshold < queryID[messageType])
                                {
                                    messageLine += queryID[messageType] - pressedThreshold;
                                    pressedThreshold = queryID[messageType];
                                }

                                int commandFunction = messageType + 1;

                                if (messageLine > 0)
                                {
                                    // Growth that would push the position count past the 64-entry
                                    // buffer stops all further actions.
                                    if (messageLine + valueConcept > 64)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    // A shrink is limited so that no more positions are removed
                                    // than follow this one, and commandFunction moves back so the
                                    // copy pulls later entries forward. For example, messageType
                                    // 1, valueConcept 5 and messageLine -10 become max(-10, 2 - 5)
                                    // = -3, and valueConcept then drops to 2.
                                    messageLine = System.Math.Max(messageLine, commandFunction - valueConcept);
                                    commandFunction -= messageLine;
                                }

                                // Shifts the tail by messageLine with an overlap-safe copy, so entries
                                // are not overwritten before they are read.
                                Array.Copy(queryID, commandFunction, queryID, commandFunction + messageLine, valueConcept - commandFunction);

                                commandFunction += messageLine;

                                valueConcept += messageLine;

                                // For growth, the new slots after messageType get consecutive
                                // positions that follow it.
                                for (int offset = messageType + 1; offset < commandFunction; offset++)
                                {
                                    queryID[offset] = queryID[offset - 1] + 1;
                                }

                                // Entries moved by the copy are shifted by messageLine, so they
                                // keep pointing at the same items.
                                for (; commandFunction < valueConcept; commandFunction++)
                                {
                                    queryID[commandFunction] += messageLine;
                                }
                            }
                        }
                    }
                }
            }

            qri.DisconnectTemplate(pressedThreshold);
        }

        /// <summary>
        /// Match test that checks an item with the StreamProvider at index valueConcept. CloneStore
        /// is the identity list 0 to n-1, which callers pass as the element array.
        /// </summary>
        internal class BuilderContext : PathSet.EditorSerializer
        {
            private StreamProvider[] arrayUpdate;
            private int[] containerAssembly;

            internal BuilderContext(StreamProvider[] arrayUpdate)
            {
                this.arrayUpdate = arrayUpdate;
                containerAssembly = new int[arrayUpdate.Length];

                for (int index = 0; index < containerAssembly.Length; index++)
                {
                    containerAssembly[index] = index;
                }
            }

            internal int[] CloneStore
            {
                get
                {
                    return containerAssembly;
                }
            }

            internal override bool SortTeltanex(ResourceFactory containerControl, int valueConcept, object queryID)
            {
                return arrayUpdate[valueConcept].CopyFile(containerControl.DisconnectClient);
            }
        }

        /// <summary>
        /// Match test that passes when the TextFile passed as queryID maps the item's
        /// DisconnectClient to exactly valueConcept; any other runtime type of queryID makes the
        /// cast throw.
        /// </summary>
        internal class DirectoryInvoker : PathSet.EditorSerializer
        {
            internal DirectoryInvoker()
            {

            }

            internal override bool SortTeltanex(ResourceFactory containerControl, int valueConcept, object queryID)
            {
                return ((TextFile)queryID).OrderEditor(containerControl.DisconnectClient) == valueConcept;
            }
        }

        private enum ClientInfo
        {
            arrayUpdate,
            containerAssembly,
            queryID
        }
    }
}
