/*
 * Shows the program's version and the version of the assembly that holds AlmeLixCoreApi. Both are
 * read by reflection when the form is built.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using AlmeLix.Core;

namespace AlmeLixWedge
{
	/// <summary>
	/// Gives the program's name and version and the AlmeLix library's version.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label lblProgram;
		private System.Windows.Forms.Label lblLibrary;
		private System.ComponentModel.IContainer components = null;

		public AboutForm()
		{
			InitializeComponent();
			// The labels exist only after InitializeComponent has run, so their text is set after
			// that call.
			this.lblProgram.Text = "ALMELIX Wedge " + Assembly.GetExecutingAssembly().GetName().Version;
			this.lblLibrary.Text = "AlmeLix library " + typeof(AlmeLixCoreApi).Assembly.GetName().Version;
		}

		#region Win Form Designer code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is never assigned in this form, so this branch is skipped and
			// base.Dispose does the work.
			if (disposing && (components != null))
			{
				components.Dispose();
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
            this.lblProgram = new System.Windows.Forms.Label();
            this.lblLibrary = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // lblProgram
            this.lblProgram.Location = new System.Drawing.Point(7, 10);
            this.lblProgram.Name = "lblProgram";
            this.lblProgram.Size = new System.Drawing.Size(226, 20);
            // lblLibrary
            this.lblLibrary.Location = new System.Drawing.Point(7, 35);
            this.lblLibrary.Name = "lblLibrary";
            this.lblLibrary.Size = new System.Drawing.Size(226, 20);
            // AboutForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lblLibrary);
            this.Controls.Add(this.lblProgram);
            this.Menu = this.mainMenu1;
            this.Name = "AboutForm";
            this.Text = "About";
            this.ResumeLayout(false);
        }
		#endregion
	}
}
