namespace 串口调试工具
{
    partial class InputPwd
    {
        public System.Windows.Forms.Label label_DtuPwd;
        public System.Windows.Forms.TextBox textBox_DtuPwd;
        public System.Windows.Forms.Button button_OK;
        public System.Windows.Forms.Button button_Cancel;

        private void InitializeComponent()
        {
            this.label_DtuPwd = new System.Windows.Forms.Label();
            this.textBox_DtuPwd = new System.Windows.Forms.TextBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.label_DtuPwd.AutoSize = true;
            this.label_DtuPwd.Location = new System.Drawing.Point(12, 12);
            this.textBox_DtuPwd.Location = new System.Drawing.Point(12, 36);
            this.textBox_DtuPwd.Size = new System.Drawing.Size(260, 21);
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(116, 68);
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(197, 68);
            this.AcceptButton = this.button_OK;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(284, 103);
            this.Controls.Add(this.label_DtuPwd);
            this.Controls.Add(this.textBox_DtuPwd);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
