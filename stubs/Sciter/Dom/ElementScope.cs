// Part of the stand-in for the Sciter HTML engine (the header's renderer), written from this project's calls.
using System;

namespace HelpMaker.Gui.Sciter.Dom {
    /// <summary>
    /// Scope around element work. The real engine released element handles when the scope ended;
    /// this stand-in holds no handles, so Dispose does nothing more than end the scope.
    /// </summary>
    public sealed class ElementScope : IDisposable {
        private ElementScope() {
        }

        public static ElementScope Create() {
            return new ElementScope();
        }

        public void Dispose() {
        }
    }
}
