namespace MivaFen.Render.Uwp
{
    // layout for double byte simplified chinese

    /// <summary>
    /// Represents simplified chinese layout of double byte font.
    /// </summary>

    internal partial class PluginTable
    {
        private static PluginTable FreeOutline()
        {
            PluginTable table = new PluginTable();
            // The vertical UCS-2 character map name; the codes in the rows below are looked up
            // through it.
            table.AllocateTreeNode = "UniGB-UCS2-V";
            table.FreePane = true;
            // Seeds ReduceCommand with one all-zero entry before any rows are read.
            table.ReduceCommand.Add(new BitmapSettings(0, 0, 0));

            // set the width table
            ushort[,] widths = {
								{ 0x2014,0,598},							//; EM DASH
								{ 0x2026,0,599},							//; ELLIPSIS
								{ 0x2225,0,7708},							//; PARALLEL TO
								{ 0x3001,6,0},								//; IDEOGRAPHIC COMMA
								{ 0x3008,29,584},							//; LEFT ANGLE BRACKET
								{ 0x3010,5,594},							//; LEFT BLACK LENTICULAR BRACKET
								{ 0x3013,0,7706},							//; GETA MARK
								{ 0x3014,5,582},							//; LEFT TORTOISE SHELL BRACKET
								{ 0x3016,5,592},							//; LEFT WHITE LENTICULAR BRACKET
								{ 0xFF01,0,578},							//; FULLWIDTH EXCLAMATION MARK
								{ 0xFF08,5,580},							//; FULLWIDTH LEFT PARENTHESIS
								{ 0xFF0C,0,573},							//; FULLWIDTH COMMA
								{ 0xFF0E,0,7707},							//; FULLWIDTH FULL STOP
								{ 0xFF1A,5,576},							//; FULLWIDTH COLON
								{ 0xFF1D,0,7708},							//; FULLWIDTH EQUALS SIGN
								{ 0xFF1F,0,579},							//; FULLWIDTH QUESTION MARK
								{ 0xFF3B,0,7709},							//; FULLWIDTH LEFT SQUARE BRACKET
								{ 0xFF3D,0,7710},							//; FULLWIDTH RIGHT SQUARE BRACKET
								{ 0xFF3F,0,600},							//; FULLWIDTH LOW LINE
								{ 0xFF5B,0,596},							//; FULLWIDTH LEFT CURLY BRACKET
								{ 0xFF5D,6,2},								//; FULLWIDTH RIGHT CURLY BRACKET
								{ 0xFFE3,0,7711},							//; FULLWIDTH MACRON
							   	   };


            // GetLength(0) counts rows, so adding a row of three values needs no other change
            // here.
            int size = widths.GetLength(0);
            // Each row is code, packed value, glyph; the packed middle column splits into a shift
            // (value >> 2) and a kind (low two bits), so 29 gives shift 7 and kind 1, 6 gives
            // shift 1 and kind 2, 5 gives shift 1 and kind 1.
            for (int i = 0; i < size; i++)
                table.SearchMenuItem.Add(new DeploymentLayout((ushort)widths[i, 0], (ushort)(widths[i, 1] >> 2 & 0xFFFF), (FunctionHelper)(widths[i, 1] & 3), widths[i, 2]));


            // Glyph numbers added to QuoteIcon, read here as the glyphs that open a bracket pair.
            ushort[] nods =   {
			                    575,
															 574,
															 597,
															 7704,
					   						   };
            table.QuoteIcon.AddRange(nods);
            return table;
        }
    }
}
