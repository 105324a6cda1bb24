/*
 * Singly linked list node that carries an int next to the two coordinates given to IconTable,
 * chained through lockInstance.
 */
namespace MivaFen.Render.Mono
{
 internal class PartitionDictionary : IconTable
 {
 internal int firstTimer;
 internal PartitionDictionary lockInstance;

 internal PartitionDictionary(double x, double y, int value) : base(x, y)
 {
 this.firstTimer = value;
 }
 }
}
