namespace RDesk
{
    partial class ShortcutConfig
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
            this.button_SCDown = new System.Windows.Forms.Button();
            this.button_SCUp = new System.Windows.Forms.Button();
            this.button_Delete = new System.Windows.Forms.Button();
            this.button_Edit = new System.Windows.Forms.Button();
            this.button_New = new System.Windows.Forms.Button();
            this.listView_ShortcutList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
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
            this.panel1.Location = new System.Drawing.Point(0, 241);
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
            this.panel2.Controls.Add(this.button_SCDown);
            this.panel2.Controls.Add(this.button_SCUp);
            this.panel2.Controls.Add(this.button_Delete);
            this.panel2.Controls.Add(this.button_Edit);
            this.panel2.Controls.Add(this.button_New);
            this.panel2.Controls.Add(this.listView_ShortcutList);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(403, 241);
            this.panel2.TabIndex = 1;
            // 
            // button_SCDown
            // 
            this.button_SCDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_SCDown.Enabled = false;
            this.button_SCDown.Image = global::RDeskClMgr.Properties.Resources.move_down;
            this.button_SCDown.Location = new System.Drawing.Point(369, 106);
            this.button_SCDown.Name = "button_SCDown";
            this.button_SCDown.Size = new System.Drawing.Size(22, 24);
            this.button_SCDown.TabIndex = 2;
            this.button_SCDown.UseVisualStyleBackColor = true;
            this.button_SCDown.Click += new System.EventHandler(this.button_SCDown_Click);
            // 
            // button_SCUp
            // 
            this.button_SCUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_SCUp.Enabled = false;
            this.button_SCUp.Image = global::RDeskClMgr.Properties.Resources.move_up;
            this.button_SCUp.Location = new System.Drawing.Point(369, 76);
            this.button_SCUp.Name = "button_SCUp";
            this.button_SCUp.Size = new System.Drawing.Size(22, 24);
            this.button_SCUp.TabIndex = 1;
            this.button_SCUp.UseVisualStyleBackColor = true;
            this.button_SCUp.Click += new System.EventHandler(this.button_SCUp_Click);
            // 
            // button_Delete
            // 
            this.button_Delete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Delete.Enabled = false;
            this.button_Delete.Location = new System.Drawing.Point(178, 204);
            this.button_Delete.Name = "button_Delete";
            this.button_Delete.Size = new System.Drawing.Size(77, 22);
            this.button_Delete.TabIndex = 5;
            this.button_Delete.Text = "削除";
            this.button_Delete.UseVisualStyleBackColor = true;
            this.button_Delete.Click += new System.EventHandler(this.button_Delete_Click);
            // 
            // button_Edit
            // 
            this.button_Edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Edit.Enabled = false;
            this.button_Edit.Location = new System.Drawing.Point(95, 204);
            this.button_Edit.Name = "button_Edit";
            this.button_Edit.Size = new System.Drawing.Size(77, 22);
            this.button_Edit.TabIndex = 4;
            this.button_Edit.Text = "編集";
            this.button_Edit.UseVisualStyleBackColor = true;
            this.button_Edit.Click += new System.EventHandler(this.button_Edit_Click);
            // 
            // button_New
            // 
            this.button_New.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_New.Location = new System.Drawing.Point(12, 204);
            this.button_New.Name = "button_New";
            this.button_New.Size = new System.Drawing.Size(77, 22);
            this.button_New.TabIndex = 3;
            this.button_New.Text = "追加";
            this.button_New.UseVisualStyleBackColor = true;
            this.button_New.Click += new System.EventHandler(this.button_New_Click);
            // 
            // listView_ShortcutList
            // 
            this.listView_ShortcutList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_ShortcutList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listView_ShortcutList.FullRowSelect = true;
            this.listView_ShortcutList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView_ShortcutList.HideSelection = false;
            this.listView_ShortcutList.Location = new System.Drawing.Point(8, 9);
            this.listView_ShortcutList.Name = "listView_ShortcutList";
            this.listView_ShortcutList.Size = new System.Drawing.Size(354, 184);
            this.listView_ShortcutList.TabIndex = 0;
            this.listView_ShortcutList.UseCompatibleStateImageBehavior = false;
            this.listView_ShortcutList.View = System.Windows.Forms.View.Details;
            this.listView_ShortcutList.SelectedIndexChanged += new System.EventHandler(this.listView_ShortcutList_SelectedIndexChanged);
            this.listView_ShortcutList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_ShortcutList_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ショートカット名";
            this.columnHeader1.Width = 127;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "モジュール名";
            this.columnHeader2.Width = 150;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "オプション";
            this.columnHeader3.Width = 150;
            // 
            // ShortcutConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.SlateGray;
            this.ClientSize = new System.Drawing.Size(403, 280);
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "ShortcutConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ショートカットの設定";
            this.Load += new System.EventHandler(this.ShortcutConfig_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Delete;
        private System.Windows.Forms.Button button_Edit;
        private System.Windows.Forms.Button button_New;
        private System.Windows.Forms.ListView listView_ShortcutList;
        private System.Windows.Forms.Button button_SCDown;
        private System.Windows.Forms.Button button_SCUp;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
    }
}
