/*
 * Parses a binary stream into a list of StoreInfo records. The first two bytes choose the reader,
 * either PartitionTree or ClientToken, and that one reader is then shared by SaveLine and
 * RebuildAddin. SaveLine follows a chain of offsets, adding one StoreInfo per offset, and
 * RebuildAddin decodes each entry in it. Once the chain ends, all records get a ReadColorMap pass
 * and then a ReadBitsPerSample pass. Two more passes run only when their flags are set.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
	internal class MethodProvider
	{
		/// <summary>
		/// Calls to SaveLine only ever add to this list and never clear it, so records from
		/// repeated calls pile up.
		/// </summary>
		private List<StoreInfo> lineAvailable;

		internal MethodProvider()
		{
			lineAvailable = new List<StoreInfo>();
		}

		internal List<StoreInfo> NavigateXmlFile
		{
			get { return lineAvailable; }
		}

		internal void SaveLine(Stream lineAvailable)
		{
			// The default base offset of 16 is added to every offset read from the chain, and both
			// optional passes stay off.
			SaveLine(lineAvailable, 16, false, false);
		}

		internal void SaveLine(Stream lineAvailable, long managerInitialized, bool activeMessage, bool lastPropStore)
		{
			ReferenceSerializer ciCond = null;
            
            int propApi = lineAvailable.ReadByte();
			int propDefine = lineAvailable.ReadByte();

			// If the marker bytes match neither of the two orders, the reader stays unset and the
			// call throws.
			if ( (propApi  == 0xFF) && propDefine == 0xFE )
			{
				ciCond = new PartitionTree(lineAvailable);
			}
			else if ((propApi == 0xFE) && (propDefine == 0xFF))
			{
				ciCond = new ClientToken(lineAvailable);
			}
			else
			{
				throw new MethodLoader(IconConverterContextEditor.NavigateXmlFile(50653));
            }

            propDefine = ciCond.SaveLine();

            // A zero here throws, so the number formatted into the message is always 0.
            if (propDefine == 0)
			{
				throw new MethodLoader(string.Format(IconConverterContextEditor.NavigateXmlFile(50732), propDefine));
			}

			// Every offset reached is recorded here, so a chain that points back to an earlier
			// offset stops instead of looping forever.
			HashSet<long> visitedOffsets = new HashSet<long>();

			while (true)
			{
				uint rebuildLine = ciCond.AttachDrive();

				// AttachDrive returns an unsigned value, so this test only catches zero, which
				// marks the end of the chain.
				if (rebuildLine <= 0)
					break;

				// Offsets are relative to the base. With a base of 16 and an offset of 100, the
				// seek goes to 116, and the loop stops if 116 is not below the stream length.
				if ((managerInitialized + rebuildLine >= lineAvailable.Length))
					break;

				if (!visitedOffsets.Add(managerInitialized + rebuildLine))
					break;

				lineAvailable.Seek(managerInitialized + rebuildLine, SeekOrigin.Begin);

				propApi = ciCond.SaveLine();

				if (propApi < 0)
					break;

				// The record is added before its entries are read, so a record stays in the list
				// even if its entries stop early.
				StoreInfo storeInfo = new StoreInfo(ciCond, activeMessage == true);
				this.lineAvailable.Add(storeInfo);

				// Each entry is stored under its AttachDrive key, so a repeated key overwrites the
				// earlier entry. A null entry ends this record early.
				while (propApi > 0)
				{
					PageQueue queue = RebuildAddin(ciCond);

					if (queue == null)
						break;

					storeInfo.ObjInfoCollection[queue.AttachDrive] = queue;
					--propApi;
				}
			}

			// Each pass finishes for every record before the next pass starts.
			for(int i = 0; i < this.lineAvailable.Count; i++)
			{
				this.lineAvailable[i].ReadColorMap();
			}

            for (int i = 0; i < this.lineAvailable.Count; i++)
            {
                this.lineAvailable[i].ReadBitsPerSample();
            }

            if (activeMessage == true)
            {
				for (int i = 0; i < this.lineAvailable.Count; i++)
				{
					this.lineAvailable[i].ReadStrips();
				}
			}
            
            if (lastPropStore == true)
            {
				for (int i = 0; i < this.lineAvailable.Count; i++)
				{
					this.lineAvailable[i].ReadExtraSamples();
				}
			}
		}

		private PageQueue RebuildAddin(ReferenceSerializer lineAvailable)
		{
			ushort attachAssign = lineAvailable.RebuildAddin();

			// Returning null here makes SaveLine stop reading entries for the current record.
			if (attachAssign > 0xFFF6)
			    return null;			

			GroupLoader disposePalette = (GroupLoader) lineAvailable.SaveLine();
			int viewBuffer = lineAvailable.ReplaceComponent();
            uint saveViews = 0;

            // For this type with a count of 8, the value comes from a ushort read plus one more
            // read whose result is discarded. Every other case uses a single uint read.
            if (disposePalette == GroupLoader.managerInitialized && viewBuffer == 8)
			{
				saveViews = lineAvailable.RebuildAddin();
				lineAvailable.SaveLine();
			}
			else
			{
				saveViews = lineAvailable.AttachDrive();
			}

            PageQueue queue = new PageQueue();

            queue.AttachDrive = (MenuSettings) attachAssign;
            queue.ToggleDatabase = disposePalette;
            queue.EditConfig = saveViews;
            queue.DisposeMethod = viewBuffer;

            // For this type the value is a position in the stream. The two uints stored there are
            // read as numerator and denominator, and the old position is then restored so the next
            // entry reads correctly. For example, 300 and 2 give 150.0. A zero denominator leaves
            // RemoveProcess unset.
            if (disposePalette == GroupLoader.lastPropStore)
            {
               long streamlinePosition = lineAvailable.EditConfig.Position;

                lineAvailable.EditConfig.Seek(saveViews, SeekOrigin.Begin);
                uint designResize = lineAvailable.AttachDrive();
                uint allocateStatus = lineAvailable.AttachDrive();

                lineAvailable.EditConfig.Position = streamlinePosition;

                if (allocateStatus > 0)
				{
					queue.RemoveProcess = ((double) designResize / (double) allocateStatus);
				}
            }

            return queue;
		}
	}
}
