/*
 * Resolves the program's modules in three steps. The module assemblies are loaded once and cached.
 * Those assemblies are scanned for concrete classes that implement a given interface. Each type
 * found gets one cached instance. A module or constructor that fails is logged and skipped, so the
 * arrays returned may be shorter than the list or type set they came from.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace Matrox.PowerDesk.Plugins
{
    /// <summary>
    /// The program's modules: the assemblies named one per line in Modules.txt beside the
    /// executable, loaded once.
    /// </summary>
    public class PowerDeskPlugins
    {
        public const string ModuleListFile = "Modules.txt";
        private static Assembly[] mPlugins = null;

        public static Assembly[] Plugins
        {
            get
            {
                // The lock ensures concurrent first reads load the list only once.
                lock (typeof(PowerDeskPlugins))
                {
                    if (mPlugins == null)
                        mPlugins = Load();
                    return mPlugins;
                }
            }
        }

        private static Assembly[] Load()
        {
            ArrayList assemblies = new ArrayList();
            string folder = DirectoryHelper.GetApplicationDirectory().FullName;
            string list = Path.Combine(folder, ModuleListFile);
            if (File.Exists(list))
            {
                foreach (string line in File.ReadAllLines(list))
                {
                    string name = line.Trim();
                    // Blank and whitespace-only lines are ignored; names are relative to the
                    // executable's folder.
                    if (name.Length == 0)
                        continue;
                    try
                    {
                        assemblies.Add(Assembly.LoadFrom(Path.Combine(folder, name)));
                    }
                    catch (Exception e)
                    {
                        // A module that fails to load is logged and left out, and the rest still
                        // load.
                        Log.WriteException(e);
                    }
                }
            }
            return (Assembly[])assemblies.ToArray(typeof(Assembly));
        }
    }

    public class PluginFinder
    {
        /// <summary>
        /// The concrete classes of the assemblies, internal ones included, that implement the
        /// interface.
        /// </summary>
        public static Type[] GetTypesByInterface(Assembly[] assemblies, Type interfaceType)
        {
            ArrayList found = new ArrayList();
            foreach (Assembly assembly in assemblies)
            {
                foreach (Type type in assembly.GetTypes())
                {
                    // Interfaces, abstract classes and value types are excluded, because only
                    // concrete classes can be instantiated.
                    if (type.IsClass && !type.IsAbstract && interfaceType.IsAssignableFrom(type))
                        found.Add(type);
                }
            }
            return (Type[])found.ToArray(typeof(Type));
        }
    }

    public class PluginInstances
    {
        private static Hashtable mInstances = new Hashtable();

        /// <summary>
        /// One shared instance per type, created on first request.
        /// </summary>
        public static object[] GetPlugins(Type[] types)
        {
            ArrayList plugins = new ArrayList();
            lock (mInstances)
            {
                foreach (Type type in types)
                {
                    try
                    {
                        if (!mInstances.ContainsKey(type))
                            mInstances[type] = Activator.CreateInstance(type, true);
                        // Later calls, and duplicate entries in the types array, get the same
                        // cached object.
                        plugins.Add(mInstances[type]);
                    }
                    catch (Exception e)
                    {
                        // A failed construction caches nothing, so the next request for that type
                        // tries again.
                        Log.WriteException(e);
                    }
                }
            }
            return plugins.ToArray();
        }
    }
}
