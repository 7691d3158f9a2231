/*
 * Lays out one channel as a tile: the channel's curve image fills the left column, its first trend
 * sits in the lower right, and the profile label above the trend is painted with a gradient. The
 * constructor wires the label paint, ties disposal to the channel, sets the title and listens for
 * ProfileName changes before moving the channel's controls into the table.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Talrenix.Cqs.Library;
using Talrenix.Imaging;

namespace CQSView
{
  public partial class TileContainer : UserControl
  {
    //-------------------------------------------------------------
    // Data
    //-------------------------------------------------------------
    private CqsChannel _channel;


    //-------------------------------------------------------------
    // Construction/Destruction
    //-------------------------------------------------------------
    public TileContainer( CqsChannel channel )
    {
      InitializeComponent();

      _lblProfile.Paint += new PaintEventHandler( this.OnLabelProfilePaint );

      _channel = channel;
      // When the channel is disposed the paint handler is unhooked and the tile disposes itself.
      _channel.Disposed += ( a, b ) =>
        {
          _lblProfile.Paint -= new PaintEventHandler( this.OnLabelProfilePaint );
          this.Dispose();
        };

      string profileName = channel.ProfileName;
      UpdatedProfileTitle( profileName, !string.IsNullOrEmpty( profileName ) );


      _channel.PropertyChanged += new PropertyChangedEventHandler( OnChannelPropertyChanged );

      RestoreParentControls();
    }

    private void OnChannelPropertyChanged( object sender, PropertyChangedEventArgs e )
    {
      // Only a ProfileName change refreshes the title; the label is disabled when the new name is
      // null or empty.
      if ( e.PropertyName == "ProfileName" )
      {
        var ch = sender as CqsChannel;
        if ( ch != null )
          UpdatedProfileTitle( _channel.ProfileName, !string.IsNullOrEmpty( ch.ProfileName ) );
      }
    }

    void UpdatedProfileTitle( string profileName, bool enable = true )
    {
      if ( this.InvokeRequired )
      {
        this.BeginInvoke( new MethodInvoker( () => UpdatedProfileTitle( profileName, enable ) ) );
        return;
      }

      // The text comes from Program.NameOf for the channel; the profileName argument only travels
      // through the re-posted call and is not shown directly.
      _lblProfile.Text = Program.NameOf( _channel );

      _lblProfile.Enabled = enable;
    }

    void OnLabelProfilePaint( object sender, PaintEventArgs e )
    {
      var lbl = sender as Label;
      if ( lbl != null )
      {
        Color c1, c2, foreColor;
        if ( lbl.Enabled )
        {
          c1 = Color.White;
          c2 = Color.LightSteelBlue;
          foreColor = Color.Black;
        }
        else
        {
          c1 = Color.White;
          c2 = Color.Gray;
          foreColor = Color.Gray;
        }

        var rc = lbl.ClientRectangle;
        using ( var lgb = new LinearGradientBrush( rc, c1, c2, 0f, false ) )
          e.Graphics.FillRectangle( lgb, rc );
        using ( var brush = new SolidBrush( foreColor ) )
          e.Graphics.DrawString( lbl.Text, lbl.Font, brush, rc, ImagingOps.MiddleLeft );
      }
    }

    /// <summary>
    /// Adding a control to this table or panel takes it from whatever parent held it, so calling
    /// this again pulls the channel's image and first trend back into the tile. Trends must hold at
    /// least one entry.
    /// </summary>
    public void RestoreParentControls()
    {
      // image fills the left column
      _imagePanel.Dock = DockStyle.Fill;
      _table.Controls.Add( _imagePanel, 0, 0 );
      _table.SetRowSpan( _imagePanel, 2 );

      // trend will be in the lower right
      _table.Controls.Add( _channel.Trends[0], 1, 1 );

      _channel.CurveImage.Dock = DockStyle.Fill;
      _channel.CurveImage.Parent = _imagePanel;
    } // RestoreParentControls
  }
}
