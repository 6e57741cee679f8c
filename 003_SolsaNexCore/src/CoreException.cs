using System;

namespace SolsaNex.Core {
    /// <summary>
    /// Base exception of the core and its modules
    /// </summary>
    public class CoreException : Exception {
        public CoreException() { }
        public CoreException(string message) : base(message) { }
    }
}
