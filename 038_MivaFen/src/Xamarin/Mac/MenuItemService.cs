#if XAMARINMAC
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// A class that represents table with substitution rules matched against glyph classes.
    /// </summary>
    /// <seealso cref="MivaFen.Xamarin.Mac.OutlineContext" />  
    internal class MenuItemService : OutlineContext
    {
        /// <summary>
        /// The optionsAvailable
        /// </summary>
        private BitmapManager optionsAvailable;
        /// <summary>
        /// The valuesID
        /// </summary>
        private ControlContext valuesID;
        /// <summary>
        /// The previousCaption
        /// </summary>
        private ControlContext previousCaption;
        /// <summary>
        /// The wrapperAvailable
        /// </summary>
        private ControlContext wrapperAvailable;
        /// <summary>
        /// The categoryToken
        /// </summary>
        private DriveConverter[][] categoryToken;

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemService" /> class.
        /// </summary>
        internal MenuItemService()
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
        /// Gets the JoinDisk.
        /// </summary>
        /// <value>
        /// The JoinDisk.
        /// </value>
        internal ControlContext JoinDisk
        {
            get
            {
                return this.valuesID;
            }
        }

        /// <summary>
        /// Gets the ListProject.
        /// </summary>
        /// <value>
        /// The ListProject.
        /// </value>
        internal ControlContext ListProject
        {
            get
            {
                return this.previousCaption;
            }
        }

        /// <summary>
        /// Gets the OrderBookmark.
        /// </summary>
        /// <value>
        /// The OrderBookmark.
        /// </value>
        internal ControlContext OrderBookmark
        {
            get
            {
                return this.wrapperAvailable;
            }
        }

        /// <summary>
        /// Gets the CheckServer.
        /// </summary>
        /// <value>
        /// The CheckServer.
        /// </value>
        internal DriveConverter[][] CheckServer
        {
            get
            {
                return this.categoryToken;
            }
        }

        /// <summary>
        /// Returns the <see cref="MenuItemService" /> associated with the given <paramref name="activeOptions"/>.
        /// </summary>
        /// <param name="activeOptions">The Stream of data in the font file.</param>
        /// <returns>
        /// A <see cref="MenuItemService" /> instance.
        /// </returns>
        internal static MenuItemService ClearReference(Stream activeOptions)
        {
            long widthParameter = activeOptions.Position;
            MenuItemService ___template = new MenuItemService();

            ___template.currentNames = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref ___template.isValid);

            ushort ___filterHandle = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref ___template.isValid);
            ushort ___rootManager = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref ___template.isValid);
            ushort ___pathCount = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref ___template.isValid);
            ushort ___idLength = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref ___template.isValid);

            ushort ___windowSet = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref ___template.isValid);

            ushort[] ___bitsPos = new ushort[___windowSet];
            Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, ___bitsPos, ref ___template.isValid);

            if (___filterHandle > 0)
            {
                long offset = activeOptions.Seek(widthParameter + ___filterHandle, SeekOrigin.Begin);
                ___template.optionsAvailable = BitmapManager.ClearSymbol(activeOptions);
            }

            if (___rootManager > 0)
            {
                long offset = activeOptions.Seek(widthParameter + ___rootManager, SeekOrigin.Begin);
                ___template.valuesID = ControlContext.ClearSymbol(activeOptions);
            }

            if (___pathCount > 0)
            {
                long offset = activeOptions.Seek(widthParameter + ___pathCount, SeekOrigin.Begin);
                ___template.previousCaption = ControlContext.ClearSymbol(activeOptions);
            }

            if (___idLength > 0)
            {
                long offset = activeOptions.Seek(widthParameter + ___idLength, SeekOrigin.Begin);
                ___template.wrapperAvailable = ControlContext.ClearSymbol(activeOptions);
            }

            ___template.categoryToken = new DriveConverter[___windowSet][];
            for (int a = 0; a < ___windowSet; a++)
            {
                if (___bitsPos[a] != 0)
                {
                    long offset = activeOptions.Seek(widthParameter + ___bitsPos[a], SeekOrigin.Begin);

                    ushort ___iconDefault = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref ___template.isValid);

                    ushort[] ___capHeight = new ushort[___iconDefault];
                    Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, ___capHeight, ref ___template.isValid);

                    ___template.categoryToken[a] = new DriveConverter[___iconDefault];
                    for (int b = 0; b < ___iconDefault; b++)
                    {
                        long p = activeOptions.Seek(widthParameter + ___bitsPos[a] + ___capHeight[b], SeekOrigin.Begin);
                        ___template.categoryToken[a][b] = DriveConverter.ClearSymbol(activeOptions);
                    }
                }
            }

            return ___template;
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
            List<ushort> ___maximumEndpoints = new List<ushort>(activeOptions.Length);

            for (int a = 0; a < activeOptions.Length; a++)
            {
                // if substitution is valid we will skip all lagratures that has substituted first glyph. 
                bool ___innerList = false;

                int ___innerOptions = this.optionsAvailable.IncreaseDrive(activeOptions[a]);
                if (___innerOptions != -1 && ___innerOptions < this.categoryToken.Length)
                {
                    int ___firstClass = this.previousCaption.QuoteBookmark(activeOptions[a]);
                    if (___firstClass != -1 && ___firstClass < this.categoryToken.Length && this.categoryToken[___firstClass] != null)
                    {
                        foreach (var ___isValid in this.categoryToken[___firstClass])
                        {
                            int ___glyphClass;
                            int i = 0;
                            for (int b = a + 1; b < activeOptions.Length && i < ___isValid.FreeVector.Length; b++, i++)
                            {
                                ___glyphClass = this.previousCaption.QuoteBookmark(activeOptions[b]);
                                if (___glyphClass != ___isValid.FreeVector[i])
                                {
                                    break;
                                }
                            }

                            if (i == ___isValid.FreeVector.Length)
                            {
                                i = 0;
                                for (int b = a - 1; b >= 0 && i < ___isValid.OrderStream.Length; b--, i++)
                                {
                                    ___glyphClass = this.valuesID.QuoteBookmark(activeOptions[b]);
                                    if (___glyphClass != ___isValid.OrderStream[i])
                                    {
                                        break;
                                    }
                                }

                                if (i == ___isValid.OrderStream.Length)
                                {
                                    i = 0;
                                    for (int b = a + ___isValid.FreeVector.Length + 1; b < activeOptions.Length && i < ___isValid.FreeOutline.Length; b++, i++)
                                    {
                                        ___glyphClass = this.wrapperAvailable.QuoteBookmark(activeOptions[b]);
                                        if (___glyphClass != ___isValid.FreeOutline[i])
                                        {
                                            break;
                                        }
                                    }

                                    if (i == ___isValid.FreeOutline.Length)
                                    {
                                        // do substitution now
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
                                        ___maximumEndpoints.AddRange(___matched);

                                        ___innerList = true;
                                        a += ___isValid.FreeVector.Length;
                                        // done with this glyph since we substituted it
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (!___innerList)
                {
                    ___maximumEndpoints.Add(activeOptions[a]);
                }
            }

            return ___maximumEndpoints.ToArray();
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
            return "kTableType_Alternate_Substitutions";
        }
    }
}
#endif
