/*
 * Holds a run of ContextEventArgs items as one MenuStack and lays them out for a given text
 * direction. Layout reads the items through a Network cursor. Left-to-right reads them in stored
 * order. Right-to-left reads them reversed, except that runs whose OpenStream is 0 keep their
 * stored order. The items are fed into line objects created by NodeSerializer or PageProvider.
 * SearchGroup breaks the items into width-limited lines and HideCommand puts them all on one line.
 * SplitAddin and ShowIcon write the items to a stream, using the first item's spacing, scaling and
 * size for the whole run.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    //ReSharper disable once InconsistentNaming
    internal class ImageCollection : MenuStack
    {
        /// <summary>
        /// The list passed in is kept and changed in place, so the caller's list and OpenStream
        /// both see later additions and trimming.
        /// </summary>
        private readonly List<ContextEventArgs> syncObjectLength;

        /// <summary>
        /// Passes an empty text and no font to the base class, so ResolveProject is empty and
        /// CleanServer is null for this type. The given direction replaces the base default of
        /// LeftToRight.
        /// </summary>
        internal ImageCollection(List<ContextEventArgs> generator, PdfTextDirection currentManager)
            : base("", null)
        {
            syncObjectLength = generator;
            this.generator = currentManager;
        }

        internal List<ContextEventArgs> OpenStream
        {
            get
            {
                return syncObjectLength;
            }
        }

        internal override void RegisterSymbol(ContextEventArgs generator)
        {
            syncObjectLength.Add(generator);
        }

        internal override void FindVector(char[] generator)
        {
            // Removes leading items whose CleanServer is 0 or WindowToken.currentManager and stops
            // at the first other item. A list made only of such items ends up empty.
            while (syncObjectLength.Count > 0)
            {
                if (syncObjectLength[0].CleanServer != 0 &&
                    syncObjectLength[0].CleanServer != WindowToken.currentManager)
                {
                    break;
                }

                syncObjectLength.RemoveAt(0);
            }
        }

        internal override void OpenAssistant(char[] generator)
        {
            // Does the same trimming as FindVector, but working from the end of the list.
            while (syncObjectLength.Count > 0)
            {
                if (syncObjectLength[syncObjectLength.Count - 1].CleanServer != 0 &&
                    syncObjectLength[syncObjectLength.Count - 1].CleanServer != WindowToken.currentManager)
                {
                    break;
                }

                syncObjectLength.RemoveAt(syncObjectLength.Count - 1);
            }
        }

        internal override double RemoveStream(double[] generator, bool currentManager)
        {
            double delegateType = 0;

            // The total is the sum of each item's SplitAddin(currentManager) result, and an empty
            // list gives 0.
            for (int myMethod = 0; myMethod < syncObjectLength.Count; myMethod++)
            {
                delegateType += syncObjectLength[myMethod].SplitAddin(currentManager);
            }

            return delegateType;
        }

        internal override PdfTextLineCollection SearchGroup(PdfStringLayoutOptions generator)
        {
            List<PdfTextLine> currentManager = new List<PdfTextLine>();

            ConditionSettings parentAddress;
            Network syncObjectLength;

            if (this.generator == PdfTextDirection.LeftToRight)
            {
                parentAddress = new NodeSerializer();
                syncObjectLength = new SelectionAttribute(this.syncObjectLength);
            }
            else
            {
                parentAddress = new PageProvider();
                syncObjectLength = new DockingPaneDictionary(this.syncObjectLength);
            }

            currentManager.Add(parentAddress);

            // symbolKey is the width left on the current line. cloneView is true while that line
            // holds no item yet.
            double symbolKey = generator.Width;
            bool cloneView = true;
            ContextEventArgs groupDictionary;
            while ((groupDictionary = syncObjectLength.ConnectPath()) != null)
            {
                double childName = groupDictionary.SplitAddin(true);
                // Items with HideSolution are added even when they overflow. One whose CleanServer
                // equals WindowToken.currentManager also closes the line, so the next item starts
                // on a fresh line with the full width.
                if (groupDictionary.HideSolution)
                {
                    cloneView = false;
                    parentAddress.ShowIcon(groupDictionary);
                    symbolKey -= childName;

                    if (groupDictionary.CleanServer == WindowToken.currentManager)
                    {
                        parentAddress = parentAddress.SplitAddin();
                        currentManager.Add(parentAddress);
                        symbolKey = generator.Width;
                        cloneView = true;
                    }
                }
                else
                {
                    // A non-empty line is broken when the item does not fit. An item wider than
                    // the whole width still goes alone on an empty line instead of forcing another
                    // break. Example: with Width 100 and item widths 60 then 50, the first leaves
                    // 40, so the second starts a new line and leaves 50.
                    if (childName > symbolKey && !cloneView)
                    {
                        parentAddress = parentAddress.SplitAddin();
                        currentManager.Add(parentAddress);
                        symbolKey = generator.Width;
                    }

                    parentAddress.ShowIcon(groupDictionary);
                    symbolKey -= childName;
                    cloneView = false;
                }
            }

            return new PdfTextLineCollection(currentManager);
        }

        /// <summary>
        /// Puts every item on a single line in the direction's reading order, with no width limit.
        /// An empty list gives an empty line object.
        /// </summary>
        internal override PdfTextLine HideCommand()
        {
            Network parentAddress;

            ConditionSettings converterType;

            if (generator == PdfTextDirection.LeftToRight)
            {
                converterType = new NodeSerializer();
                parentAddress = new SelectionAttribute(this.syncObjectLength);
            }
            else
            {
                converterType = new PageProvider();
                parentAddress = new DockingPaneDictionary(this.syncObjectLength);
            }

            ContextEventArgs createService;

            while ((createService = parentAddress.ConnectPath()) != null)
            {
                converterType.ShowIcon(createService);
            }

            return converterType;
        }

        internal override bool SplitAddin(Stream generator, byte[] currentManager,
                                          byte[] parentAddress, double syncObjectLength)
        {
            // Items go into a plain ConditionSettings in stored order, not through a Network, and
            // that object does the writing. The result is always false.
            ConditionSettings completeSelection = new ConditionSettings();
            for (int myMethod = 0; myMethod < this.syncObjectLength.Count; myMethod++)
            {
                completeSelection.ShowIcon(this.syncObjectLength[myMethod]);
            }

            completeSelection.HideCommand(generator, currentManager, parentAddress, syncObjectLength);
            return false;
        }

        internal override void ShowIcon(Stream generator, byte[] currentManager,
                                        byte[] parentAddress, string syncObjectLength,
                                        PdfTextRenderingMode childName, double keywordsHandle,
                                        double[] rootGenerator, double nodeInstance, double syncObjectList)
        {
            // Requires at least one item. The character spacing, horizontal scaling and size of
            // the first item's HideWindow are written for the whole run. The items themselves are
            // then written by SplitAddin, and the sequence is closed by CloseSelection.
            DomainScope.CheckRegistry(generator, (int)childName, this.syncObjectLength[0].HideWindow.CharacterSpacing,
                                      this.syncObjectLength[0].HideWindow.HorizontalScaling,
                                      keywordsHandle, nodeInstance, syncObjectList);

            DomainScope.GenerateForm(generator,
                                     syncObjectLength, this.syncObjectLength[0].HideWindow.Size);
            SplitAddin(generator,
                       currentManager, parentAddress, 0.0);
            DomainScope.CloseSelection(generator);
        }

        /// <summary>
        /// A single-pass cursor: ConnectPath returns the next item and advances, and returns null
        /// once the list is exhausted. Reading again needs a new instance.
        /// </summary>
        private class Network
        {
            protected List<ContextEventArgs> generator;
            protected int currentManager;

            internal Network(List<ContextEventArgs> generator)
            {
                this.generator = generator;
                currentManager = 0;
            }

            internal virtual ContextEventArgs ConnectPath()
            {
                ContextEventArgs delegateType = null;
                if (currentManager < generator.Count)
                {
                    delegateType = generator[currentManager++];
                }

                return delegateType;
            }
        }

        private class SelectionAttribute : Network
        {
            internal SelectionAttribute(List<ContextEventArgs> generator)
                : base(generator)
            {
            }
        }

        private class DockingPaneDictionary : Network
        {
            internal DockingPaneDictionary(List<ContextEventArgs> generator)
                : base(generator)
            {
                // Works on a copy, so the list shared with ImageCollection keeps its stored order.
                // After the whole copy is reversed, each run of consecutive items whose OpenStream
                // is 0 is reversed back. Example: A(1) B(0) C(0) D(1) reverses to D C B A, then
                // the run C B becomes B C, giving D B C A.
                this.generator = new List<ContextEventArgs>();

                this.generator.AddRange(generator);
                this.generator.Reverse();

                for (int myMethod = 0; myMethod < this.generator.Count; myMethod++)
                {
                    if (this.generator[myMethod].OpenStream == 0)
                    {
                        int toggleAttachment = myMethod + 1;

                        while (toggleAttachment < this.generator.Count && this.generator[toggleAttachment].OpenStream == 0)
                        {
                            toggleAttachment++;
                        }

                        int removeOutline = toggleAttachment - myMethod;
                        if (removeOutline > 1)
                        {
                            this.generator.Reverse(myMethod, removeOutline);
                        }

                        // Moves to the run's last index, so the loop's increment lands on the
                        // first item after the run.
                        myMethod = myMethod + removeOutline - 1;
                    }
                }
            }
        }
    }
}
