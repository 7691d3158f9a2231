/*
 * Shows a FormController.Config in a property grid; each edit goes straight through Config to the
 * main form's controls, so closing needs no apply step.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Talrenix.Autogen
{
    /// <summary>
    /// Shows and edits the programming profile (firmware file and connection target) of the main form
    /// </summary>
    public class FormProfileEditor : Form
    {
        private PropertyGrid _grid;
        private Button _btnClose;

        public FormProfileEditor(FormController.Config config)
        {
            InitializeComponent();

            _grid.SelectedObject = config;
        }

        private void InitializeComponent()
        {
            this._grid = new PropertyGrid();
            this._btnClose = new Button();
            this.SuspendLayout();
            // 
            // _grid
            // 
            this._grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._grid.Location = new Point(12, 12);
            this._grid.Name = "_grid";
            this._grid.Size = new Size(360, 200);
            this._grid.ToolbarVisible = false;
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._btnClose.DialogResult = DialogResult.OK;
            this._btnClose.Location = new Point(284, 222);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new Size(88, 27);
            this._btnClose.Text = "&Close";
            // 
            // FormProfileEditor
            // 
            this.AcceptButton = this._btnClose;
            this.ClientSize = new Size(384, 261);
            this.Controls.Add(this._grid);
            this.Controls.Add(this._btnClose);
            this.Font = new Font("Trebuchet MS", 9.75F);
            this.MinimizeBox = false;
            this.Name = "FormProfileEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Profile Editor";
            this.ResumeLayout(false);
        }
    }
}
