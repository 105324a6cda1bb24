/*
 * Creates one shared instance when the type initializes and hands it out through CheckPath. Its
 * constructor sets the inherited parentAddress and fills containerList.
 */
namespace MivaFen.Mono
{
    internal class MethodAttribute : ProjectFactory
    {
        #region Constructors
        internal MethodAttribute() 
        {
            parentAddress = FunctionProvider.UpdateDrive(0x97201);

            for (int i = 0; i < containerList.Length; i++)
            {
                // Each slot stores its own index. The byte cast wraps above 255, so index 256
                // would store 0.
                containerList[i] = (byte)i;
            }
        } 
        #endregion

        #region Fields
        private static MethodAttribute currentWrapper = new MethodAttribute(); 
        #endregion

        #region Internal Properties
        internal static MethodAttribute CheckPath
        {
            get { return currentWrapper; }
        } 
        #endregion
    }
}
