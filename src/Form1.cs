/*
 * Records from a DirectSound input device through the AudioSoundRecorder component and lets the
 * user tune that component's automatic gain controller. On load it counts input devices,
 * initializes the recording system, fills the device and channel combos, attaches the VU meter,
 * waveform and spectrum displays to three picture boxes, and copies the controller's current
 * settings into four track bars. The chosen device and channel live in two short fields that the
 * recording, channel and volume calls all read, so those fields must stay in step with the combos.
 * The component's start and stop events switch the buttons, and a timer keeps re-reading the
 * channel volume into the vertical track bar.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AudioSoundRecorder;
#endregion

namespace AutomaticGainController
{
    public class Form1 : System.Windows.Forms.Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        #region controls

        public CheckBox CheckEnabled;
        public PictureBox Picture1;
        public PictureBox Picture2;
        public GroupBox Frame4;
        public Label LabelTarget;
        public Label Label4;
        public Label LabelGain;
        public Label LabelRate;
        public Label LabelQuiet;
        public Label Label7;
        public Label Label6;
        public Label Label5;
        public GroupBox Frame1;
        public Label Label3;
        public Label Label2;
        public Label Label1;
        public GroupBox Frame3;
        public GroupBox Frame2;
        public Timer Timer1;
        public Label Label9;
        private TrackBar trackBarVolume1;
        /// <summary>
        /// The single recorder component. Every device query, recording, playback and
        /// gain-controller call goes through it.
        /// </summary>
        private AudioSoundRecorder.AudioSoundRecorder audioSoundRecorder1;
        private IContainer components;
        public ComboBox comboInputChannels;
        public ComboBox comboInputDevices;
        public PictureBox Picture3;
        public Button buttonPlay;
        public Button buttonStop;
        public Button buttonStartRecording;
        public Button buttonStopRecording;
        /// <summary>
        /// Unlike the other three controller bars (0 to 100), this one runs from 0 to 5000. Any
        /// value handed to it must fit that range, or the assignment throws.
        /// </summary>
        private TrackBar trackBarGain;
        private TrackBar trackBarRate;
        private TrackBar trackBarQuiet;
        private TrackBar trackBarTarget;

        #endregion

        #region internal data

        /// <summary>
        /// Index of the last device accepted by VerifyDirectSoundInputDevice. When a new selection
        /// fails verification, the combo is set back to this value.
        /// </summary>
        private short m_nCurrInputDevice;
        /// <summary>
        /// Channel index within the current device. UpdateInputCombos sets it from the device
        /// default, and the channel combo handler sets it from the user's choice.
        /// </summary>
        private short m_nCurrInputChannel;

        #endregion

        #region form setup

        /// <summary>
        /// The components container owns Timer1, because the timer was created with it. Disposing
        /// the container therefore disposes the timer together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control between SuspendLayout/BeginInit and ResumeLayout/EndInit, so layout
        /// and track-bar range checks wait until all properties are set. Only the recording Start
        /// button starts enabled; the other three buttons wait for the component's events.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
            Font arialFont = new Font("Arial", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);

            CheckEnabled = new CheckBox();
            Picture1 = new PictureBox();
            Picture2 = new PictureBox();
            Picture3 = new PictureBox();
            Frame4 = new GroupBox();
            trackBarGain = new TrackBar();
            trackBarRate = new TrackBar();
            trackBarQuiet = new TrackBar();
            trackBarTarget = new TrackBar();
            LabelTarget = new Label();
            Label4 = new Label();
            LabelGain = new Label();
            LabelRate = new Label();
            LabelQuiet = new Label();
            Label7 = new Label();
            Label6 = new Label();
            Label5 = new Label();
            Frame1 = new GroupBox();
            trackBarVolume1 = new TrackBar();
            comboInputChannels = new ComboBox();
            comboInputDevices = new ComboBox();
            Label3 = new Label();
            Label2 = new Label();
            Label1 = new Label();
            Frame3 = new GroupBox();
            buttonPlay = new Button();
            buttonStop = new Button();
            Frame2 = new GroupBox();
            buttonStartRecording = new Button();
            buttonStopRecording = new Button();
            Timer1 = new Timer(components);
            Label9 = new Label();
            audioSoundRecorder1 = new AudioSoundRecorder.AudioSoundRecorder();

            Frame4.SuspendLayout();
            ((ISupportInitialize)trackBarGain).BeginInit();
            ((ISupportInitialize)trackBarRate).BeginInit();
            ((ISupportInitialize)trackBarQuiet).BeginInit();
            ((ISupportInitialize)trackBarTarget).BeginInit();
            Frame1.SuspendLayout();
            ((ISupportInitialize)trackBarVolume1).BeginInit();
            Frame3.SuspendLayout();
            Frame2.SuspendLayout();
            SuspendLayout();

            // CheckEnabled
            CheckEnabled.BackColor = SystemColors.Control;
            CheckEnabled.Cursor = Cursors.Default;
            CheckEnabled.Font = arialFont;
            CheckEnabled.ForeColor = SystemColors.ControlText;
            CheckEnabled.Location = new Point(196, 196);
            CheckEnabled.Name = "CheckEnabled";
            CheckEnabled.RightToLeft = RightToLeft.No;
            CheckEnabled.Size = new Size(65, 17);
            CheckEnabled.TabIndex = 40;
            CheckEnabled.Text = "Enabled";
            CheckEnabled.Click += new EventHandler(CheckEnabled_Click);

            // Picture1
            Picture1.BackColor = Color.Black;
            Picture1.Cursor = Cursors.Default;
            Picture1.Font = arialFont;
            Picture1.ForeColor = SystemColors.WindowText;
            Picture1.Location = new Point(320, 204);
            Picture1.Name = "Picture1";
            Picture1.RightToLeft = RightToLeft.No;
            Picture1.Size = new Size(41, 177);
            Picture1.TabIndex = 39;
            Picture1.TabStop = false;

            // Picture2
            Picture2.BackColor = Color.Black;
            Picture2.Cursor = Cursors.Default;
            Picture2.Font = arialFont;
            Picture2.ForeColor = SystemColors.WindowText;
            Picture2.Location = new Point(368, 204);
            Picture2.Name = "Picture2";
            Picture2.RightToLeft = RightToLeft.No;
            Picture2.Size = new Size(189, 85);
            Picture2.TabIndex = 38;
            Picture2.TabStop = false;

            // Picture3
            Picture3.BackColor = Color.Black;
            Picture3.Cursor = Cursors.Default;
            Picture3.Font = arialFont;
            Picture3.ForeColor = SystemColors.WindowText;
            Picture3.Location = new Point(368, 296);
            Picture3.Name = "Picture3";
            Picture3.RightToLeft = RightToLeft.No;
            Picture3.Size = new Size(189, 85);
            Picture3.TabIndex = 37;
            Picture3.TabStop = false;

            // Frame4
            Frame4.BackColor = SystemColors.Control;
            Frame4.Controls.Add(trackBarGain);
            Frame4.Controls.Add(trackBarRate);
            Frame4.Controls.Add(trackBarQuiet);
            Frame4.Controls.Add(trackBarTarget);
            Frame4.Controls.Add(LabelTarget);
            Frame4.Controls.Add(Label4);
            Frame4.Controls.Add(LabelGain);
            Frame4.Controls.Add(LabelRate);
            Frame4.Controls.Add(LabelQuiet);
            Frame4.Controls.Add(Label7);
            Frame4.Controls.Add(Label6);
            Frame4.Controls.Add(Label5);
            Frame4.Font = arialFont;
            Frame4.ForeColor = SystemColors.ControlText;
            Frame4.Location = new Point(8, 196);
            Frame4.Name = "Frame4";
            Frame4.RightToLeft = RightToLeft.No;
            Frame4.Size = new Size(297, 185);
            Frame4.TabIndex = 36;
            Frame4.TabStop = false;
            Frame4.Text = "Automatic Gain Controller settings";

            // trackBarGain
            trackBarGain.AutoSize = false;
            trackBarGain.Location = new Point(60, 142);
            trackBarGain.Maximum = 5000;
            trackBarGain.Name = "trackBarGain";
            trackBarGain.Size = new Size(176, 32);
            trackBarGain.TabIndex = 33;
            trackBarGain.TickFrequency = 100;
            trackBarGain.Scroll += new EventHandler(trackBarGain_Scroll);

            // trackBarRate
            trackBarRate.AutoSize = false;
            trackBarRate.Location = new Point(60, 101);
            trackBarRate.Maximum = 100;
            trackBarRate.Name = "trackBarRate";
            trackBarRate.Size = new Size(176, 32);
            trackBarRate.TabIndex = 32;
            trackBarRate.TickFrequency = 5;
            trackBarRate.Scroll += new EventHandler(trackBarRate_Scroll);

            // trackBarQuiet
            trackBarQuiet.AutoSize = false;
            trackBarQuiet.Location = new Point(60, 61);
            trackBarQuiet.Maximum = 100;
            trackBarQuiet.Name = "trackBarQuiet";
            trackBarQuiet.Size = new Size(176, 32);
            trackBarQuiet.TabIndex = 31;
            trackBarQuiet.TickFrequency = 5;
            trackBarQuiet.Scroll += new EventHandler(trackBarQuiet_Scroll);

            // trackBarTarget
            trackBarTarget.AutoSize = false;
            trackBarTarget.Location = new Point(60, 24);
            trackBarTarget.Maximum = 100;
            trackBarTarget.Name = "trackBarTarget";
            trackBarTarget.Size = new Size(176, 32);
            trackBarTarget.TabIndex = 30;
            trackBarTarget.TickFrequency = 5;
            trackBarTarget.Scroll += new EventHandler(trackBarTarget_Scroll);

            // LabelTarget
            LabelTarget.BackColor = SystemColors.Control;
            LabelTarget.Cursor = Cursors.Default;
            LabelTarget.Font = arialFont;
            LabelTarget.ForeColor = SystemColors.ControlText;
            LabelTarget.Location = new Point(252, 32);
            LabelTarget.Name = "LabelTarget";
            LabelTarget.RightToLeft = RightToLeft.No;
            LabelTarget.Size = new Size(41, 17);
            LabelTarget.TabIndex = 29;
            LabelTarget.Text = "%";

            // Label4
            Label4.BackColor = SystemColors.Control;
            Label4.Cursor = Cursors.Default;
            Label4.Font = arialFont;
            Label4.ForeColor = SystemColors.ControlText;
            Label4.Location = new Point(8, 30);
            Label4.Name = "Label4";
            Label4.RightToLeft = RightToLeft.No;
            Label4.Size = new Size(41, 21);
            Label4.TabIndex = 28;
            Label4.Text = "Target";

            // LabelGain
            LabelGain.BackColor = SystemColors.Control;
            LabelGain.Cursor = Cursors.Default;
            LabelGain.Font = arialFont;
            LabelGain.ForeColor = SystemColors.ControlText;
            LabelGain.Location = new Point(252, 150);
            LabelGain.Name = "LabelGain";
            LabelGain.RightToLeft = RightToLeft.No;
            LabelGain.Size = new Size(41, 17);
            LabelGain.TabIndex = 24;
            LabelGain.Text = "%";

            // LabelRate
            LabelRate.BackColor = SystemColors.Control;
            LabelRate.Cursor = Cursors.Default;
            LabelRate.Font = arialFont;
            LabelRate.ForeColor = SystemColors.ControlText;
            LabelRate.Location = new Point(252, 109);
            LabelRate.Name = "LabelRate";
            LabelRate.RightToLeft = RightToLeft.No;
            LabelRate.Size = new Size(41, 17);
            LabelRate.TabIndex = 23;
            LabelRate.Text = "%";

            // LabelQuiet
            LabelQuiet.BackColor = SystemColors.Control;
            LabelQuiet.Cursor = Cursors.Default;
            LabelQuiet.Font = arialFont;
            LabelQuiet.ForeColor = SystemColors.ControlText;
            LabelQuiet.Location = new Point(252, 69);
            LabelQuiet.Name = "LabelQuiet";
            LabelQuiet.RightToLeft = RightToLeft.No;
            LabelQuiet.Size = new Size(41, 17);
            LabelQuiet.TabIndex = 22;
            LabelQuiet.Text = "%";

            // Label7
            Label7.BackColor = SystemColors.Control;
            Label7.Cursor = Cursors.Default;
            Label7.Font = arialFont;
            Label7.ForeColor = SystemColors.ControlText;
            Label7.Location = new Point(8, 148);
            Label7.Name = "Label7";
            Label7.RightToLeft = RightToLeft.No;
            Label7.Size = new Size(41, 21);
            Label7.TabIndex = 21;
            Label7.Text = "Gain";

            // Label6
            Label6.BackColor = SystemColors.Control;
            Label6.Cursor = Cursors.Default;
            Label6.Font = arialFont;
            Label6.ForeColor = SystemColors.ControlText;
            Label6.Location = new Point(8, 107);
            Label6.Name = "Label6";
            Label6.RightToLeft = RightToLeft.No;
            Label6.Size = new Size(41, 21);
            Label6.TabIndex = 20;
            Label6.Text = "Rate";

            // Label5
            Label5.BackColor = SystemColors.Control;
            Label5.Cursor = Cursors.Default;
            Label5.Font = arialFont;
            Label5.ForeColor = SystemColors.ControlText;
            Label5.Location = new Point(8, 67);
            Label5.Name = "Label5";
            Label5.RightToLeft = RightToLeft.No;
            Label5.Size = new Size(41, 21);
            Label5.TabIndex = 19;
            Label5.Text = "Quiet";

            // Frame1
            Frame1.BackColor = SystemColors.Control;
            Frame1.Controls.Add(trackBarVolume1);
            Frame1.Controls.Add(comboInputChannels);
            Frame1.Controls.Add(comboInputDevices);
            Frame1.Controls.Add(Label3);
            Frame1.Controls.Add(Label2);
            Frame1.Controls.Add(Label1);
            Frame1.Font = arialFont;
            Frame1.ForeColor = SystemColors.ControlText;
            Frame1.Location = new Point(8, 52);
            Frame1.Name = "Frame1";
            Frame1.RightToLeft = RightToLeft.No;
            Frame1.Size = new Size(297, 141);
            Frame1.TabIndex = 32;
            Frame1.TabStop = false;
            Frame1.Text = "Input settings";

            // trackBarVolume1
            trackBarVolume1.Location = new Point(224, 32);
            trackBarVolume1.Maximum = 100;
            trackBarVolume1.Name = "trackBarVolume1";
            trackBarVolume1.Orientation = Orientation.Vertical;
            trackBarVolume1.Size = new Size(45, 96);
            trackBarVolume1.TabIndex = 33;
            trackBarVolume1.TickFrequency = 10;
            trackBarVolume1.TickStyle = TickStyle.Both;
            trackBarVolume1.Scroll += new EventHandler(trackBarVolume1_Scroll);

            // comboInputChannels
            comboInputChannels.BackColor = SystemColors.Window;
            comboInputChannels.Cursor = Cursors.Default;
            comboInputChannels.DropDownStyle = ComboBoxStyle.DropDownList;
            comboInputChannels.Font = arialFont;
            comboInputChannels.ForeColor = SystemColors.WindowText;
            comboInputChannels.Location = new Point(8, 84);
            comboInputChannels.Name = "comboInputChannels";
            comboInputChannels.RightToLeft = RightToLeft.No;
            comboInputChannels.Size = new Size(205, 22);
            comboInputChannels.TabIndex = 5;
            comboInputChannels.SelectedIndexChanged += new EventHandler(comboInputChannels_SelectedIndexChanged);

            // comboInputDevices
            comboInputDevices.BackColor = SystemColors.Window;
            comboInputDevices.Cursor = Cursors.Default;
            comboInputDevices.DropDownStyle = ComboBoxStyle.DropDownList;
            comboInputDevices.Font = arialFont;
            comboInputDevices.ForeColor = SystemColors.WindowText;
            comboInputDevices.Location = new Point(8, 36);
            comboInputDevices.Name = "comboInputDevices";
            comboInputDevices.RightToLeft = RightToLeft.No;
            comboInputDevices.Size = new Size(205, 22);
            comboInputDevices.TabIndex = 3;
            comboInputDevices.SelectedIndexChanged += new EventHandler(comboInputDevices_SelectedIndexChanged);

            // Label3
            Label3.BackColor = SystemColors.Control;
            Label3.Cursor = Cursors.Default;
            Label3.Font = arialFont;
            Label3.ForeColor = SystemColors.ControlText;
            Label3.Location = new Point(204, 12);
            Label3.Name = "Label3";
            Label3.RightToLeft = RightToLeft.No;
            Label3.Size = new Size(88, 17);
            Label3.TabIndex = 7;
            Label3.Text = "Channel volume";
            Label3.TextAlign = ContentAlignment.TopCenter;

            // Label2
            Label2.BackColor = SystemColors.Control;
            Label2.Cursor = Cursors.Default;
            Label2.Font = arialFont;
            Label2.ForeColor = SystemColors.ControlText;
            Label2.Location = new Point(8, 64);
            Label2.Name = "Label2";
            Label2.RightToLeft = RightToLeft.No;
            Label2.Size = new Size(221, 17);
            Label2.TabIndex = 4;
            Label2.Text = "Input channels for selected input device";

            // Label1
            Label1.BackColor = SystemColors.Control;
            Label1.Cursor = Cursors.Default;
            Label1.Font = arialFont;
            Label1.ForeColor = SystemColors.ControlText;
            Label1.Location = new Point(8, 16);
            Label1.Name = "Label1";
            Label1.RightToLeft = RightToLeft.No;
            Label1.Size = new Size(221, 17);
            Label1.TabIndex = 2;
            Label1.Text = "Input devices";

            // Frame3
            Frame3.BackColor = SystemColors.Control;
            Frame3.Controls.Add(buttonPlay);
            Frame3.Controls.Add(buttonStop);
            Frame3.Font = arialFont;
            Frame3.ForeColor = SystemColors.ControlText;
            Frame3.Location = new Point(316, 124);
            Frame3.Name = "Frame3";
            Frame3.RightToLeft = RightToLeft.No;
            Frame3.Size = new Size(241, 69);
            Frame3.TabIndex = 35;
            Frame3.TabStop = false;
            Frame3.Text = "Playback";

            // buttonPlay
            buttonPlay.BackColor = SystemColors.Control;
            buttonPlay.Cursor = Cursors.Default;
            buttonPlay.Enabled = false;
            buttonPlay.Font = arialFont;
            buttonPlay.ForeColor = SystemColors.ControlText;
            buttonPlay.Location = new Point(24, 24);
            buttonPlay.Name = "buttonPlay";
            buttonPlay.RightToLeft = RightToLeft.No;
            buttonPlay.Size = new Size(89, 33);
            buttonPlay.TabIndex = 14;
            buttonPlay.Text = "Play";
            buttonPlay.Click += new EventHandler(buttonPlay_Click);

            // buttonStop
            buttonStop.BackColor = SystemColors.Control;
            buttonStop.Cursor = Cursors.Default;
            buttonStop.Enabled = false;
            buttonStop.Font = arialFont;
            buttonStop.ForeColor = SystemColors.ControlText;
            buttonStop.Location = new Point(120, 24);
            buttonStop.Name = "buttonStop";
            buttonStop.RightToLeft = RightToLeft.No;
            buttonStop.Size = new Size(89, 33);
            buttonStop.TabIndex = 13;
            buttonStop.Text = "Stop";
            buttonStop.Click += new EventHandler(buttonStop_Click);

            // Frame2
            Frame2.BackColor = SystemColors.Control;
            Frame2.Controls.Add(buttonStartRecording);
            Frame2.Controls.Add(buttonStopRecording);
            Frame2.Font = arialFont;
            Frame2.ForeColor = SystemColors.ControlText;
            Frame2.Location = new Point(316, 52);
            Frame2.Name = "Frame2";
            Frame2.RightToLeft = RightToLeft.No;
            Frame2.Size = new Size(241, 69);
            Frame2.TabIndex = 34;
            Frame2.TabStop = false;
            Frame2.Text = "Recording";

            // buttonStartRecording
            buttonStartRecording.BackColor = SystemColors.Control;
            buttonStartRecording.Cursor = Cursors.Default;
            buttonStartRecording.Font = arialFont;
            buttonStartRecording.ForeColor = SystemColors.ControlText;
            buttonStartRecording.Location = new Point(24, 24);
            buttonStartRecording.Name = "buttonStartRecording";
            buttonStartRecording.RightToLeft = RightToLeft.No;
            buttonStartRecording.Size = new Size(89, 33);
            buttonStartRecording.TabIndex = 11;
            buttonStartRecording.Text = "Start";
            buttonStartRecording.Click += new EventHandler(buttonStartRecording_Click);

            // buttonStopRecording
            buttonStopRecording.BackColor = SystemColors.Control;
            buttonStopRecording.Cursor = Cursors.Default;
            buttonStopRecording.Enabled = false;
            buttonStopRecording.Font = arialFont;
            buttonStopRecording.ForeColor = SystemColors.ControlText;
            buttonStopRecording.Location = new Point(120, 24);
            buttonStopRecording.Name = "buttonStopRecording";
            buttonStopRecording.RightToLeft = RightToLeft.No;
            buttonStopRecording.Size = new Size(89, 33);
            buttonStopRecording.TabIndex = 10;
            buttonStopRecording.Text = "Stop";
            buttonStopRecording.Click += new EventHandler(buttonStopRecording_Click);

            // Timer1
            Timer1.Tick += new EventHandler(Timer1_Tick);

            // Label9
            Label9.BackColor = SystemColors.Control;
            Label9.Cursor = Cursors.Default;
            Label9.Font = arialFont;
            Label9.ForeColor = SystemColors.ControlText;
            Label9.Location = new Point(4, 4);
            Label9.Name = "Label9";
            Label9.RightToLeft = RightToLeft.No;
            Label9.Size = new Size(561, 45);
            Label9.TabIndex = 33;
            Label9.Text = "This sample demonstrates the embedded Automatic Gain Controller's usage which allows amplifying/reducing the level of the input sound. Most of times changing the \"Gain\" parameter could be enough but experienced users, acting on the other parameters, could take advantage of sound normalization.";
            Label9.TextAlign = ContentAlignment.TopCenter;

            // audioSoundRecorder1
            audioSoundRecorder1.EncodeAacCustomString = null;
            audioSoundRecorder1.EncodeAacMode = default(enumAacEncodeModes);
            audioSoundRecorder1.EncodeAacQuality = 0F;
            audioSoundRecorder1.EncodeAacWrapInMP4 = false;
            audioSoundRecorder1.EncodeFormatForCdRipping = enumEncodingFormats.e_PCM;
            audioSoundRecorder1.EncodeFormatForExporting = enumEncodingFormats.e_PCM;
            audioSoundRecorder1.EncodeFormatForRecording = enumEncodingFormats.e_PCM;
            audioSoundRecorder1.EncodeMp3ABR = 0;
            audioSoundRecorder1.EncodeMp3CBR = 0;
            audioSoundRecorder1.EncodeMp3CustomString = null;
            audioSoundRecorder1.EncodeMp3Downmix = false;
            audioSoundRecorder1.EncodeMp3Mode = default(enumMp3EncodeModes);
            audioSoundRecorder1.EncodeMp3Presets = default(enumMp3EncodePresets);
            audioSoundRecorder1.EncodeOggBitrate = -1;
            audioSoundRecorder1.EncodeOggCustomString = "";
            audioSoundRecorder1.EncodeOggDownmix = false;
            audioSoundRecorder1.EncodeOggMode = default(enumOggEncodeModes);
            audioSoundRecorder1.EncodeOggQuality = 3F;
            audioSoundRecorder1.EncodeOggResampleFreq = -1;
            audioSoundRecorder1.EncodeWmaCBR = -1;
            audioSoundRecorder1.EncodeWmaMode = default(enumWmaEncodeModes);
            audioSoundRecorder1.EncodeWmaVBRQuality = 100;
            audioSoundRecorder1.Location = new Point(512, 340);
            audioSoundRecorder1.Name = "audioSoundRecorder1";
            audioSoundRecorder1.SilenceThreshold = 0;
            audioSoundRecorder1.Size = new Size(48, 48);
            audioSoundRecorder1.TabIndex = 41;
            audioSoundRecorder1.RecordingStopped += audioSoundRecorder1_RecordingStopped;
            audioSoundRecorder1.RecordingStarted += audioSoundRecorder1_RecordingStarted;

            // Form1
            AutoScaleBaseSize = new Size(5, 13);
            ClientSize = new Size(564, 389);
            Controls.Add(audioSoundRecorder1);
            Controls.Add(Picture2);
            Controls.Add(Picture3);
            Controls.Add(Frame1);
            Controls.Add(Frame3);
            Controls.Add(Frame2);
            Controls.Add(Label9);
            Controls.Add(CheckEnabled);
            Controls.Add(Picture1);
            Controls.Add(Frame4);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "Form1";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Automatic Gain Controller";
            Load += new EventHandler(Form1_Load);

            Frame4.ResumeLayout(false);
            ((ISupportInitialize)trackBarGain).EndInit();
            ((ISupportInitialize)trackBarRate).EndInit();
            ((ISupportInitialize)trackBarQuiet).EndInit();
            ((ISupportInitialize)trackBarTarget).EndInit();
            Frame1.ResumeLayout(false);
            ((ISupportInitialize)trackBarVolume1).EndInit();
            Frame3.ResumeLayout(false);
            Frame2.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread. Application.Run pumps
        /// messages until this form closes.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.Run(new Form1());
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Rebuilds the channel list for m_nCurrInputDevice and selects that device's default
        /// channel. For example, a device with three channels and default 1 gets items 0 to 2, with
        /// index 1 selected.
        /// </summary>
        private void UpdateInputCombos()
        {
            // Clear input channels combo
            comboInputChannels.Items.Clear();

            // Read how many input channels the selected input device has
            short nCount = audioSoundRecorder1.GetInputDeviceChannelsCount(m_nCurrInputDevice);

            // Fill the Input device combo box
            for (short i = 0; i < nCount; i++)
            {
                // Get the i-channel description
                string sDesc = audioSoundRecorder1.GetInputDeviceChannelDesc(m_nCurrInputDevice, i);

                // Add the i-th channel to the comboChannels combo box
                comboInputChannels.Items.Add(sDesc);
            }
            // Set the combo box selection
            m_nCurrInputChannel = audioSoundRecorder1.GetInputDeviceChannelDefault(m_nCurrInputDevice);
            // After Items.Clear the index is -1, so any non-negative default counts as a change.
            // That change raises comboInputChannels_SelectedIndexChanged, which stores the channel
            // as default and syncs the volume bar.
            comboInputChannels.SelectedIndex = m_nCurrInputChannel;
        }
        #endregion

        #region event handling

        /// <summary>
        /// The order matters: devices are counted before InitRecordingSystem, and the combos are
        /// filled before the volume is read. The timer is enabled last because its tick reads the
        /// selected device and channel.
        /// </summary>
        private void Form1_Load(System.Object sender, System.EventArgs e)
        {
            // "Detect input devices
            Int16 nCount = Convert.ToInt16(audioSoundRecorder1.GetInputDevicesCount());
            // With no devices the form closes before any recorder setup, so the timer is never
            // started.
            if (nCount == 0)
            {
                MessageBox.Show("No input device detected and/or connected: the program will now close. Please, try to plug a microphone into the sound card or an external audio device into the Line-In before launching again the program.");
                Close();
                return;
            }
            // Once we know how many input devices are available, initialize the recording subsystem such as to allocate the proper number of internall resources
            audioSoundRecorder1.InitRecordingSystem();

            // Fill the Input device combo box
            for (Int16 i = 0; i < nCount; i++)
            {
                // Get the i-th input device description
                string sDesc = audioSoundRecorder1.GetInputDeviceDesc(i);

                // Add the i-th input device to the comboInputDevice combo box                
                comboInputDevices.Items.Add(sDesc);
            }
            // Set the comboInputDevice combo default selection
            m_nCurrInputDevice = 0; // the default input device i.e. DirectSound default input device
            // Moving from -1 to 0 raises comboInputDevices_SelectedIndexChanged, which verifies
            // device 0 and may already fill the channels. The explicit UpdateInputCombos call
            // below fills them even if that verification failed.
            comboInputDevices.SelectedIndex = m_nCurrInputDevice; // WinMM default device

            // Update the comboInputCannels according to the selected input device
            UpdateInputCombos();

            // Update the interface

            // Read the volume level of default selected input channel
            int nVolume = audioSoundRecorder1.GetInputDeviceChannelVolume(m_nCurrInputDevice, m_nCurrInputChannel);
            // A negative volume reading is shown as 0 because the bar's range starts at 0.
            if (nVolume >= 0)
            {
                trackBarVolume1.Value = nVolume;
            }
            else
            {
                trackBarVolume1.Value = 0;
            }

            // Associate the display objetcs to the graphic controls
            audioSoundRecorder1.DisplayVUMeter.Create(Picture1.Handle);
            // Each display is created on a picture box's window handle and then made visible: the
            // VU meter in the tall Picture1, the waveform in Picture2 and the spectrum in
            // Picture3.
            audioSoundRecorder1.DisplayVUMeter.Show(true);
            audioSoundRecorder1.DisplayWaveform.Create(Picture2.Handle);
            audioSoundRecorder1.DisplayWaveform.Show(true);
            audioSoundRecorder1.DisplaySpectrum.Create(Picture3.Handle);
            audioSoundRecorder1.DisplaySpectrum.Show(true);

            // Get the Automatic Gain Controller parameters ...
            Int16 nTarget = default(Int16);
            Int16 nQuiet = default(Int16);
            Int16 nRate = default(Int16);
            Int16 nGain = default(Int16);
            // The four values come back through ref parameters, so the bars start from the
            // component's own settings rather than from defaults.
            audioSoundRecorder1.GetAutoGainControllerSettings(ref nTarget, ref nQuiet, ref nRate, ref nGain);
            // ... and show them in the interface
            trackBarTarget.Value = nTarget;
            trackBarQuiet.Value = nQuiet;
            trackBarRate.Value = nRate;
            trackBarGain.Value = nGain;

            // Setting Value in code does not raise Scroll, so the labels have to be filled here by
            // hand.
            LabelTarget.Text = trackBarTarget.Value + " %";
            LabelQuiet.Text = trackBarQuiet.Value + " %";
            LabelRate.Text = trackBarRate.Value + " %";
            LabelGain.Text = trackBarGain.Value + " %";

            Timer1.Enabled = true;
        }

        /// <summary>
        /// A new device is accepted only if DirectSound can open it. On failure the combo is reset
        /// to m_nCurrInputDevice, which raises this handler again. For example, choosing index 2
        /// while 0 is current re-verifies device 0 and refills its channels.
        /// </summary>
        private void comboInputDevices_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // Read the comboInputDevice combo box new selection
            Int16 nDevice = (Int16)comboInputDevices.SelectedIndex;

            // NOTE: This sample runs on WinXP and Vista, hence the optimal audio API IS DirectSound.
            // If you wish to run on WinXP only, you could also use the WaveAPI.

            // Verify that the selected input device is accessible and readable with DirectSound APIs
            if (audioSoundRecorder1.VerifyDirectSoundInputDevice(nDevice) == enumErrorCodes.errNoErrors)
            {
                // Update the combo boxes
                m_nCurrInputDevice = (Int16)comboInputDevices.SelectedIndex;
                UpdateInputCombos();
            }
            else
            {
                MessageBox.Show("The selected device is not accessible");
                comboInputDevices.SelectedIndex = m_nCurrInputDevice;
            }
        }

        /// <summary>
        /// The field takes the new index even if SetInputDeviceChannelDefault fails. The volume bar
        /// is refreshed only on success.
        /// </summary>
        private void comboInputChannels_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // Read the comboInputChannels combo box new selection
            m_nCurrInputChannel = (Int16)comboInputChannels.SelectedIndex;

            // Select in the input device the input channel corresponding to the new combo box selection
            if (audioSoundRecorder1.SetInputDeviceChannelDefault(m_nCurrInputDevice, m_nCurrInputChannel) == enumErrorCodes.errNoErrors)
            {
                int nVolume = audioSoundRecorder1.GetInputDeviceChannelVolume(m_nCurrInputDevice, m_nCurrInputChannel);
                if (nVolume >= 0)
                {
                    trackBarVolume1.Value = nVolume;
                }
                else
                {
                    trackBarVolume1.Value = 0;
                }
            }
        }

        /// <summary>
        /// PCM is set as the recording format on every start. The buttons are not changed here;
        /// that waits for the RecordingStarted event.
        /// </summary>
        private void buttonStartRecording_Click(System.Object sender, System.EventArgs e)
        {
            // The recording engine is able to work with different format i.e. PCM and Mp3

            // Denominate the desired recording format ...
            audioSoundRecorder1.EncodeFormats.ForRecording = enumEncodingFormats.e_PCM;

            // ... and call the record method
            audioSoundRecorder1.StartFromDirectSoundDevice(m_nCurrInputDevice, m_nCurrInputChannel, "");
        }

        /// <summary>
        /// The button states switch back when the component raises RecordingStopped, not in this
        /// handler.
        /// </summary>
        private void buttonStopRecording_Click(System.Object sender, System.EventArgs e)
        {
            // Stop the ongoing recording session
            audioSoundRecorder1.Stop();
        }

        /// <summary>
        /// Reachable only after a recording has stopped, since that is the only place Play is
        /// enabled.
        /// </summary>
        private void buttonPlay_Click(System.Object sender, System.EventArgs e)
        {
            // Play the recorded sound
            audioSoundRecorder1.RecordedSound.Play();
        }

        private void buttonStop_Click(System.Object sender, System.EventArgs e)
        {
            // Stop playing the recorded sound
            audioSoundRecorder1.RecordedSound.Stop();
        }

        /// <summary>
        /// Once recording has started, only the recording Stop button stays usable, and playback is
        /// blocked.
        /// </summary>
        private void audioSoundRecorder1_RecordingStarted(System.Object sender, System.EventArgs e)
        {
            // Update the user interface
            buttonStartRecording.Enabled = false;
            buttonStopRecording.Enabled = true;
            buttonPlay.Enabled = false;
            buttonStop.Enabled = false;
        }

        /// <summary>
        /// Start and playback become available again, and the recording Stop button is disabled.
        /// </summary>
        private void audioSoundRecorder1_RecordingStopped(System.Object sender, RecordingStoppedEventArgs e)
        {
            // Update the user interface
            buttonStartRecording.Enabled = true;
            buttonStopRecording.Enabled = false;
            buttonPlay.Enabled = true;
            buttonStop.Enabled = true;
        }

        /// <summary>
        /// A CheckBox toggles Checked before raising Click, so Checked already holds the new state
        /// here.
        /// </summary>
        private void CheckEnabled_Click(System.Object sender, System.EventArgs e)
        {
            // This button is a toggle button
            if (CheckEnabled.Checked)
            {
                // Enable the Auto Gain Controller              
                audioSoundRecorder1.EnableAutoGainController(true);
            }
            else
            {
                // Disable the Auto Gain Controller
                audioSoundRecorder1.EnableAutoGainController(false);
            }
        }

        /// <summary>
        /// The bar's 0 to 100 range always fits the Int16 cast.
        /// </summary>
        private void trackBarVolume1_Scroll(System.Object sender, System.EventArgs e)
        {
            // Select the new volume level in the selected input device's input channel
            audioSoundRecorder1.SetInputDeviceChannelVolume(m_nCurrInputDevice, m_nCurrInputChannel, (Int16)trackBarVolume1.Value);
        }

        /// <summary>
        /// The setter always takes all four values, so each of the four bar handlers sends the full
        /// set and differs only in which label it updates. For example, moving Target to 70 with
        /// Quiet 10, Rate 20 and Gain 500 sends (70, 10, 20, 500).
        /// </summary>
        private void trackBarTarget_Scroll(System.Object sender, System.EventArgs e)
        {
            // Set the new target sound pressure level ...
            audioSoundRecorder1.SetAutoGainControllerSettings((Int16)trackBarTarget.Value, (Int16)trackBarQuiet.Value, (Int16)trackBarRate.Value, (Int16)trackBarGain.Value);

            // ... eventually show the new value in the interface
            LabelTarget.Text = trackBarTarget.Value + " %";
        }

        private void trackBarQuiet_Scroll(System.Object sender, System.EventArgs e)
        {
            // Set the new sound pressure level of the ouitdoor noise ...
            audioSoundRecorder1.SetAutoGainControllerSettings((Int16)trackBarTarget.Value, (Int16)trackBarQuiet.Value, (Int16)trackBarRate.Value, (Int16)trackBarGain.Value);

            // ... eventually show the new value in the interface
            LabelQuiet.Text = trackBarQuiet.Value + " %";
        }

        private void trackBarRate_Scroll(System.Object sender, System.EventArgs e)
        {
            // Set the new sensibility of the response, i.e. the delta value of the target and quiet sound pressure levels ...
            audioSoundRecorder1.SetAutoGainControllerSettings((Int16)trackBarTarget.Value, (Int16)trackBarQuiet.Value, (Int16)trackBarRate.Value, (Int16)trackBarGain.Value);

            // ... eventually show the new value in the interface
            LabelRate.Text = trackBarRate.Value + " %";
        }

        private void trackBarGain_Scroll(System.Object sender, System.EventArgs e)
        {
            // Set the new gain target value ...
            audioSoundRecorder1.SetAutoGainControllerSettings((Int16)trackBarTarget.Value, (Int16)trackBarQuiet.Value, (Int16)trackBarRate.Value, (Int16)trackBarGain.Value);

            // ... eventually show the new value in the interface
            LabelGain.Text = trackBarGain.Value + " %";
        }

        /// <summary>
        /// The interval is never set, so it uses the Windows Forms default of 100 ms. Writing Value
        /// here does not raise Scroll, so polling never writes the volume back to the device.
        /// </summary>
        private void Timer1_Tick(System.Object sender, System.EventArgs e)
        {
            // Read the input's volume level (if any)
            int nVolume = audioSoundRecorder1.GetInputDeviceChannelVolume(m_nCurrInputDevice, m_nCurrInputChannel);
            // Show it on the interface because changing the target, quiet, rate and gain values could change it automatically
            if (nVolume >= 0)
            {
                trackBarVolume1.Value = nVolume;
            }
            else
            {
                trackBarVolume1.Value = 0;
            }
        }

        #endregion
    }
}
