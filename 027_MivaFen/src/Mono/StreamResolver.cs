/*
 * Reads a uint type value and a ushort offset, then parses a ToolbarTree at tag plus that offset.
 * Afterwards it puts the stream back just after those two values, so the caller can keep reading
 * in sequence.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class StreamResolver : OtfTable
	{
		ConnectionDesigner extensionType;
		ushort extensionOffset;
		ToolbarTree extensionPlacement;		

		internal StreamResolver()
		{
		}

		internal ConnectionDesigner CopyMemory
		{
			get
			{
				return this.extensionType;
			}
			set
			{
				this.extensionType = value;
			}
		}

		internal ushort RegisterPlugin
		{
			get
			{
				return this.extensionOffset;
			}
			set
			{
				this.extensionOffset = value;
			}
		}

		internal ToolbarTree AddStub
		{
			get
			{
				return this.extensionPlacement;
			}
			set
			{
				this.extensionPlacement = value;
			}
		}

		internal static StreamResolver RemoveLine(Stream generatorToken, int userDataSet, long tag)
		{
			StreamResolver ExtensionSubst = new StreamResolver();

			// A positive userDataSet sets IsValid to whether that many bytes remain. Zero or a
			// negative value skips the check.
			if (userDataSet > 0)
			{
                ExtensionSubst.IsValid = generatorToken.Position + userDataSet <= generatorToken.Length;
			}

            ExtensionSubst.extensionType = (ConnectionDesigner)SaveDatabase(generatorToken, ref ExtensionSubst.isValid);
            ExtensionSubst.extensionOffset = SaveSolution(generatorToken, ref ExtensionSubst.isValid);

            // dataStart here is the position just after the header. It is saved so that the nested
            // read does not move the caller's position.
            long dataStart = generatorToken.Position;
            long extensionPlacementOffset = generatorToken.Seek(tag + ExtensionSubst.extensionOffset, SeekOrigin.Begin);
            ExtensionSubst.extensionPlacement = ToolbarTree.RemoveLine(generatorToken, 0);
            generatorToken.Position = dataStart; // revert position back

            return ExtensionSubst;
		}

		public override string ToString()
		{
            return this.extensionType.ToString();
		}
	}
}
