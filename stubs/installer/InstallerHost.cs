/*
 * Stand-in for the Windows installer host (the setup package or InstallUtil), which runs the
 * [RunInstaller(true)] classes of an installer assembly; Mono's installutil cannot run them.
 *   mono InstallerHost.exe PATH/TO/InstallDriverLib.dll
 * Loads the assembly and gives each installer class the Context parameters the Windows host gives
 * (assemblypath: the assembly's full path, written with backslashes as on Windows; action:
 * install), then calls Install and Commit with one shared state. Mono's Installer base class
 * raises no events from Install and Commit (.NET's does), so the host raises BeforeInstall,
 * AfterInstall, Committing and Committed around those calls.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;

static class InstallerHost
{
    static int Main(string[] args)
    {
        string assemblyPath = Path.GetFullPath(args[0]);
        Assembly assembly = Assembly.LoadFrom(assemblyPath);
        var installerTypes = assembly.GetTypes().Where(t => typeof(Installer).IsAssignableFrom(t)
            && t.GetCustomAttributes(typeof(RunInstallerAttribute), false).Cast<RunInstallerAttribute>().Any(a => a.RunInstaller));
        foreach (Type type in installerTypes)
        {
            var installer = (Installer)Activator.CreateInstance(type);
            installer.Context = new InstallContext();
            installer.Context.Parameters["assemblypath"] = assemblyPath.Replace('/', '\\');
            installer.Context.Parameters["action"] = "install";
            var state = new Hashtable();
            Console.WriteLine("installer host: " + type.FullName + ": Install");
            Raise(installer, "OnBeforeInstall", state);
            installer.Install(state);
            Raise(installer, "OnAfterInstall", state);
            Console.WriteLine("installer host: " + type.FullName + ": Commit");
            Raise(installer, "OnCommitting", state);
            installer.Commit(state);
            Raise(installer, "OnCommitted", state);
        }
        return 0;
    }

    static void Raise(Installer installer, string method, IDictionary state)
    {
        typeof(Installer).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(installer, new object[] { state });
    }
}
