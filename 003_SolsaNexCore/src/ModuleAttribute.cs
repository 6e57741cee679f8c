using System;

namespace SolsaNex.Core {
    /// <summary>
    /// Tell the system there is an module inside this assembly
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
    public sealed class ModuleAttribute : Attribute {
        /// <summary>
        /// Get special module type
        /// </summary>
        public Type Type {
            // A type that cannot be created makes the loader drop every module in its assembly.
            get;
            set;
        }
    }
}
