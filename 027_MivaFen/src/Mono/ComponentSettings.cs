/*
 * A name-keyed registry of integer-valued settings, built lazily the first time GenerateGroup
 * looks up a name. Initialize registers fixed values under one or two names each, and the two-name
 * entries put one shared instance under both keys. Lookups return the instance for a known name
 * and null for any other name. Instances are created only by the private registration helpers, so
 * the registry is the single source of these objects.
 */
using System.Collections.Generic;

namespace MivaFen.Mono
{
    #region (class)ComponentSettings

    internal class ComponentSettings
    {
        /// <summary>
        /// Shared by all lookups; it stays null until the first GenerateGroup call fills it.
        /// </summary>
        private static Dictionary<string, ComponentSettings> settingsByName;

        private string name;
        private int value;

        #region (.ctor)ComponentSettings(value, name)

        /// <summary>
        /// Private, so the only instances are those Initialize registers.
        /// </summary>
        private ComponentSettings(int value, string name)
        {
            this.value = value;
            this.name = name;
        }

        #endregion

        #region (sproc)Initialize()

        private static void Initialize()
        {
            // The table is filled completely before it is published to settingsByName at the end
            // of this method.
            Dictionary<string, ComponentSettings> dictionary = new Dictionary<string, ComponentSettings>();

            // Values 14 and 19 are not registered, so no name maps to them.
            Register(0, SolutionList.UncheckAction(79613), dictionary);
            Register(1, new string[] { SolutionList.UncheckAction(79624), SolutionList.UncheckAction(79643) }, dictionary);
            Register(2, SolutionList.UncheckAction(79613), dictionary);
            Register(3, new string[] { SolutionList.UncheckAction(79624), SolutionList.UncheckAction(79643) }, dictionary);
            Register(4, new string[] { SolutionList.UncheckAction(79664), SolutionList.UncheckAction(79683) }, dictionary);
            Register(5, new string[] { SolutionList.UncheckAction(79704), SolutionList.UncheckAction(79723) }, dictionary);
            Register(6, new string[] { SolutionList.UncheckAction(79744), SolutionList.UncheckAction(79763) }, dictionary);
            Register(7, new string[] { SolutionList.UncheckAction(79784), SolutionList.UncheckAction(79803) }, dictionary);
            Register(8, new string[] { SolutionList.UncheckAction(79824), SolutionList.UncheckAction(79843) }, dictionary);
            Register(9, new string[] { SolutionList.UncheckAction(79864), SolutionList.UncheckAction(79883) }, dictionary);
            Register(10, new string[] { SolutionList.UncheckAction(79904), SolutionList.UncheckAction(79923) }, dictionary);
            Register(11, new string[] { SolutionList.UncheckAction(79944), SolutionList.UncheckAction(79963) }, dictionary);
            Register(12, new string[] { SolutionList.UncheckAction(79984), SolutionList.UncheckAction(80005) }, dictionary);
            Register(13, new string[] { SolutionList.UncheckAction(80028), SolutionList.UncheckAction(80049) }, dictionary);
            Register(15, new string[] { SolutionList.UncheckAction(80072), SolutionList.UncheckAction(80093) }, dictionary);
            Register(16, new string[] { SolutionList.UncheckAction(80116), SolutionList.UncheckAction(80137) }, dictionary);
            Register(17, new string[] { SolutionList.UncheckAction(80160), SolutionList.UncheckAction(80181) }, dictionary);
            Register(18, new string[] { SolutionList.UncheckAction(80204), SolutionList.UncheckAction(80225) }, dictionary);
            Register(20, new string[] { SolutionList.UncheckAction(80248), SolutionList.UncheckAction(80257) }, dictionary);

            ComponentSettings.settingsByName = dictionary;
        }

        #endregion

        #region (func)JoinServer()

        /// <summary>
        /// Returns the primary name, which for a two-name entry is the first name even when the
        /// entry was found by the second.
        /// </summary>
        internal string JoinServer()
        {
            return this.name;
        }

        #endregion

        #region (func)OrderDeployment()

        internal int OrderDeployment()
        {
            return this.value;
        }

        #endregion

        #region (sproc)Register(value, name, dictionary)

        private static void Register(int value, string name, Dictionary<string, ComponentSettings> dictionary)
        {
            ComponentSettings settings = new ComponentSettings(value, name);
            // Indexer assignment replaces an existing key instead of throwing as Add would, so a
            // name registered again maps to the later instance.
            dictionary[name] = settings;
        }

        #endregion

        #region (sproc)Register(value, names, dictionary)

        private static void Register(int value, string[] names, Dictionary<string, ComponentSettings> dictionary)
        {
            // The instance stores names[0] as its name, and every alias key points to this same
            // object.
            ComponentSettings settings = new ComponentSettings(value, names[0]);
            for (int i = 0; i < names.Length; i++)
            {
                dictionary[names[i]] = settings;
            }
        }

        #endregion

        #region (func)GenerateGroup(name)

        /// <summary>
        /// Runs Initialize on first use, then looks up name. An unknown name leaves settings at its
        /// default, so the method returns null. A null name makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        internal static ComponentSettings GenerateGroup(string name)
        {
            if (ComponentSettings.settingsByName == null)
            {
                Initialize();
            }

            ComponentSettings settings;
            ComponentSettings.settingsByName.TryGetValue(name, out settings);
            return settings;
        }

        #endregion
    }

    #endregion
}
