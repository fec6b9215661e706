/*
 * Dialog that registers a new shortcut or edits an existing one. The caller fills the public
 * fields, including the table of existing shortcuts, before showing it. On load, edit mode copies
 * those values into the controls. OK validates the input, writes it back into the same public
 * fields and closes with DialogResult.OK. Cancel closes with DialogResult.Cancel and leaves the
 * fields as they were, so the caller reads them back only after OK.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace RDesk
{
    /// <summary>
    /// ショートカットの登録・編集画面用クラス
    /// </summary>
    public partial class ShortcutEdit : Form
    {
        #region コンストラクタ
        /// <summary>
        /// ショートカットの登録・編集画面のデフォルトConstructor
        /// </summary>
        public ShortcutEdit()
        {
            InitializeComponent();
        }
        #endregion

        #region "ショートカットの登録・編集画面データ"
        public String windowTitle = "ショートカットの登録";     // 画面タイトル
        /// <summary>
        /// Only 1 is treated as edit mode, both on load and in the duplicate check; any other value
        /// behaves as registration.
        /// </summary>
        public int mode = 0;                                    // 0:登録 1:編集
        /// <summary>
        /// Rows must have a NAME column, which CheckDupShortcutName compares against the entered
        /// name.
        /// </summary>
        public DataTable shortcutData;                          // ショートカットデータ
        public String shortcutName = "";                        // NAME
        /// <summary>
        /// On load only 1 ticks the checkbox; on OK the field is always rewritten as 0 or 1.
        /// </summary>
        public int shortcutSystem = 0;                          // SYSTEM
        public String shortcutModule = "";                      // EXEPATH
        public String shortcutModuleOption = "";                // EXEOPTION
        #endregion

        #region "画面ロードイベント"
        /// <summary>
        /// 画面ロードイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShortcutEdit_Load(object sender, System.EventArgs e)
        {
            try
            {
                // 画面タイトルを設定
                this.Text = this.windowTitle;

                // 編集時は現在の値を表示
                if (this.mode == 1)
                {
                    // In edit mode shortcutName also names the row that the duplicate check must
                    // skip, so it has to hold the name being edited.
                    this.textBox_Name.Text = this.shortcutName;
                    this.checkBox_System.Checked = (this.shortcutSystem == 1);
                    this.textBox_Module.Text = this.shortcutModule;
                    this.textBox_Option.Text = this.shortcutModuleOption;
                }
            }
            catch (Exception ex) { }
        }
        #endregion

        #region "キャンセルボタンイベント"
        /// <summary>
        /// キャンセルボタンイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Cancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                // 画面を閉じる
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex) { }
        }
        #endregion

        #region "OKボタンイベント"
        /// <summary>
        /// OKボタンイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_OK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Checks run in order (empty name, empty module, duplicate name), and only the
                // first failure is shown. The dialog stays open and the public fields are
                // untouched. Only Length is tested, so a name of spaces passes.
                if (this.textBox_Name.Text.Length == 0)
                {
                    // エラー発生
                    MessageBox.Show("ショートカット名が入力されていません"
                    , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (this.textBox_Module.Text.Length == 0)
                {
                    // エラー発生
                    MessageBox.Show("モジュール名が入力されていません"
                    , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (this.CheckDupShortcutName(this.textBox_Name.Text))
                {
                    // エラー発生
                    MessageBox.Show("ショートカット名は既に使用されています"
                    , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // 入力内容を返す
                    this.shortcutName = this.textBox_Name.Text;
                    // Values are written back only after every check passes, so a failed attempt
                    // never changes what the caller reads.
                    this.shortcutSystem = this.checkBox_System.Checked ? 1 : 0;
                    this.shortcutModule = this.textBox_Module.Text;
                    this.shortcutModuleOption = this.textBox_Option.Text;

                    // 画面を閉じる
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex) { }
        }
        #endregion

        #region "モジュール選択ボタンイベント"
        /// <summary>
        /// モジュール選択ボタンイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_SelectModule_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenFileDialog __dlg = new OpenFileDialog();
                // The picker opens at the current module text, and a file name that does not exist
                // is rejected by the dialog. On cancel the text box keeps its old value.
                __dlg.FileName = this.textBox_Module.Text;
                __dlg.Filter = "実行ファイル(*.exe)|*.exe|すべてのファイル(*.*)|*.*";
                __dlg.Title = "ショートカットのモジュールを選択してください";
                __dlg.CheckFileExists = true;
                if (__dlg.ShowDialog() == DialogResult.OK)
                {
                    this.textBox_Module.Text = __dlg.FileName;
                }
            }
            catch (Exception ex) { }
        }
        #endregion

        #region privateメソッド
        /// <summary>
        /// ショートカット名がほかの行と重複するかチェック（編集時は編集中の行を除く）
        /// </summary>
        /// <returns></returns>
        private bool CheckDupShortcutName(String name)
        {
            bool result = false;
            try
            {
                foreach (DataRow dr in this.shortcutData.Select())
                {
                    String __rowName = dr["NAME"].ToString();
                    // Exact, case-sensitive match. When editing "A", a row named "A" is skipped,
                    // so keeping the name passes, but renaming to "B" fails if a row "B" exists.
                    // In registration mode every matching row counts.
                    if (__rowName == name && !(this.mode == 1 && __rowName == this.shortcutName))
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex) { result = true; }
            // Any exception during the scan, such as a null shortcutData or a missing NAME column,
            // sets the result to duplicate, so OK is refused with the "already used" message.
            return result;
        }
        #endregion
    }
}
