// Stand-in for the script runtime's engine Produire.Core, a host program that no registry serves:
// only the members that the launchers call. It runs no script: Run writes one line with what it
// was handed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using Produire.Parser;
using Produire.TypeModel;

namespace Produire
{
    /// <summary>
    /// Shows the engine's messages to the user.
    /// </summary>
    public interface IMessageNotifier
    {
    }

    public class ScriptEngine
    {
        static IMessageNotifier notifier;

        public string[] ApplicationArguments { get; set; }

        public static void SetMessageNotifier(IMessageNotifier messageNotifier)
        {
            notifier = messageNotifier;
        }

        public void SetDreamer()
        {
        }

        public void SetInvokeControl()
        {
        }

        public void Run(SourceUnit sourceUnit, PluginManager manager)
        {
            Console.WriteLine("{0}: {1} script parts, {2} libraries ({3}), arguments: {4}",
                sourceUnit.Name, sourceUnit.Parts.Count, manager.Libraries.Count,
                string.Join(", ", manager.Libraries.Keys), string.Join(" ", ApplicationArguments));
        }
    }
}

namespace Produire.Parser
{
    /// <summary>
    /// A script handed to the engine as one unit, read from resources of an assembly.
    /// </summary>
    public class SourceUnit
    {
        public string Name { get; private set; }
        public List<byte[]> Parts { get; private set; }

        public static SourceUnit Load(Assembly assembly, string name, params string[] resourceNames)
        {
            SourceUnit unit = new SourceUnit { Name = name, Parts = new List<byte[]>() };
            foreach (string resourceName in resourceNames)
            {
                using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                {
                    if (stream == null)
                    {
                        throw new FileNotFoundException("No script resource " + resourceName + " in " + assembly.FullName);
                    }
                    MemoryStream bytes = new MemoryStream();
                    stream.CopyTo(bytes);
                    unit.Parts.Add(bytes.ToArray());
                }
            }
            return unit;
        }
    }
}

namespace Produire.TypeModel
{
    /// <summary>
    /// The libraries that scripts can use, each under the file name it is registered with.
    /// </summary>
    public class PluginManager
    {
        public Dictionary<string, Assembly> Libraries { get; } = new Dictionary<string, Assembly>();

        /// <summary>
        /// Returns the assemblies in the entry assembly's PApplication resources, keyed by their
        /// resource names. An assembly that the given list already holds under the same simple
        /// name is reused rather than loaded again.
        /// </summary>
        public static Dictionary<string, Assembly> GetResourceAssemblies(Dictionary<string, Assembly> list)
        {
            Assembly entry = Assembly.GetEntryAssembly();
            Dictionary<string, Assembly> result = new Dictionary<string, Assembly>();
            foreach (string resourceName in entry.GetManifestResourceNames())
            {
                if (!resourceName.EndsWith(".PApplication.resources"))
                {
                    continue;
                }
                using (ResourceReader reader = new ResourceReader(entry.GetManifestResourceStream(resourceName)))
                {
                    foreach (DictionaryEntry resource in reader)
                    {
                        byte[] bytes = resource.Value as byte[];
                        if (bytes == null)
                        {
                            continue;
                        }
                        string name = (string)resource.Key;
                        string simpleName = new AssemblyName(name).Name;
                        Assembly found = null;
                        foreach (Assembly held in list.Values)
                        {
                            if (held != null && held.GetName().Name == simpleName)
                            {
                                found = held;
                            }
                        }
                        result[name] = found ?? Assembly.Load(bytes);
                    }
                }
            }
            return result;
        }

        public static void LoadBaseLibrary()
        {
        }

        public void LoadAsStandard(Assembly assembly, string fileName)
        {
            Libraries[fileName] = assembly;
        }
    }
}
