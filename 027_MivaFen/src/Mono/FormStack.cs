/*
 * Reads a pair of values with SplitPath into AddIcon and RegisterSolution. This is the record that
 * Menu loads as a counted array.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class FormStack : OtfTable
	{
		private double lineCollection;

		private double lastVariable;

		internal double AddIcon
		{
			get
			{
				return this.lineCollection;
			}
			set
			{
				this.lineCollection = value;
			}
		}

		internal double RegisterSolution
		{
			get
			{
				return this.lastVariable;
			}
			set
			{
				this.lastVariable = value;
			}
		}

		internal FormStack()
		{
		}

		/// <summary>
		/// A zero generatorHandle, which Menu passes, skips the length check, so only the two reads
		/// can clear isValid.
		/// </summary>
		internal static FormStack LoadGroup(Stream activeUserData, int generatorHandle)
		{
			FormStack formStack = new FormStack();
			if (generatorHandle > 0)
			{
				formStack.IsValid = (activeUserData.Position + (long)generatorHandle <= activeUserData.Length);
			}
			formStack.lineCollection = OtfTable.SplitPath(activeUserData, ref formStack.isValid);
			formStack.lastVariable = OtfTable.SplitPath(activeUserData, ref formStack.isValid);
			return formStack;
		}
	}
}
