/*
 * Singly linked node holding two doubles and an int; the constructor sets those three and leaves
 * the rootWindow link null.
 */
namespace MivaFen.Render.Mono
{
	internal class MemoryDesigner
	{
		internal double parentData;

		internal double messageInstance;

		internal int childVariable;

		internal MemoryDesigner rootWindow;

		internal MemoryDesigner(double parentData, double messageInstance, int childVariable)
		{
			this.parentData = parentData;
			this.messageInstance = messageInstance;
			this.childVariable = childVariable;
		}
	}
}
