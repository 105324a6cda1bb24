/*
 * Declares a class whose methods all have empty bodies, so none of them changes any state.
 */
using MivaFen.Rendering.Core;
using In = MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    class DatabaseManager
    {
        public DatabaseManager()
        {
        }

        internal void ConnectDatabase()
        {
        }

        internal void UnregisterClient(double x, double y, int command)
        {
        }

        void Reset()
        {
			
        }

        void Rewind(int pathId)
        {
        }

        /// <summary>
        /// Leaves x and y untouched and always returns 0.
        /// </summary>
        internal int CloseConnection(ref double x, ref double y)
        {
            return 0;
        }
    }
}
