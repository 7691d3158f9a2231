/*
 * Shows folders in a TreeView whose nodes keep their full path in Tag. Each new node gets an empty
 * placeholder child so it shows an expand button, and the first expansion swaps that placeholder
 * for the real subfolders. SetCurrentPath walks down from the roots, expanding one matching node
 * per level, which loads each level as it goes. Selecting a node updates the stored path and the
 * address box, then raises PathChanged. Changing any Show flag rebuilds the roots and selects the
 * stored path again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace WindowsExplorer
{
    /// <summary>
    /// A folder tree: the drives and, when shown, the documents, favourites and network shortcut folders, with an
    /// optional address bar showing the selected path and an optional toolbar (home, up).
    /// Subfolders are read when a folder is expanded.
    /// </summary>
    public class ExplorerTree : UserControl
    {
        private readonly TreeView _tree = new TreeView();
        private readonly TextBox _address = new TextBox();
        private readonly ToolStrip _toolbar = new ToolStrip();
        private string _selectedPath;
        private bool _showMyDocuments, _showMyFavorites, _showMyNetwork;

        public event EventHandler PathChanged;

        public ExplorerTree()
        {
            _tree.Dock = DockStyle.Fill;
            _tree.HideSelection = false;
            // BeforeExpand loads subfolders on first expansion; AfterSelect keeps _selectedPath,
            // the address box and PathChanged in step with the tree.
            _tree.BeforeExpand += OnBeforeExpand;
            _tree.AfterSelect += OnAfterSelect;

            _address.Dock = DockStyle.Top;
            // Enter navigates to the typed path; SetCurrentPath ignores text that is not an
            // existing folder.
            _address.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter) SetCurrentPath(_address.Text);
            };

            _toolbar.Dock = DockStyle.Top;
            _toolbar.GripStyle = ToolStripGripStyle.Hidden;
            _toolbar.Items.Add("Home", null, delegate { SetCurrentPath(DefaultHomePath); });
            _toolbar.Items.Add("Up", null, delegate
            {
                if (_selectedPath != null && Directory.Exists(_selectedPath))
                {
                    // Trailing separators are trimmed so that "C:\Data\" gives the parent "C:\"
                    // rather than "C:\Data" itself.
                    DirectoryInfo parent = Directory.GetParent(_selectedPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                    if (parent != null) SetCurrentPath(parent.FullName);
                }
            });

            // The Fill tree is added first so it is docked last: the toolbar takes the top edge,
            // the address bar sits below it, and the tree fills what remains.
            Controls.Add(_tree);
            Controls.Add(_address);
            Controls.Add(_toolbar);
            // The Show flags are still false here, so only drives are listed until a flag is set.
            FillRoots();
        }

        /// <summary>The selected folder; a path that does not exist is kept but selects nothing.</summary>
        public string SelectedPath
        {
            get { return _selectedPath; }
            set
            {
                // A path that is not an existing folder is stored and shown anyway; an existing
                // one goes through SetCurrentPath, where a selection can replace _selectedPath
                // with the node's path.
                _selectedPath = value;
                _address.Text = value;
                if (value != null && Directory.Exists(value)) SetCurrentPath(value);
            }
        }

        /// <summary>The folder the toolbar's home button goes to.</summary>
        public string DefaultHomePath { get; set; }

        public bool ShowAddressbar
        {
            get { return _address.Visible; }
            set { _address.Visible = value; }
        }

        public bool ShowToolbar
        {
            get { return _toolbar.Visible; }
            set { _toolbar.Visible = value; }
        }

        public bool ShowMyDocuments
        {
            get { return _showMyDocuments; }
            set { _showMyDocuments = value; FillRoots(); }
        }

        public bool ShowMyFavorites
        {
            get { return _showMyFavorites; }
            set { _showMyFavorites = value; FillRoots(); }
        }

        public bool ShowMyNetwork
        {
            get { return _showMyNetwork; }
            set { _showMyNetwork = value; FillRoots(); }
        }

        /// <summary>Expands the tree down to the folder and selects it.</summary>
        public void SetCurrentPath(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path)) return;
            // Makes a relative path absolute so it can be prefix-compared with the node Tags.
            string full = Path.GetFullPath(path);

            TreeNodeCollection nodes = _tree.Nodes;
            TreeNode found = null;
            while (true)
            {
                TreeNode next = null;
                foreach (TreeNode node in nodes)
                {
                    string p = (string)node.Tag;
                    // The longest matching Tag wins because roots can overlap: for a target under
                    // Documents, both "C:\" and the Documents root match, and the deeper one is
                    // used.
                    if (IsSameOrParent(p, full) && (next == null || p.Length > ((string)next.Tag).Length)) next = node;
                }
                if (next == null) break;
                found = next;
                // A node that both contains and is contained by the target is the target itself,
                // so the walk ends there.
                if (IsSameOrParent(full, (string)next.Tag)) break;
                // Expanding raises BeforeExpand, which replaces the placeholder, so next.Nodes
                // holds real subfolders on the next pass.
                next.Expand();
                nodes = next.Nodes;
            }

            // found can be only an ancestor when a level could not be read; that ancestor is then
            // selected instead.
            if (found != null) _tree.SelectedNode = found;
            else
            {
                // No root contains the path (for example an excluded drive type): it is stored and
                // shown, but nothing is selected and PathChanged is not raised.
                _selectedPath = full;
                _address.Text = full;
            }
        }

        private static bool IsSameOrParent(string parent, string path)
        {
            // The added separator stops "C:\Data" from counting as a parent of "C:\Database",
            // because "C:\Data\" is not a prefix of "C:\Database\".
            string a = parent.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string b = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return b.StartsWith(a, StringComparison.OrdinalIgnoreCase);
        }

        private void FillRoots()
        {
            var roots = new List<string>();
            // Empty results, and folders that do not exist, are dropped when the nodes are added
            // below.
            if (_showMyDocuments) roots.Add(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            if (_showMyFavorites) roots.Add(Environment.GetFolderPath(Environment.SpecialFolder.Favorites));
            if (_showMyNetwork) roots.Add(Environment.GetFolderPath(Environment.SpecialFolder.NetworkShortcuts));
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType == DriveType.Fixed || drive.DriveType == DriveType.Removable
                    || drive.DriveType == DriveType.Network || drive.DriveType == DriveType.CDRom)
                    roots.Add(drive.Name);
            }

            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            foreach (string root in roots)
                if (!string.IsNullOrEmpty(root) && Directory.Exists(root)) _tree.Nodes.Add(NewNode(root, root));
            _tree.EndUpdate();

            // Clear dropped the selected node, so the stored path is selected again in the new
            // roots.
            if (_selectedPath != null) SetCurrentPath(_selectedPath);
        }

        private static TreeNode NewNode(string path, string text)
        {
            TreeNode node = new TreeNode(text);
            node.Tag = path;
            // The placeholder's null Tag is how OnBeforeExpand recognises an unloaded node.
            node.Nodes.Add(new TreeNode()); // placeholder until expanded
            return node;
        }

        private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // A folder with exactly one subfolder also has a single child, but that child has a
            // Tag, so it is not reloaded.
            if (e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Tag != null) return;
            e.Node.Nodes.Clear();
            // If reading fails, the node is left with no children, so its expand button goes away.
            try
            {
                string[] dirs = Directory.GetDirectories((string)e.Node.Tag);
                Array.Sort(dirs, StringComparer.OrdinalIgnoreCase);
                foreach (string dir in dirs)
                    e.Node.Nodes.Add(NewNode(dir, Path.GetFileName(dir)));
            }
            catch (UnauthorizedAccessException) { }
            catch (IOException) { }
        }

        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            _selectedPath = (string)e.Node.Tag;
            _address.Text = _selectedPath;
            // Raised after both fields are set, so handlers can read SelectedPath.
            if (PathChanged != null) PathChanged(this, EventArgs.Empty);
        }
    }
}
