/*
 * Interface with two bool-returning members, one taking ActivityStack, one taking DiskService.
 */
namespace MivaFen.Win
{
	internal interface ConnectionResolver
	{
		bool SearchQueue(ActivityStack reasonSet);
		bool InsertOutline(DiskService reasonSet);
	}
}
