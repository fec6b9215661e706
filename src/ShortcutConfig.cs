/*
 * Provides a modal dialog for maintaining a list of shortcuts held in a DataTable that the caller
 * assigns to shortcutData before showing the form. On load the ListView is filled from the table
 * sorted by ORDER. Add and Edit open a ShortcutEdit dialog and copy its fields into a row, Delete
 * removes rows, and the arrow buttons swap ORDER values with the neighbouring row. Every change is
 * written straight into the shared table, then ORDER is renumbered to 1..n and AcceptChanges is
 * called. List items are tied back to rows only through the NAME text in the first column, and OK
 * and Cancel only set DialogResult.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace RDesk
{
    /// <summary>
    /// システムのショートカット登録画面用クラス
    /// </summary>
    public partial class ShortcutConfig : Form
    {
        #region コンストラクタ
        /// <summary>
        /// システムのショートカット登録画面のデフォルトConstructor
        /// </summary>
        public ShortcutConfig()
        {
            // Builds the controls and wires every handler in this class, including the Load event
            // that fills the list.
            InitializeComponent();
        }
        #endregion
        
        #region "システムのショートカット登録画面定数"
        /// <summary>
        /// Assigned to the form caption on load and used as the caption of every message box shown
        /// here.
        /// </summary>
        private String windowTitle = "ショートカットの設定";     // 画面タイトル
        #endregion

        #region "システムのショートカット登録画面データ"
        /// <summary>
        /// ショートカットデータ
        /// </summary>
        public DataTable shortcutData;
        #endregion

        #region "画面ロードイベント"
        /// <summary>
        /// システムのショートカット登録画面ロードイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShortcutConfig_Load(object sender, System.EventArgs e)
        {
            // Exceptions are swallowed so the dialog still opens; if shortcutData is null,
            // DisplayShortcut catches the failure itself and the list just stays empty.
            try
            {
                // 画面タイトルを設定
                this.Text = this.windowTitle;

                // 初期処理を行う
                this.Initialize();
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
            // Edits already written into shortcutData stay in the table, because cancelling only
            // reports DialogResult.Cancel to the caller.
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
            // Reports DialogResult.OK; the table already holds every change, since each action
            // commits its own edits.
            try
            {
                // 画面を閉じる
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex) { }
        }
        #endregion

        #region "追加ボタンイベント"
        /// <summary>
        /// 追加ボタンイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_New_Click(object sender, System.EventArgs e)
        {
            // Adds a row only when the editor returns OK and a valid next ORDER value is obtained;
            // any exception is shown with its message.
            try
            {
                // ショートカットの編集画面を開く
                ShortcutEdit __ShortcutEdit = new ShortcutEdit();
                // The editor receives the title and mode 0 for registration, and no field values
                // because the entry is new.
                __ShortcutEdit.windowTitle = "ショートカットの登録";     // 画面タイトル
                __ShortcutEdit.mode = 0;                                // 登録時の処理
                // The editor is handed the same table reference this form edits.
                __ShortcutEdit.shortcutData = this.shortcutData;
                if (__ShortcutEdit.ShowDialog() == DialogResult.OK)
                {
                    //---------------------------------------------------------------------
                    // 次の順序数を取得
                    int __iOrderMax = this.GetShortcutOrderNum();
                    // GetShortcutOrderNum returns -1 when its lookup fails, so only positive
                    // values lead to a new row; otherwise an error box is shown.
                    if (__iOrderMax > 0)
                    {
                        //-------------------------
                        // 行を追加
                        DataRow __newRow = this.shortcutData.NewRow();
                        // The new row takes max ORDER + 1 (e.g. existing 1, 2, 3 gives 4), so it
                        // sorts last when the list is redrawn.
                        __newRow["ORDER"] = __iOrderMax;
                        __newRow["SYSTEM"] = __ShortcutEdit.shortcutSystem;
                        __newRow["NAME"] = __ShortcutEdit.shortcutName;
                        __newRow["EXEPATH"] = __ShortcutEdit.shortcutModule;
                        __newRow["EXEOPTION"] = __ShortcutEdit.shortcutModuleOption;
                        // The row stays in the Added state until AcceptChanges below commits it.
                        this.shortcutData.Rows.Add(__newRow);

                        // 順序番号を振りなおし
                        this.RenumShortcutOrderNum();

                        // 表を承認
                        this.shortcutData.AcceptChanges();

                        // ショートカットを表示
                        this.DisplayShortcut();
                    }
                    else
                    {
                        // エラー発生
                        MessageBox.Show("ショートカットが追加できません"
                        , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // エラー発生
                MessageBox.Show("ショートカットが追加できません\r\n\r\n["+ex.Message+"]"
                , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region "編集ボタンイベント"
        /// <summary>
        /// 編集ボタンイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Edit_Click(object sender, System.EventArgs e)
        {
            // Requires a selection; only the first selected item is edited, and its row is found
            // by the name shown in the first column.
            try
            {
                // ショートカットが選択されているか
                if (this.listView_ShortcutList.SelectedItems.Count > 0)
                {
                    // 選択されているショートカット名
                    String __ShortName = this.listView_ShortcutList.SelectedItems[0].SubItems[0].Text;

                    // 選択されているショートカットを関連データ取得
                    DataRow[] __drs;
                    // Single quotes are doubled to fit the DataTable filter syntax, so a name
                    // O'Hara becomes NAME='O''Hara'; the first matching row is used.
                    __drs = this.shortcutData.Select("NAME='" + __ShortName.Replace("'", "''") + "'");
                    // No match means the list and table have drifted apart, which falls to the
                    // error box in the else branch.
                    if (__drs != null && __drs.Length > 0)
                    {
                        //-------------------------
                        // ショートカットの編集
                        ShortcutEdit __ShortcutEdit = new ShortcutEdit();
                        // Mode 1 plus the current field values pre-fill the editor; SYSTEM is
                        // converted to int for the editor.
                        __ShortcutEdit.windowTitle = "ショートカットの編集";     // 画面タイトル
                        __ShortcutEdit.mode = 1;                                // 編集時の処理
                        __ShortcutEdit.shortcutName = __drs[0]["NAME"].ToString();
                        __ShortcutEdit.shortcutSystem = Convert.ToInt32(__drs[0]["SYSTEM"]);
                        __ShortcutEdit.shortcutModule = __drs[0]["EXEPATH"].ToString();
                        __ShortcutEdit.shortcutModuleOption = __drs[0]["EXEOPTION"].ToString();
                        __ShortcutEdit.shortcutData = this.shortcutData;
                        // The row is changed only on OK; ORDER is left as it is, so the entry
                        // keeps its position.
                        if (__ShortcutEdit.ShowDialog() == DialogResult.OK)
                        {
                            //-------------------------
                            // 行を更新
                            __drs[0]["NAME"] = __ShortcutEdit.shortcutName;
                            // SYSTEM is stored but never shown in the list.
                            __drs[0]["SYSTEM"] = __ShortcutEdit.shortcutSystem;
                            __drs[0]["EXEPATH"] = __ShortcutEdit.shortcutModule;
                            __drs[0]["EXEOPTION"] = __ShortcutEdit.shortcutModuleOption;

                            // 順序番号を振りなおし
                            this.RenumShortcutOrderNum();

                            // 表を承認
                            this.shortcutData.AcceptChanges();

                            // ショートカットを表示
                            this.DisplayShortcut();
                        }
                    }
                    else
                    {
                        // エラー発生
                        MessageBox.Show("ショートカットが編集できません"
                        , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // エラー発生
                    MessageBox.Show("ショートカットが選択されていません"
                    , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // エラー発生
                MessageBox.Show("ショートカットが編集できません\r\n\r\n["+ex.Message+"]"
                , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region "削除ボタンイベント"
        /// <summary>
        /// 削除ボタンイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Delete_Click(object sender, System.EventArgs e)
        {
            // Deletes the row behind every selected item, not only the first, and then renumbers,
            // commits and redraws once.
            try
            {
                // ショートカットが選択されているか
                if (this.listView_ShortcutList.SelectedItems.Count > 0)
                {
                    // 選択されているショートカットの関連データ
                    DataRow[] __drs;
                    // Each pass looks the row up by the item's name text; items with no matching
                    // row are skipped.
                    foreach(ListViewItem items in this.listView_ShortcutList.SelectedItems)
                    {
                        // 選択されているショートカット名
                        __drs = this.shortcutData.Select("NAME='" + items.SubItems[0].Text.Replace("'", "''") + "'");
                        // Only the first row with that name is marked for deletion.
                        if (__drs.Length > 0)
                        {
                            // A failure on one row is ignored so the remaining selected rows are
                            // still processed.
                            try
                            {
                                // 削除する
                                __drs[0].Delete();
                            }
                            catch (Exception ex) { }
                        }
                    }

                        // 順序番号を振りなおし
                        this.RenumShortcutOrderNum();

                        // 表を承認
                        this.shortcutData.AcceptChanges();

                        // ショートカットを表示
                        this.DisplayShortcut();
                }
                else
                {
                    // エラー発生
                    MessageBox.Show("ショートカットが選択されていません"
                    , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // エラー発生
                MessageBox.Show("ショートカットが削除できません\r\n\r\n[" + ex.Message + "]"
                , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region "追加の上下移動ボタンイベント"
        /// <summary>
        /// 追加の上移動ボタンイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_SCUp_Click(object sender, System.EventArgs e)
        {
            // Moves the first selected item one place up by swapping ORDER values with the row
            // above, then swaps the visible cells in place instead of redrawing.
            try
            {
                // ショートカットが選択されているか
                if (this.listView_ShortcutList.SelectedItems.Count > 0)
                {
                    // 選択されているショートカット項目
                    ListViewItem __lvi = this.listView_ShortcutList.SelectedItems[0];

                    // １行目以外であるかチェック
                    if (__lvi.Index > 0)
                    {
                        // ショートカット名を取得
                        // 上移動行のショートカット名
                        String __up = this.listView_ShortcutList.Items[__lvi.Index - 1].SubItems[0].Text;
                        // 自分のショートカット名
                        String __this = this.listView_ShortcutList.Items[__lvi.Index].SubItems[0].Text;

                        // 上移動行のショートカットを関連データから取得
                        DataRow[] __drs_up = this.shortcutData.Select("NAME='" + __up.Replace("'", "''") + "'");
                        // 自分のショートカットを関連データから取得
                        DataRow[] __drs_this = this.shortcutData.Select("NAME='" + __this.Replace("'", "''") + "'");

                        // 順序数を取得し入れ替え
                        if (__drs_this.Length > 0 && __drs_up.Length > 0)
                        {
                            // The unboxing cast needs ORDER to hold an Int32; for example ORDER 3
                            // and 2 above become 2 and 3.
                            int __order = (int)__drs_this[0]["ORDER"];
                            __drs_this[0]["ORDER"] = __drs_up[0]["ORDER"];
                            __drs_up[0]["ORDER"] = __order;

                            // 順序番号を振りなおし
                            this.RenumShortcutOrderNum();

                            // 表を承認
                            this.shortcutData.AcceptChanges();

                            //-------------------------
                            // 行の表示を入れ替え
                            // 自分自身の名前を設定
                            String __myName = this.listView_ShortcutList.Items[__lvi.Index].SubItems[1].Text;
                            // All three cells of both items are read before any are overwritten,
                            // so neither side loses its values.
                            String __upName = this.listView_ShortcutList.Items[__lvi.Index - 1].SubItems[1].Text;

                            // 自分自身のオプションを設定
                            String __myOption = this.listView_ShortcutList.Items[__lvi.Index].SubItems[2].Text;
                            String __upOption = this.listView_ShortcutList.Items[__lvi.Index - 1].SubItems[2].Text;

                            // 自分自身のコンテンツにオーバーレイ
                            this.listView_ShortcutList.Items[__lvi.Index].SubItems[0].Text = __up;
                            // The ListViewItem objects keep their positions and only their texts
                            // are exchanged, so __lvi.Index still addresses the same slot
                            // afterwards.
                            this.listView_ShortcutList.Items[__lvi.Index].SubItems[1].Text = __upName;
                            this.listView_ShortcutList.Items[__lvi.Index].SubItems[2].Text = __upOption;

                            // 上行のコンテンツにオーバーレイ
                            this.listView_ShortcutList.Items[__lvi.Index - 1].SubItems[0].Text = __this;
                            this.listView_ShortcutList.Items[__lvi.Index - 1].SubItems[1].Text = __myName;
                            this.listView_ShortcutList.Items[__lvi.Index - 1].SubItems[2].Text = __myOption;

                            // 選択行をクリア
                            this.listView_ShortcutList.SelectedItems.Clear();

                            // 選択行を１行上にセット
                            this.listView_ShortcutList.Items[__lvi.Index - 1].Selected = true;
                            // Clearing the selection fires SelectedIndexChanged and disables the
                            // buttons; selecting the row above enables them again, and Select
                            // gives the list the focus.
                            this.listView_ShortcutList.Select();
                        }
                        else
                        {
                            // エラー発生
                            MessageBox.Show("ショートカットの入れ替えができません"
                            , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                else
                {
                    // エラー発生
                    MessageBox.Show("ショートカットが選択されていません"
                    , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // エラー発生
                MessageBox.Show("ショートカットの入れ替えができません\r\n\r\n[" + ex.Message + "]"
                , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 追加の下移動ボタンイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_SCDown_Click(object sender, System.EventArgs e)
        {
            // Mirror of the up move: swaps ORDER with the row below and exchanges the cells of the
            // two items.
            try
            {
                // ショートカットが選択されているか
                if (this.listView_ShortcutList.SelectedItems.Count > 0)
                {
                    // 選択されているショートカット項目
                    ListViewItem __lvi = this.listView_ShortcutList.SelectedItems[0];

                    // 最終行以外であるかチェック
                    if (__lvi.Index < (this.listView_ShortcutList.Items.Count -1))
                    {
                        // ショートカット名を取得
                        // 下移動行のショートカット名
                        String __down = this.listView_ShortcutList.Items[__lvi.Index + 1].SubItems[0].Text;
                        // 自分のショートカット名
                        String __this = this.listView_ShortcutList.Items[__lvi.Index].SubItems[0].Text;

                        // 下移動行のショートカットを関連データから取得
                        DataRow[] __drs_down = this.shortcutData.Select("NAME='" + __down.Replace("'", "''") + "'");
                        // 自分のショートカットを関連データから取得
                        DataRow[] __drs_this = this.shortcutData.Select("NAME='" + __this.Replace("'", "''") + "'");

                        // 順序数を取得し入れ替え
                        if (__drs_this.Length > 0 && __drs_down.Length > 0)
                        {
                            // Same exchange as the up move, for example ORDER 2 and 3 below become
                            // 3 and 2, with ORDER needing to hold an Int32.
                            int __order = (int)__drs_this[0]["ORDER"];
                            __drs_this[0]["ORDER"] = __drs_down[0]["ORDER"];
                            __drs_down[0]["ORDER"] = __order;

                            // 順序番号を振りなおし
                            this.RenumShortcutOrderNum();
                            
                            // 表を承認
                            this.shortcutData.AcceptChanges();

                            //-------------------------
                            // 行の表示を入れ替え
                            // 自分自身の名前を設定
                            String __myName = this.listView_ShortcutList.Items[__lvi.Index].SubItems[1].Text;
                            // Cells of both items are cached before overwriting so the exchange is
                            // complete.
                            String __dnName = this.listView_ShortcutList.Items[__lvi.Index + 1].SubItems[1].Text;

                            // 自分自身のオプションを設定
                            String __myOption = this.listView_ShortcutList.Items[__lvi.Index].SubItems[2].Text;
                            String __dnOption = this.listView_ShortcutList.Items[__lvi.Index + 1].SubItems[2].Text;

                            // 自分自身のコンテンツにオーバーレイ
                            this.listView_ShortcutList.Items[__lvi.Index].SubItems[0].Text = __down;
                            // The item objects do not move, so __lvi.Index + 1 still refers to the
                            // row below after the texts are swapped.
                            this.listView_ShortcutList.Items[__lvi.Index].SubItems[1].Text = __dnName;
                            this.listView_ShortcutList.Items[__lvi.Index].SubItems[2].Text = __dnOption;

                            // 下行のコンテンツにオーバーレイ
                            this.listView_ShortcutList.Items[__lvi.Index + 1].SubItems[0].Text = __this;
                            this.listView_ShortcutList.Items[__lvi.Index + 1].SubItems[1].Text = __myName;
                            this.listView_ShortcutList.Items[__lvi.Index + 1].SubItems[2].Text = __myOption;
                            
                            // 選択行をクリア
                            this.listView_ShortcutList.SelectedItems.Clear();

                            // 選択行を１行下にセット
                            this.listView_ShortcutList.Items[__lvi.Index + 1].Selected = true;
                            // The selection follows the moved entry down one row and the list
                            // takes the focus.
                            this.listView_ShortcutList.Select();
                        }
                        else
                        {
                            // エラー発生
                            MessageBox.Show("ショートカットの入れ替えができません"
                            , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                else
                {
                    // エラー発生
                    MessageBox.Show("ショートカットが選択されていません"
                    , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // エラー発生
                MessageBox.Show("ショートカットの入れ替えができません\r\n\r\n[" + ex.Message + "]"
                , this.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region "リスト選択イベント"
        /// <summary>
        /// リストビュー選択時イベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_ShortcutList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Keeps Edit, Delete and both move buttons in step with whether anything is selected.
            try
            {
                // The move buttons are enabled even on the first or last row; their handlers then
                // skip the move by checking the index.
                if (this.listView_ShortcutList.SelectedItems.Count > 0)
                {
                    // ボタンの表示を変える
                    if (!this.button_Edit.Enabled) this.button_Edit.Enabled = true;
                    if (!this.button_Delete.Enabled) this.button_Delete.Enabled = true;
                    // Each Enabled property is set only when its value actually changes.
                    if (!this.button_SCUp.Enabled) this.button_SCUp.Enabled = true;
                    if (!this.button_SCDown.Enabled) this.button_SCDown.Enabled = true;
                }
                else
                {
                    // ボタンの表示を変える
                    if (this.button_Edit.Enabled) this.button_Edit.Enabled = false;
                    if (this.button_Delete.Enabled) this.button_Delete.Enabled = false;
                    if (this.button_SCUp.Enabled) this.button_SCUp.Enabled = false;
                    if (this.button_SCDown.Enabled) this.button_SCDown.Enabled = false;
                }
            }
            catch (Exception ex) { }
        }
        #endregion

        #region "リストビューダブルクリックイベント"
        /// <summary>
        /// リストビューダブルクリックイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_ShortcutList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Reuses the Edit handler, which works on the current selection and does not read its
            // sender or event arguments.
            try
            {
                // 編集ボタンのクリック
                this.button_Edit_Click(null,null);
            }
            catch (Exception ex) { }
        }
        #endregion
        #region privateメソッド
        /// <summary>
        /// システムのショートカット登録画面初期処理
        /// </summary>
        /// <returns></returns>
        private int Initialize()
        {
            // Returns 0 on success or 10000 on failure; the Load handler ignores the value.
            int ireturn = 0;
            try
            {
                // ショートカット表示
                this.DisplayShortcut();
            }
            catch (Exception ex) { ireturn = 10000; }
            // DisplayShortcut catches its own errors, so this method's catch only fires for
            // failures outside that call.
            return ireturn;
        }
        /// <summary>
        /// ショートカットを表示
        /// </summary>
        /// <returns></returns>
        private int DisplayShortcut()
        {
            // Rebuilds the whole list from the table; returns 0, or 10000 when building fails.
            int ireturn = 0;
            try
            {
                // 表示クリアー
                this.listView_ShortcutList.Items.Clear();

                // 表示
                DataRow[] __drs;
                // A null filter with a sort returns every current row, deleted ones excluded,
                // ordered by ORDER.
                __drs = this.shortcutData.Select(null, "ORDER ASC");
                foreach(DataRow dr in __drs)
                {
                    // The three values fill the name, module and option columns in header order,
                    // so SubItems[0] is the name used for every lookup.
                    String[] __colValues = {dr["NAME"].ToString(), dr["EXEPATH"].ToString(), dr["EXEOPTION"].ToString()};
                    ListViewItem __itemRow = new ListViewItem(__colValues);
                    this.listView_ShortcutList.Items.Add(__itemRow);
                }
            }
            catch (Exception ex) { ireturn = 10000; }
            return ireturn;
        }
        /// <summary>
        /// ショートカットの次の順序番号を取得
        /// </summary>
        /// <returns></returns>
        private int GetShortcutOrderNum()
        {
            // Starts at -1 so any failure reports a non-positive value, which the add handler
            // rejects.
            int ireturn = -1;
            try
            {
                // 一番大きな順序番号を取得
                DataRow[] __drs;
                // Sorting descending puts the largest ORDER first.
                __drs = this.shortcutData.Select(null, "ORDER DESC");
                if (__drs != null && __drs.Length > 0)
                {
                    // For example a highest ORDER of 7 gives 8.
                    ireturn = (int)__drs[0]["ORDER"] + 1;
                }
                else
                {
                    // An empty table starts numbering at 1.
                    ireturn = 1;
                }
            }
            catch (Exception ex) { ireturn = -1; }
            return ireturn;
        }
        /// <summary>
        /// ショートカットの順序番号を振りなおし
        /// </summary>
        /// <returns></returns>
        private int RenumShortcutOrderNum()
        {
            // Reassigns ORDER to 1, 2, 3 ... following the current order, closing gaps left by
            // deletes; returns 0, or 10000 on failure.
            int ireturn = 0;
            try
            {
                int __iNo = 1;
                DataRow[] __drs;
                // Select returns a separate array, so changing ORDER inside the loop does not
                // reorder the rows being walked; rows marked Deleted are not included.
                __drs = this.shortcutData.Select(null, "ORDER ASC");
                foreach (DataRow dr in __drs)
                {
                    // For example ORDER values 2, 5, 9 become 1, 2, 3, so the next
                    // GetShortcutOrderNum gives 4.
                    dr["ORDER"] = __iNo++;
                }
            }
            catch (Exception ex) { ireturn = 10000; }
            return ireturn;
        }
        #endregion
	}
}
