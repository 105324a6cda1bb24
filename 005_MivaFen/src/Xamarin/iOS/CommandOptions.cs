/*
 * Joins a stream of exactly three segments into one PdfBlockStream holding their payloads back to
 * back, and reports each header's declared length through the out array. Every segment starts with
 * a 6-byte header: a 128 marker byte, a type byte that must match 1, 2, 1 in turn, and a
 * little-endian 32-bit length. Any mismatch throws.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{
	class CommandOptions
	{
		public CommandOptions()
		{
		}
		
		internal static PdfBlockStream PrintTeltanex(Stream sessionCount, out int[] activePath)
		{
		    var parentQuery = (int)sessionCount.Length;
		    var optionsCollection = 0;
		    var parentFilter = new PdfBlockStream();
		    activePath = new int[3];
		    var logToken = new byte[] { 1, 2, 1 };
		    for (var urlSet = 0; urlSet < 3; urlSet++)
		    {
		        if (sessionCount.ReadByte() != 128)
		        {
		            throw new Exception(PaneToken.SplitClient(70061) + urlSet + PaneToken.SplitClient(70078));
		        }
				
		        if (sessionCount.ReadByte() != logToken[urlSet])
		        {
		            throw new Exception(PaneToken.SplitClient(70061) + urlSet + PaneToken.SplitClient(70151));
		        }
				
		        optionsCollection = sessionCount.ReadByte();
		        optionsCollection += (sessionCount.ReadByte() << 8);
		        optionsCollection += (sessionCount.ReadByte() << 16);
		        optionsCollection += (sessionCount.ReadByte() << 24);
		        activePath[urlSet] = optionsCollection;
		        var lastNames = optionsCollection;
		        if (urlSet == 2)
		        {
		            // The third declared length is ignored; its payload is whatever remains after
		            // the 18 header bytes (3 × 6) and the first two payloads. For example, 1000 −
		            // 18 − 300 − 600 = 82.
		            lastNames = parentQuery - 18 - activePath[0] - activePath[1];
		        }
				
		        if (lastNames < 0 || lastNames > sessionCount.Length - sessionCount.Position)
		        {
		            throw new Exception("Invalid length for segment " + urlSet);
		        }
				
		        var wrapper = new byte[lastNames];
		        var nextPropStore = sessionCount.Read(wrapper, 0, wrapper.Length);
		        parentFilter.Write(wrapper, 0, lastNames);
		    }
			
		    return parentFilter;
		}
	}
}
