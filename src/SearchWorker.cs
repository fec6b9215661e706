/*
 * A modal "searching" dialog that filters the server list file on a worker thread. Showing the
 * form starts the thread, which reads xmlPath and copies the matching rows of its SERVERS table
 * into result. The thread then hands back to the UI thread to close the dialog with OK. The caller
 * sets xmlPath and searchString before showing the dialog and reads result after it closes. The
 * result is OK even when reading fails, and result then holds an empty SERVERS table.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;

namespace RDesk
{
    public partial class SearchWorker : Form
    {
        public SearchWorker()
        {
            InitializeComponent();
        }

        /*------------------------------------------------*/
        /*  メンバ変数                                    */
        /*------------------------------------------------*/
        public string xmlPath = "";
        public string searchString = "";
        public DataSet configData = new DataSet("RDeskClientConfig");
        public DataSet result = new DataSet();

        // 接続リストの列
        private static readonly string[] SERVER_COLUMNS = { "PC", "IP", "MAC", "DEPARTMENT", "USER", "ACCOUNT" };

        /*------------------------------------------------*/
        /*  フォーム表示時に検索スレッドを開始            */
        /*------------------------------------------------*/
        private void SearchWorker_Shown(object sender, EventArgs e)
        {
            try
            {
                // The thread is a foreground thread by default, so it keeps the process alive
                // until the search ends.
                Thread th = new Thread(new ThreadStart(SearchThread));
                th.Start();
            }
            catch (Exception)
            {
                this.Close();
            }
        }

        /*------------------------------------------------*/
        /*  検索スレッド（終了したらダイアログを閉じる）  */
        /*------------------------------------------------*/
        private void SearchThread()
        {
            try
            {
                SearchConnectionList();
            }
            finally
            {
                // Runs in finally so the dialog closes even if the search throws. BeginInvoke
                // moves the close onto the UI thread, where the form's members must be touched.
                this.BeginInvoke(new MethodInvoker(SearchFinished));
            }
        }

        private void SearchFinished()
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /*------------------------------------------------*/
        /*  接続リストファイルから検索文字列を含む行を抽出 */
        /*------------------------------------------------*/
        // 戻り値： 0=成功  1=接続リストファイルが読めない
        private int SearchConnectionList()
        {
            int nRet = 0;
            DataSet dsResult = new DataSet();
            DataTable dtResult = dsResult.Tables.Add("SERVERS");

            foreach (string col in SERVER_COLUMNS)
            {
                dtResult.Columns.Add(col, Type.GetType("System.String"));
            }

            try
            {
                DataSet dsSrc = new DataSet();
                dsSrc.ReadXml(xmlPath, XmlReadMode.ReadSchema);

                foreach (DataRow dr in dsSrc.Tables["SERVERS"].Rows)
                {
                    // 検索文字列が空なら全件、そうでなければいずれかの列に含まれる行（大文字小文字を区別しない）
                    bool match = searchString.Length == 0;
                    foreach (string col in SERVER_COLUMNS)
                    {
                        // Example: searchString "tok" matches a row whose PC is "TOKYO-01" because
                        // IndexOf finds it at 0. An empty searchString is found at 0 in every cell
                        // as well.
                        if (dr[col].ToString().IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            match = true;
                        }
                    }

                    if (match)
                    {
                        DataRow newRow = dtResult.NewRow();
                        foreach (string col in SERVER_COLUMNS)
                        {
                            newRow[col] = dr[col].ToString();
                        }
                        dtResult.Rows.Add(newRow);
                    }
                }
            }
            catch (Exception)
            {
                // A missing file, table or column lands here. The rows gathered so far are
                // dropped, so the result is empty rather than partial.
                dtResult.Rows.Clear();
                nRet = 1;
            }

            dsResult.AcceptChanges();
            result = dsResult;

            return nRet;
        }
    }
}
