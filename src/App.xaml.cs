/*
 * Starts the launcher by hooking the app domain's assembly resolver and then opening Window1. The
 * resolver serves assemblies the runtime cannot find from data inside this executable: SharpZipLib
 * from a project resource, satellite resources from this assembly's ".g.resources" manifest
 * resource, and other names from manifest resources named after the DLL.
 */
using System;
using System.Windows;
using System.IO;
using System.Reflection;
using System.Globalization;

namespace garvizo
{
	public partial class App : Application
	{
        static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            AssemblyName thisAssemblyName = thisAssembly.GetName();
            string dllName = thisAssemblyName.Name + ".resources";
            AssemblyName assemblyName = new AssemblyName(args.Name);

            string resourceName="";
            if (dllName == assemblyName.Name)
                resourceName = thisAssemblyName.Name + ".g.resources";
            else
            {
                string name = assemblyName.Name + ".dll";
                // Culture folders prefix the name: a request for "Foo" with culture "de" looks for
                // "de\Foo.dll", while an invariant "Foo" looks for "Foo.dll".
                resourceName = assemblyName.CultureInfo.Equals(CultureInfo.InvariantCulture) ? name : string.Format("{0}\\{1}", assemblyName.CultureInfo, name);
                if (assemblyName.Name == "ICSharpCode.SharpZipLib")
                    return Assembly.Load(garvizo.Properties.Resources.ICSharpCode_SharpZipLib);
            }
            
            using (Stream stream = thisAssembly.GetManifestResourceStream(resourceName))
            {
                // Returning null leaves the load unresolved, so the runtime reports the failure as
                // usual.
                if (stream == null)
                    return null;
                Byte[] assemblyData = new Byte[stream.Length];
                stream.Read(assemblyData, 0, assemblyData.Length);
                return Assembly.Load(assemblyData);
            }
        }
        protected override void OnStartup(StartupEventArgs e)
        {

            base.OnStartup(e);
            // The handler is added before Window1 is created, so assemblies first needed by the
            // windows can be found.
            AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
            Window1 win1 = new Window1();
            win1.Show();
            win1.Init();
        }
	}
}
