/*
 * Has a public constructor and methods whose bodies are empty, so calling them has no effect.
 * UnregisterDirectory returns 0 and leaves its ref arguments unchanged.
 */
namespace MivaFen.Render.Win
{
    class PartitionService
    {
        public PartitionService()
        {
        }

        internal void JoinMemory()
        {
        }

        internal void UpdateGroup(double userDataCollection, double urlDisposed, int valuesAvailable)
        {

        }

        void JoinSymbol()
        {
        }

        void CheckStub(int userDataCollection)
        {
        }

        internal int UnregisterDirectory(ref double userDataCollection, ref double urlDisposed)
        {
            return 0;
        }
    }
}
