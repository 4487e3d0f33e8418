/*
 * Loads a set of library assemblies stored as byte arrays in this program's resources, keeps them
 * in one shared dictionary keyed by full assembly name, and answers runtime assembly lookups from
 * that dictionary. The static constructor hooks the resolve handler and preloads the libraries
 * before Main runs. RunCode then lets the plugin manager take over the dictionary, unhooks the
 * handler, registers each library with the manager, and runs script sources embedded in the entry
 * assembly. Registration must finish before the engine runs, because the engine receives the
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

class MainClass
{
    private static Produire.ScriptEngine se;
    /// <summary>
    /// Maps full assembly name to loaded assembly. The static constructor and Resolve fill it, and
    /// RunCode replaces it with whatever the plugin manager returns.
    /// </summary>
    public static Dictionary<string, Assembly> list = new Dictionary<string, Assembly>();
    /// <summary>
    /// Each resource entry is named by an assembly full name, and its object holds that assembly's
    /// raw bytes.
    /// </summary>
    static ResourceManager rm = new ResourceManager("SCRChanger.PApplication", typeof(MainClass).Assembly);

    /// <summary>
    /// This runs before Main because Main belongs to this class, so the handler is in place before
    /// any of these libraries' types are needed.
    /// </summary>
    static MainClass()
    {
        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(Resolve);
        Assembly t;
        // A missing entry casts to null and Load then throws, which fails the type initializer and
        // stops startup.
        t = Assembly.Load((byte[])rm.GetObject("utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
        list[t.FullName] = t;
        t = Assembly.Load((byte[])rm.GetObject("Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
        list[t.FullName] = t;
        t = Assembly.Load((byte[])rm.GetObject("Produire.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
        list[t.FullName] = t;
        t = Assembly.Load((byte[])rm.GetObject("Produire.Crypto, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
        list[t.FullName] = t;
        t = Assembly.Load((byte[])rm.GetObject("Produire.Data, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
        list[t.FullName] = t;
        t = Assembly.Load((byte[])rm.GetObject("Produire.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
        list[t.FullName] = t;
        t = Assembly.Load((byte[])rm.GetObject("Produire.Network, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
        list[t.FullName] = t;
        t = Assembly.Load((byte[])rm.GetObject("Produire.SystemInfo, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
        list[t.FullName] = t;
        t = Assembly.Load((byte[])rm.GetObject("Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
        list[t.FullName] = t;
        t = Assembly.Load((byte[])rm.GetObject("utopiat.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
        list[t.FullName] = t;
    }
    /// <summary>
    /// On the first request for an unknown name, this tries the resource with that exact name and
    /// caches the result under its full name. Any load failure is swallowed, so the lookup below
    /// returns null.
    /// </summary>
    static Assembly Resolve(object sender, ResolveEventArgs args)
    {
        String name = args.Name;
        Assembly result = null;
        if (!list.ContainsKey(name))
        {
            try
            {
                result = Assembly.Load((byte[])rm.GetObject(name));
                list[result.FullName] = result;
            }
            catch
            {
            }
        }
        Assembly found;
        // If nothing is found, this leaves null, which tells the runtime that resolution failed.
        list.TryGetValue(name, out found);
        return found;
    }
    [STAThread]
    public static void Main(string[] args)
    {
        // Visual styles must be enabled before any form is created.
        System.Windows.Forms.Application.EnableVisualStyles();
        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
        new MainClass().RunCode(args);
    }
    void RunCode(string[] args)
    {
        // The returned dictionary becomes the shared map used by the indexer lookups below.
        list = Produire.TypeModel.PluginManager.GetResourceAssemblies(list);
        // From here on, lookups no longer reach Resolve.
        AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Resolve);
        Produire.TypeModel.PluginManager.LoadBaseLibrary();
        Produire.TypeModel.PluginManager manager = new Produire.TypeModel.PluginManager();
        // The indexer throws if a key is absent. Each library is registered together with a file
        // name.
        manager.LoadAsStandard(list["utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "utopiat.Host.dll");
        manager.LoadAsStandard(list["Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Core.dll");
        manager.LoadAsStandard(list["Produire.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.CoreLibrary.dll");
        manager.LoadAsStandard(list["Produire.Crypto, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Crypto.dll");
        manager.LoadAsStandard(list["Produire.Data, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Data.dll");
        manager.LoadAsStandard(list["Produire.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.File.dll");
        manager.LoadAsStandard(list["Produire.Network, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Network.dll");
        manager.LoadAsStandard(list["Produire.SystemInfo, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.SystemInfo.dll");
        manager.LoadAsStandard(list["Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.WinControl.dll");
        manager.LoadAsStandard(list["utopiat.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "utopiat.Control.dll");
        Assembly entryAssembly = Assembly.GetEntryAssembly();
        // The notifier is set statically before the engine instance is created.
        Produire.ScriptEngine.SetMessageNotifier(new Produire.CoreLibrary.WinFormMessageNotifier());
		se = new Produire.ScriptEngine();
        se.ApplicationArguments = args;
        se.SetDreamer();
        // The script sources are loaded from resources in the entry assembly under the given base
        // name and list of part names.
        Produire.Parser.SourceUnit sourceUnit = Produire.Parser.SourceUnit.Load(entryAssembly, "SCRChanger", "SCRChanger.rdrx", "SCRChanger1.rdrx", "SCRChanger2.rdrx", "SCRChanger3.rdrx", "SCRChanger4.rdrx", "SCRChanger5.rdrx", "SCRChanger6.rdrx", "SCRChanger7.rdrx", "SCRChanger8.rdrx", "SCRChanger9.rdrx", "SCRChanger10.rdrx", "SCRChanger11.rdrx", "SCRChanger12.rdrx");
        // The manager is passed in so the running scripts can use the libraries registered above.
        se.Run(sourceUnit, manager);
    }
}
