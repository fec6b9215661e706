using System;
using System.Windows.Forms;

namespace RDesk
{
    public partial class ImportPCList
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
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
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.groupBox_option = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox_CharSet = new System.Windows.Forms.ComboBox();
            this.checkBox_header = new System.Windows.Forms.CheckBox();
            this.textBox_hold = new System.Windows.Forms.TextBox();
            this.checkBox_hold = new System.Windows.Forms.CheckBox();
            this.textBox_parseCustom = new System.Windows.Forms.TextBox();
            this.radioButton_parseCustom = new System.Windows.Forms.RadioButton();
            this.radioButton_perseComma = new System.Windows.Forms.RadioButton();
            this.radioButton_parseTab = new System.Windows.Forms.RadioButton();
            this.button_selectFile = new System.Windows.Forms.Button();
            this.textBox_csvFile = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_Name = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.groupBox_option.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gainsboro;
            this.panel1.Controls.Add(this.button_Cancel);
            this.panel1.Controls.Add(this.button_OK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 264);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(406, 38);
            this.panel1.TabIndex = 0;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Cancel.Location = new System.Drawing.Point(296, 7);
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
            this.button_OK.Location = new System.Drawing.Point(192, 7);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(98, 24);
            this.button_OK.TabIndex = 0;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // groupBox_option
            // 
            this.groupBox_option.Controls.Add(this.label2);
            this.groupBox_option.Controls.Add(this.comboBox_CharSet);
            this.groupBox_option.Controls.Add(this.checkBox_header);
            this.groupBox_option.Controls.Add(this.textBox_hold);
            this.groupBox_option.Controls.Add(this.checkBox_hold);
            this.groupBox_option.Controls.Add(this.textBox_parseCustom);
            this.groupBox_option.Controls.Add(this.radioButton_parseCustom);
            this.groupBox_option.Controls.Add(this.radioButton_perseComma);
            this.groupBox_option.Controls.Add(this.radioButton_parseTab);
            this.groupBox_option.Location = new System.Drawing.Point(14, 69);
            this.groupBox_option.Name = "groupBox_option";
            this.groupBox_option.Size = new System.Drawing.Size(380, 155);
            this.groupBox_option.TabIndex = 6;
            this.groupBox_option.TabStop = false;
            this.groupBox_option.Text = "オプション";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 132);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "文字コード";
            // 
            // comboBox_CharSet
            // 
            this.comboBox_CharSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_CharSet.FormattingEnabled = true;
            this.comboBox_CharSet.Items.AddRange(new object[] {
            "UTF-8",
            "SHIFT-JIS"});
            this.comboBox_CharSet.Location = new System.Drawing.Point(68, 127);
            this.comboBox_CharSet.Name = "comboBox_CharSet";
            this.comboBox_CharSet.Size = new System.Drawing.Size(94, 20);
            this.comboBox_CharSet.TabIndex = 8;
            // 
            // checkBox_header
            // 
            this.checkBox_header.AutoSize = true;
            this.checkBox_header.Location = new System.Drawing.Point(6, 106);
            this.checkBox_header.Name = "checkBox_header";
            this.checkBox_header.Size = new System.Drawing.Size(118, 16);
            this.checkBox_header.TabIndex = 6;
            this.checkBox_header.Text = "１行目をヘッダとする";
            this.checkBox_header.UseVisualStyleBackColor = true;
            // 
            // textBox_hold
            // 
            this.textBox_hold.Enabled = false;
            this.textBox_hold.Location = new System.Drawing.Point(137, 81);
            this.textBox_hold.MaxLength = 1;
            this.textBox_hold.Name = "textBox_hold";
            this.textBox_hold.Size = new System.Drawing.Size(24, 19);
            this.textBox_hold.TabIndex = 5;
            this.textBox_hold.Text = "\"";
            this.textBox_hold.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // checkBox_hold
            // 
            this.checkBox_hold.AutoSize = true;
            this.checkBox_hold.Location = new System.Drawing.Point(6, 84);
            this.checkBox_hold.Name = "checkBox_hold";
            this.checkBox_hold.Size = new System.Drawing.Size(117, 16);
            this.checkBox_hold.TabIndex = 4;
            this.checkBox_hold.Text = "値を囲っている文字";
            this.checkBox_hold.UseVisualStyleBackColor = true;
            this.checkBox_hold.CheckedChanged += new System.EventHandler(this.checkBox_hold_CheckedChanged);
            // 
            // textBox_parseCustom
            // 
            this.textBox_parseCustom.Enabled = false;
            this.textBox_parseCustom.Location = new System.Drawing.Point(137, 59);
            this.textBox_parseCustom.MaxLength = 128;
            this.textBox_parseCustom.Name = "textBox_parseCustom";
            this.textBox_parseCustom.Size = new System.Drawing.Size(219, 19);
            this.textBox_parseCustom.TabIndex = 3;
            // 
            // radioButton_parseCustom
            // 
            this.radioButton_parseCustom.AutoSize = true;
            this.radioButton_parseCustom.Location = new System.Drawing.Point(6, 62);
            this.radioButton_parseCustom.Name = "radioButton_parseCustom";
            this.radioButton_parseCustom.Size = new System.Drawing.Size(125, 16);
            this.radioButton_parseCustom.TabIndex = 2;
            this.radioButton_parseCustom.Text = "任意の区切り文字列";
            this.radioButton_parseCustom.UseVisualStyleBackColor = true;
            this.radioButton_parseCustom.CheckedChanged += new System.EventHandler(this.radioButton_parseCustom_CheckedChanged);
            // 
            // radioButton_perseComma
            // 
            this.radioButton_perseComma.AutoSize = true;
            this.radioButton_perseComma.Checked = true;
            this.radioButton_perseComma.Location = new System.Drawing.Point(6, 18);
            this.radioButton_perseComma.Name = "radioButton_perseComma";
            this.radioButton_perseComma.Size = new System.Drawing.Size(82, 16);
            this.radioButton_perseComma.TabIndex = 0;
            this.radioButton_perseComma.TabStop = true;
            this.radioButton_perseComma.Text = "カンマ区切り";
            this.radioButton_perseComma.UseVisualStyleBackColor = true;
            // 
            // radioButton_parseTab
            // 
            this.radioButton_parseTab.AutoSize = true;
            this.radioButton_parseTab.Location = new System.Drawing.Point(6, 40);
            this.radioButton_parseTab.Name = "radioButton_parseTab";
            this.radioButton_parseTab.Size = new System.Drawing.Size(72, 16);
            this.radioButton_parseTab.TabIndex = 1;
            this.radioButton_parseTab.Text = "タブ区切り";
            this.radioButton_parseTab.UseVisualStyleBackColor = true;
            // 
            // button_selectFile
            // 
            this.button_selectFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_selectFile.Location = new System.Drawing.Point(374, 39);
            this.button_selectFile.Name = "button_selectFile";
            this.button_selectFile.Size = new System.Drawing.Size(20, 19);
            this.button_selectFile.TabIndex = 5;
            this.button_selectFile.Text = "...";
            this.button_selectFile.UseVisualStyleBackColor = true;
            this.button_selectFile.Click += new System.EventHandler(this.button_selectFile_Click);
            // 
            // textBox_csvFile
            // 
            this.textBox_csvFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_csvFile.Location = new System.Drawing.Point(81, 39);
            this.textBox_csvFile.MaxLength = 2048;
            this.textBox_csvFile.Name = "textBox_csvFile";
            this.textBox_csvFile.Size = new System.Drawing.Size(289, 19);
            this.textBox_csvFile.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "入力ファイル :";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 13);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "名前 :";
            // 
            // textBox_Name
            // 
            this.textBox_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Name.Location = new System.Drawing.Point(81, 10);
            this.textBox_Name.MaxLength = 128;
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.Size = new System.Drawing.Size(313, 19);
            this.textBox_Name.TabIndex = 2;
            // 
            // ImportPCList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(406, 302);
            this.ControlBox = false;
            this.Controls.Add(this.textBox_Name);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox_option);
            this.Controls.Add(this.button_selectFile);
            this.Controls.Add(this.textBox_csvFile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(421, 318);
            this.Name = "ImportPCList";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "接続リストの登録";
            this.Load += new System.EventHandler(this.ImportPCList_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox_option.ResumeLayout(false);
            this.groupBox_option.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Panel panel1;
        private GroupBox groupBox_option;
        private Label label2;
        private ComboBox comboBox_CharSet;
        private CheckBox checkBox_header;
        private TextBox textBox_hold;
        private CheckBox checkBox_hold;
        private TextBox textBox_parseCustom;
        private RadioButton radioButton_parseCustom;
        private RadioButton radioButton_perseComma;
        private RadioButton radioButton_parseTab;
        private Button button_selectFile;
        private TextBox textBox_csvFile;
        private Label label1;
        private Button button_Cancel;
        private Button button_OK;
        private Label label3;
        private TextBox textBox_Name;


    }
}
