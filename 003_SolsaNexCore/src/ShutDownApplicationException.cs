/*
 * CoreProvider.Load catches this exception from modules and returns false.
 */
namespace SolsaNex.Core {
    public class ShutDownApplicationException : CoreException {
        public ShutDownApplicationException() { }
    }
}
