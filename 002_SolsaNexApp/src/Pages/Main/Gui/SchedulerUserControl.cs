using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.App.Services.Main;
using SolsaNex.Dal;

namespace SolsaNex.App.Pages.Main.Gui
{
    /// <summary>
    /// The planned mailings under their days, earliest first: a double click on a mailing asks to
    /// move it, the Delete key to delete it.
    /// </summary>
    public class SchedulerUserControl : UserControl
    {
        public SchedulerUserControl()
        {
            Tree = new TreeView { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, HideSelection = false };
            Tree.AfterSelect += (s, e) =>
            {
                if (CurrentChanged != null)
                    CurrentChanged(Current);
            };
            Tree.NodeMouseDoubleClick += (s, e) => Ask(EditCommand);
            // Mono's TreeView takes no focus from a click, and the Delete key would not reach it.
            Tree.NodeMouseClick += (s, e) => Tree.Focus();
            Tree.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Delete)
                    Ask(DeleteCommand);
            };
            Controls.Add(Tree);
        }

        public event EventHandler EditCommand;
        public event EventHandler DeleteCommand;
        public event SendTaskEventHandler CurrentChanged;

        private TreeView Tree { get; set; }

        /// <summary>
        /// The selected mailing; null when a day or nothing is selected.
        /// </summary>
        public SendTask Current
        {
            get { return Tree.SelectedNode == null ? null : Tree.SelectedNode.Tag as SendTask; }
        }

        public void Reload(List<SendTask> tasks)
        {
            Tree.BeginUpdate();
            Tree.Nodes.Clear();
            foreach (var task in tasks)
                Add(task);
            Tree.EndUpdate();
        }

        /// <summary>
        /// Moves the mailing under the day of its new time and keeps it selected.
        /// </summary>
        public void ReasignDate(SendTask task)
        {
            RemoveGroup(task);
            Tree.SelectedNode = Add(task);
        }

        /// <summary>
        /// Takes the mailing away, and its day when no other mailing is left in it.
        /// </summary>
        public void RemoveGroup(SendTask task)
        {
            var node = Tree.Nodes.Cast<TreeNode>().SelectMany(d => d.Nodes.Cast<TreeNode>()).FirstOrDefault(n => ((SendTask)n.Tag).Id == task.Id);
            if (node == null)
                return;

            var day = node.Parent;
            node.Remove();
            if (day.Nodes.Count == 0)
                day.Remove();
        }

        private TreeNode Add(SendTask task)
        {
            var day = Tree.Nodes.Cast<TreeNode>().FirstOrDefault(d => (DateTime)d.Tag == task.When.Date);
            if (day == null)
            {
                day = new TreeNode(task.When.ToString("dd.MM.yyyy, dddd")) { Tag = task.When.Date };
                Tree.Nodes.Insert(Tree.Nodes.Cast<TreeNode>().Count(d => (DateTime)d.Tag < task.When.Date), day);
            }

            var node = new TreeNode(task.When.ToString("HH:mm") + "  " + task.Name) { Tag = task };
            day.Nodes.Insert(day.Nodes.Cast<TreeNode>().Count(n => ((SendTask)n.Tag).When <= task.When), node);
            day.Expand();
            return node;
        }

        private void Ask(EventHandler handler)
        {
            if (handler != null && Current != null)
                handler(this, EventArgs.Empty);
        }
    }
}
