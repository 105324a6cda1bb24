#if XAMARINMAC
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// A class that represents table with substitution rules matched against glyph coverages.
    /// </summary>
    /// <seealso cref="MivaFen.Xamarin.Mac.OutlineContext" />  
    internal class AssemblySet : OutlineContext
    {
        /// <summary>
        /// The outputCollection
        /// </summary>
        private BitmapManager[] outputCollection;
        /// <summary>
        /// The filterHandle
        /// </summary>
        private BitmapManager[] filterHandle;
        /// <summary>
        /// The rootManager
        /// </summary>
        private BitmapManager[] rootManager;
        /// <summary>
        /// The pathCount
        /// </summary>
        private int[] pathCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblySet" /> class.
        /// </summary>
        internal AssemblySet()
        {
        }

        /// <summary>
        /// Gets the QuoteDatabase.
        /// </summary>
        /// <value>
        /// The QuoteDatabase.
        /// </value>
        internal BitmapManager[] QuoteDatabase
        {
            get
            {
                return this.outputCollection;
            }
        }

        /// <summary>
        /// Gets the RemoveDockingPane.
        /// </summary>
        /// <value>
        /// The RemoveDockingPane.
        /// </value>
        internal BitmapManager[] RemoveDockingPane
        {
            get
            {
                return this.filterHandle;
            }
        }

        /// <summary>
        /// Gets the DetachConnection.
        /// </summary>
        /// <value>
        /// The DetachConnection.
        /// </value>
        internal BitmapManager[] DetachConnection
        {
            get
            {
                return this.rootManager;
            }
        }

        /// <summary>
        /// Gets the ToggleDialog.
        /// </summary>
        /// <value>
        /// The ToggleDialog.
        /// </value>
        internal int[] ToggleDialog
        {
            get
            {
                return this.pathCount;
            }
        }

        /// <summary>
        /// Returns the <see cref="AssemblySet" /> associated with the given <paramref name="activeOptions"/>.
        /// </summary>
        /// <param name="activeOptions">The Stream of data in the font file.</param>
        /// <returns>
        /// A <see cref="AssemblySet" /> instance.
        /// </returns>
        internal static AssemblySet ListStream(Stream activeOptions)
        {
            long currentLocation = activeOptions.Position;
            AssemblySet number = new AssemblySet();

            number.currentNames = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref number.isValid);

            ushort ___windowSet = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref number.isValid);
            ushort[] ___bitsPos = new ushort[___windowSet];
            Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, ___bitsPos, ref number.isValid);
            number.outputCollection = new BitmapManager[___windowSet];

            ushort ___simpleCoord = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref number.isValid);
            ushort[] ___xMaximum = new ushort[___simpleCoord];
            Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, ___xMaximum, ref number.isValid);
            number.filterHandle = new BitmapManager[___simpleCoord];

            ushort ___widthMaximum = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref number.isValid);
            ushort[] ___heightMaximum = new ushort[___widthMaximum];
            Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, ___heightMaximum, ref number.isValid);
            number.rootManager = new BitmapManager[___widthMaximum];

            ushort ___distanceWidth = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref number.isValid);
            number.pathCount = new int[___distanceWidth * 2];
            Graphics.Fonts.Otf.OtfTable.SaveControl(activeOptions, number.pathCount, ref number.isValid);

            for (int a = 0; a < ___windowSet; a++)
            {
                if (___bitsPos[a] > 0)
                {
                    long offset = activeOptions.Seek(currentLocation + ___bitsPos[a], SeekOrigin.Begin);
                    number.outputCollection[a] = BitmapManager.ClearSymbol(activeOptions);
                }
            }

            for (int a = 0; a < ___simpleCoord; a++)
            {
                if (___xMaximum[a] > 0)
                {
                    long offset = activeOptions.Seek(currentLocation + ___xMaximum[a], SeekOrigin.Begin);
                    number.filterHandle[a] = BitmapManager.ClearSymbol(activeOptions);
                }
            }

            for (int a = 0; a < ___widthMaximum; a++)
            {
                if (___heightMaximum[a] > 0)
                {
                    long offset = activeOptions.Seek(currentLocation + ___heightMaximum[a], SeekOrigin.Begin);
                    number.rootManager[a] = BitmapManager.ClearSymbol(activeOptions);
                }
            }

            return number;
        }

        /// <summary>
        /// Overridable. Gets the FindToolbox.
        /// </summary>
        /// <param name="activeOptions">The activeOptions.</param>
        /// <returns>
        /// An array of ushorts.
        /// </returns>
        internal override ushort[] FindToolbox(params ushort[] activeOptions)
        {
            List<ushort> ___endpointWindow = new List<ushort>(activeOptions.Length);

            for (int a = 0; a < activeOptions.Length; a++)
            {
                // if substitution is valid we will skip all lagratures that has substituted first glyph. 
                bool ___width = false;

                // we check if set from contexts does match
                int ___innerWindow = 0;
                for (int b = a; b < activeOptions.Length && ___innerWindow < this.filterHandle.Length; b++, ___innerWindow++)
                {
                    if (this.filterHandle[___innerWindow].IncreaseDrive(activeOptions[b]) == -1)
                    {
                        break;
                    }
                }

                if (___innerWindow == this.filterHandle.Length)
                {
                    ___innerWindow = 0;
                    for (int b = a - 1; b >= 0 && ___innerWindow < this.outputCollection.Length; b--, ___innerWindow++)
                    {
                        if (this.outputCollection[___innerWindow].IncreaseDrive(activeOptions[b]) == -1)
                        {
                            break;
                        }
                    }

                    if (___innerWindow == this.outputCollection.Length)
                    {
                        ___innerWindow = 0;
                        for (int b = a + this.filterHandle.Length; b < activeOptions.Length && ___innerWindow < this.rootManager.Length; b++, ___innerWindow++)
                        {
                            if (this.rootManager[___innerWindow].IncreaseDrive(activeOptions[b]) == -1)
                            {
                                break;
                            }
                        }

                        if (___innerWindow == this.rootManager.Length)
                        {
                            // do substitution now
                            ___innerWindow = 0;
                            ushort[] ___sequence = new ushort[this.filterHandle.Length];
                            Array.Copy(activeOptions, a, ___sequence, 0, ___sequence.Length);
                            for (; ___innerWindow < this.pathCount.Length; ___innerWindow += 2)
                            {
                                int ___xMinimum = this.pathCount[___innerWindow] & (int)0xffff;
                                int ___yMinimum = this.pathCount[___innerWindow + 1] & (int)0xffff;
                                if (___xMinimum >= ___sequence.Length)
                                {
                                    continue;
                                }

                                int m = ___sequence[___xMinimum];
                                m = (ushort)(this.CopyAssembly.PrintConnection.EditAction[___yMinimum] as FunctionList).ResolveStub((ushort)m);
                                ___sequence[___xMinimum] = (ushort)m;
                            }

                            ___endpointWindow.AddRange(___sequence);
                            ___width = true;
                            a = a + this.filterHandle.Length - 1;
                        }
                    }
                }

                if (!___width)
                {
                    ___endpointWindow.Add(activeOptions[a]);
                }
            }

            return ___endpointWindow.ToArray();
        }

        /// <summary>
        /// Publishes the queue.
        /// </summary>
        /// <param name="activeOptions">The current.</param>
        /// <returns>
        /// A bool.
        /// </returns>
        internal override bool PublishQueue(int activeOptions)
        {
            return this.filterHandle[0].PublishQueue(activeOptions);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "kTableType_Multiple_Substitutions";
        }
    }
}
#endif
