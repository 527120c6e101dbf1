/*
 * Shows the connected reader's details. On each activation it fills in the name and address from
 * the api's session and calls GetStatus; the StatusEvent that follows fills in the battery,
 * hardware and firmware labels. The form subscribes to StatusEvent when built and unsubscribes
 * when disposed. With a null api every label stays empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlmeLix.Core;

namespace AlmeLixWedge
{
	/// <summary>
	/// Shows the connected reader's name, address, battery level and versions.
	/// </summary>
	public class DeviceInfoForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblAddress;
		private System.Windows.Forms.Label lblBattery;
		private System.Windows.Forms.Label lblHardware;
		private System.Windows.Forms.Label lblFirmware;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// May be null; every use of it is guarded.
		/// </summary>
		private AlmeLixCoreApi _api = null;

        public DeviceInfoForm(AlmeLixCoreApi api)
        {
            InitializeComponent();
            this._api = api;
            if (this._api != null)
            {
                // Subscribing in the constructor, before the first Activated, means the answer to
                // the first GetStatus is caught.
                this._api.StatusEvent += new StatusEventHandler(_api_StatusEvent);
            }
        }

		#region Win Form Designer code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Removing a new delegate for the same method and instance matches the one the
			// constructor added.
			if (disposing && (this._api != null))
			{
				// Form1 makes a new form once this one is closed; the old one stops listening.
				this._api.StatusEvent -= new StatusEventHandler(_api_StatusEvent);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lblName = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblBattery = new System.Windows.Forms.Label();
            this.lblHardware = new System.Windows.Forms.Label();
            this.lblFirmware = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // lblName
            this.lblName.Location = new System.Drawing.Point(7, 10);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(226, 20);
            // lblAddress
            this.lblAddress.Location = new System.Drawing.Point(7, 35);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(226, 20);
            // lblBattery
            this.lblBattery.Location = new System.Drawing.Point(7, 60);
            this.lblBattery.Name = "lblBattery";
            this.lblBattery.Size = new System.Drawing.Size(226, 20);
            // lblHardware
            this.lblHardware.Location = new System.Drawing.Point(7, 85);
            this.lblHardware.Name = "lblHardware";
            this.lblHardware.Size = new System.Drawing.Size(226, 20);
            // lblFirmware
            this.lblFirmware.Location = new System.Drawing.Point(7, 110);
            this.lblFirmware.Name = "lblFirmware";
            this.lblFirmware.Size = new System.Drawing.Size(226, 20);
            // DeviceInfoForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lblFirmware);
            this.Controls.Add(this.lblHardware);
            this.Controls.Add(this.lblBattery);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.lblName);
            this.Menu = this.mainMenu1;
            this.Name = "DeviceInfoForm";
            this.Text = "Device Info";
            this.Activated += new System.EventHandler(this.DeviceInfoForm_Activated);
            this.ResumeLayout(false);
        }
		#endregion
        #region Events
        private void _api_StatusEvent(object state, StatusEventArgs e)
        {
            // When the status fails, the three labels keep whatever they showed before.
            if (e.Successful)
            {
                this.lblBattery.Text = "Battery: " + e.Response.BatteryLevel;
                this.lblHardware.Text = "Hardware: " + e.Response.HardwareVersion;
                this.lblFirmware.Text = "Firmware: " + e.Response.FirmwareVersion;
            }
        }

        private void DeviceInfoForm_Activated(object sender, System.EventArgs e)
        {
            if (this._api != null)
            {
                // The name and address are the session's; the rest is asked of the reader each
                // time the form comes to the foreground.
                this.lblName.Text = "Name: " + this._api.Session.Device.Name;
                this.lblAddress.Text = "Address: " + this._api.Session.Device.AddressStr;
                // The status labels change only later, when StatusEvent reports the answer.
                this._api.GetStatus();
            }
        }
        #endregion
    }
}
