/*
 * Supplies a ComponentScope variant with its own flag settings, a fallback table for composing a
 * base character with a following mark, and a single reordering pass over a glyph buffer.
 * InsertProject first defers to ContextToken.RebuildSymbol and consults its fixed pairs only when
 * that fails and the context's SearchClient.EditDevice is false. SavePackage swaps at most one
 * adjacent pair of entries per call.
 */
namespace MivaFen.Xamarin.iOS
{
	#region Using Directives


	#endregion Using Directives

	internal class StreamSet : ComponentScope
	{      
		internal StreamSet()
		{
			nextCategory = false;
			managerCollection = false;
			cancelHandle = false;
			addressID = false;
			reasonList = false;
			urlAvailable = false;
			syncObjectDisposed = true;
			nextSyncObject = false;
			colorHandle = true;
			generatorList = FileInfo.nextCategory;
			firstColor = TemplateSet.generatorList;
		}
        
		/// <summary>
		/// Indexed by base value minus 0x05d0, covering 0x05d0 through 0x05ea; a zero entry means
		/// that base has no composed form.
		/// </summary>
		private static int[] _dageshForms = new int[]
		{
			0xfb30,
			0xfb31,
			0xfb32,
			0xfb33,
			0xfb34,
			0xfb35,
			0xfb36,
			0x0000,
			0xfb38,
			0xfb39,
			0xfb3a,
			0xfb3b,
			0xfb3c,
			0x0000,
			0xfb3e,
			0x0000,
			0xfb40,
			0xfb41,
			0x0000,
			0xfb43,
			0xfb44,
			0x0000,
			0xfb46,
			0xfb47,
			0xfb48,
			0xfb49,
			0xfb4a
		};

		/// <summary>
		/// inverse is the base and direct the mark; sfnt holds the composed value and is meaningful
		/// only when the result is true.
		/// </summary>
		internal override bool InsertProject(RegistryType context, int inverse, int direct, out int sfnt)
		{
			bool found = ContextToken.RebuildSymbol(context, inverse, direct, out sfnt);

			if (!found && !context.SearchClient.EditDevice)
			{
				switch (direct)
				{
					case 0x05b4:
						if (inverse == 0x05d9)
						{
							sfnt = 0xfb1d;
							found = true;
						}
						break;
					case 0x05b7:
						if (inverse == 0x05f2)
						{
							sfnt = 0xfb1f;
							found = true;
						}
						else if (inverse == 0x05d0)
						{
							sfnt = 0xfb2e;
							found = true;
						}
						break;
					case 0x05b8:
						if (inverse == 0x05d0)
						{
							sfnt = 0xfb2f;
							found = true;
						}
						break;
					case 0x05b9:
						if (inverse == 0x05d5)
						{
							sfnt = 0xfb4b;
							found = true;
						}
						break;
					case 0x05bc:
						if (inverse >= 0x05d0 && inverse <= 0x05ea)
						{
							// Example: inverse 0x05d7 gives index 7, whose entry is 0, so found
							// stays false.
							sfnt = _dageshForms[inverse - 0x05d0];
							found = sfnt != 0;
						}
						else if (inverse == 0xfb2a)
						{
							// These two bases are results of the 0x05c1 and 0x05c2 cases, so
							// either mark order reaches the same value: 0x05e9 with 0x05bc gives
							// 0xfb49, then 0x05c1 gives 0xfb2c, as does 0x05c1 first and then
							// 0x05bc.
							sfnt = 0xfb2c;
							found = true;
						}
						else if (inverse == 0xfb2b)
						{
							sfnt = 0xfb2d;
							found = true;
						}
						break;
					case 0x05bf:
						switch (inverse)
						{
							case 0x05d1:
								sfnt = 0xfb4c;
								found = true;
								break;
							case 0x05db:
								sfnt = 0xfb4d;
								found = true;
								break;
							case 0x05e4:
								sfnt = 0xfb4e;
								found = true;
								break;
						}
						break;
					case 0x05c1:
						if (inverse == 0x05e9)
						{
							sfnt = 0xfb2a;
							found = true;
						}
						else if (inverse == 0xfb49)
						{
							sfnt = 0xfb2c;
							found = true;
						}
						break;
					case 0x05c2:
						if (inverse == 0x05e9)
						{
							sfnt = 0xfb2b;
							found = true;
						}
						else if (inverse == 0xfb49)
						{
							sfnt = 0xfb2d;
							found = true;
						}
						break;
				}
			}

			return found;
		}

		internal override void SavePackage(PluginOptions options, XmlFileService buffer, int start, int length)
		{
			OutlineSettings[] sfnt = buffer.QuoteContext;
			int p;

			// Each step inspects three consecutive entries ending at p, so p starts two past
			// start.
			for (p = start + 2; p < length; p += 1)
			{
				int state1 = sfnt[p - 2].AttachDevice();
				int state2 = sfnt[p - 1].AttachDevice();
				int state3 = sfnt[p].AttachDevice();

				if (state1 == 20 || state1 == 21)
				{
					if (state2 == 22 || state2 == 23)
					{
						if (state3 == 25 || state3 == 220)
						{
							// On the first matching triple the buffer is updated for p-1 to p+1
							// before the last two entries swap; the return leaves any later match
							// untouched.
							buffer.ExtractLine(p - 1, p + 1);
							OutlineSettings temp = sfnt[p];
							sfnt[p] = sfnt[p - 1];
							sfnt[p - 1] = temp;
							return;
						}
					}
				}               
			}
		}
	}
}
