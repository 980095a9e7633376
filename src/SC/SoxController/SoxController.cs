/*
 * Runs the SoX executable as a hidden child process on a thread-pool task and reports failure
 * through the returned Task. The executable path lives in the shared path_sox field, and
 * combainWav can override it before building a quoted argument list. Exceptions raised while
 * launching are written to the console, while a nonzero exit code is thrown as
 * InvalidOperationException.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace jp.seldarix.chopli.SoxController
{
	/// <summary>
	/// Soxを呼び出すクラス
	/// </summary>
    public class SoxController
    {
        /// <summary>
        /// When null or empty at run time, exeSox fills this with the default path, and that value
        /// is then kept for later calls.
        /// </summary>
        public string path_sox;

        /// <summary>
        /// コンストラクター
        /// 必要に応じてプロパティで設定してください
        /// </summary>
        public SoxController()
        {

        }

        /// <summary>
        /// Sox本体
        /// </summary>
        private void exeSox(string option) {
            // This stays 0 unless the process finishes, so a missing executable, an empty option
            // or a caught exception never reaches the throw below.
            int exitCode = 0;
            try
            {
                //カレントディレクトリを取得
                string path_Base = Directory.GetCurrentDirectory();
                
                if(String.IsNullOrEmpty(path_sox)) {
                    path_sox = path_Base + "\\sox\\sox.exe";
                }

             // This needs both an existing executable and a non-empty option; otherwise a message
             // box is shown and nothing runs.
             if(File.Exists(path_sox) && !String.IsNullOrEmpty(option)) {
					Process p = new Process(); // 外部プロセス実行のためインスタンス化
					p.StartInfo.CreateNoWindow = true; // ウィンドウを表示しない
					p.StartInfo.UseShellExecute = false;
					p.StartInfo.RedirectStandardOutput = true; // プロセスの標準出力をリダイレクトする
					p.StartInfo.RedirectStandardInput = false; // 標準入力はリダイレクトしない
					p.StartInfo.FileName = path_sox; // ファイル名
					p.StartInfo.Arguments = option; // オプション

					p.Start(); // プロセス開始

					p.WaitForExit(); // プロセス完了まで待機
					exitCode = p.ExitCode;
					p.Close();
             } else {
                        MessageBox.Show("Soxが見つかりませんでした");
             }
            }
            catch (Exception ex)
            {
                if (ex.Source != null)
                {
                    Console.WriteLine("Exception source: {0}", ex.Source + " > exeFfmpeg : " + ex.Message + "\n" + ex.ToString());
                }
            }

            // The exception ends the Task returned by exeSoxAsync or combainWav as faulted, so an
            // awaiting caller sees it.
            if (exitCode != 0) throw new InvalidOperationException("Soxが終了コード " + exitCode + " で失敗しました");
        }

        /// <summary>
        /// Sox非同期実行
        /// </summary>
        /// <param name="option">オプション引数</param>
        public Task exeSoxAsync(string option) {
            return Task.Run(() => exeSox(option));
        }

        /// <summary>
        /// wavの結合
        /// </summary>
        public Task combainWav(List<string> inWavs, string outWav, string path_sox = "") {
            // Only a non-empty argument overrides the field, so the default "" keeps any path set
            // earlier.
            if (!String.IsNullOrEmpty(path_sox)) this.path_sox = path_sox;
            // For inputs a.wav and b.wav and output c.wav, this gives "a.wav" "b.wav" "c.wav" in
            // quotes, and SoX takes the last file as the output.
            string option = String.Join(" ", inWavs.Select(w => "\"" + w + "\"").ToArray())+" \""+ outWav+"\"";
            return Task.Run(() => exeSox(option));
        }

    }
}
