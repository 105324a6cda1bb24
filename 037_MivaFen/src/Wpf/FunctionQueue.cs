/*
 * Parses and applies one GSUB lookup. UncheckOutline first reads the common lookup header through
 * ServerType.RemoveControl. It then seeks to each subtable offset, relative to the lookup start,
 * and parses the subtable with the reader that matches the lookup type, recording the effective
 * type on each subtable. ChangeStream and QuoteToolbar pass a glyph or a glyph array through the
 * subtables in order, and each subtable's output becomes the next one's input.
 */
using System;


namespace MivaFen.Wpf
{
    #pragma warning disable
    internal class FunctionQueue : ServerType
    {
        #region Private Fields

        private DeviceSet[] subtables;

        #endregion Private Fields

        #region Internal Constructors

        internal FunctionQueue()
            : base()
        {
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal DeviceSet[] BuildDrive
        {
            get
            {
                return subtables;
            }
            set
            {
                subtables = value;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static FunctionQueue UncheckOutline(System.IO.Stream stream, int length, ToolboxFactory gsubTable)
        {
            long tableStart = stream.Position;

            FunctionQueue returnValue = new FunctionQueue();

            // A positive length is checked against the stream length. XmlFileProvider passes 0,
            // which skips the check.
            if (length > 0)
            {
                returnValue.IsValid = (tableStart + length) <= stream.Length;
            }

            RemoveControl(returnValue, stream);

            ushort extensionType = 0;

            // One subtable per offset read by RemoveControl, kept in the same order.
            returnValue.subtables = new DeviceSet[returnValue.containerList.Length];

            for (int i = 0; i < returnValue.containerList.Length; i++)
            {
                long subtablePosition = stream.Seek(tableStart + returnValue.containerList[i], System.IO.SeekOrigin.Begin);

                switch (returnValue.versionID)
                {
                    case TeltanexList.Single:
                        returnValue.subtables[i] = AspectService.UncheckOutline(stream);
                        break;
                    case TeltanexList.Multiple:
                        returnValue.subtables[i] = DirectoryEditor.UncheckOutline(stream);
                        break;
                    case TeltanexList.Alternate:
                        returnValue.subtables[i] = ConnectionDesigner.UncheckOutline(stream);
                        break;
                    case TeltanexList.Ligature:
                        returnValue.subtables[i] = RegistryOptions.UncheckOutline(stream);
                        break;
                    case TeltanexList.Context:
                        returnValue.subtables[i] = ViewResolver.UncheckOutline(stream, gsubTable);
                        break;
                    case TeltanexList.ChainingContext:
                        returnValue.subtables[i] = DatabaseHelper.UncheckOutline(stream, gsubTable);
                        break;
                    case TeltanexList.Extension:
                        returnValue.subtables[i] = DeviceScope.UncheckOutline(stream, gsubTable, out extensionType);
                        break;
                    case TeltanexList.ReverseChainingSingle:
                        throw new NotImplementedException();
                }

                // For Extension lookups the wrapped type is stored, so callers see the real
                // subtable type instead of 7; for all other lookups the lookup type itself is
                // stored.
                returnValue.subtables[i].ReplaceResource = (returnValue.versionID == TeltanexList.Extension) ? extensionType : returnValue.versionID;
            }

            return returnValue;
        }
        #endregion Internal Methods

        #region Internal Methods

        /// <summary>
        /// Reports whether the lookup is reverse chaining single. For an Extension lookup the
        /// answer comes from the first subtable's recorded type, and an Extension lookup with no
        /// subtables gives false.
        /// </summary>
        internal override bool ConnectClient()
        {
            if (versionID == TeltanexList.Extension)
            {
                if (subtables.Length == 0)
                {
                    return false;
                }
                else
                {
                    return (subtables[0].ReplaceResource == TeltanexList.ReverseChainingSingle);
                }
            }
            else
            {
                return (versionID == TeltanexList.ReverseChainingSingle);
            }
        }

        /// <summary>
        /// Returns true as soon as any subtable covers the glyph; later subtables are not asked.
        /// </summary>
        internal override bool CloneTextFile(int glyph)
        {
            bool returnValue = false;

            for (int i = 0; i < subtables.Length; i++)
            {
                returnValue = subtables[i].CloneTextFile(glyph);
                if (returnValue)
                {
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Example: with two subtables that map 40 to 37 and 37 to 50, glyph 40 becomes 50, because
        /// each subtable sees the previous subtable's result.
        /// </summary>
        internal int ChangeStream(int glyph)
        {
            int returnValue = glyph;

            for (int i = 0; i < subtables.Length; i++)
            {
                returnValue = subtables[i].ChangeStream(returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// The array can be replaced between subtables, for example when a multiple substitution
        /// returns a new, longer array.
        /// </summary>
        internal ushort[] QuoteToolbar(ushort[] glyphs)
        {
            ushort[] returnValue = glyphs;

            for (int i = 0; i < subtables.Length; i++)
            {
                returnValue = subtables[i].QuoteToolbar(returnValue);
            }

            return returnValue;
        }

        #endregion Internal Methods

        #region Public Methods

        /// <summary>
        /// Picks a label by lookup type and keeps the first looked-up string for any type not
        /// listed.
        /// </summary>
        public override string ToString()
        {
            string returnValue = FunctionContext.SearchEditor(131004);
            switch (versionID)
            {
                case TeltanexList.Single:
                    returnValue = FunctionContext.SearchEditor(132135);
                    break;
                case TeltanexList.Multiple:
                    returnValue = FunctionContext.SearchEditor(132148);
                    break;
                case TeltanexList.Alternate:
                    returnValue = FunctionContext.SearchEditor(132165);
                    break;
                case TeltanexList.Ligature:
                    returnValue = FunctionContext.SearchEditor(132184);
                    break;
                case TeltanexList.Context:
                    returnValue = FunctionContext.SearchEditor(132201);
                    break;
                case TeltanexList.ChainingContext:
                    returnValue = FunctionContext.SearchEditor(132216);
                    break;
                case TeltanexList.Extension:
                    returnValue = FunctionContext.SearchEditor(132247);
                    break;
                case TeltanexList.ReverseChainingSingle:
                    returnValue = FunctionContext.SearchEditor(132290);
                    break;
            }
            return returnValue;
        }
        #endregion Public Methods
    }
}
