namespace RDesk
{
    partial class ShortcutEdit
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label_Name = new System.Windows.Forms.Label();
            this.textBox_Name = new System.Windows.Forms.TextBox();
            this.checkBox_System = new System.Windows.Forms.CheckBox();
            this.label_Module = new System.Windows.Forms.Label();
            this.textBox_Module = new System.Windows.Forms.TextBox();
            this.button_SelectModule = new System.Windows.Forms.Button();
            this.label_Option = new System.Windows.Forms.Label();
            this.textBox_Option = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gainsboro;
            this.panel1.Controls.Add(this.button_Cancel);
            this.panel1.Controls.Add(this.button_OK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 133);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(403, 39);
            this.panel1.TabIndex = 0;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Cancel.Location = new System.Drawing.Point(293, 8);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(98, 24);
            this.button_Cancel.TabIndex = 1;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_OK
            // 
            this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_OK.Location = new System.Drawing.Point(189, 8);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(98, 24);
            this.button_OK.TabIndex = 0;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel2.Controls.Add(this.label_Name);
            this.panel2.Controls.Add(this.textBox_Name);
            this.panel2.Controls.Add(this.checkBox_System);
            this.panel2.Controls.Add(this.label_Module);
            this.panel2.Controls.Add(this.textBox_Module);
            this.panel2.Controls.Add(this.button_SelectModule);
            this.panel2.Controls.Add(this.label_Option);
            this.panel2.Controls.Add(this.textBox_Option);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(403, 133);
            this.panel2.TabIndex = 1;
            // 
            // label_Name
            // 
            this.label_Name.AutoSize = true;
            this.label_Name.Location = new System.Drawing.Point(12, 15);
            this.label_Name.Name = "label_Name";
            this.label_Name.Size = new System.Drawing.Size(89, 12);
            this.label_Name.TabIndex = 0;
            this.label_Name.Text = "ショートカット名 :";
            // 
            // textBox_Name
            // 
            this.textBox_Name.Location = new System.Drawing.Point(107, 12);
            this.textBox_Name.MaxLength = 128;
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.Size = new System.Drawing.Size(284, 19);
            this.textBox_Name.TabIndex = 1;
            // 
            // checkBox_System
            // 
            this.checkBox_System.AutoSize = true;
            this.checkBox_System.Location = new System.Drawing.Point(107, 38);
            this.checkBox_System.Name = "checkBox_System";
            this.checkBox_System.Size = new System.Drawing.Size(144, 16);
            this.checkBox_System.TabIndex = 2;
            this.checkBox_System.Text = "システムのショートカット";
            this.checkBox_System.UseVisualStyleBackColor = true;
            // 
            // label_Module
            // 
            this.label_Module.AutoSize = true;
            this.label_Module.Location = new System.Drawing.Point(12, 64);
            this.label_Module.Name = "label_Module";
            this.label_Module.Size = new System.Drawing.Size(77, 12);
            this.label_Module.TabIndex = 3;
            this.label_Module.Text = "モジュール名 :";
            // 
            // textBox_Module
            // 
            this.textBox_Module.Location = new System.Drawing.Point(107, 61);
            this.textBox_Module.MaxLength = 2048;
            this.textBox_Module.Name = "textBox_Module";
            this.textBox_Module.Size = new System.Drawing.Size(258, 19);
            this.textBox_Module.TabIndex = 4;
            // 
            // button_SelectModule
            // 
            this.button_SelectModule.Location = new System.Drawing.Point(371, 61);
            this.button_SelectModule.Name = "button_SelectModule";
            this.button_SelectModule.Size = new System.Drawing.Size(20, 19);
            this.button_SelectModule.TabIndex = 5;
            this.button_SelectModule.Text = "...";
            this.button_SelectModule.UseVisualStyleBackColor = true;
            this.button_SelectModule.Click += new System.EventHandler(this.button_SelectModule_Click);
            // 
            // label_Option
            // 
            this.label_Option.AutoSize = true;
            this.label_Option.Location = new System.Drawing.Point(12, 90);
            this.label_Option.Name = "label_Option";
            this.label_Option.Size = new System.Drawing.Size(59, 12);
            this.label_Option.TabIndex = 6;
            this.label_Option.Text = "オプション :";
            // 
            // textBox_Option
            // 
            this.textBox_Option.Location = new System.Drawing.Point(107, 87);
            this.textBox_Option.MaxLength = 2048;
            this.textBox_Option.Name = "textBox_Option";
            this.textBox_Option.Size = new System.Drawing.Size(284, 19);
            this.textBox_Option.TabIndex = 7;
            // 
            // ShortcutEdit
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.SlateGray;
            this.ClientSize = new System.Drawing.Size(403, 172);
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ShortcutEdit";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ショートカットの登録";
            this.Load += new System.EventHandler(this.ShortcutEdit_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Label label_Name;
        private System.Windows.Forms.TextBox textBox_Name;
        private System.Windows.Forms.CheckBox checkBox_System;
        private System.Windows.Forms.Label label_Module;
        private System.Windows.Forms.TextBox textBox_Module;
        private System.Windows.Forms.Button button_SelectModule;
        private System.Windows.Forms.Label label_Option;
        private System.Windows.Forms.TextBox textBox_Option;
    }
}
