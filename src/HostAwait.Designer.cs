namespace PokerGameNEAProj
{
    partial class HostAwait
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
            this.AwaitLBL = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.AwaitLBL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AwaitLBL.Font = new System.Drawing.Font("Microsoft Sans Serif", 25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AwaitLBL.Location = new System.Drawing.Point(0, 0);
            this.AwaitLBL.Name = "AwaitLBL";
            this.AwaitLBL.Size = new System.Drawing.Size(604, 162);
            this.AwaitLBL.TabIndex = 0;
            this.AwaitLBL.Text = "Awaiting X More Players";
            this.AwaitLBL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // HostAwait
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(604, 162);
            this.Controls.Add(this.AwaitLBL);
            this.Name = "HostAwait";
            this.Text = "Awaiting Connection";
            this.Load += new System.EventHandler(this.HostAwait_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label AwaitLBL;
    }
}
