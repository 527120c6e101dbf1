/*
 * Shows and edits two reader settings through the AlmeLixCoreApi passed in: whether continuous
 * scanning is on, and a duplicate-elimination window chosen from 0 to 10 seconds. Each time the
 * form is activated, it asks the API for the scanning state. That reply sets the check box and
 * then requests the duplicate window, whose reply sets the combo box. User changes to either
 * control are sent back with the matching Set call. Two flags, shared by the reply handlers and
 * the control handlers, keep these programmatic updates from being sent back to the reader.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlmeLix.Core;

namespace AlmeLixWedge
{
	/// <summary>
	/// Summary description for ContinuousScanningForm.
	/// </summary>
	public class ContinuousScanningForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.CheckBox cbConScanEnabled;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbDupElim;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Stays null with the parameterless constructor, so the subscriptions and the request on
		/// activation are skipped.
		/// </summary>
		private AlmeLixCoreApi _api = null;
		private bool ignoreCheckedEvent = false; //because you cant control where the OS sends events
        private bool ignoreComboEvent = false; //because you cant control where the OS sends events

		public ContinuousScanningForm()
		{
			InitializeComponent();
		}

        public ContinuousScanningForm(AlmeLixCoreApi api)
        {
            InitializeComponent();
            this._api = api;
            if (this._api != null)
            {
                // Both handlers are attached here and detached in Dispose, so the API does not
                // keep calling a closed form.
                this._api.ContinuousScanEnabledEvent +=new ContinuousScanEnabledEventHandler(_api_ContinuousScanEnabledEvent);
                this._api.DuplicateEliminationEvent +=new DuplicateEliminationEventHandler(_api_DuplicateEliminationEvent);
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
			if (disposing && (this._api != null))
			{
				// Form1 makes a new form once this one is closed; the old one stops listening.
				this._api.ContinuousScanEnabledEvent -= new ContinuousScanEnabledEventHandler(_api_ContinuousScanEnabledEvent);
				this._api.DuplicateEliminationEvent -= new DuplicateEliminationEventHandler(_api_DuplicateEliminationEvent);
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
            this.cbConScanEnabled = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbDupElim = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // cbConScanEnabled
            this.cbConScanEnabled.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.cbConScanEnabled.Location = new System.Drawing.Point(21, 23);
            this.cbConScanEnabled.Name = "cbConScanEnabled";
            this.cbConScanEnabled.Size = new System.Drawing.Size(198, 20);
            this.cbConScanEnabled.TabIndex = 0;
            this.cbConScanEnabled.Text = "Continuous Scanning Enabled";
            this.cbConScanEnabled.CheckStateChanged += new System.EventHandler(this.cbConScanEnabled_CheckStateChanged);
            // label1
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            |System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(3, 65);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(234, 20);
            this.label1.Text = "Duplicate Elimination Window (seconds):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // cbDupElim
            this.cbDupElim.Items.Add("0");
            this.cbDupElim.Items.Add("1");
            this.cbDupElim.Items.Add("2");
            this.cbDupElim.Items.Add("3");
            this.cbDupElim.Items.Add("4");
            this.cbDupElim.Items.Add("5");
            this.cbDupElim.Items.Add("6");
            this.cbDupElim.Items.Add("7");
            this.cbDupElim.Items.Add("8");
            this.cbDupElim.Items.Add("9");
            this.cbDupElim.Items.Add("10");
            this.cbDupElim.Location = new System.Drawing.Point(70, 88);
            this.cbDupElim.Name = "cbDupElim";
            this.cbDupElim.Size = new System.Drawing.Size(100, 22);
            this.cbDupElim.TabIndex = 5;
            this.cbDupElim.SelectedIndexChanged += new System.EventHandler(this.cbDupElim_SelectedIndexChanged);
            // ContinuousScanningForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.cbDupElim);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbConScanEnabled);
            this.Menu = this.mainMenu1;
            this.Name = "ContinuousScanningForm";
            this.Text = "Continuous Scanning";
            this.Activated += new System.EventHandler(this.ContinuousScanningForm_Activated);
            this.ResumeLayout(false);
        }
		#endregion
        #region Events
        private void _api_DuplicateEliminationEvent(object state, DuplicateEliminationEventArgs e)
        {
            if (e.Successful)
            {
                // The reader reports the window in milliseconds; it is turned into whole seconds
                // to pick the combo index. For example, 2500 gives 2.5, which Decimal.Round rounds
                // to even, giving index 2, while 3500 gives index 4.
                decimal dupElimDec = (decimal)(e.Property.Value / 1000d);
                // This is set around the programmatic change so the SelectedIndexChanged handler
                // does not send the value back to the reader; an unchanged index raises no event.
                ignoreComboEvent = true;
                this.cbDupElim.SelectedIndex = (int)Decimal.Round(dupElimDec,0);
                ignoreComboEvent = false;
            }
        }

        private void _api_ContinuousScanEnabledEvent(object state, ContinuousScanEnabledEventArgs e)
        {
            if (e.Successful)
            {
                // This is set around assigning Checked so the CheckStateChanged handler skips
                // writing the value back to the reader; an unchanged value raises no event.
                this.ignoreCheckedEvent = true;
                this.cbConScanEnabled.Checked = e.Property.BooleanValue;
                this.ignoreCheckedEvent = false;
            }
            if (this._api != null)
            {
                // The duplicate window is requested after every enabled-state reply, even a failed
                // one, so the two reads always run in this order.
                this._api.GetDuplicateElimination();
            }
        }

        private void ContinuousScanningForm_Activated(object sender, System.EventArgs e)
        {
            if (this._api != null)
            {
                this._api.GetContinuousScanEnabled();
            }
        }
        #endregion

        #region Continuous Scanning
        private void cbConScanEnabled_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (this.ignoreCheckedEvent)
            {
                // Clearing the flag here means that only the one event raised by the programmatic
                // change is skipped.
                this.ignoreCheckedEvent = false;
                return;
            }
            this._api.SetContinuousScanEnabled(this.cbConScanEnabled.Checked);
        }

        private void cbDupElim_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.ignoreComboEvent)
            {
                this.ignoreComboEvent = false;
                return;
            }
            // The combo index is the number of seconds, sent as milliseconds; index 3 sends 3000.
            this._api.SetDuplicateElimination((ushort)(this.cbDupElim.SelectedIndex * 1000));
        }
        #endregion
    }
}
