/*
 * Checks an update manifest and unpacks an update archive. NeedToUpdate reads the manifest from a
 * local file or URL, parses its version, file and message into Info, and compares the version with
 * the current one. Update then fetches Info.File the same way and extracts it into an _updater
 * folder beside the executable. Update depends on Info having been set by an earlier NeedToUpdate
 * call, which UpdateIfNeeded ensures by calling them in that order.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;

namespace SolsaNex.Core.AutoUpdates {
    public class AutoUpdater {
        public AutoUpdater(string version, string updatePath) {
            this.Version = version;
            this.UpdatePath = updatePath;
        }

        private string UpdatePath { get; set; }
        private string Version { get; set; }

        public bool NeedToUpdate() {
            string text = this.Download(UpdatePath);
            UpdateInfo info = this.Parse(text);
            this.Info = info;
            // This is plain string inequality, not an ordering, so a manifest version lower than
            // the current one also returns true. A missing <version> element leaves Info.Version
            // null, which also differs from any current version and returns true.
            return info.Version != Version;
        }

        public UpdateInfo Info { get; set; }

        public class UpdateInfo {
            public string Version { get; set; }
            public string File { get; set; }
            public string Message { get; set; }
        }

        private UpdateInfo Parse(string text) {
            UpdateInfo info = new UpdateInfo();
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver set, XmlDocument does not fetch any external DTD or entity that the
            // manifest names.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(text);
            // The // path takes the first matching element anywhere in the document. An absent
            // element leaves its property null.
            XmlNode versionNode = xmlDoc.SelectSingleNode("//version") ;
            if (versionNode != null) info.Version = versionNode.InnerText ?? "";
            XmlNode fileNode = xmlDoc.SelectSingleNode("//file");
            if (fileNode != null) info.File = fileNode.InnerText ?? "";
            XmlNode messageNode = xmlDoc.SelectSingleNode("//message");
            if (messageNode != null) info.Message = messageNode.InnerText ?? "";
            return info;
        }

        public bool UpdateIfNeeded() {
            if(this.NeedToUpdate()) {
                this.Update();
                return true;
            }
            return false;
        }

        public void Update() {
            byte[] data = this.DownloadData(this.Info.File);
            FastZip extract = new FastZip();
            // Files are only unpacked into this folder; nothing in this class moves or runs them.
            string dstDir = Path.Combine(Application.StartupPath, "_updater");
            if (!Directory.Exists(dstDir)) Directory.CreateDirectory(dstDir);
            extract.CreateEmptyDirectories = true;
            using(MemoryStream stream = new MemoryStream(data)) {
                // Existing files are always overwritten, with no confirm callback and empty name
                // filters.
                extract.ExtractZip(stream, dstDir, FastZip.Overwrite.Always, null, "", "", true, true);
            }
        }

        private string Download(string updatePath) {
            if (File.Exists(updatePath)) return File.ReadAllText(updatePath);
            using (WebClient client = new WebClient()) return client.DownloadString(updatePath);
        }

        private byte[] DownloadData(string updatePath) {
            if (File.Exists(updatePath)) return File.ReadAllBytes(updatePath);
            using (WebClient client = new WebClient()) return client.DownloadData(updatePath);
        }
    }
}
