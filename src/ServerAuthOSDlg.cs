/*
 * Extends the password prompt with a user name field. The name is saved in userName before the
 * inherited OK handler stores the password and closes.
 */
using System;
using System.Windows.Forms;

namespace RDesk
{
    /// <summary>
    /// 接続先サーバーのユーザー名とパスワードの入力画面
    /// </summary>
    public partial class ServerAuthOSDlg : ServerAuthDlg
    {
        public ServerAuthOSDlg()
        {
            // The base constructor has already built the password controls, and this layout step
            // moves them down and relies on them.
            InitializeComponent();
        }

        /*------------------------------------------------*/
        /*  メンバ変数                                    */
        /*------------------------------------------------*/
        public string userName = "";

        /*------------------------------------------------*/
        /*  OKボタン                                      */
        /*------------------------------------------------*/
        protected override void button_OK_Click(object sender, EventArgs e)
        {
            this.userName = textBox_User.Text;
            base.button_OK_Click(sender, e);
        }
    }
}
