/*
 * A modal dialog for naming a connection list. The caller fills listName with the current name and
 * configData with a dataset whose CONN_LIST table holds the existing lists, and Load copies
 * listName into the text box. OK accepts the text only if it is non-empty and not used by another
 * list; it then overwrites listName and closes with OK. Cancel leaves listName untouched, so the
 * caller should read it only after an OK result.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace RDesk
{
    public partial class EditPCList : Form
    {
        public EditPCList()
        {
            InitializeComponent();
        }

        /*------------------------------------------------*/
        /*  フォーム関係                                  */
        /*------------------------------------------------*/
        private string windowTitle = "接続リストの編集";

        /*------------------------------------------------*/
        /*  メンバ変数                                    */
        /*------------------------------------------------*/
        public string modulePath;
        /// <summary>
        /// Must be filled by the caller before OK is pressed; without a CONN_LIST table
        /// CheckDupListName fails, which counts as a duplicate and blocks OK.
        /// </summary>
        public DataSet configData = new DataSet("RDeskClientConfig");
        /// <summary>
        /// Holds the original name until OK succeeds; CheckDupListName uses it to skip the list
        /// being edited.
        /// </summary>
        public string listName = "";

        /*------------------------------------------------*/
        /*  フォーム                                      */
        /*------------------------------------------------*/
        private void EditPCList_Load(object sender, EventArgs e)
        {
            try
            {
                // ウインドウタイトル
                this.Text = windowTitle;

                // 編集する接続リスト名
                textBox_Name.Text = listName;
            }
            catch (Exception)
            {
            }
        }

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

        /*------------------------------------------------*/
        /*  OKボタン                                      */
        /*------------------------------------------------*/
        private void button_OK_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBox_Name.Text.Length == 0)
                {
                    // 接続リスト名が指定されていません
                    MessageBox.Show("接続リスト名が入力されていません", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (CheckDupListName(textBox_Name.Text) == true)
                {
                    // 接続リスト名が重複しています
                    MessageBox.Show("接続リスト名は既に使用されています", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Assigned only after the duplicate check, because that check still needs the
                    // old name in listName.
                    this.listName = textBox_Name.Text;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /*------------------------------------------------*/
        /*  ほかの接続リストと名前が重複するかチェック    */
        /*------------------------------------------------*/
        private bool CheckDupListName(string name)
        {
            bool result = false;

            try
            {
                foreach (DataRow dr in configData.Tables["CONN_LIST"].Rows)
                {
                    string rowName = dr["NAME"].ToString();
                    // Case-insensitive match against another row, skipping the list's own original
                    // name. Example: when editing "Office", typing "office" passes, while typing
                    // "Lab" when a row "LAB" exists is a duplicate.
                    if (String.Compare(rowName, name, true) == 0 && String.Compare(rowName, listName, true) != 0)
                    {
                        // 存在する同一の接続リスト名が見つかりました
                        result = true;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing table or NAME column, is reported as a duplicate,
                // so the name is rejected.
                result = true;
            }

            return result;
        }
    }
}
