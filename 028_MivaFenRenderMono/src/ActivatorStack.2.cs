/*
 * Builds one preconfigured ActivatorStack. It sets ClearBitmap and EnablePath, seeds
 * UpdateTreeNode with an all-zero ToolboxStream, turns each row of a fixed three-column table into
 * a ProjectStream in LoadPath, and then appends four fixed values to ListOutline before returning
 * the stack.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class ActivatorStack
    {
        private static ActivatorStack BatchBuildStub()
        {
            ActivatorStack activatorStack = new ActivatorStack();
            activatorStack.ClearBitmap = AssistantSet.EditComponent(44555);
            activatorStack.EnablePath = true;
            activatorStack.UpdateTreeNode.Add(new ToolboxStream(0, 0, 0));
            ushort[,] array = new ushort[,]
            {
				{
					8212,
					0,
					598
				},
				{
					8230,
					0,
					599
				},
				{
					8741,
					0,
					7708
				},
				{
					12289,
					6,
					0
				},
				{
					12296,
					29,
					584
				},
				{
					12304,
					5,
					594
				},
				{
					12307,
					0,
					7706
				},
				{
					12308,
					5,
					582
				},
				{
					12310,
					5,
					592
				},
				{
					65281,
					0,
					578
				},
				{
					65288,
					5,
					580
				},
				{
					65292,
					0,
					573
				},
				{
					65294,
					0,
					7707
				},
				{
					65306,
					5,
					576
				},
				{
					65309,
					0,
					7708
				},
				{
					65311,
					0,
					579
				},
				{
					65339,
					0,
					7709
				},
				{
					65341,
					0,
					7710
				},
				{
					65343,
					0,
					600
				},
				{
					65371,
					0,
					596
				},
				{
					65373,
					6,
					2
				},
				{
					65507,
					0,
					7711
				}
            };
            int length = array.GetLength(0);
            for (int i = 0; i < length; i++)
            {
                // The middle column packs two fields: shifting it right by 2 gives the second
                // constructor argument, and its low two bits become the FileResolver. For example,
                // 29 yields 7 and 1, and 6 yields 1 and 2.
                activatorStack.LoadPath.Add(new ProjectStream(array[i, 0], (ushort)(array[i, 1] >> 2 & 65535), (FileResolver)(array[i, 1] & 3), array[i, 2]));
            }
            ushort[] collection = new ushort[]
            {
				575,
				574,
				597,
				7704
            };
            // ListOutline receives the four values in the order they are listed.
            activatorStack.ListOutline.AddRange(collection);
            return activatorStack;
        }
    }
}
