/*
 * Starts the application core. Load registers the built-in services against the main form and
 * loads settings. It then finds plugin modules in the directory of the executing assembly and runs
 * each one through Load and then Initialize. UnLoad later asks the same modules to unload, because
 * ModuleLoader keeps its module list between these calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using SolsaNex.Core.Services.Gui;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Settings;
using SolsaNex.Core.Internal;
using SolsaNex.Core;

namespace SolsaNex.Core {
    public class CoreProvider {
        private ModuleLoader Modules { get; set; }
        public IServiceProvider Services { get; private set; }

        public CoreProvider() {
            this.Modules = new ModuleLoader();
            this.Services = new ServiceProvider();
        }

        public bool Load(Form form) {
            // Settings are registered and loaded before the page and command services are created
            // and before any module runs.
            this.Services.Register<ISettingsService>(new SettingsService());
            this.Services.Get<ISettingsService>().Load();
            this.Services.Register<IGuiService>(new GuiService(form));
            this.Services.Register<IPageService>(new PageService(form, this.Services));
            this.Services.Register<ICommandService>(new CommandService(this.Services));
            this.Services.Register<INotificationService>(new NotificationService(this.Services));
            string asm = Assembly.GetExecutingAssembly().Location;
            string dir = Path.GetDirectoryName(asm);
            try {
                this.Modules.LoadModules(dir, this.Services);
                this.Modules.InitializeModules(this.Services);
                return true;
            } catch (ShutDownApplicationException) {
                return false;
            }
        }

        public void UnLoad() {
            this.Modules.UnloadModules(this.Services);
        }
    }

    internal class ModuleLoader {
        /// <summary>
        /// Creates the modules that ModuleAttribute entries name on one assembly, skipping abstract
        /// types and types that do not implement IModule. Any exception throws away that assembly's
        /// whole list, including modules already created from it. Examples are a file that is not a
        /// .NET assembly, a null Type, or a type without a public parameterless constructor.
        /// </summary>
        private List<IModule> LoadModule(string path) {
            List<IModule> mods = new List<IModule>();
            try {
                Assembly asm = Assembly.LoadFile(path);
                object[] attrs = asm.GetCustomAttributes(typeof(ModuleAttribute), false);
                foreach (var attr in attrs) {
                    var attrt = (ModuleAttribute)attr;
                    if (!attrt.Type.IsAbstract && typeof(IModule).IsAssignableFrom(attrt.Type)) {
                        IModule mod = (IModule)Activator.CreateInstance(attrt.Type);
                        mods.Add(mod);
                    }
                }
                return mods;
            } catch { return new List<IModule>(); }
        }

        private List<IModule> Modules { get; set; }

        public ModuleLoader() {
            this.Modules = new List<IModule>();
        }

        /// <summary>
        /// Scans every *.dll in the directory, the core assembly included. Load is called on the
        /// modules only after every file has been read. The list is only appended to, so a second
        /// call adds the same modules again.
        /// </summary>
        public void LoadModules(string dir, IServiceProvider provider) {
            DirectoryInfo info = new DirectoryInfo(dir);
            foreach (FileInfo file in info.GetFiles("*.dll")) {
                this.Modules.AddRange(this.LoadModule(file.FullName));
            }
            foreach (IModule module in this.Modules)
                module.Load(provider);
        }

        /// <summary>
        /// Because every module's Load has finished before this runs, Initialize can use services
        /// that other modules registered during Load.
        /// </summary>
        public void InitializeModules(IServiceProvider provider) {
            foreach (var module in this.Modules)
                module.Initialize(provider);
        }

        public void UnloadModules(IServiceProvider provider) {
            foreach (IModule module in this.Modules)
                module.UnLoad(provider);
        }
    }
}
