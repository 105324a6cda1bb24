/*
 * Holds static constants and two string arrays, with no instance behaviour. Both arrays are filled
 * when the type is initialized, by calling EmulatorEventArgs.EditComponent with fixed integer
 * arguments, one call per entry. After that they hold the returned strings.
 */
namespace MivaFen.Mono
{
    internal class MenuItemProvider
    {
        /// <summary>
        /// Same value as filterList below.
        /// </summary>
        internal const int activeUserData = -1;
        internal const int generatorHandle = 63;
        internal const int filterList = -1;
        /// <summary>
        /// Character codes from C#'s char-to-int conversion: '=' is 61 and '}' is 125.
        /// </summary>
        internal const int optionsToken = (int)'=';
        internal const int uriMap = (int)'}';

        /// <summary>
        /// Consecutive values, with rootVersion one above syncObjectCount.
        /// </summary>
        internal const int rootVersion = 8205;
        internal const int syncObjectCount = 8204;
        
        #region Functions
        /// <summary>
        /// 25 entries whose arguments rise in steps of 9, from 82303 to 82519.
        /// </summary>
        internal static string[] lineCollection = new string[]
        {
            EmulatorEventArgs.EditComponent(82303)
           ,EmulatorEventArgs.EditComponent(82312)
           ,EmulatorEventArgs.EditComponent(82321)
           ,EmulatorEventArgs.EditComponent(82330)
           ,EmulatorEventArgs.EditComponent(82339)
           ,EmulatorEventArgs.EditComponent(82348)
           ,EmulatorEventArgs.EditComponent(82357)
           ,EmulatorEventArgs.EditComponent(82366)
           ,EmulatorEventArgs.EditComponent(82375)
           ,EmulatorEventArgs.EditComponent(82384)
           ,EmulatorEventArgs.EditComponent(82393)
           ,EmulatorEventArgs.EditComponent(82402)
           ,EmulatorEventArgs.EditComponent(82411)
           ,EmulatorEventArgs.EditComponent(82420)
           ,EmulatorEventArgs.EditComponent(82429)
           ,EmulatorEventArgs.EditComponent(82438)
           ,EmulatorEventArgs.EditComponent(82447)
           ,EmulatorEventArgs.EditComponent(82456)
           ,EmulatorEventArgs.EditComponent(82465)
           ,EmulatorEventArgs.EditComponent(82474)
           ,EmulatorEventArgs.EditComponent(82483)
           ,EmulatorEventArgs.EditComponent(82492)
           ,EmulatorEventArgs.EditComponent(82501)
           ,EmulatorEventArgs.EditComponent(82510)
           ,EmulatorEventArgs.EditComponent(82519)
        };
        #endregion Functions

        #region Variables
        /// <summary>
        /// Also 25 entries; the first two use the same arguments as the first two in
        /// lineCollection.
        /// </summary>
        internal static string[] lastVariable = new string[]
        {
            EmulatorEventArgs.EditComponent(82303)
           ,EmulatorEventArgs.EditComponent(82312)
           ,EmulatorEventArgs.EditComponent(33710)
           ,EmulatorEventArgs.EditComponent(82528)
           ,EmulatorEventArgs.EditComponent(82533)
           ,EmulatorEventArgs.EditComponent(82536)
           ,EmulatorEventArgs.EditComponent(82541)
           ,EmulatorEventArgs.EditComponent(82546)
           ,EmulatorEventArgs.EditComponent(82551)
           ,EmulatorEventArgs.EditComponent(82556)
           ,EmulatorEventArgs.EditComponent(12252)
           ,EmulatorEventArgs.EditComponent(82561)
           ,EmulatorEventArgs.EditComponent(82564)
           ,EmulatorEventArgs.EditComponent(82569)
           ,EmulatorEventArgs.EditComponent(82574)
           ,EmulatorEventArgs.EditComponent(82581)
           ,EmulatorEventArgs.EditComponent(82586)
           ,EmulatorEventArgs.EditComponent(82593)
           ,EmulatorEventArgs.EditComponent(82600)
           ,EmulatorEventArgs.EditComponent(82607)
           ,EmulatorEventArgs.EditComponent(82614)
           ,EmulatorEventArgs.EditComponent(82621)
           ,EmulatorEventArgs.EditComponent(82628)
           ,EmulatorEventArgs.EditComponent(82635)
           ,EmulatorEventArgs.EditComponent(82642)
        };
        #endregion Variables
    }
}
