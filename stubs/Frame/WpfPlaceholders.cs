// Plain stand-in for WPF, which this machine does not have: where the GUI assembly asks for a WPF
// assembly, the frame answers with an empty placeholder that holds the base types of the GUI's view
// classes, so that those classes load (the view models name them). Nothing is shown or created.
namespace Fdt.Frame
{
    using System;
    using System.Reflection;
    using System.Reflection.Emit;

    internal static class WpfPlaceholders
    {
        private static bool _installed;

        public static void Install()
        {
            if (!_installed)
            {
                _installed = true;
                AppDomain.CurrentDomain.AssemblyResolve += Resolve;
            }
        }

        private static Assembly Resolve(object sender, ResolveEventArgs args)
        {
            var name = new AssemblyName(args.Name);
            if (name.Name != "PresentationFramework" && name.Name != "System.Xaml")
            {
                return null;
            }

            AssemblyBuilder assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName(name.Name) { Version = name.Version }, AssemblyBuilderAccess.Run);
            ModuleBuilder module = assembly.DefineDynamicModule(name.Name);
            if (name.Name == "PresentationFramework")
            {
                module.DefineType("System.Windows.Controls.UserControl", TypeAttributes.Public).CreateTypeInfo();
            }
            else
            {
                TypeBuilder connector = module.DefineType("System.Windows.Markup.IComponentConnector", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract);
                const MethodAttributes Abstract = MethodAttributes.Public | MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot;
                connector.DefineMethod("Connect", Abstract, typeof(void), new[] { typeof(int), typeof(object) });
                connector.DefineMethod("InitializeComponent", Abstract, typeof(void), Type.EmptyTypes);
                connector.CreateTypeInfo();
            }

            return assembly;
        }
    }
}
