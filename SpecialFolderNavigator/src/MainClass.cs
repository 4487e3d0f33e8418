/*
 * Starts a Windows Forms application that runs script sources, with its library assemblies stored
 * as byte arrays in an embedded resource table. The static constructor hooks assembly resolution
 * and loads each stored library into the shared `list` dictionary, keyed by full assembly name,
 * before `Main` creates an instance. `RunCode` then passes that dictionary to the plugin manager,
 * detaches the resolver and registers each library by its full name. Finally it configures a
 * script engine and runs the script files embedded in the entry assembly.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using Produire;
using Produire.Parser;
using Produire.TypeModel;

internal class MainClass
{
	static ScriptEngine se;
	/// <summary>
	/// Cache of loaded assemblies keyed by full name; a null value marks a name that was already
	/// tried and could not be loaded.
	/// </summary>
	public static Dictionary<string, Assembly> list
		= new Dictionary<string, Assembly>();

	private static System.Resources.ResourceManager rm =
		new System.Resources.ResourceManager(
			"SpecialFolderNavigator.PApplication",
			typeof(MainClass).Assembly
		);

	/// <summary>
	/// Handles assembly requests the runtime cannot satisfy by loading the bytes stored under the
	/// requested full name in the resource table.
	/// </summary>
	private static Assembly Resolve(
		object sender,
		ResolveEventArgs e
	){
		var name = e.Name;
		Assembly result = null;
		if(list.ContainsKey(name) == false){
			// Recording the name before loading means a nested request for the same name returns
			// null instead of loading again, and later failed lookups are not retried.
			list[name] = null;
			try{
				result = Assembly.Load((byte[])rm.GetObject(name));
				// Stored under the loaded assembly's own full name; if that differs from the
				// requested name, the returned entry stays null.
				list[result.FullName] = result;
			}
			catch{}
		}
		return list[name];
	}

	/// <summary>
	/// Runs before `Main`'s `new MainClass()`, so every library is already in `list` when `RunCode`
	/// starts.
	/// </summary>
	static MainClass() {
        // Subscribed before the loads so that references between the embedded libraries can be
        // resolved through `Resolve`.
        System.AppDomain.CurrentDomain.AssemblyResolve +=
			new ResolveEventHandler(Resolve);
		Assembly a = Assembly.Load((byte[])
			rm.GetObject("utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11")
		);
		list[a.FullName] = a;
		a = Assembly.Load((byte[])
			rm.GetObject("Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11")
		);
		list[a.FullName] = a;
		a = Assembly.Load((byte[])
			rm.GetObject("Produire.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11")
		);
		list[a.FullName] = a;
		a = Assembly.Load((byte[])
			rm.GetObject("Produire.Crypto, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11")
		);
		list[a.FullName] = a;
		a = Assembly.Load((byte[])
			rm.GetObject("Produire.Data, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11")
		);
		list[a.FullName] = a;
		a = Assembly.Load((byte[])
			rm.GetObject("Produire.Network, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11")
		);
		list[a.FullName] = a;
		a = Assembly.Load((byte[])
			rm.GetObject("Produire.SystemInfo, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11")
		);
		list[a.FullName] = a;
		a = Assembly.Load((byte[])
			rm.GetObject("Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11")
		);
		list[a.FullName] = a;
		a = Assembly.Load((byte[])
			rm.GetObject("utopiat.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11")
		);
		list[a.FullName] = a;
	}

	 internal void RunCode(string[] args) {
		list = PluginManager.GetResourceAssemblies(list);
		// The resolver is removed only after the plugin manager has processed the dictionary, so
		// later resolution no longer goes through the resource table.
		AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Resolve);
		PluginManager.LoadBaseLibrary();
		PluginManager manager = new PluginManager();
		// Each lookup uses the exact full name stored by the static constructor; a name missing
		// from `list` makes the indexer throw `KeyNotFoundException`.
		manager.LoadAsStandard(list["utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "utopiat.Host.dll");
		manager.LoadAsStandard(list["Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Core.dll");
		manager.LoadAsStandard(list["Produire.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.CoreLibrary.dll");
		manager.LoadAsStandard(list["Produire.Crypto, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Crypto.dll");
		manager.LoadAsStandard(list["Produire.Data, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Data.dll");
		manager.LoadAsStandard(list["Produire.Network, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Network.dll");
		manager.LoadAsStandard(list["Produire.SystemInfo, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.SystemInfo.dll");
		manager.LoadAsStandard(list["Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.WinControl.dll");
		manager.LoadAsStandard(list["utopiat.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "utopiat.Control.dll");
		Assembly entryAssembly = Assembly.GetEntryAssembly();
		ScriptEngine.SetMessageNotifier(new Produire.CoreLibrary.WinFormMessageNotifier());
		se = new ScriptEngine();
		se.ApplicationArguments = args;
		se.SetDreamer();
		se.SetInvokeControl();
		// Script sources are read from the entry assembly under these file names, in this listed
		// order.
		SourceUnit sourceUnit = SourceUnit.Load(entryAssembly, "SpecialFolderNavigator", new string[] { "SpecialFolderNavigator.rdrx", "SpecialFolderNavigator1.rdrx", "SpecialFolderNavigator2.rdrx", "SpecialFolderNavigator3.rdrx", "SpecialFolderNavigator4.rdrx", "SpecialFolderNavigator5.rdrx", "SpecialFolderNavigator6.rdrx" });
		se.Run(sourceUnit, manager);
	 }

	/// <summary>
	/// Windows Forms needs a single-threaded apartment on the UI thread.
	/// </summary>
	[STAThread]
	public static void Main(string[] args) {
		Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
		new MainClass().RunCode(args);
    }
}
