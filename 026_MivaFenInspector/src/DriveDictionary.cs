/*
 * Loads an image stream into a PluginToken by copying every byte into the token's RemoveImage
 * buffer, then asks PluginContext.OrderPartition for two size values and a type code, which it
 * writes into ProcessMenu. DetachVector is the header test PluginToken.SelectProcess uses to pick
 * this class. The overridden size properties validate a value before storing it under the same
 * keys CopyLine fills.
 */
using System;

namespace MivaFen.Inspector
{
	public class DriveDictionary : PluginToken
	{
		public DriveDictionary(string lineAvailable)
		{
			// Closing the file after CopyLine is fine, because CopyLine has already copied every
			// byte into RemoveImage.
			global::System.IO.FileStream fileStream = new global::System.IO.FileStream(lineAvailable, (global::System.IO.FileMode)PaneManagerContextEditor.SaveLine(1392058), (global::System.IO.FileAccess)PaneManagerContextEditor.SaveLine(1392062), (global::System.IO.FileShare)PaneManagerContextEditor.SaveLine(1392066));
			try
			{
				CopyLine(fileStream);
			}
			finally
			{
				if (fileStream != null)
				{
					((global::System.IDisposable)fileStream).Dispose();
				}
			}
		}
		public DriveDictionary(global::System.IO.Stream lineAvailable)
		{
			CopyLine(lineAvailable);
		}

		private void CopyLine(global::System.IO.Stream lineAvailable)
		{
			// Reads the source in fixed-size chunks into a fresh DirectoryContext until Read
			// returns no more than the loop threshold, then sets the position so OrderPartition
			// parses from a known point.
			byte[] array = new byte[PaneManagerContextEditor.SaveLine(1391910)];
			base.ProcessMenu.RemoveImage = new DirectoryContext();
			int num = lineAvailable.Read(array, PaneManagerContextEditor.SaveLine(1391914), array.Length);
			while (num > PaneManagerContextEditor.SaveLine(1391926))
			{
				base.ProcessMenu.RemoveImage.Write(array, PaneManagerContextEditor.SaveLine(1391918), num);
				num = lineAvailable.Read(array, PaneManagerContextEditor.SaveLine(1391922), array.Length);
			}
			base.ProcessMenu.RemoveImage.Position = (long)PaneManagerContextEditor.SaveLine(1391930);
			// Seeds the three outputs before the call; if OrderPartition throws, the empty catch
			// keeps whatever the outputs hold, either these seeds or values written before the
			// failure.
			PluginContext pluginContext = new PluginContext();
			int num2 = PaneManagerContextEditor.SaveLine(1391934);
			int num3 = PaneManagerContextEditor.SaveLine(1391938);
			int num4 = PaneManagerContextEditor.SaveLine(1391942);
			try
			{
				pluginContext.OrderPartition(base.ProcessMenu.RemoveImage, out num2, out num3, out num4);
			}
			catch
			{
			}
			// OrderPartition moved the stream, so it is positioned again before later readers use
			// RemoveImage.
			base.ProcessMenu.RemoveImage.Position = (long)PaneManagerContextEditor.SaveLine(1391946);
			base.ProcessMenu[SelectionLoader.queryHandle] = SelectionLoader.lastNode;
			// The AttachNetwork and ReduceDialog setters write to lockList and handlerDisposed, so
			// the first two outputs become those property values.
			base.ProcessMenu[SelectionLoader.lockList] = new Component(num2);
			base.ProcessMenu[SelectionLoader.handlerDisposed] = new Component(num3);
			base.ProcessMenu[SelectionLoader.pathInstance] = new Component(PaneManagerContextEditor.AttachDrive(1391950));
			int num5 = num4;
			int num6 = num5;
			// The type code is shifted by a fixed offset. Only offsets 0, 2 and 3 set
			// firstMessage; any other code, offset 1 included, leaves it unset.
			switch (num6 - PaneManagerContextEditor.SaveLine(1391958))
			{
			case 0:
				base.ProcessMenu[SelectionLoader.firstMessage] = SelectionLoader.childFont;
				break;
			case 2:
				base.ProcessMenu[SelectionLoader.firstMessage] = SelectionLoader.categoryPosition;
				break;
			case 3:
				base.ProcessMenu[SelectionLoader.firstMessage] = SelectionLoader.queryID;
				break;
			}
		}

		public override int AttachNetwork
		{
			get
			{
				return ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31554), PaneManagerContextEditor.SaveLine(1391962));
			}
			set
			{
				// Rejects a value on the wrong side of a fixed bound with
				// ArgumentOutOfRangeException before it is stored under lockList.
				if ((value > PaneManagerContextEditor.SaveLine(1391966) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391970))
				{
					throw new global::System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14923), IconConverterContextEditor.NavigateXmlFile(95739));
				}
				ProcessMenu[SelectionLoader.lockList] = new Component(value);
			}
		}

		public override int ReduceDialog
		{
			get
			{
				return ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31567), PaneManagerContextEditor.SaveLine(1391974));
			}
			set
			{
				if ((value > PaneManagerContextEditor.SaveLine(1391978) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391982))
				{
					throw new global::System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14934), IconConverterContextEditor.NavigateXmlFile(95826));
				}
				ProcessMenu[SelectionLoader.handlerDisposed] = new Component(value);
			}
		}

		/// <summary>
		/// Header test used by SelectProcess. A stream no longer than a minimum length is not read
		/// and gets the initial flag. A longer one has a fixed number of leading bytes read, the
		/// stream sought, and specific byte positions compared with fixed values.
		/// </summary>
		internal static bool DetachVector(global::System.IO.Stream lineAvailable)
		{
			bool flag = PaneManagerContextEditor.SaveLine(1391986) != 0;
			if (lineAvailable.Length > (long)PaneManagerContextEditor.SaveLine(1391990))
			{
				byte[] array = new byte[PaneManagerContextEditor.SaveLine(1391994)];
				int num = lineAvailable.Read(array, PaneManagerContextEditor.SaveLine(1391998), PaneManagerContextEditor.SaveLine(1392002));
				long num2 = lineAvailable.Seek((long)PaneManagerContextEditor.SaveLine(1392006), (global::System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1392010));
				flag = ((!(array[PaneManagerContextEditor.SaveLine(1392014)] == PaneManagerContextEditor.SaveLine(1392018) && array[PaneManagerContextEditor.SaveLine(1392022)] == PaneManagerContextEditor.SaveLine(1392026) && (array[PaneManagerContextEditor.SaveLine(1392030)] == PaneManagerContextEditor.SaveLine(1392034) || array[PaneManagerContextEditor.SaveLine(1392038)] == PaneManagerContextEditor.SaveLine(1392042)))) ? PaneManagerContextEditor.SaveLine(1392054) : ((array[PaneManagerContextEditor.SaveLine(1392046)] == PaneManagerContextEditor.SaveLine(1392050)) ? 1 : 0)) != 0;
			}
			return flag;
		}
	}
}
