using System.Text;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Represents the container class for text parts.
	/// </summary>
	internal class EditorLayout : ConfigResolver
	{
		#region Construct/Destruct

		/// <summary>
		/// Construct a new instance of EditorLayout class.
		/// </summary>
		internal EditorLayout()
		{
		}
		#endregion Construct/Destruct

		#region Properties
		/// <summary>
		/// Gets the text of this <see cref="EditorLayout"/>.
		/// </summary>
		public override string Text
		{
			get
			{
				var text = new StringBuilder();
				// Parts are stored in reverse visual order for right-to-left layout, so the text
				// is read back to front.
				for (int i = managerInitialized.Count - 1; i >= 0; i--)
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
					// Since storage is reversed, the logically last part sits at index 0.
					return managerInitialized[0].ListCondition == ActivityResolver.managerInitialized;
				}
				return false;
			}
		}

		/// <summary>
		/// Gets the TextStartIndex value.
		/// </summary>
		internal override int TestAssembly
		{
			get
			{
				int i = 0;
				// TestAssembly skips the leading parts flagged by ClearDisk and RegisterMemory
				// skips the trailing ones; if every part is flagged, the start index exceeds the
				// end index and the height sum is 0.
				while (i < managerInitialized.Count && managerInitialized[i].ClearDisk == true)
				{
					i++;
				}

				return i;
			}
		}

		/// <summary>
		/// Gets the TextEndIndex value.
		/// </summary>
		internal override int RegisterMemory
		{
			get
			{
				int i = managerInitialized.Count - 1;
				while (i >= 0 && managerInitialized[i].ClearDisk == true)
				{
					i--;
				}
				return i;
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
			return new EditorLayout();
		}

		/// <summary>
		/// Gets height of text if drawn in single line.
		/// </summary>
		internal override double PublishComponent
		{
			get
			{
				double offset = 0;
				for (int i = TestAssembly; i <= RegisterMemory; i++)
				{
					offset += managerInitialized[i].PrintDisk(false);
				}
				return offset;
			}
		}
		#endregion Properties

		#region Public methods
		/// <summary>
		/// Adds text part to this <see cref="EditorLayout"/>.
		/// </summary>
		/// <param name="textPart">
		/// The text part to add.
		/// </param>
		internal override void DeployOutline(MenuItemContext textPart)
		{
			if (textPart.UpdateWindow == PdfTextDirection.RightToLeft)
			{
				// Right-to-left parts are prepended, which reverses their order.
				managerInitialized.Insert(0, textPart);
			}
			else if (pathHeader == null || pathHeader.UpdateWindow == PdfTextDirection.RightToLeft)
			{
				managerInitialized.Insert(0, textPart);
				// Each left-to-right run that follows a right-to-left part starts at index 0.
				// Later parts of the same run go at firstWindow, which then advances, so the run
				// keeps its order. For A, B, then right-to-left R, the list becomes [R, A, B].
				firstWindow = 1;
			}
			else
			{
				managerInitialized.Insert(firstWindow, textPart);
				firstWindow++;
			}
			pathHeader = textPart;
		}
		#endregion
	}
}
