namespace CQSView
{
  partial class TileContainer
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this._table = new System.Windows.Forms.TableLayoutPanel();
      this._lblProfile = new System.Windows.Forms.Label();
      this._imagePanel = new System.Windows.Forms.Panel();
      this._table.SuspendLayout();
      this.SuspendLayout();
      // 
      // _table
      // 
      this._table.ColumnCount = 2;
      this._table.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 50F ) );
      this._table.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 50F ) );
      this._table.Controls.Add( this._lblProfile, 1, 0 );
      this._table.Controls.Add( this._imagePanel, 0, 0 );
      this._table.Dock = System.Windows.Forms.DockStyle.Fill;
      this._table.Location = new System.Drawing.Point( 0, 0 );
      this._table.Margin = new System.Windows.Forms.Padding( 0 );
      this._table.Name = "_table";
      this._table.RowCount = 2;
      this._table.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 12.60736F ) );
      this._table.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 87.39264F ) );
      this._table.Size = new System.Drawing.Size( 601, 229 );
      this._table.TabIndex = 0;
      // 
      // _lblProfile
      // 
      this._lblProfile.Dock = System.Windows.Forms.DockStyle.Fill;
      this._lblProfile.Font = new System.Drawing.Font( "Trebuchet MS", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
      this._lblProfile.Location = new System.Drawing.Point( 300, 0 );
      this._lblProfile.Margin = new System.Windows.Forms.Padding( 0 );
      this._lblProfile.Name = "_lblProfile";
      this._lblProfile.Size = new System.Drawing.Size( 301, 28 );
      this._lblProfile.TabIndex = 0;
      this._lblProfile.Text = "Part No:";
      this._lblProfile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _imagePanel
      // 
      this._imagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._imagePanel.Location = new System.Drawing.Point( 0, 0 );
      this._imagePanel.Margin = new System.Windows.Forms.Padding( 0, 0, 1, 0 );
      this._imagePanel.Name = "_imagePanel";
      this._table.SetRowSpan( this._imagePanel, 2 );
      this._imagePanel.Size = new System.Drawing.Size( 299, 229 );
      this._imagePanel.TabIndex = 1;
      // 
      // TileContainer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 8F, 16F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this._table );
      this.Margin = new System.Windows.Forms.Padding( 4 );
      this.Name = "TileContainer";
      this.Size = new System.Drawing.Size( 601, 229 );
      this._table.ResumeLayout( false );
      this.ResumeLayout( false );

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel _table;
    private System.Windows.Forms.Label _lblProfile;
    private System.Windows.Forms.Panel _imagePanel;
  }
}
