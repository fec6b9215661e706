using System;
using System.Windows.Forms;

namespace RDesk
{
    public partial class SearchWorker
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
            this.label_Searching = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_Searching
            // 
            this.label_Searching.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_Searching.Location = new System.Drawing.Point(0, 0);
            this.label_Searching.Name = "label_Searching";
            this.label_Searching.Size = new System.Drawing.Size(284, 62);
            this.label_Searching.TabIndex = 0;
            this.label_Searching.Text = "検索中です。しばらくお待ちください...";
            this.label_Searching.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SearchWorker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(284, 62);
            this.ControlBox = false;
            this.Controls.Add(this.label_Searching);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SearchWorker";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "検索";
            this.Shown += new System.EventHandler(this.SearchWorker_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        private Label label_Searching;
    }
}
