/*
 * Models a content-stream operator with a name operand and optional associated objects;
 * serialization writes the name, a space, then the operator through the base class, and a
 * dictionary derived from the stored window type is built lazily and cached.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
	public class ConditionLoader : PartitionInfo
	{
		/// <summary>
		/// Leaves every field null, so ProcessControl writes nothing until ReduceOptions is set.
		/// </summary>
		public ConditionLoader() : 
				base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618153))
		{
		}

		public ConditionLoader(DriveLoader lineAvailable) : this(lineAvailable, null, null)
		{
		
		}	

		/// <summary>
		/// Passes a different operator code than the parameterless constructor does.
		/// </summary>
		internal ConditionLoader(DriveLoader lineAvailable, WindowType managerInitialized, ControlDesigner activeMessage) : 
				base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618157))
		{
			nameCount = lineAvailable;
			reasonPosition = managerInitialized;
			childVariable = activeMessage;
		}

		public DriveLoader ReduceOptions
		{
			get
			{
				return nameCount;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				nameCount = value;
			}
		}

		public ControlDesigner CloseSolution
		{
			get
			{
				return childVariable;
			}
		}

		
		public StubDictionary NavigateActivity
		{
			get 
			{ 
				// Built on first read and cached; stays null when no window type was supplied.
				if (currentCategory == null && reasonPosition != null)
				{
					currentCategory = AddinLoader.OrderPartition(reasonPosition);
				}

				return currentCategory; 
			}
		}

		
		internal override void ProcessControl(Stream lineAvailable)
		{
			// Without a name, the operator itself is skipped as well, not only its operand.
			if (nameCount != null)
			{
				// In a content stream, operands precede their operator, so the name is written
				// ahead of it, followed by a separating space.
				BookmarkLoader.NavigateXmlFile(lineAvailable, nameCount.AddMethod);				
				lineAvailable.WriteByte(0x20);
				base.ProcessControl(lineAvailable);
			}
		}

		WindowType reasonPosition;
		DriveLoader nameCount;
		ControlDesigner childVariable;
		StubDictionary currentCategory;

	}
}
