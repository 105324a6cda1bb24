using System.Text;

namespace MivaFen.Wpf
{
	internal class DiskStack : ConfigResolver
	{
		internal DiskStack()
		{
		}

		/// <summary>
		/// Gets the text of this <see cref="DiskStack"/>.
		/// </summary>
		public override string Text
		{
			get
			{
				var text = new StringBuilder();
				// The parts are stored in reading order, so the text is joined front to back.
				for (int i = 0; i < managerInitialized.Count; i++)
				{
					text.Append(managerInitialized[i].UncheckGroup);
				}
				return text.ToString();
			}
		}

		/// <summary>
		/// Gets a value that indicates whether this instance has end of text.
		/// </summary>
		internal override bool BatchBuildPage
		{
			get
			{
				if (managerInitialized.Count > 0)
				{
					// The end of text is detected by the last part in storage carrying the
					// end-of-text font.
					return managerInitialized[managerInitialized.Count - 1].ListCondition == ActivityResolver.managerInitialized;
				}
				return false;
			}
		}

		/// <summary>
		/// Clones this <see cref="ConfigResolver"/> instance. 
		/// </summary>
		/// <returns>
		/// A cloned <see cref="ConfigResolver"/>.
		/// </returns>
		internal override ConfigResolver PrintDisk()
		{
			return new DiskStack();
		}

		/// <summary>
		/// Adds text part to this <see cref="DiskStack"/>.
		/// </summary>
		/// <param name="textPart">
		/// The text part to add.
		/// </param>
		internal override void DeployOutline(MenuItemContext textPart)
		{
			// Parts with the default direction are appended. A run of other-direction parts is
			// inserted at firstWindow, so each new one goes before the earlier ones and that run
			// is reversed.
			if (textPart.UpdateWindow == default(Graphics.Text.PdfTextDirection))
			{
				managerInitialized.Add(textPart);
			}
			else if (pathHeader == null || pathHeader.UpdateWindow == default(Graphics.Text.PdfTextDirection))
			{
				managerInitialized.Add(textPart);
				// firstWindow marks where the current opposite-direction run starts.
				firstWindow = managerInitialized.Count - 1;
			}
			else
			{
				managerInitialized.Insert(firstWindow, textPart);
			}
			pathHeader = textPart;
		}
	}
}
