namespace ASCOM.FcusbCombo
{
    partial class SetupDialogForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelPWM = new System.Windows.Forms.Label();
            this.comboPWM = new System.Windows.Forms.ComboBox();
            this.chkLED = new System.Windows.Forms.CheckBox();
            this.chkReversed = new System.Windows.Forms.CheckBox();
            this.chkRelative = new System.Windows.Forms.CheckBox();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.numSpeed = new System.Windows.Forms.NumericUpDown();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numSpeed)).BeginInit();
            this.SuspendLayout();
            //
            // labelPWM
            //
            this.labelPWM.AutoSize = true;
            this.labelPWM.Location = new System.Drawing.Point(12, 15);
            this.labelPWM.Name = "labelPWM";
            this.labelPWM.Text = "PWM frequency";
            //
            // comboPWM
            //
            this.comboPWM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPWM.Location = new System.Drawing.Point(120, 12);
            this.comboPWM.Name = "comboPWM";
            this.comboPWM.Size = new System.Drawing.Size(100, 21);
            this.comboPWM.TabIndex = 0;
            //
            // chkLED
            //
            this.chkLED.AutoSize = true;
            this.chkLED.Location = new System.Drawing.Point(12, 42);
            this.chkLED.Name = "chkLED";
            this.chkLED.TabIndex = 1;
            this.chkLED.Text = "LED enabled";
            //
            // chkReversed
            //
            this.chkReversed.AutoSize = true;
            this.chkReversed.Location = new System.Drawing.Point(12, 65);
            this.chkReversed.Name = "chkReversed";
            this.chkReversed.TabIndex = 2;
            this.chkReversed.Text = "Motor reversed";
            //
            // chkRelative
            //
            this.chkRelative.AutoSize = true;
            this.chkRelative.Location = new System.Drawing.Point(12, 88);
            this.chkRelative.Name = "chkRelative";
            this.chkRelative.TabIndex = 3;
            this.chkRelative.Text = "Relative (clear for absolute)";
            //
            // labelSpeed
            //
            this.labelSpeed.AutoSize = true;
            this.labelSpeed.Location = new System.Drawing.Point(12, 116);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Text = "Speed (1 to 255)";
            //
            // numSpeed
            //
            this.numSpeed.Location = new System.Drawing.Point(120, 113);
            this.numSpeed.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numSpeed.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numSpeed.Name = "numSpeed";
            this.numSpeed.Size = new System.Drawing.Size(100, 20);
            this.numSpeed.TabIndex = 4;
            this.numSpeed.Value = new decimal(new int[] { 255, 0, 0, 0 });
            //
            // cmdOK
            //
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(64, 145);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 24);
            this.cmdOK.TabIndex = 5;
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            //
            // cmdCancel
            //
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(145, 145);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 24);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "Cancel";
            //
            // SetupDialogForm
            //
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(234, 181);
            this.Controls.Add(this.labelPWM);
            this.Controls.Add(this.comboPWM);
            this.Controls.Add(this.chkLED);
            this.Controls.Add(this.chkReversed);
            this.Controls.Add(this.chkRelative);
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.numSpeed);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupDialogForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FCUSB Combination Focuser Setup";
            ((System.ComponentModel.ISupportInitialize)(this.numSpeed)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelPWM;
        private System.Windows.Forms.ComboBox comboPWM;
        private System.Windows.Forms.CheckBox chkLED;
        private System.Windows.Forms.CheckBox chkReversed;
        private System.Windows.Forms.CheckBox chkRelative;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.NumericUpDown numSpeed;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
    }
}
