#if XAMARINMAC
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// A class that represents table with substitution rules matched against glyph sequences.
    /// </summary>
    /// <seealso cref="MivaFen.Xamarin.Mac.OutlineContext" />  
    internal class PackageDesigner : OutlineContext
    {
        /// <summary>
        /// The optionsAvailable
        /// </summary>
        private BitmapManager optionsAvailable;
        /// <summary>
        /// The categoryPosition
        /// </summary>
        private EditorStream[][] categoryPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageDesigner" /> class.
        /// </summary>
        internal PackageDesigner()
        {
        }

        /// <summary>
        /// Gets the ViewNetwork.
        /// </summary>
        /// <value>
        /// The ViewNetwork.
        /// </value>
        internal BitmapManager ViewNetwork
        {
            get
            {
                return this.optionsAvailable;
            }
        }

        /// <summary>
        /// Gets the FindMenu.
        /// </summary>
        /// <value>
        /// The FindMenu.
        /// </value>
        internal EditorStream[][] FindMenu
        {
            get
            {
                return this.categoryPosition;
            }
        }

        /// <summary>
        /// Returns the <see cref="PackageDesigner" /> associated with the given <paramref name="activeOptions"/>.
        /// </summary>
        /// <param name="activeOptions">The Stream of data in the font file.</param>
        /// <returns>
        /// A <see cref="PackageDesigner" /> instance.
        /// </returns>
        internal static PackageDesigner SortPath(Stream activeOptions)
        {
            long currentLocation = activeOptions.Position;
            PackageDesigner ___package = new PackageDesigner();

            ___package.currentNames = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref ___package.isValid);

            ushort ___filterHandle = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref ___package.isValid);
            ushort ___rootManager = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref ___package.isValid);

            ushort[] ___pathCount = new ushort[___rootManager];
            Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, ___pathCount, ref ___package.isValid);

            if (___filterHandle > 0)
            {
                long offset = activeOptions.Seek(currentLocation + ___filterHandle, SeekOrigin.Begin);
                ___package.optionsAvailable = BitmapManager.ClearSymbol(activeOptions);
            }

            ___package.categoryPosition = new EditorStream[___rootManager][];
            for (int a = 0; a < ___rootManager; a++)
            {
                if (___pathCount[a] != 0)
                {
                    long offset = activeOptions.Seek(currentLocation + ___pathCount[a], SeekOrigin.Begin);

                    ushort s = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref ___package.isValid);

                    ushort[] ___capHeight = new ushort[s];
                    Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, ___capHeight, ref ___package.isValid);

                    ___package.categoryPosition[a] = new EditorStream[s];
                    for (int b = 0; b < s; b++)
                    {
                        long p = activeOptions.Seek(currentLocation + ___pathCount[a] + ___capHeight[b], SeekOrigin.Begin);
                        ___package.categoryPosition[a][b] = EditorStream.ClearSymbol(activeOptions);
                    }
                }
            }

            return ___package;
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
                bool ___innerList = false;

                int ___innerOptions = this.optionsAvailable.IncreaseDrive(activeOptions[a]);
                if (___innerOptions != -1 && ___innerOptions < this.categoryPosition.Length && this.categoryPosition[___innerOptions] != null)
                {
                    foreach (var ___isValid in this.categoryPosition[___innerOptions])
                    {
                        int i = 0;
                        for (int b = a + 1; b < activeOptions.Length && i < ___isValid.FreeVector.Length; b++, i++)
                        {
                            if (activeOptions[b] != ___isValid.FreeVector[i])
                            {
                                break;
                            }
                        }

                        if (i == ___isValid.FreeVector.Length)
                        {
                            i = 0;
                            for (int b = a - 1; b >= 0 && i < ___isValid.OrderStream.Length; b--, i++)
                            {
                                if (activeOptions[b] != ___isValid.OrderStream[i])
                                {
                                    break;
                                }
                            }

                            if (i == ___isValid.OrderStream.Length)
                            {
                                i = 0;
                                for (int b = a + ___isValid.FreeVector.Length + 1; b < activeOptions.Length && i < ___isValid.FreeOutline.Length; b++, i++)
                                {
                                    if (activeOptions[b] != ___isValid.FreeOutline[i])
                                    {
                                        break;
                                    }
                                }

                                if (i == ___isValid.FreeOutline.Length)
                                {
                                    int[] ___pathCount = ___isValid.ToggleDialog;
                                    ushort[] ___matched = new ushort[___isValid.FreeVector.Length + 1];
                                    Array.Copy(activeOptions, a, ___matched, 0, ___matched.Length);
                                    for (i = 0; i + 1 < ___pathCount.Length; i += 2)
                                    {
                                        int ___counterLeft = ___pathCount[i];
                                        int ___counterRight = ___pathCount[i + 1];
                                        if (___counterLeft < 0 || ___counterLeft > ___isValid.FreeVector.Length || ___counterRight < 0)
                                        {
                                            continue;
                                        }

                                        int m = ___matched[___counterLeft];
                                        m = (ushort)(this.CopyAssembly.PrintConnection.EditAction[___counterRight] as FunctionList).ResolveStub((ushort)m);
                                        ___matched[___counterLeft] = (ushort)m;
                                    }
                                    ___endpointWindow.AddRange(___matched);

                                    ___innerList = true;
                                    a += ___isValid.FreeVector.Length;
                                    // done with this glyph since we substituted it
                                    break;
                                }
                            }
                        }
                    }
                }

                if (!___innerList)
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
            return this.optionsAvailable.PublishQueue(activeOptions);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "kTableType_Simple_Substitutions";
        }
    }
}
#endif
