/*
 * Runs the Autogen.NET form: opens an S19 firmware file, lets the user pick the link to the device (serial
 * port, FTDI USB device or Ethernet "ip:port") and programs the firmware into the CQS sensor.
 *
 * The download (the same link and text frames as every CQS command, Talrenix.Cqs.Protocol):
 *   1. PC:     PF17 1 "DELETE FIRMWARE"          (InstructionGenerator.DeleteFirmware)
 *      Sensor: PF25 1 "0FIRMWARE DELETED"        (general reply; message type 0 = information)
 *   2. PC:     PF17 1 <S-record line>            one frame per record of the file, in file order
 *      Sensor: PF25 1 "0ACK"                     accepted
 *              PF25 1 "2NAK <reason>"            refused (message type 2): the record is sent again, at most
 *                                                3 times in all, as after a time-out
 *   3. The termination record (S7/S8/S9) ends the download; the sensor then reports the version from the
 *      file's S0 header in its device settings (PF00), which the controller reads back and shows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FTD2XX_NET;
using Talrenix.Communications;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Utilities;

namespace Talrenix.Autogen
{
    public class FormController : IDisposable
    {
        /// <summary>
        /// Send tries each frame at most this often; a NAK or a missing reply counts as one
        /// attempt, so a record refused three times ends the download.
        /// </summary>
        private const int ATTEMPTS = 3;

        // index of the connection type combo's items
        private const int TYPE_SERIAL = 0, TYPE_USB = 1, TYPE_ETHERNET = 2;

        //
        // the form's controls, bound by name
        //
        private Button _btnStart, _btnCancel, _btnOpen;
        private TextBox _txtFilename, _txtip, _txtAddress;
        private Label _lblFirmware, _lblCount;
        private ComboBox _cmbType, _cmbTarget;
        private ProgressBar _progress;

        private readonly Form _form;
        private readonly Action<string> _status;

        /// <summary>
        /// The parsed file; null until Open succeeds and again after a failed Open, which keeps
        /// Start disabled.
        /// </summary>
        private List<SRecord> _records;
        /// <summary>
        /// Non-null while a download runs and cleared by Download in its finally block; Open and
        /// Start return at once while it is set, and EnableStartButton keeps Start disabled.
        /// </summary>
        private Thread _worker;
        /// <summary>
        /// Set by the worker once the link is open, so that Dispose, called from another thread,
        /// can close it.
        /// </summary>
        private Connection _connection;
        /// <summary>
        /// Written by OnCancel and Dispose and read by the worker thread before each record;
        /// volatile so the worker sees the change.
        /// </summary>
        private volatile bool _cancel;

        /// <summary>
        /// Raised on whichever thread calls AddHistory, the download thread included.
        /// </summary>
        public event EventHandler<HistoryEventArgs> HistoryUpdate;

        public FormController(Form form, Action<string> status)
        {
            // Fills the control fields from the form's controls of the same names; it must come
            // first, since every line below uses those fields.
            ReflectionCache.SetFields(this, form);

            _form = form;
            _status = status;

            CurrentConfig = new Config(this);

            _btnOpen.Click += OnOpen;
            _btnStart.Click += OnStart;
            _btnCancel.Click += OnCancel;
            _cmbType.SelectedIndexChanged += OnTypeChanged;

            _txtip.Dock = DockStyle.None;
            _txtip.Bounds = _cmbTarget.Bounds;
            _txtip.Font = _cmbTarget.Font;
            // Runs OnTypeChanged, which is wired just above and fills the target list with the
            // serial ports.
            _cmbType.SelectedIndex = TYPE_SERIAL;
            _btnStart.Enabled = false;
        }

        /// <summary>
        /// the link to program through; the form's connection controls show it
        /// </summary>
        public ConnectEventArgs ConnectionArgs
        {
            set
            {
                if (value == null)
                    return;

                ConnectionInfo info = value.ConnectionInfo;

                switch (value.ConnectionType)
                {
                    case ConnectionType.Serial:
                        // The type is chosen before the target because changing it runs
                        // OnTypeChanged, which clears and refills the target list.
                        _cmbType.SelectedIndex = TYPE_SERIAL;
                        SelectTarget(info.ComPort);
                        break;
                    case ConnectionType.Usb:
                        _cmbType.SelectedIndex = TYPE_USB;
                        SelectTarget(info.UsbSerialNumber);
                        break;
                    default:
                        _cmbType.SelectedIndex = TYPE_ETHERNET;
                        // Any other type is shown as Ethernet, in the ip:port form that
                        // GetConnectionArgs parses back.
                        _txtip.Text = info.IPAddress + ":" + info.TcpPort;
                        break;
                }
            }
        }

        /// <summary>
        /// the programming profile: firmware file and target, as the form shows them
        /// </summary>
        public Config CurrentConfig { get; private set; }

        /// <summary>
        /// Reads the records of an S19 file; the file is programmed on Start.
        /// </summary>
        public void Open(string path)
        {
            // Ignored while a download runs, so the shown file and the records stay the ones being
            // programmed.
            if (_worker != null)
                return;

            // Strips blanks and surrounding quotes, as in a pasted path: '  "fw.s19"' becomes
            // fw.s19.
            path = path.Trim().Trim('"');

            try
            {
                // Throws on a missing or unreadable file and on the first bad record; the catch
                // then clears the file and records so Start cannot run.
                _records = SRecord.ReadFile(path);
            }
            catch (Exception ex)
            {
                _records = null;
                _txtFilename.Text = "";
                _lblFirmware.Text = "";
                AddHistory("Cannot open " + path + ": " + ex.Message, Color.Red);
                EnableStartButton();
                return;
            }

            // The S0 header record, whose data bytes hold the text shown as the firmware; null
            // when the file has none.
            SRecord header = _records.Find(r => r.Type == 0);

            _txtFilename.Text = path;
            _lblFirmware.Text = header == null ? "" : "Firmware " + Encoding.ASCII.GetString(header.Data).Trim();
            ShowProgress(0);

            AddHistory("Opened " + path + " (" + _records.Count + " records)", Color.SteelBlue);
            EnableStartButton();
        }

        public void EnableStartButton()
        {
            _btnStart.Enabled = _records != null && _worker == null;
        }

        /// <summary>
        /// Programs the open file through ConnectionArgs without asking (a calling program's silent mode).
        /// </summary>
        public void StartUnattended()
        {
            // Applies the same checks as the Start button: nothing happens without an open file,
            // while a download runs, or when the connection controls are invalid.
            Start();
        }

        public void Dispose()
        {
            _cancel = true;

            Connection c = _connection;
            if (c != null)
                c.Dispose();
        }

        #region form events

        private void OnOpen(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "S19 firmware (*.s19)|*.s19|All files (*.*)|*.*";

                if (dlg.ShowDialog(_form) == DialogResult.OK)
                    Open(dlg.FileName);
            }
        }

        private void OnStart(object sender, EventArgs e)
        {
            Start();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            // During a download Cancel only asks the worker to stop; otherwise it closes the form.
            if (_worker != null)
                _cancel = true;
            else
                _form.Close();
        }

        private void OnTypeChanged(object sender, EventArgs e)
        {
            bool ethernet = _cmbType.SelectedIndex == TYPE_ETHERNET;

            _txtip.Visible = ethernet;
            _cmbTarget.Visible = !ethernet;
            // The list is rebuilt on every type change; for Ethernet it stays empty and hidden
            // behind the IP box.
            _cmbTarget.Items.Clear();

            if (_cmbType.SelectedIndex == TYPE_SERIAL)
            {
                _cmbTarget.Items.AddRange(SerialPort.GetPortNames());
            }
            else if (_cmbType.SelectedIndex == TYPE_USB)
            {
                FTDI ftdi = new FTDI();
                uint count = 0;

                // If counting or listing the FTDI devices fails, the USB list stays empty.
                if (ftdi.GetNumberOfDevices(ref count) == FTDI.FT_STATUS.FT_OK && count > 0)
                {
                    FTDI.FT_DEVICE_INFO_NODE[] nodes = new FTDI.FT_DEVICE_INFO_NODE[count];

                    if (ftdi.GetDeviceList(nodes) == FTDI.FT_STATUS.FT_OK)
                    {
                        foreach (FTDI.FT_DEVICE_INFO_NODE node in nodes)
                            _cmbTarget.Items.Add(node.SerialNumber);
                    }
                }
            }

            if (_cmbTarget.Items.Count > 0)
                _cmbTarget.SelectedIndex = 0;
        }

        #endregion

        private void SelectTarget(string target)
        {
            // A target that is not listed, such as one passed in through ConnectionArgs or Config,
            // is added so it can still be selected.
            if (!_cmbTarget.Items.Contains(target))
                _cmbTarget.Items.Add(target);

            _cmbTarget.SelectedItem = target;
        }

        /// <summary>
        /// The link the connection controls describe, or null (with the reason in the history)
        /// </summary>
        private ConnectEventArgs GetConnectionArgs()
        {
            string target = _cmbTarget.Text;

            switch (_cmbType.SelectedIndex)
            {
                case TYPE_SERIAL:
                    if (target.Length > 0)
                        return new ConnectEventArgs(ConnectionType.Serial, new ConnectionInfo(target, SerialBaudRate.CBR_115200), false);
                    break;
                case TYPE_USB:
                    if (target.Length > 0)
                        return new ConnectEventArgs(ConnectionType.Usb, new ConnectionInfo(target, 115200), false);
                    break;
                default:
                    // Needs exactly one colon, with a parsable address before it and a whole
                    // number after it; a text without a port gives one part and is refused.
                    string[] parts = _txtip.Text.Trim().Split(':');
                    IPAddress ip;
                    int port;

                    if (parts.Length == 2 && IPAddress.TryParse(parts[0], out ip) && int.TryParse(parts[1], out port))
                        return new ConnectEventArgs(ConnectionType.Ethernet, new ConnectionInfo(ip, port), false);

                    AddHistory("Enter the device's address as IP:port", Color.Red);
                    return null;
            }

            // Reached only for serial or USB with an empty target; the type combo's text names the
            // link in the message.
            AddHistory("No " + _cmbType.Text + " device to connect to", Color.Red);
            return null;
        }

        private void Start()
        {
            if (_records == null || _worker != null)
                return;

            ConnectEventArgs args = GetConnectionArgs();

            if (args == null)
                return;

            // Cleared here because a cancel from the previous run would otherwise stop this one at
            // its first record.
            _cancel = false;
            _btnStart.Enabled = false;
            _btnOpen.Enabled = false;
            // The link and file stay locked until Download re-enables them on the form's thread.
            _cmbType.Enabled = _cmbTarget.Enabled = _txtip.Enabled = false;

            // The record list is handed to the thread; a background thread does not keep the
            // process alive after the form closes.
            _worker = new Thread(() => Download(args, _records)) { Name = "Autogen download", IsBackground = true };
            _worker.Start();
        }

        /// <summary>
        /// The download on its own thread; see the top of the file.
        /// </summary>
        private void Download(ConnectEventArgs args, List<SRecord> records)
        {
            // Stays null while every step succeeds; the first failure sets it, which also ends the
            // record loop, and it becomes the final history line.
            string result = null;
            Color color = Color.Red;

            try
            {
                using (Connection c = CreateConnection(args))
                {
                    AddHistory("Connecting to " + c, Color.SteelBlue);

                    c.BufferHandler = CommHandlers.BufferHandler;
                    c.ReceiveTimeout = 3000;
                    c.Open();
                    // Published only after Open succeeds, so Dispose never sees a half-opened
                    // link.
                    _connection = c;

                    Invoke(() => ShowProgress(0), "Erasing firmware ...");

                    // The erase comes first; if it is refused or unanswered, no record is sent.
                    GeneralResponse reply = Send(c, InstructionGenerator.DeleteFirmware().Command);

                    if (reply == null || reply.MessageType != MessageType.Information)
                    {
                        result = "The device did not erase its firmware" + (reply == null ? "" : ": " + reply.Text);
                    }
                    else
                    {
                        AddHistory(reply.Text, Color.SteelBlue);

                        for (int i = 0; i < records.Count && result == null; i++)
                        {
                            // Checked before each record; the firmware is already erased at this
                            // point, so stopping leaves the device without any.
                            if (_cancel)
                            {
                                result = "Programming stopped: the device has no firmware";
                                break;
                            }

                            // Each record goes out in a PF17 frame that carries the record's text
                            // exactly as read from the file.
                            var frame = new CommandStructure(new MessageHeader("PF", '1', '7'), records[i].Text);
                            reply = Send(c, CommOps.GetBytes(frame.Message));

                            if (reply == null || reply.MessageType != MessageType.Information)
                                result = "Record " + (i + 1) + " refused" + (reply == null ? " (no reply)" : ": " + reply.Text);
                            else
                                Invoke(() => ShowProgress(i + 1), "Programming ...");
                        }
                    }

                    if (result == null)
                    {
                        Instruction read = InstructionGenerator.ReadDeviceSettings();
                        // A failed read still counts as success; only the version text is left out
                        // of the message.
                        DeviceSettingsResponse settings = c.Process(read) == ProcessError.None ? (DeviceSettingsResponse)read.Tag : null;

                        result = "Firmware programmed (" + records.Count + " records)"
                            + (settings == null ? "" : ", device firmware " + settings.Settings.Firmware);
                        color = Color.Green;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures to create or open the link, and any other exception, end as a red
                // history line.
                result = "Programming failed: " + ex.Message;
            }
            finally
            {
                // Cleared before the controls are re-enabled, so EnableStartButton below finds no
                // worker and can enable Start again.
                _connection = null;
                _worker = null;
            }

            AddHistory(result, color);

            Invoke(() =>
            {
                _btnOpen.Enabled = true;
                _cmbType.Enabled = _cmbTarget.Enabled = _txtip.Enabled = true;
                EnableStartButton();
            }, result);
        }

        /// <summary>
        /// Sends a PF17 frame until the device's general reply comes (at most ATTEMPTS times); returns the
        /// last reply, refused or not, or null when none came.
        /// </summary>
        private static GeneralResponse Send(Connection c, byte[] command)
        {
            GeneralResponse reply = null;

            // For example, NAK, then time-out, then ACK returns the ACK; three NAKs return the
            // last NAK, which Download reports as a refusal.
            for (int attempt = 0; attempt < ATTEMPTS; attempt++)
            {
                Instruction instruction = new Instruction(GeneralExpected) { Command = command };

                if (c.Process(instruction) == ProcessError.None)
                {
                    reply = (GeneralResponse)instruction.Tag;

                    if (reply.MessageType == MessageType.Information)
                        break;
                }
            }
            return reply;
        }

        private static bool GeneralExpected(object sender, ResponseEventArgs e)
        {
            // Other response objects return false; a GeneralResponse is stored in the
            // instruction's Tag, where Send reads it.
            if (!(e.Object is GeneralResponse))
                return false;

            e.Instruction.Tag = e.Object;
            return true;
        }

        private static Connection CreateConnection(ConnectEventArgs args)
        {
            ConnectionInfo info = args.ConnectionInfo;

            switch (args.ConnectionType)
            {
                case ConnectionType.Serial:
                    return ConnectionFactory.CreateSerialConnection(info.ComPort, (uint)info.BaudRate, SerialConnection.ReceiveMode.Manual);
                case ConnectionType.Usb:
                    return ConnectionFactory.CreateUsbConnection(info.UsbSerialNumber);
                default:
                    return ConnectionFactory.CreateTcpConnection(info.IPAddress, info.TcpPort);
            }
        }

        /// <summary>
        /// progress bar and count; the form passes them on to the taskbar when the status changes
        /// </summary>
        private void ShowProgress(int done)
        {
            // For example, with 120 records and 5 done, the label reads 00005/00120 and the bar is
            // at 5 of 120; with no records the maximum stays 1.
            int count = _records == null ? 0 : _records.Count;

            _progress.Maximum = Math.Max(count, 1);
            _progress.Value = done;
            _lblCount.Text = string.Format("{0:00000}/{1:00000}", done, count);
        }

        /// <summary>
        /// runs update on the form's thread, then shows the status text
        /// </summary>
        private void Invoke(MethodInvoker update, string status)
        {
            // If the form is disposed or has no handle, the exception is swallowed and the update
            // is dropped, so the worker can still finish.
            try
            {
                // Blocks the calling thread until the form's thread has run update and the status
                // callback.
                _form.Invoke(new MethodInvoker(delegate
                {
                    update();
                    _status(status);
                }));
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void AddHistory(string text, Color color)
        {
            // Copied to a local so that a handler removed between the check and the call cannot
            // leave it null.
            EventHandler<HistoryEventArgs> h = HistoryUpdate;

            if (h != null)
                h(this, new HistoryEventArgs(DateTime.Now.ToString("HH:mm:ss") + "  " + text + "\n", color));
        }

        /// <summary>
        /// The programming profile shown by the profile editor; its values are the form's controls.
        /// </summary>
        public class Config
        {
            private readonly FormController _controller;

            internal Config(FormController controller)
            {
                _controller = controller;
            }

            [Description("S19 file to program")]
            public string FirmwareFile
            {
                get { return _controller._txtFilename.Text; }
                // Setting the file opens and parses it, exactly as the Open button does.
                set { _controller.Open(value); }
            }

            [Description("Serial Port, USB or Ethernet")]
            public string Connection
            {
                get { return _controller._cmbType.Text; }
                // Setting this to a different item runs OnTypeChanged, which clears the target
                // list, so a profile must set Connection before Target.
                set { _controller._cmbType.SelectedItem = value; }
            }

            [Description("COM port, USB serial number or IP:port")]
            public string Target
            {
                get { return _controller._cmbType.SelectedIndex == TYPE_ETHERNET ? _controller._txtip.Text : _controller._cmbTarget.Text; }
                set
                {
                    if (_controller._cmbType.SelectedIndex == TYPE_ETHERNET)
                        _controller._txtip.Text = value;
                    else
                        _controller.SelectTarget(value);
                }
            }

            [Description("Device address (maximum 2 characters 0-9, A-E)")]
            public string Address
            {
                get { return _controller._txtAddress.Text; }
                set { _controller._txtAddress.Text = value; }
            }
        }
    }
}
