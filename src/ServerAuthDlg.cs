/*
 * A password prompt that stores the typed text in password and closes with OK. Cancel closes the
 * dialog and leaves password unchanged. Esc triggers Cancel and Enter triggers OK through the
 * form's cancel and accept buttons.
 */
using System;
using System.Windows.Forms;

namespace RDesk
{
    /// <summary>
    /// 接続先サーバーのパスワード入力画面
    /// </summary>
    public partial class ServerAuthDlg : Form
    {
        public ServerAuthDlg()
        {
            InitializeComponent();
        }

        /*------------------------------------------------*/
        /*  メンバ変数                                    */
        /*------------------------------------------------*/
        public string password = "";

        /*------------------------------------------------*/
        /*  ボタン                                        */
        /*------------------------------------------------*/
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Virtual and protected so a derived dialog can capture its own fields first and then call
        /// this to store the password and close.
        /// </summary>
        protected virtual void button_OK_Click(object sender, EventArgs e)
        {
            try
            {
                this.password = textBox_Password.Text;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
