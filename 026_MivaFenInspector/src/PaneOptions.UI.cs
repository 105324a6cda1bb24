/*
 * Converts a parsed image source into a WindowType whose pixel data is reduced to one byte per
 * pixel. DetachStore chooses the converter from the source's ResolveNetwork kind. PublishReference
 * weights raw bytes directly. ProcessMenu handles a ControlAttribute by building a new one.
 * SelectMenuItem maps each pixel through AddAssembly. One kind passes the stream through
 * unchanged. Every path builds its WindowType from DisableAssistant.EditView and sets queryHandle
 * to activeOutput.
 */
namespace MivaFen.Inspector
{
	public class PaneOptions : WindowResolver
	{
		public PaneOptions()
		{
		}

		private WindowType DetachStore(StubDictionary lineAvailable)
		{
			WindowType CopyMethodult = null;
			// For the first kind, the result is whether SaveLine(19333) is non-zero. For any other
			// kind, the result is whether the kind equals SaveLine(19329).
			if (((int)lineAvailable.ResolveNetwork.ResolveNetwork == PaneManagerContextEditor.SaveLine(19325) ? PaneManagerContextEditor.SaveLine(19333) : ((int)lineAvailable.ResolveNetwork.ResolveNetwork == PaneManagerContextEditor.SaveLine(19329) ? 1 : 0)) != 0)
			{
				CopyMethodult = PublishReference(lineAvailable);
			}
			else if ((int)lineAvailable.ResolveNetwork.ResolveNetwork == PaneManagerContextEditor.SaveLine(19337))
			{
				// Pass-through: the source stream is wrapped without converting its bytes.
				CopyMethodult = new WindowType(lineAvailable.DisableAssistant.EditView);
				CopyMethodult[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
				CopyMethodult[SelectionLoader.firstMessage] = SelectionLoader.childFont;
				CopyMethodult.RemoveImage = StubService.DisposeMethod(lineAvailable.DetachVector);
			}
			else if ((int)lineAvailable.ResolveNetwork.ResolveNetwork == PaneManagerContextEditor.SaveLine(19341))
			{
				CopyMethodult = ProcessMenu(lineAvailable);
			}
			else
			{
				CopyMethodult = SelectMenuItem(lineAvailable);
			}

			return CopyMethodult;
		}

		private WindowType PublishReference(StubDictionary lineAvailable)
		{
			DirectoryContext AddAssemblyeamProvider = new DirectoryContext();
			// Two input layouts are handled. For any other DetachRegistry value, the output stream
			// stays empty.
			if (lineAvailable.DetachRegistry == PaneManagerContextEditor.SaveLine(19345))
			{
				byte[] CopyMethodyte = new byte[PaneManagerContextEditor.SaveLine(19349)];

				// The loop continues only while Read returns exactly the requested count. A short
				// read, including a partial final group, ends it.
				while (lineAvailable.DetachVector.Read(CopyMethodyte, PaneManagerContextEditor.SaveLine(19397), PaneManagerContextEditor.SaveLine(19401)) == PaneManagerContextEditor.SaveLine(19405))
				{
					// A weighted sum of three bytes from the group plus a constant, cast to byte.
					byte CopyMethodyte2 = (byte)(PaneManagerContextEditor.AttachDrive(19353) * CopyMethodyte[PaneManagerContextEditor.SaveLine(19361)] + PaneManagerContextEditor.AttachDrive(19365) * CopyMethodyte[PaneManagerContextEditor.SaveLine(19373)] + PaneManagerContextEditor.AttachDrive(19377) * CopyMethodyte[PaneManagerContextEditor.SaveLine(19385)] + PaneManagerContextEditor.AttachDrive(19389));
					AddAssemblyeamProvider.WriteByte(CopyMethodyte2);
				}
			}
			else if (lineAvailable.DetachRegistry == PaneManagerContextEditor.SaveLine(19409))
			{
				// Packed input: some pixels read two bytes and some read one. The flag tracks
				// which step comes next.
				bool AddAssemblygs = PaneManagerContextEditor.SaveLine(19413) != 0;
				byte CopyMethodyte3 = (byte)PaneManagerContextEditor.SaveLine(19417);
				byte CopyMethodyte4 = (byte)PaneManagerContextEditor.SaveLine(19421);
				byte CopyMethodyte5 = (byte)PaneManagerContextEditor.SaveLine(19425);
				byte CopyMethodyte6 = (byte)PaneManagerContextEditor.SaveLine(19429);
				byte CopyMethodyte7 = (byte)PaneManagerContextEditor.SaveLine(19433);
				for (int CopyMethododth = PaneManagerContextEditor.SaveLine(19437); CopyMethododth < lineAvailable.OrderComponent; CopyMethododth += PaneManagerContextEditor.SaveLine(19525))
				{
					// The flag is reset at each row start, so every row begins in the same step.
					AddAssemblygs = PaneManagerContextEditor.SaveLine(19441) != 0;

					for (int CopyMethods = PaneManagerContextEditor.SaveLine(19445); CopyMethods < lineAvailable.SaveAspect; CopyMethods += PaneManagerContextEditor.SaveLine(19521))
					{
						if (AddAssemblygs)
						{
							// ReadByte returns -1 at end of stream, which the byte cast turns into
							// 255.
							CopyMethodyte3 = (byte)lineAvailable.DetachVector.ReadByte();
							// The second byte stays in CopyMethodyte4 and is reused by the next
							// pixel in the other step.
							CopyMethodyte4 = (byte)lineAvailable.DetachVector.ReadByte();
							CopyMethodyte5 = (byte)(CopyMethodyte3 | PaneManagerContextEditor.SaveLine(19449));
							CopyMethodyte6 = (byte)(CopyMethodyte3 << PaneManagerContextEditor.SaveLine(19453) | PaneManagerContextEditor.SaveLine(19457));
							CopyMethodyte7 = (byte)(CopyMethodyte4 | PaneManagerContextEditor.SaveLine(19461));
						}
						else
						{
							CopyMethodyte3 = (byte)lineAvailable.DetachVector.ReadByte();
							// Combines the byte kept from the previous pixel with the single new
							// byte read just above.
							CopyMethodyte5 = (byte)(CopyMethodyte4 << PaneManagerContextEditor.SaveLine(19465) | PaneManagerContextEditor.SaveLine(19469));
							CopyMethodyte6 = (byte)(CopyMethodyte3 | PaneManagerContextEditor.SaveLine(19473));
							CopyMethodyte7 = (byte)(CopyMethodyte3 << PaneManagerContextEditor.SaveLine(19477) | PaneManagerContextEditor.SaveLine(19481));
						}

						byte CopyMethodth = (byte)(PaneManagerContextEditor.AttachDrive(19485) * CopyMethodyte5 + PaneManagerContextEditor.AttachDrive(19493) * CopyMethodyte6 + PaneManagerContextEditor.AttachDrive(19501) * CopyMethodyte7 + PaneManagerContextEditor.AttachDrive(19509));
						AddAssemblyeamProvider.WriteByte(CopyMethodth);
						// The flag becomes true exactly when its current value as 0 or 1 equals
						// SaveLine(19517).
						AddAssemblygs = (AddAssemblygs ? 1 : 0) == PaneManagerContextEditor.SaveLine(19517);
					}
				}
			}

			// Rewinds the output before it is wrapped.
			AddAssemblyeamProvider.Position = PaneManagerContextEditor.SaveLine(19529);

			WindowType CopyMethodton = new WindowType(lineAvailable.DisableAssistant.EditView);
			CopyMethodton[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
			CopyMethodton[SelectionLoader.firstMessage] = SelectionLoader.childFont;
			CopyMethodton[SelectionLoader.pathInstance] = new Component(PaneManagerContextEditor.AttachDrive(19533));
			CopyMethodton.RemoveImage = StubService.DisposeMethod(AddAssemblyeamProvider);
			return CopyMethodton;
		}

		private WindowType ProcessMenu(StubDictionary lineAvailable)
		{
			// Assumes the source's ResolveNetwork is a ControlAttribute.
			ControlAttribute DrawWindowctorUniversalColorProvider = lineAvailable.ResolveNetwork as ControlAttribute;
			DrawWindowctorUniversalColorProvider.OrderComponent();

			byte[] CopyMethodte = DrawWindowctorUniversalColorProvider.FreeActivator;

			// Integer division, so incomplete trailing groups are dropped.
			byte[] graster = new byte[CopyMethodte.Length / PaneManagerContextEditor.SaveLine(19541)];

			for (int CopyMethodth = PaneManagerContextEditor.SaveLine(19545); CopyMethodth < graster.Length; CopyMethodth += PaneManagerContextEditor.SaveLine(19601))
			{
				// A weighted sum of three bytes located by factor times index plus offset, plus a
				// constant.
				graster[CopyMethodth] = (byte)(PaneManagerContextEditor.AttachDrive(19549) * CopyMethodte[PaneManagerContextEditor.SaveLine(19557) * CopyMethodth] + PaneManagerContextEditor.AttachDrive(19561) * CopyMethodte[PaneManagerContextEditor.SaveLine(19569) * CopyMethodth + PaneManagerContextEditor.SaveLine(19573)] + PaneManagerContextEditor.AttachDrive(19577) * CopyMethodte[PaneManagerContextEditor.SaveLine(19585) * CopyMethodth + PaneManagerContextEditor.SaveLine(19589)] + PaneManagerContextEditor.AttachDrive(19593));
			}

			// The reduced bytes go into a fresh ControlAttribute. Its CloneMenuItem becomes the
			// firstMessage entry.
			ControlAttribute SuccessAssemblyWinder = new ControlAttribute();
			SuccessAssemblyWinder.IncreaseDockingPane = new DialogDictionary();
			SuccessAssemblyWinder.CheckAddin = graster.Length;
			SuccessAssemblyWinder.NavigateAssembly = graster;

			WindowType CopyMethodton = new WindowType(lineAvailable.DisableAssistant.EditView);
			CopyMethodton[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
			CopyMethodton[SelectionLoader.firstMessage] = SuccessAssemblyWinder.CloneMenuItem;
			// The source stream is passed on unchanged, since the converted data is carried by the
			// firstMessage entry.
			CopyMethodton.RemoveImage = StubService.DisposeMethod(lineAvailable.DetachVector);
			return CopyMethodton;
		}

		private WindowType SelectMenuItem(StubDictionary lineAvailable)
		{
			DirectoryContext AddAssemblyeamProvider = new DirectoryContext();
			int CopyMethodyte = lineAvailable.ResolveNetwork.SelectMenuItem;
			if (lineAvailable.DetachRegistry == PaneManagerContextEditor.SaveLine(19605))
			{
				double[] CopyMethodyte2 = new double[CopyMethodyte];

				// Reads one pixel's channel bytes into the inherited addressAvailable buffer. A
				// short read ends the loop.
				while (lineAvailable.DetachVector.Read(this.addressAvailable, PaneManagerContextEditor.SaveLine(19677), CopyMethodyte) == CopyMethodyte)
				{
					for (int CopyMethododth = PaneManagerContextEditor.SaveLine(19609); CopyMethododth < CopyMethodyte; CopyMethododth += PaneManagerContextEditor.SaveLine(19621))
					{
						// Scales each channel byte to a double for AddAssembly.
						CopyMethodyte2[CopyMethododth] = this.addressAvailable[CopyMethododth] / PaneManagerContextEditor.AttachDrive(19613);
					}

					// AddAssembly writes its result back into addressAvailable, the same buffer
					// the pixel was read into, so the next Read overwrites it.
					lineAvailable.ResolveNetwork.AddAssembly(CopyMethodyte2, PaneManagerContextEditor.SaveLine(19625), this.addressAvailable, PaneManagerContextEditor.SaveLine(19629));

					// A weighted sum of three entries of the result plus a constant.
					byte CopyMethodyte3 = (byte)(PaneManagerContextEditor.AttachDrive(19633) * this.addressAvailable[PaneManagerContextEditor.SaveLine(19641)] + PaneManagerContextEditor.AttachDrive(19645) * this.addressAvailable[PaneManagerContextEditor.SaveLine(19653)] + PaneManagerContextEditor.AttachDrive(19657) * this.addressAvailable[PaneManagerContextEditor.SaveLine(19665)] + PaneManagerContextEditor.AttachDrive(19669));
					AddAssemblyeamProvider.WriteByte(CopyMethodyte3);
				}
			}

			AddAssemblyeamProvider.Position = PaneManagerContextEditor.SaveLine(19681);

			WindowType CopyMethodth2 = new WindowType(lineAvailable.DisableAssistant.EditView);
			CopyMethodth2[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
			CopyMethodth2[SelectionLoader.firstMessage] = SelectionLoader.childFont;
			CopyMethodth2[SelectionLoader.pathInstance] = new Component(PaneManagerContextEditor.AttachDrive(19685));
			CopyMethodth2.RemoveImage = StubService.DisposeMethod(AddAssemblyeamProvider);
			return CopyMethodth2;
		}
	}
}
