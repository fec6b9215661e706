using System;
using System.Windows.Forms;

namespace RDesk
{
    public partial class ServerAuthOSDlg
    {
        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label_User = new System.Windows.Forms.Label();
            this.textBox_User = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label_User
            // 
            this.label_User.AutoSize = true;
            this.label_User.Location = new System.Drawing.Point(12, 13);
            this.label_User.Name = "label_User";
            this.label_User.Size = new System.Drawing.Size(63, 12);
            this.label_User.TabIndex = 3;
            this.label_User.Text = "ユーザー名 :";
            // 
            // textBox_User
            // 
            this.textBox_User.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_User.Location = new System.Drawing.Point(96, 10);
            this.textBox_User.MaxLength = 128;
            this.textBox_User.Name = "textBox_User";
            this.textBox_User.Size = new System.Drawing.Size(192, 19);
            this.textBox_User.TabIndex = 1;
            // 
            // label_Password, textBox_Password
            // 
            this.label_Password.Location = new System.Drawing.Point(12, 38);
            this.textBox_Password.Location = new System.Drawing.Point(96, 35);
            // 
            // ServerAuthOSDlg
            // 
            this.ClientSize = new System.Drawing.Size(300, 117);
            this.Controls.Add(this.textBox_User);
            this.Controls.Add(this.label_User);
            this.Name = "ServerAuthOSDlg";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label label_User;
        private TextBox textBox_User;
    }
}
