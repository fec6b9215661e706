/*
 * A dialog for registering a connection list. It collects a list name, a delimited input file, a
 * separator, an enclosing character, a header flag and an encoding. button_OK_Click runs the input
 * checks in order, and the two duplicate checks use the CONN_LIST table in configData. It then
 * calls ImportCSVFile, which turns the file into an XML dataset with schema, saved in the
 * directory of modulePath. On success the public fields are filled and the dialog closes with
 * DialogResult.OK. The caller must set modulePath and fill configData before the user presses OK.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;

using RDeskType;

namespace RDesk
{
    public partial class ImportPCList : Form
    {
        public ImportPCList()
        {
            InitializeComponent();
        }

        /*------------------------------------------------*/
        /*  フォーム関係                                  */
        /*------------------------------------------------*/
        private string windowTitle = "接続リストの登録";

        /*------------------------------------------------*/
        /*  メンバ変数                                    */
        /*------------------------------------------------*/
        public string modulePath;
        /// <summary>
        /// Read only by the two duplicate checks, through a CONN_LIST table with NAME and SRCPATH
        /// columns. If that table is absent, the lookup throws, which both checks report as a
        /// duplicate.
        /// </summary>
        public DataSet configData = new DataSet("RDeskClientConfig");
        /// <summary>
        /// These fields are assigned only after the XML file is fully written, so the caller should
        /// read them only when ShowDialog returned OK.
        /// </summary>
        public string listName = "";
        public string csvFile = "";
        public string xmlFile = "";
        public string separator = "";
        public string hold = "";
        public string charset = "";
        public bool header = false;

        /*------------------------------------------------*/
        /*  フォーム                                      */
        /*------------------------------------------------*/
        private void ImportPCList_Load(object sender, EventArgs e)
        {
            // Index 1 of the designer's item list is SHIFT-JIS, so that becomes the preselected
            // encoding. Any exception is swallowed and leaves the form as the designer built it.
            try
            {
                // ウインドウタイトル
                this.Text = windowTitle;

                // キャラセレを初期化
                comboBox_CharSet.SelectedIndex = 1;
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
                // The result is set before closing so that the ShowDialog caller gets Cancel,
                // since the form has no control box.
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
            // Here true means an error was found, not success. Each later check is guarded by
            // result == false, so only the first failing check shows its message.
            bool result = false;

            try
            {
                //-------------------------------
                // エラーチェック
                //-------------------------------
                if (textBox_Name.Text.Length == 0)
                {
                    // 接続リスト名が指定されていません
                    MessageBox.Show("接続リスト名が入力されていません", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = true;
                }
                // CheckDupListName also returns true when the lookup throws, so a missing table
                // blocks the import with the duplicate-name message.
                if (result == false && CheckDupListName(textBox_Name.Text) == true)
                {
                    // 接続リスト名が重複しています
                    MessageBox.Show("接続リスト名は既に使用されています", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = true;
                }
                if (result == false && textBox_csvFile.Text.Length == 0)
                {
                    // 取込ファイルが指定されていません
                    MessageBox.Show("入力ファイルパスが指定されていません", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = true;
                }
                // Existence is checked here, but opening can still fail later inside
                // ImportCSVFile, which then reports code 2.
                if (result == false && File.Exists(textBox_csvFile.Text) == false)
                {
                    // 指定した取込ファイルがありません
                    MessageBox.Show("入力ファイルパスが見つかりません", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = true;
                }
                // The comparison is on the exact path text stored in SRCPATH, so the same file
                // reached through a differently spelled path is not detected.
                if (result == false && CheckDupListFile(textBox_csvFile.Text) == true)
                {
                    // 指定した取込ファイルは既に使用されています
                    MessageBox.Show("入力ファイルは既に使用されています", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = true;
                }
                if (result == false && radioButton_parseCustom.Checked == true && textBox_parseCustom.Text.Length == 0)
                {
                    // 任意の区切りが選択されているのに、区切り文字がない
                    MessageBox.Show("[任意の区切り文字列]が選択されていますが、区切り文字列が指定されていません", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = true;
                }
                if (result == false && checkBox_hold.Checked == true && textBox_hold.Text.Length == 0)
                {
                    // 値を囲っている文字が選択されているのに、囲い文字列がない
                    MessageBox.Show("[値を囲っている文字]が選択されていますが、囲い文字が指定されていません", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = true;
                }

                if (result == false)
                {
                    //-------------------------------
                    // インポート
                    //-------------------------------
                    int ret = 0;
                    int errLine;
                    string errData;
                    string sname = textBox_Name.Text;
                    string srcfile = textBox_csvFile.Text;
                    // Defaults before the controls are read. hold stays a double quote even when
                    // its checkbox is unchecked, so ImportCSVFile still strips double quotes in
                    // that case.
                    string separator = ",";
                    string hold = "\"";
                    bool header = checkBox_header.Checked;
                    string charset = "UTF-8";

                    if (radioButton_perseComma.Checked == true)
                        separator = ",";
                    else if (radioButton_parseTab.Checked == true)
                        separator = "\t";
                    else if (radioButton_parseCustom.Checked == true)
                        separator = textBox_parseCustom.Text;

                    if (checkBox_hold.Checked == true)
                        hold = textBox_hold.Text;

                    // A SelectedIndex of -1 matches neither case and keeps UTF-8.
                    switch (comboBox_CharSet.SelectedIndex)
                    {
                        case 0: charset = "UTF-8"; break;
                        case 1: charset = "SHIFT-JIS"; break;
                    }

                    // インポート実行
                    ret = 0;
                    errLine = -1;
                    errData = "";
                    // errLine and errData are reset to -1 and "" here, and ImportCSVFile fills
                    // them only for codes 7 and 8. The message therefore adds them only when they
                    // carry information.
                    if ((ret = ImportCSVFile(sname, srcfile, separator, hold, header, charset, ref errLine, ref errData)) != 0)
                    {
                        // The default text covers any code not listed below, including 10, which
                        // is returned when all 999 numbered output names are already taken.
                        string msg = "CSVファイルの読み取りでエラーが発生しました";

                        switch (ret)
                        {
                            case 1:
                                msg = "CSVファイルの読み取り準備でエラーです";
                                break;
                            case 2:
                                msg = "CSVファイルがオープンできません";
                                break;
                            case 3:
                                msg = "未知のキャラセットです";
                                break;
                            case 4:
                                msg = "リストファイルを書き込めません";
                                break;
                            case 5:
                                msg = "既に同名のリストファイルが存在します";
                                break;
                            case 6:
                                msg = "リストファイルの初期化でエラーです";
                                break;
                            case 7:
                                msg = "CSVファイルの読み取り中にエラーが発生しました";
                                if (errLine > 0)
                                    msg = msg + "   Line:" + errLine.ToString();
                                if (errData != null && errData.Length > 0)
                                    msg = msg + "\r\n   Data[" + errData + "]";
                                break;
                            case 8:
                                msg = "フォーマットが不正です";
                                if (errLine > 0)
                                    msg = msg + "   Line:" + errLine.ToString();
                                if (errData != null && errData.Length > 0)
                                    msg = msg + "\r\n   Data[" + errData + "]";
                                break;
                            case 9:
                                msg = "リストファイルの書き込み中にエラーが発生しました";
                                break;
                        }
                        MessageBox.Show(msg, windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        result = true;
                    }

                }

                // 登録成功ならウインドウを閉じてOK返します
                if (result == false)
                {
                    // Reached only when every check passed and ImportCSVFile returned 0, which is
                    // when the public fields have been filled.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /*------------------------------------------------*/
        /* 取込対象ファイル選択                           */
        /*------------------------------------------------*/
        private void button_selectFile_Click(object sender, EventArgs e)
        {
            try
            {
                // CheckFileExists only holds at selection time, because the text box stays
                // editable; button_OK_Click checks existence again.
                OpenFileDialog openFileDialog1 = new OpenFileDialog();

                openFileDialog1.FileName = "";
                openFileDialog1.Filter =
                   "CSVファイル(*.csv)|*.csv|すべてのファイル(*.*)|*.*";
                openFileDialog1.FilterIndex = 1;
                openFileDialog1.Title = "インポートするCSV形式のファイルを選択してください";
                openFileDialog1.RestoreDirectory = true;
                openFileDialog1.CheckFileExists = true;
                openFileDialog1.CheckPathExists = true;

                if (DialogResult.OK == openFileDialog1.ShowDialog())
                {
                    textBox_csvFile.Text = openFileDialog1.FileName;
                }

            }
            catch (Exception)
            {
            }

        }

        /*------------------------------------------------*/
        /* 区切り種別変更                                 */
        /*------------------------------------------------*/
        private void radioButton_parseCustom_CheckedChanged(object sender, EventArgs e)
        {
            // The designer starts this text box disabled to match the unchecked radio button. This
            // handler keeps the two in step.
            textBox_parseCustom.Enabled = radioButton_parseCustom.Checked;
        }
        /*------------------------------------------------*/
        /* 区切り文字変更                                 */
        /*------------------------------------------------*/
        private void checkBox_hold_CheckedChanged(object sender, EventArgs e)
        {
            // Same pairing as above, for the enclosing-character box, which starts disabled with
            // its default double quote.
            textBox_hold.Enabled = checkBox_hold.Checked;
        }

        /*------------------------------------------------*/
        /*  接続リスト名が重複するかチェック              */
        /*------------------------------------------------*/
        private bool CheckDupListName(string name)
        {
            bool result = false;

            try
            {
                // Single quotes are doubled for the DataTable filter syntax, so a name a'b becomes
                // NAME = 'a''b'. A null name is searched as an empty string.
                DataRow[] rs = configData.Tables["CONN_LIST"].Select("NAME = '" + (name ?? "").Replace("'", "''") + "'");
                if (rs != null && rs.Length > 0)
                {
                    // 存在する同一の接続リスト名が見つかりました
                    result = true;
                }
            }
            catch (Exception)
            {
                // Any failure counts as a duplicate, so the import is refused rather than allowed.
                result = true;
            }

            return result;
        }

        /*------------------------------------------------*/
        /*  CSVファイル名が重複するかチェック             */
        /*------------------------------------------------*/
        private bool CheckDupListFile(string file)
        {
            bool result = false;

            try
            {
                // Same filter-building rule as CheckDupListName, applied to the SRCPATH column
                // with an exact string match.
                DataRow[] rs = configData.Tables["CONN_LIST"].Select("SRCPATH = '" + (file ?? "").Replace("'", "''") + "'");
                if (rs != null && rs.Length > 0)
                {
                    // 存在する同一の接続リスト入力ファイルが見つかりました
                    result = true;
                }
            }
            catch (Exception)
            {
                result = true;
            }

            return result;
        }


        /*------------------------------------------------*/
        /*  CSVファイルを読み込んで、リストを生成         */
        /*------------------------------------------------*/
        // 戻り値： 0=成功
        //          1=作業エラー
        //          2=CSV読み込みエラー
        //          3=未知のキャラセット
        //          4=出力ファイルが作れない
        //          5=重複出力ファイルがある
        //          6=出力DataSetの初期化エラー
        //          7=CSV読み込み中にエラー
        //          8=CSVフォーマットエラー
        //          9=出力ファイル書き込み中にエラー
        private int ImportCSVFile(
            string listName,
            string csvFile,
            string separator,
            string hold,
            bool header,
            string charset,
            ref int errorLine,
            ref string errorData)
        {
            // The stages run in sequence, and each runs only while result is still 0. The code set
            // by the first failing stage is the one returned, and the cleanup at the end still
            // runs.
            int result = 0;
            StreamReader sr = null;
            DataSet ds = new DataSet("RDeskConnectionList");
            string xmlFile = "";

            // 出力ファイル名を生成
            try
            {
                // For example, modulePath app\RDesk.exe and csvFile data\office.csv give
                // app\CL_office.xml.
                xmlFile = Path.GetDirectoryName(modulePath) 
                    + "\\CL_" + Path.GetFileNameWithoutExtension(csvFile) 
                    + ".xml";
            }
            catch (Exception)
            {
                // 作業エラー
                result = 1;
            }

            // 出力ファイルのダブり検査
            if (result == 0)
            {
                try
                {
                    if (File.Exists(xmlFile) == true)
                    {
                        // Code 10 marks that no free name has been found yet. The loop tries
                        // CL_office001.xml through CL_office999.xml and takes the first name that
                        // does not exist. If none is free, 10 is returned.
                        result = 10;
                        for (int i = 1; i < 1000; i++)
                        {
                            string tryXmlFile = Path.GetDirectoryName(modulePath) 
                                + "\\CL_" + Path.GetFileNameWithoutExtension(csvFile) + String.Format("{0:000}", i) + ".xml";
                            if (File.Exists(tryXmlFile) == false)
                            {
                                xmlFile = tryXmlFile;
                                result = 0;
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // 作業エラー
                    result = 1;
                }
            }

            // 入力CSVファイルのオープン
            if (result == 0)
            {
                try
                {
                    // The comparison is exact and case-sensitive. button_OK_Click only ever passes
                    // UTF-8 or SHIFT-JIS, and any other value gives code 3 with sr still null.
                    if (string.Compare(charset, "UTF-8") == 0)
                    {
                        sr = new StreamReader(csvFile, Encoding.UTF8);
                    }
                    else if (string.Compare(charset, "SHIFT-JIS") == 0)
                    {
                        sr = new StreamReader(csvFile, Encoding.GetEncoding("shift-jis"));
                    }
                    else
                    {
                        result = 3;
                    }
                }
                catch (Exception)
                {
                    result = 2;
                }
            }

            // 出力ファイルの生成
            if (result == 0)
            {
                try
                {
                    // The name was chosen as free above, and this checks it again immediately
                    // before creating the file.
                    if (File.Exists(xmlFile) == true)
                    {
                        result = 5;
                    }
                    if (result == 0)
                    {
                        // Writes the dataset while it still has no tables, which creates the
                        // output file. The final write overwrites it with the imported rows, and
                        // the cleanup branch deletes it if a later stage fails.
                        ds.WriteXml(xmlFile, XmlWriteMode.WriteSchema);
                    }
                }
                catch (Exception)
                {
                    result = 4;
                }
            }

            // 出力データセットを初期化
            if (result == 0)
            {
                try
                {
                    // The six columns follow the field order of each input line: index 0 is PC,
                    // and so on through index 5, which is ACCOUNT.
                    ds.Tables.Add("SERVERS");
                    ds.Tables["SERVERS"].Columns.Add("PC", Type.GetType("System.String"));
                    ds.Tables["SERVERS"].Columns.Add("IP", Type.GetType("System.String"));
                    ds.Tables["SERVERS"].Columns.Add("MAC", Type.GetType("System.String"));
                    ds.Tables["SERVERS"].Columns.Add("DEPARTMENT", Type.GetType("System.String"));
                    ds.Tables["SERVERS"].Columns.Add("USER", Type.GetType("System.String"));
                    ds.Tables["SERVERS"].Columns.Add("ACCOUNT", Type.GetType("System.String"));
                }
                catch (Exception)
                {
                    result = 6;
                }
            }

            // CSVファイルを読みだして、データセットに格納する。
            if (result == 0)
            {
                // lineCount counts every physical line read, including the header and blank lines,
                // so errorLine is the 1-based line number in the file. For example, with header on
                // and a third line that has 5 fields, errorLine is 3 and errorData is that line.
                int lineCount = 0;
                string line = null;

                errorLine = -1;
                errorData = "";

                try
                {
                    while (sr.EndOfStream == false)
                    {
                        string[] datas = null;

                        lineCount++;
                        line = sr.ReadLine();

                        // The header check comes before the empty-line check, so the first line is
                        // skipped when header is set even if it is blank.
                        if (header == true && lineCount == 1)
                        {
                            // ヘッダ行は飛ばす
                            continue;
                        }

                        if (line == null)
                        {
                            break;
                        }

                        if (line.Length == 0)
                        {
                            continue;
                        }

                        // 値の切出しをする
                        datas = line.Split(new string[] { separator }, StringSplitOptions.None);
                        // The split ignores the enclosing character. A separator inside a quoted
                        // value, such as "a,b", still splits it, which usually changes the count
                        // and gives code 8. A trailing separator also adds a seventh empty field.
                        if (datas.Length != 6)
                        {
                            // フォーマットが不正です
                            result = 8;
                            if (lineCount == 0)
                                lineCount++;
                            errorLine = lineCount;
                            if (line == null)
                                break;
                            errorData = line;
                            break;
                        }

                        // 存在チェック
                        if (datas[0].Length == 0 && datas[1].Length == 0)
                            continue;

                        // 囲い文字があったら外す
                        for (int i = 0; i < datas.Length; i++)
                        {
                            // Lines whose first two fields are both empty were skipped just above,
                            // before stripping, so a quoted empty value ("") does not count as
                            // empty. Only hold[0] is used: a field of at least 2 characters that
                            // starts and ends with it loses both ends, so "PC01" gives PC01 and ""
                            // gives an empty value. A leading space prevents stripping.
                            string tmp = datas[i];
                            if (tmp.Length > 1)
                            {
                                if (tmp[0] == hold[0] && tmp[tmp.Length - 1] == hold[0])
                                {
                                    datas[i] = tmp.Substring(1, tmp.Length - 2);
                                }
                            }
                        }

                        //---------------------------------------------
                        // データセットに格納する
                        //---------------------------------------------
                        DataRow newRow = ds.Tables["SERVERS"].NewRow();
                        newRow["PC"] = datas[0];
                        newRow["IP"] = datas[1];
                        newRow["MAC"] = datas[2];
                        newRow["DEPARTMENT"] = datas[3];
                        newRow["USER"] = datas[4];
                        newRow["ACCOUNT"] = datas[5];

                        // Added rows are marked Added until AcceptChanges runs before the final
                        // write.
                        ds.Tables["SERVERS"].Rows.Add(newRow);
                    }
                }
                catch (Exception)
                {
                    // lineCount is the line being processed when the exception occurred, and line
                    // is the last text read. That text is reported only when it is not null.
                    result = 7;
                    if (lineCount == 0)
                        lineCount++;
                    errorLine = lineCount;
                    if (line != null)
                        errorData = line;
                }
            }
            
            // xml形式で書き込む
            if (result == 0)
            {
                // 入力CSVは常に同じCSVから入力されるため、dataset(.NET)では
                // 別名保管してもRowStateがModifedになってしまうから上書きしてしまう
                // うちはあとで参照するときにNEWかMOFIFIEDかで判断しているから
                // その動作をクリアするための部分

                // 挿入を全部初期化し、
                ds.AcceptChanges();

                // その後、書き込む
                try
                {
                    // Overwrites the file created earlier with the schema and all rows. The public
                    // fields are copied only after this write succeeds, so they change only on
                    // code 0.
                    ds.WriteXml(xmlFile, XmlWriteMode.WriteSchema);
                    this.listName = listName;
                    this.csvFile = csvFile;
                    this.xmlFile = xmlFile;
                    this.separator = separator;
                    this.hold = hold;
                    this.charset = charset;
                    this.header = header;
                }
                catch (Exception)
                {
                    // Code 9 is handled in this branch, not the deletion branch below, so the file
                    // at xmlFile is left in place.
                    result = 9;
                }
            }
            else
            {
                // 例外が発生したら、もし出力リストがでてきていたらもう反映できないから
                // リストを削除する（5と10のxmlFileは登録済みの既存リストなので削除しない）
                if (result != 5 && result != 10 && File.Exists(xmlFile))
                {
                    // For code 1, xmlFile is empty, so File.Exists is false and nothing is
                    // deleted. A failed deletion is ignored, and the original code is still
                    // returned.
                    try 
                    {
                        File.Delete(xmlFile);
                    }
                    catch (Exception)
                    {
                    }
                }
            }



            // かたずけ
            if (sr != null)
            {
                // sr is null when the encoding was unknown or opening failed. Otherwise it is
                // closed here on both the success and failure paths.
                sr.Close();
            }

            // 0 on success. 1 to 9 are listed in the header comment, and 10 means no free output
            // name.
            return result;

        }


    }
}
