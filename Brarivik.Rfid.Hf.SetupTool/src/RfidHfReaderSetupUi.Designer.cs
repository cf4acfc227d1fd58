using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brarivik.Rfid.Hf.SetupTool
{
    [DesignerGenerated()]
    public partial class RfidHfReaderSetupUi : Form
    {
        private System.ComponentModel.IContainer components;

        [AccessedThroughProperty("ComboBox_Ports")]
        private ComboBox _ComboBox_Ports;
        [AccessedThroughProperty("ComboBox_Baudrate")]
        private ComboBox _ComboBox_Baudrate;
        [AccessedThroughProperty("TextBox_Address")]
        private TextBox _TextBox_Address;
        [AccessedThroughProperty("button_Send")]
        private Button _button_Send;
        [AccessedThroughProperty("button_Read")]
        private Button _button_Read;
        [AccessedThroughProperty("Label_Ports")]
        private Label _Label_Ports;
        [AccessedThroughProperty("Label_Baudrate")]
        private Label _Label_Baudrate;
        [AccessedThroughProperty("Label_Address")]
        private Label _Label_Address;
        [AccessedThroughProperty("Label_StatusMessage")]
        private Label _Label_StatusMessage;
        [AccessedThroughProperty("Button_SetDefault")]
        private Button _Button_SetDefault;
        [AccessedThroughProperty("TextBox_StatusMessage")]
        private TextBox _TextBox_StatusMessage;
        [AccessedThroughProperty("Button_Abort")]
        private Button _Button_Abort;
        [AccessedThroughProperty("_serialPort")]
        private System.IO.Ports.SerialPort __serialPort;

        [DebuggerNonUserCode()]

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }

            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(RfidHfReaderSetupUi));
            this.ComboBox_Ports = new System.Windows.Forms.ComboBox();
            this.ComboBox_Baudrate = new System.Windows.Forms.ComboBox();
            this.TextBox_Address = new System.Windows.Forms.TextBox();
            this.button_Send = new System.Windows.Forms.Button();
            this.button_Read = new System.Windows.Forms.Button();
            this.Label_Ports = new System.Windows.Forms.Label();
            this.Label_Baudrate = new System.Windows.Forms.Label();
            this.Label_Address = new System.Windows.Forms.Label();
            this.Label_StatusMessage = new System.Windows.Forms.Label();
            this.Button_SetDefault = new System.Windows.Forms.Button();
            this.TextBox_StatusMessage = new System.Windows.Forms.TextBox();
            this.Button_Abort = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ComboBox_Ports
            // 
            this.ComboBox_Ports.BackColor = System.Drawing.Color.Gainsboro;
            this.ComboBox_Ports.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBox_Ports.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(0));
            this.ComboBox_Ports.FormattingEnabled = true;
            this.ComboBox_Ports.Location = new System.Drawing.Point(115, 8);
            this.ComboBox_Ports.Name = "ComboBox_Ports";
            this.ComboBox_Ports.Size = new System.Drawing.Size(80, 21);
            this.ComboBox_Ports.TabIndex = 1;
            // 
            // ComboBox_Baudrate
            // 
            this.ComboBox_Baudrate.BackColor = System.Drawing.Color.Gainsboro;
            this.ComboBox_Baudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBox_Baudrate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(0));
            this.ComboBox_Baudrate.FormattingEnabled = true;
            this.ComboBox_Baudrate.Location = new System.Drawing.Point(115, 43);
            this.ComboBox_Baudrate.Name = "ComboBox_Baudrate";
            this.ComboBox_Baudrate.Size = new System.Drawing.Size(80, 21);
            this.ComboBox_Baudrate.TabIndex = 2;
            // 
            // TextBox_Address
            // 
            this.TextBox_Address.BackColor = System.Drawing.SystemColors.Window;
            this.TextBox_Address.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(0));
            this.TextBox_Address.Location = new System.Drawing.Point(115, 77);
            this.TextBox_Address.MaxLength = 2;
            this.TextBox_Address.Name = "TextBox_Address";
            this.TextBox_Address.Size = new System.Drawing.Size(80, 20);
            this.TextBox_Address.TabIndex = 3;
            this.TextBox_Address.Text = "1";
            // 
            // button_Send
            // 
            this.button_Send.BackColor = System.Drawing.Color.Gainsboro;
            this.button_Send.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(0));
            this.button_Send.Location = new System.Drawing.Point(115, 139);
            this.button_Send.Name = "button_Send";
            this.button_Send.Size = new System.Drawing.Size(80, 23);
            this.button_Send.TabIndex = 5;
            this.button_Send.Text = "[change\r\n]";
            this.button_Send.UseVisualStyleBackColor = true;
            // 
            // button_Read
            // 
            this.button_Read.BackColor = System.Drawing.Color.Gainsboro;
            this.button_Read.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(0));
            this.button_Read.Location = new System.Drawing.Point(115, 109);
            this.button_Read.Name = "button_Read";
            this.button_Read.Size = new System.Drawing.Size(80, 24);
            this.button_Read.TabIndex = 4;
            this.button_Read.Text = "[read]";
            this.button_Read.UseVisualStyleBackColor = true;
            // 
            // Label_Ports
            // 
            this.Label_Ports.AutoSize = true;
            this.Label_Ports.Location = new System.Drawing.Point(13, 11);
            this.Label_Ports.Name = "Label_Ports";
            this.Label_Ports.Size = new System.Drawing.Size(32, 13);
            this.Label_Ports.TabIndex = 181;
            this.Label_Ports.Text = "[Port]";
            // 
            // Label_Baudrate
            // 
            this.Label_Baudrate.AutoSize = true;
            this.Label_Baudrate.Location = new System.Drawing.Point(13, 46);
            this.Label_Baudrate.Name = "Label_Baudrate";
            this.Label_Baudrate.Size = new System.Drawing.Size(59, 13);
            this.Label_Baudrate.TabIndex = 182;
            this.Label_Baudrate.Text = "[Baud rate]";
            // 
            // Label_Address
            // 
            this.Label_Address.AutoSize = true;
            this.Label_Address.Location = new System.Drawing.Point(13, 80);
            this.Label_Address.Name = "Label_Address";
            this.Label_Address.Size = new System.Drawing.Size(51, 13);
            this.Label_Address.TabIndex = 183;
            this.Label_Address.Text = "[Address]";
            // 
            // Label_StatusMessage
            // 
            this.Label_StatusMessage.AutoSize = true;
            this.Label_StatusMessage.Location = new System.Drawing.Point(13, 201);
            this.Label_StatusMessage.Name = "Label_StatusMessage";
            this.Label_StatusMessage.Size = new System.Drawing.Size(88, 13);
            this.Label_StatusMessage.TabIndex = 184;
            this.Label_StatusMessage.Text = "[Status message]";
            // 
            // Button_SetDefault
            // 
            this.Button_SetDefault.AutoSize = true;
            this.Button_SetDefault.Location = new System.Drawing.Point(115, 168);
            this.Button_SetDefault.MinimumSize = new System.Drawing.Size(80, 0);
            this.Button_SetDefault.Name = "Button_SetDefault";
            this.Button_SetDefault.Size = new System.Drawing.Size(80, 23);
            this.Button_SetDefault.TabIndex = 6;
            this.Button_SetDefault.Text = "[Set default]";
            this.Button_SetDefault.UseVisualStyleBackColor = true;
            // 
            // TextBox_StatusMessage
            // 
            this.TextBox_StatusMessage.Location = new System.Drawing.Point(115, 201);
            this.TextBox_StatusMessage.Multiline = true;
            this.TextBox_StatusMessage.Name = "TextBox_StatusMessage";
            this.TextBox_StatusMessage.ReadOnly = true;
            this.TextBox_StatusMessage.Size = new System.Drawing.Size(225, 64);
            this.TextBox_StatusMessage.TabIndex = 186;
            // 
            // Button_Abort
            // 
            this.Button_Abort.Enabled = false;
            this.Button_Abort.Location = new System.Drawing.Point(214, 12);
            this.Button_Abort.Name = "Button_Abort";
            this.Button_Abort.Size = new System.Drawing.Size(126, 23);
            this.Button_Abort.TabIndex = 187;
            this.Button_Abort.Text = "[Abort] (invisible)";
            this.Button_Abort.UseVisualStyleBackColor = true;
            this.Button_Abort.Visible = false;
            // 
            // RfidHfReaderSetupUi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(350, 272);
            this.Controls.Add(this.Button_Abort);
            this.Controls.Add(this.TextBox_StatusMessage);
            this.Controls.Add(this.Button_SetDefault);
            this.Controls.Add(this.Label_StatusMessage);
            this.Controls.Add(this.Label_Address);
            this.Controls.Add(this.Label_Baudrate);
            this.Controls.Add(this.Label_Ports);
            this.Controls.Add(this.button_Read);
            this.Controls.Add(this.button_Send);
            this.Controls.Add(this.TextBox_Address);
            this.Controls.Add(this.ComboBox_Baudrate);
            this.Controls.Add(this.ComboBox_Ports);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(80, 42);
            this.Name = "RfidHfReaderSetupUi";
            this.Text = "HF RFID Reader Setup Tool";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal virtual ComboBox ComboBox_Ports
        {
            get
            {
                return _ComboBox_Ports;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_SelectedIndexChanged = new EventHandler(ComboBox_Ports_SelectedIndexChanged);
                var EventHandler = _ComboBox_Ports;
                if (EventHandler != null)
                {
                    EventHandler.SelectedIndexChanged -= value_SelectedIndexChanged;
                }

                _ComboBox_Ports = value;
                EventHandler = _ComboBox_Ports;
                if (EventHandler != null)
                {
                    EventHandler.SelectedIndexChanged += value_SelectedIndexChanged;
                }
            }
        }

        internal virtual ComboBox ComboBox_Baudrate
        {
            get
            {
                return _ComboBox_Baudrate;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_SelectedIndexChanged = new EventHandler(ComboBox_Baudrate_SelectedIndexChanged);
                var EventHandler = _ComboBox_Baudrate;
                if (EventHandler != null)
                {
                    EventHandler.SelectedIndexChanged -= value_SelectedIndexChanged;
                }

                _ComboBox_Baudrate = value;
                EventHandler = _ComboBox_Baudrate;
                if (EventHandler != null)
                {
                    EventHandler.SelectedIndexChanged += value_SelectedIndexChanged;
                }
            }
        }

        internal virtual TextBox TextBox_Address
        {
            get
            {
                return _TextBox_Address;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_TextChanged = new EventHandler(TextBox_Address_TextChanged);
                var EventHandler = _TextBox_Address;
                if (EventHandler != null)
                {
                    EventHandler.TextChanged -= value_TextChanged;
                }

                _TextBox_Address = value;
                EventHandler = _TextBox_Address;
                if (EventHandler != null)
                {
                    EventHandler.TextChanged += value_TextChanged;
                }
            }
        }

        internal virtual Button button_Send
        {
            get
            {
                return _button_Send;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_Click = (object sender, EventArgs e) => Button_Send_Click();
                var EventHandler = _button_Send;
                if (EventHandler != null)
                {
                    EventHandler.Click -= value_Click;
                }

                _button_Send = value;
                EventHandler = _button_Send;
                if (EventHandler != null)
                {
                    EventHandler.Click += value_Click;
                }
            }
        }

        internal virtual Button button_Read
        {
            get
            {
                return _button_Read;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_Click = (object sender, EventArgs e) => Button_Read_Click();
                var EventHandler = _button_Read;
                if (EventHandler != null)
                {
                    EventHandler.Click -= value_Click;
                }

                _button_Read = value;
                EventHandler = _button_Read;
                if (EventHandler != null)
                {
                    EventHandler.Click += value_Click;
                }
            }
        }

        internal virtual Label Label_Ports
        {
            get
            {
                return _Label_Ports;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label_Ports = value;
            }
        }

        internal virtual Label Label_Baudrate
        {
            get
            {
                return _Label_Baudrate;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label_Baudrate = value;
            }
        }

        internal virtual Label Label_Address
        {
            get
            {
                return _Label_Address;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label_Address = value;
            }
        }

        internal virtual Label Label_StatusMessage
        {
            get
            {
                return _Label_StatusMessage;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label_StatusMessage = value;
            }
        }

        internal virtual Button Button_SetDefault
        {
            get
            {
                return _Button_SetDefault;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_Click = new EventHandler(Button_SetDefault_Click);
                var EventHandler = _Button_SetDefault;
                if (EventHandler != null)
                {
                    EventHandler.Click -= value_Click;
                }

                _Button_SetDefault = value;
                EventHandler = _Button_SetDefault;
                if (EventHandler != null)
                {
                    EventHandler.Click += value_Click;
                }
            }
        }

        internal virtual TextBox TextBox_StatusMessage
        {
            get
            {
                return _TextBox_StatusMessage;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TextBox_StatusMessage = value;
            }
        }

        internal virtual Button Button_Abort
        {
            get
            {
                return _Button_Abort;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_Click = new EventHandler(Button_Abort_Click);
                var EventHandler = _Button_Abort;
                if (EventHandler != null)
                {
                    EventHandler.Click -= value_Click;
                }

                _Button_Abort = value;
                EventHandler = _Button_Abort;
                if (EventHandler != null)
                {
                    EventHandler.Click += value_Click;
                }
            }
        }

        private System.IO.Ports.SerialPort _serialPort { get => __serialPort; [MethodImpl(MethodImplOptions.Synchronized)] set => __serialPort = value; }
    }
}
