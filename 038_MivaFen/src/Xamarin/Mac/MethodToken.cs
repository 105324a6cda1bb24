#if XAMARINMAC
using System.IO;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// A class that represents table that replaces a covered glyph with a sequence of glyphs.
    /// </summary>
    /// <seealso cref="MivaFen.Graphics.Fonts.Otf.OtfTable" />  
    internal class MethodToken : OptionsSerializer
    {
        /// <summary>
        /// The currentNames
        /// </summary>
        private ushort currentNames;
        /// <summary>
        /// The firstHandler
        /// </summary>
        private ushort firstHandler;
        /// <summary>
        /// The optionsAvailable
        /// </summary>
        private BitmapManager optionsAvailable;
        /// <summary>
        /// The idLength
        /// </summary>
        private ushort[][] idLength;

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodToken" /> class.
        /// </summary>
        public MethodToken()
        {
        }

        /// <summary>
        /// Gets or sets the LoadDatabase.
        /// </summary>
        /// <value>
        /// The LoadDatabase.
        /// </value>
        internal ushort LoadDatabase
        {
            get
            {
                return this.currentNames;
            }
            set
            {
                this.currentNames = value;
            }
        }

        /// <summary>
        /// Gets or sets the ExtractEditor.
        /// </summary>
        /// <value>
        /// The ExtractEditor.
        /// </value>
        internal ushort ExtractEditor
        {
            get
            {
                return this.firstHandler;
            }
            set
            {
                this.firstHandler = value;
            }
        }

        /// <summary>
        /// Gets or sets the ViewNetwork.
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
            set
            {
                this.optionsAvailable = value;
            }
        }

        /// <summary>
        /// Gets or sets the ReduceOutline.
        /// </summary>
        /// <value>
        /// The ReduceOutline.
        /// </value>
        internal ushort[][] ReduceOutline
        {
            get
            {
                return this.idLength;
            }
            set
            {
                this.idLength = value;
            }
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
            int num = this.optionsAvailable.IncreaseDrive(activeOptions);     
            return num != -1;
        }

        /// <summary>
        /// Returns the <see cref="MethodToken" /> associated with the given <paramref name="activeOptions"/>.
        /// </summary>
        /// <param name="activeOptions">The Stream of data in the font file.</param>
        /// <returns>
        /// A <see cref="MethodToken" /> instance.
        /// </returns>
        internal static MethodToken ClearSymbol(Stream activeOptions)
        {
            long widthParameter = activeOptions.Position;
            MethodToken step = new MethodToken();

            step.currentNames = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref step.isValid);
            step.firstHandler = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref step.isValid);

            ushort ___filterHandle = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref step.isValid);

            ushort[] ___rootManager = new ushort[___filterHandle];
            Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, ___rootManager, ref step.isValid);

            if (step.firstHandler > 0)
            {
                long offset = activeOptions.Seek(widthParameter + step.firstHandler, SeekOrigin.Begin);
                step.optionsAvailable = BitmapManager.ClearSymbol(activeOptions);
            }

            step.idLength = new ushort[___filterHandle][];
            for (int i = 0; i < ___filterHandle; i++)
            {
                long offset = activeOptions.Seek(widthParameter + ___rootManager[i], SeekOrigin.Begin);

                ushort ___ascent = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref step.isValid);
                step.idLength[i] = new ushort[___ascent];
                Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, step.idLength[i], ref step.isValid);
            }

            return step;
        }

        /// <summary>
        /// Overridable. Replaces each covered glyph with its sequence of glyphs.
        /// </summary>
        /// <param name="activeOptions">The activeOptions.</param>
        /// <returns>
        /// An array of ushorts.
        /// </returns>
        internal override ushort[] FindToolbox(params ushort[] activeOptions)
        {
            List<ushort> ___maximumEndpoints = new List<ushort>(activeOptions.Length);
            if (this.optionsAvailable != null)
            {
                for (int i = 0; i < activeOptions.Length; i++)
                {
                    int ___innerOptions = this.optionsAvailable.IncreaseDrive(activeOptions[i]);
                    if (___innerOptions >= 0 && ___innerOptions < this.idLength.Length)
                    {
                        ___maximumEndpoints.AddRange(this.idLength[___innerOptions]);
                    }
                    else
                    {
                        ___maximumEndpoints.Add(activeOptions[i]);
                    }
                }

                activeOptions = ___maximumEndpoints.ToArray();
            }

            return activeOptions;
        }
        public override string ToString()
        {
            return "kTableType_Simple_Substitutions";
        }
    }   
}
#endif
