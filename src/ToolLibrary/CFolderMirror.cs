/*
 * Mirrors one folder tree into another and can then compare the two trees, doing the disk work on
 * background threads while the calling thread keeps pumping Windows Forms messages. MirrorCopy
 * first runs two scans at once: one lists every source file with its target path, the other lists
 * every folder and file under the target. When deletion is allowed it then removes target items
 * that have no source. Four worker threads then copy new or changed files, splitting the pending
 * list and repeating until it is empty. VerifyFolders reuses the source scan and the same four-way
 * split to compare files byte by byte or by MD5 or SHA1 hash. All steps share the instance's
 * tables, counters and flags, which a caller reads through Progress, Count and StatusInfo and
 * stops through Term.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Collections;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace ToolLibrary
{
    /// <summary>
    /// The calling thread, the two scan threads, the delete thread and the four workers all share
    /// the fields below, and the getters read them while a run is in progress. Scan results are
    /// stored under int keys handed out in discovery order, so one key reaches a file's source path
    /// in htSourceFile and its target path in htDestinationFile.
    /// </summary>
    public class CFolderMirror
    {

        // ファイル情報
        Hashtable htSourceFile;         // コピー元ファイルリストテーブル
        /// <summary>
        /// Shares its keys with htSourceFile. For each key k from 0 to iTbCnt-1, htSourceFile[k] is
        /// a file found in the source tree and this entry is the same relative path under
        /// destinationPath. Only thMakeFileTable writes the pair. The copy, verify and delete
        /// threads only read it afterwards.
        /// </summary>
        Hashtable htDestinationFile;    // コピー先ファイルリストテーブル
        /// <summary>
        /// Built by thMakeDelFileTable from the target side. Every target folder and every target
        /// file gets one key. Here that key holds the path the item would have under sourcePath,
        /// and in htDelDestFile it holds the path the item really has under destinationPath.
        /// thFileDelete walks both tables by key.
        /// </summary>
        Hashtable htDelSourFile;        // 削除リスト コピー元
        Hashtable htDelDestFile;        // 削除リスト コピー先
        /// <summary>
        /// Pending work list. Keys are the positions the worker threads loop over, and values are
        /// keys into htSourceFile and htDestinationFile. The scan stores k under k, and a worker
        /// removes its key when it is done with the entry. Between passes the surviving values are
        /// renumbered to keys 0..n-1, so four new ranges can be cut.
        /// </summary>
        Hashtable htFileNo;             // 対象実行Ｎｏリスト
        /// <summary>
        /// Next key during the source scan, and the total number of files found once it ends. Only
        /// the scan thread raises it, through Interlocked.
        /// </summary>
        int iTbCnt = 0;                 // ファイル登録数
        /// <summary>
        /// Same role for the delete tables: the number of target folders plus target files recorded
        /// by thMakeDelFileTable.
        /// </summary>
        int iDelTbCnt = 0;              // 削除リストのファイル登録数
        /// <summary>
        /// iUpDate counts existing target files that were overwritten, iCopy counts files copied to
        /// a missing target, and iDelete counts removed target folders and files. All three are
        /// reset at the start of each run and raised through Interlocked by whichever thread did
        /// the work.
        /// </summary>
        int iUpDate = 0;                // 更新数
        int iCopy = 0;                  // コピー数
        int iDelete = 0;                // 削除数
        /// <summary>
        /// Pending entries at the start of the current pass. It is recomputed before every pass,
        /// and the four ranges are cut from it.
        /// </summary>
        int iFileTotalCnt;              // コピー予定総数
        /// <summary>
        /// Raised once by every ErrInfo call and once more by every verification mismatch. It is
        /// cleared only at the start of a run, not by ClearErrorInfo.
        /// </summary>
        int iErrCnt;                    // 実行時エラー回数
        /// <summary>
        /// Entries pending when the copy or verify phase begins. It stays fixed for the run and is
        /// the denominator of the overall percentage, while iProCopyAll keeps counting across
        /// passes.
        /// </summary>
        int iFileTotalCntAll;           // コピー予定総数（ＰＲＯ用）
        /// <summary>
        /// Size of each worker's range in the current pass: a quarter of the pending count, with
        /// the remainder added to the last slot. So 10 pending entries give 2, 2, 2 and 4.
        /// </summary>
        int[] iProCopyMax = new int[4]; // 各スレッド毎ＶＡＬ数（ファイル      ＰＲＯ用）
        /// <summary>
        /// Both delete denominators are set to iDelTbCnt, because each of the two passes in
        /// thFileDelete steps once over every delete-table entry, folders and files alike.
        /// </summary>
        int iProFileDelMax;             // 最大ＶＡＬ数（ファイル          ＰＲＯ用）
        int iProFolDelMax;              // 最大ＶＡＬ数（フォルダ          ＰＲＯ用）

        // ソース・ターゲットフォルダ
        string sourcePath;          // コピー元フォルダーのパス
        /// <summary>
        /// Target root after normalisation. When source and target end in different folder names,
        /// it already includes the source folder name below the given target.
        /// </summary>
        string destinationPath;     // コピー先フォルダのパス
        /// <summary>
        /// Target folder being removed by thFileDelete. Besides being published for display, it is
        /// the path the folder deletion itself acts on.
        /// </summary>
        string sFolDel = "";        // 削除フォルダ
        /// <summary>
        /// Target file being removed. Like sFolDel, thFileDelete both publishes it and deletes
        /// through it.
        /// </summary>
        string sFilDel = "";        // 削除ファイル
        string sFilTbl = "";        // ファイル作成リスト
        string sDelTbl = "";        // 削除対象ファイル用（ハッシュテーブル作成用）
        /// <summary>
        /// Lets the source scan create target folders whose source holds no files of its own.
        /// MirrorCopy sets it; VerifyFolders clears it so a comparison does not add folders to the
        /// target.
        /// </summary>
        bool bMakeFolderFlag = true;// ハッシュテーブルにフォルダ作成要否
        /// <summary>
        /// Read by thVerify. When true, only files listed in lstCopyFiles are compared, and every
        /// other entry is dropped from the work list without a check.
        /// </summary>
        bool bCopyOnly = true;      // ベリファイでのみ使用
        /// <summary>
        /// Target paths whose comparison failed or whose target file was missing. Entries are added
        /// without a cap and no run clears the list, so callers clear it with
        /// ClearVerifyErrorFiles.
        /// </summary>
        List<string> lstVerifyErrFile = new List<string>();    // ベリファイ不一致ファイル上限３件
        /// <summary>
        /// One {source, target} pair per file copied or overwritten by the last MirrorCopy.
        /// MirrorCopy clears it at its start but VerifyFolders does not, which is what lets a
        /// following VerifyFolders check only those files.
        /// </summary>
        List<string[]> lstCopyFiles = new List<string[]>();    // Mirrorから受け継ぐファイル、ベリファイ用

        // ステータスバッファ
        string[] gsStatusInfo = new string[5];  // フォルダ作成＋スレ０〜３
        int iStatusLength = 5;           // ステータスバッファ
        /// <summary>
        /// Comparison method passed to VerifyFiles: "Verify" compares bytes, while "MD5" and "SHA1"
        /// compare hashes. With any other value, the initial one included, every comparison reports
        /// a mismatch.
        /// </summary>
        string sVerifyMode = "";    // ベリファイ実行モード

        // 戻り値処理状態
        bool bExecuted;         // 実行中フラグ       true:実行中で有る
        /// <summary>
        /// Stop request, set by the caller through Term or by a worker whose loop hits an
        /// unexpected exception. Each thread checks it between items, and the coordinating loops
        /// check it between phases and passes.
        /// </summary>
        bool bTerm;             // 強制停止フラグ     true:強制的に停止する
        /// <summary>
        /// Set by the coordinating loop when one worker has finished its range and more than eight
        /// entries remain. The other workers then leave after their current file, so the remainder
        /// can be split again.
        /// </summary>
        bool bMirrorTerm;       // Mirrorループ停止   true:強制的にループ停止
        /// <summary>
        /// Set by any thread whose outer catch runs. It makes the public method return false and
        /// ends the pass loop; in MirrorCopy it also turns off deletion.
        /// </summary>
        bool bErr;              // 致命的なエラー発生 true:エラー発生
        /// <summary>
        /// Set only by the source scan when a folder cannot be listed. That folder's files and
        /// subfolders are then absent from htSourceFile, so MirrorCopy turns off deletion rather
        /// than treat their targets as orphans.
        /// </summary>
        bool bScanErr;          // コピー元の読込エラー true:削除しない
        /// <summary>
        /// False while arguments are checked and the trees are scanned, so Progress reports zero
        /// for the copy bars. It is set true once the copy or verify phase starts.
        /// </summary>
        bool bProEnable;                                        // プラグレスバー取得要否
        /// <summary>
        /// Error messages appended under lock by ErrInfo from any thread. No run clears this list.
        /// </summary>
        List<string> lstErrInfo = new List<string>();          // ErrInfo 保有数無制限
        /// <summary>
        /// Source paths that failed to copy, plus delete failure messages. Entries are added
        /// without a cap until ClearCopyErrorFiles is called.
        /// </summary>
        List<string> lstCopyErrFile = new List<string>();      // ファイルコピー時エラー上限４０件
        SProgress dPro;                                         // プログレスバー
        /// <summary>
        /// Counters behind the percentages. The per-worker counts are reset at every pass;
        /// iProCopyAll and the delete counts are reset only at the start of a run.
        /// </summary>
        SProValue iProVal;                                      // プログレスの処理値
        /// <summary>
        /// Per-worker counts for monitoring, reset only at the start of a run, so they keep growing
        /// across passes. Count sums them into iProcessCount.
        /// </summary>
        SProValue iProValMoni;                                  // プログレスの処理値（モニター用）
        SCount iCount;                                          // Count値

        ///*************************************//
        /// <summary>プロパティ</summary>      ///
        ///*************************************//
            /// <summary>プログレスバー</summary>
            public SProgress Progress
            {
                // Builds each percentage as a processed counter over its maximum. For example,
                // worker 1 with 25 processed out of an iProCopyMax of 100 shows 25.0. The same
                // dPro value is updated and returned on every read.
                get
                {
                    // プログレスバー取得要否決定
                    if (bProEnable == false)
                    {
                        // Before the copy phase, the four worker bars and the overall bar read 0.
                        // The delete percentages keep whatever value they last had.
                        for (int iC = 0; iC < 4; iC++)
                        {
                            dPro.dProCopy[iC] = 0;
                        }
                        dPro.dProCopyAll = 0;
                        return dPro;
                    }

                    for (int iC = 0; iC < 4; iC++)
                    {
                        if (iProCopyMax[iC] != 0)
                        {
                            dPro.dProCopy[iC] = (((double)iProVal.iProCopy[iC] / iProCopyMax[iC]) * 100);
                        }
                        else
                        {
                            // A worker with an empty range shows 100. With 3 pending entries the
                            // ranges are 0, 0, 0 and 3, so workers 0 to 2 show full while worker 3
                            // runs.
                            dPro.dProCopy[iC] = 100;
                        }
                        if (iFileTotalCntAll != 0)
                        {
                            // Overall progress across all passes; for example, 150 entries handled
                            // out of 600 gives 25.0.
                            dPro.dProCopyAll = (((double)iProVal.iProCopyAll / iFileTotalCntAll) * 100);
                        }
                        else
                        {
                            // With nothing to copy the overall bar shows 0, unlike the per-worker
                            // and delete bars, which show 100 in that case.
                            dPro.dProCopyAll = 0;
                        }
                    }
                    if (iProFileDelMax != 0)
                    {
                        // Delete progress against the number of delete-table entries, counting
                        // folder and file entries alike.
                        dPro.dProFileDel = (((double)iProVal.iProFileDel / iProFileDelMax) * 100);
                    }
                    else
                    {
                        dPro.dProFileDel = 100;
                    }
                    if (iProFolDelMax != 0)
                    {
                        dPro.dProFolderDel = (((double)iProVal.iProFolDel / iProFolDelMax) * 100);
                    }
                    else
                    {
                        dPro.dProFolderDel = 100;
                    }
                    return dPro;
                }
            }

            /// <summary>ステータスバッファ</summary>
            public int StatusLength
            {
                get { return iStatusLength; }
                set { iStatusLength = value; }
            }
            /// <summary>プログレスバー</summary>
            public SProValue ProVal
            {
                get { return iProValMoni; }
            }

            /// <summary>カウント値</summary>
            public SCount Count
            {
                get
                {
                    // Fills the shared iCount value from the current counters on each read, so two
                    // reads during a run can differ. iProcessCount sums the monitor counters,
                    // which are not reset between passes.
                    iCount.iFileTblCount = iTbCnt;          // ファイル登録数
                    iCount.iDeleteTblCount = iDelTbCnt;     // 削除リストのファイル登録数
                    iCount.iProcessCount = iProValMoni.iProCopy[0] + iProValMoni.iProCopy[1] + iProValMoni.iProCopy[2] + iProValMoni.iProCopy[3];
                    iCount.iCopyCount = iCopy;              // コピー数
                    iCount.iUpDateCount = iUpDate;          // 更新数
                    iCount.iDeleteCount = iDelete;          // 削除数
                    iCount.iErrorCnt = iErrCnt;             // 実行時エラー回数
                    return iCount;
                }
            }
            /// <summary>実行中の場合はtrue、それ以外はfalse</summary>
            public bool Executed
            {
                // True from just after the argument checks until the public method returns. The
                // scan, delete and worker threads also clear it when they stop on a Term request.
                get { return bExecuted; }
            }
            /// <summary> 一時停止の場合はtrue、それ以外はfalse</summary>
            public bool Term
            {
                // Setting true asks every running thread to stop after its current item.
                // MirrorCopy and VerifyFolders reset it to false at their start, so a stop request
                // only takes effect while a run is in progress.
                get { return bTerm; }
                set { bTerm = value; }
            }
            /// <summary> ステータスバッファ情報リストアクセサー</summary>
            public string[] StatusInfo
            {
                // Message slots written by StatusBuf. Slot 0 carries general status and worker 0;
                // slots 1 to 3 carry the other workers. Slot 1 also carries the source scan, slot
                // 2 the target scan and slot 3 the delete thread. A replacement array needs at
                // least four entries.
                get { return gsStatusInfo; }
                set { gsStatusInfo = value; }
            }
            /// <summary>処理エラー情報リスト取得</summary>
            public List<string> ErrorInfo
            {
                // Returns the live list that the threads append to, not a copy.
                get { return lstErrInfo; }
            }
            // <summary>コピーエラー名リスト取得</summary>
            public List<string> ErrFileName
            {
                // Holds the source paths of failed copies and, from thFileDelete, messages naming
                // target folders or files that could not be deleted.
                get { return lstCopyErrFile; }
            }
            // <summary>ベリファイエラー名リスト取得</summary>
            public List<string> NotMacthFiles
            {
                // Target paths that were missing, did not match, or raised an exception while
                // being compared during VerifyFolders.
                get { return lstVerifyErrFile;}
            }
            // <summary>ベリファイ用、コピーしたファイルのみチェック</summary>
            public bool VerifyCopyOnly
            {
                // True by default, so VerifyFolders checks only what the last MirrorCopy copied
                // unless the caller sets this to false.
                get { return bCopyOnly; }
                set { bCopyOnly = value; }
            }
            // <summary>ベリファイ用のフラグ</summary>
            public List<string[]> CopyFileName
            {
                // Pairs of source and target path, source first, as recorded by the copy workers.
                get { return lstCopyFiles; }
            }
            // <summary>
            // モードを受取り、Verifyオブジェクトを確保する
            // </summary>
            public string VerifyMode
            {
                // Accepts "Verify", "MD5" or "SHA1". It must be set before VerifyFolders, since
                // the value is read for each file compared.
                set { sVerifyMode = value; }
            }

            /// <summary>ErrInfo をクリア</summary>
            public void ClearErrorInfo()
            {
                // Empties the message list only; the error count in Count keeps its value until
                // the next run starts.
                lstErrInfo.Clear();
                return;
            }
            /// <summary>Copy Error ファイル情報クリア</summary>
            public void ClearCopyErrorFiles()
            {
                lstCopyErrFile.Clear();
                return;
            }
            /// <summary>Verify Error ファイル情報クリア</summary>
            public void ClearVerifyErrorFiles()
            {
                lstVerifyErrFile.Clear();
                return;
            }

        ///******************************************//
        /// <summary>関数の定義</summary>             ///
        ///******************************************//
            /// <summary>コンストラクタ</summary>
            public CFolderMirror()
            {
                // ファイル情報
                iTbCnt = 0;                 // ファイル登録数
                iDelTbCnt = 0;              // 削除リストのファイル登録数
                // The tables are created once here and only cleared afterwards, so threads that
                // lock on them lock the same objects for the life of the instance.
                htSourceFile = new Hashtable();
                htDestinationFile = new Hashtable();
                htDelSourFile = new Hashtable();
                htDelDestFile = new Hashtable();
                htFileNo = new Hashtable();
                htSourceFile.Clear();
                htDestinationFile.Clear();
                htDelSourFile.Clear();
                htDelDestFile.Clear();
                htFileNo.Clear();

                // 戻り値処理情報
                iUpDate = 0;                // 更新数
                iCopy = 0;                  // コピー数
                iDelete = 0;                // 削除数
                iErrCnt = 0;                // 実行時エラー回数
                // These four-element arrays, one slot per worker, must exist before MirrorCopy or
                // VerifyFolders reset their elements by index.
                dPro.dProCopy = new double[4];         // プログレスバー（ファイルコピー１～４）
                iProVal.iProCopy = new int[4];         // プログレスの処理値（ファイルコピー１～４）
                iProVal.iProFileDel = 0;               // プログレスの処理値（ファイル削除）
                iProVal.iProFolDel = 0;                // プログレスの処理値（フォルダ削除）
                iProValMoni.iProCopy = new int[4];     // プログレスの処理値（ファイルコピー１～４、モニター用）
                iProValMoni.iProFileDel = 0;           // プログレスの処理値（ファイル削除、モニター用）
                iProValMoni.iProFolDel = 0;            // プログレスの処理値（フォルダ削除、モニター用）

                // 戻り値処理状態
                bProEnable = false;     // プログレスバー取得要否    v2.0.1.9 23/02/19
                bExecuted = false;      // 実行中フラグ              true:実行中で有る
                bTerm = false;          // 強制停止フラグ            true:強制的に停止する
                bMirrorTerm = false;    // Mirrorループ停止          true:強制的にループ停止
                bErr = false;           // 致命的なエラー発生        true:エラー発生
                lstErrInfo = new List<string>();          // ErrInfo 保有数無制限
                lstCopyErrFile = new List<string>();      // ファイルコピー時エラー上限４０件
                lstErrInfo.Clear();
                iFileTotalCnt = 0;                        // コピー予定総数
                lstCopyErrFile.Clear();

                return;
            }   // --- 現状ＯＫ
            /// <summary>デストラクタ</summary>
            ~CFolderMirror()
            {
                // Does its work only when Dispose was not called, since Dispose(true) suppresses
                // finalization.
                Dispose(false);
            }
            /// <summary>
            /// Indicates whether the object has been disposed.
            /// </summary>
            private bool disposed = false;
            /// <summary>デフォルト（アプリケーションから）</summary>
            public void Dispose()
            {
                // Clears all tables and lists. A later MirrorCopy or VerifyFolders refills the
                // tables, but the disposed flag stays set, so a second Dispose does nothing.
                Dispose(true);
            }
            /// <summary>デストラクタ</summary>
            /// <param name="bDisposing">true: デフォルト, false: デストラクタ</param>
            protected virtual void Dispose(bool bDisposing)
            {
                if (!this.disposed)
                {
                    // Set first, so the clearing runs only once even if both Dispose and the
                    // finalizer reach this method.
                    this.disposed = true;

                    // ハッシュテーブルのクリア
                    htSourceFile.Clear();           // コピー元ファイルリストテーブル
                    htDelSourFile.Clear();          // 削除リスト コピー元
                    htDelDestFile.Clear();          // 削除リスト コピー先
                    htDestinationFile.Clear();      // コピー先ファイルリストテーブル
                    htFileNo.Clear();               // 対象実行Ｎｏリスト
                    
                    // List のクリア
                    lstErrInfo.Clear();
                    lstCopyErrFile.Clear();

                    // 明示的な破棄要請
                    if (bDisposing)
                    {
                        // Only the explicit call suppresses the finalizer; when the finalizer
                        // itself is running there is nothing left to suppress.
                        GC.SuppressFinalize(this);
                    }
                }
            }   // --- 現状ＯＫ
        
            /// <summary>
            /// フォルダのミラーコピーオーバーロード（削除許可（フラグ判定へ））
            /// </summary>
            /// <param name="sourcePath">ミラーコピーのソースフォルダ</param>
            /// <param name="destinationPath">ミラーコピーのターゲットフォルダ</param>
            /// <returns>true:コピー成功 false:コピー失敗</returns>
            public bool MirrorCopy(string sSourcePath, string sDestinationPath)
            {
                // Deletes target files and folders that have no source, and copies a file only
                // when the source is newer.
                return MirrorCopy(sSourcePath, sDestinationPath, true, false);
            }
            /// <summary>
            /// フォルダのミラーコピーオーバーロード（強制停止フラグ、削除許可フラグ判定有り）
            /// </summary>
            /// <param name="sourcePath">ミラーコピーのソースフォルダ</param>
            /// <param name="destinationPath">ミラーコピーのターゲットフォルダ</param>
            /// <returns>true:コピー成功 false:コピー失敗</returns>
            public bool MirrorCopy(string sSourcePath, string sDestinationPath, bool bDeleteFlag)
            {
                // Keeps the newer-source rule; bDeleteFlag chooses whether orphaned target items
                // are removed.
                return MirrorCopy(sSourcePath, sDestinationPath, bDeleteFlag, false);
            }
            /// <summary>
            /// メソッド呼び出し時に引数を取得しフォルダ内の変更差分のコピー／削除実行
            /// 作成ファイルリスト、削除ファイルリストを作成
            /// </summary>
            /// <param name="sSourcePath">ミラーコピーのソースフォルダ</param>
            /// <param name="sDestinationPath">ミラーコピーのターゲットフォルダ</param>
            /// <param name="bDeleteFlag">コピー完了後、不要となった対象フォルダのファイルリム・対象フォルダを削除</param>
            /// <param name="bOverWrite">比較基準を更新になる日付から変更日付が違う日付（変更）と変更</param>
            /// <returns>true:コピー成功 false:コピー失敗</returns>
            public bool MirrorCopy(string sSourcePath, string sDestinationPath, bool bDeleteFlag, bool bOverWrite)
            {
                // Turned off first, so a caller polling Progress during the scan sees zero copy
                // percentages instead of the last run's values.
                bProEnable = false;     // プログレスバー取得要否

                // 引数エラー判定
                if ((sSourcePath == "") || (sDestinationPath == ""))
                {
                    // Rejected before any state changes, so Executed stays false. The identity
                    // test compares the strings exactly, so "C:\A" and "C:\A\" pass it.
                    return false;
                }
                if (sSourcePath == sDestinationPath)
                {
                    return false;
                }

                // 引数チェック
                string sSolPathChk = sSourcePath + ".";
                string sDesPathChk = sDestinationPath + ".";
                // 末尾の区切り文字を削除（ルートフォルダは除く）
                if (Path.GetFileName(sSourcePath) == "" && Path.GetPathRoot(sSourcePath) != sSourcePath)
                {
                    // Removes the separator just before the added dot: "C:\Data\" becomes
                    // "C:\Data\." and then "C:\Data.". A drive root such as "C:\" keeps its
                    // separator and stays "C:\.".
                    sSolPathChk = sSolPathChk.Remove(sSolPathChk.Length - 2, 1);
                }
                if (Path.GetFileName(sDestinationPath) == "" && Path.GetPathRoot(sDestinationPath) != sDestinationPath)
                {
                    sDesPathChk = sDesPathChk.Remove(sDesPathChk.Length - 2, 1);
                }
                // Worked example of the name rule: "C:\Data" becomes "C:\Data." and then
                // "C:\Data..$$$", whose file name "Data..$$$" loses its last four characters to
                // give "Data.". With a target of "D:\Backup", the names differ, so the target
                // becomes "D:\Backup.\Data.". The dots that end a path segment are dropped when
                // sourcePath and destinationPath are set, as Windows does, so this gives
                // "D:\Backup\Data" on every system. When both folders already end in the same
                // name, the target is used as given.
                string sSourceName = Path.GetFileName(sSolPathChk + ".$$$");
                string sDestinationName = Path.GetFileName(sDesPathChk + ".$$$");
                if (sSourceName != sDestinationName)
                {
                    // Drops the four characters ".$$$" that were appended for the name test.
                    sSourceName = sSourceName.Substring(0, sSourceName.Length - 4);

                    // Get root Folder
                    if (sSourceName == ".")
                    {
                        // A drive root as source leaves only "." here. "C:\." gives the file name
                        // "..$$$" and then ".", so the name becomes the character before the colon
                        // plus a dot, "C.". A target of "D:\Backup" then turns into "D:\Backup\C"
                        // after DropSegmentDots.
                        sSourceName = sSolPathChk.Substring(sSolPathChk.IndexOf(":") - 1, 1) + ".";
                    }
                    sDesPathChk = sDesPathChk + @"\" + sSourceName;
                }

                // 戻り値処理状態
                bExecuted = true;
                // Cleared for this run. Any thread that later hits an unexpected failure sets bErr
                // again, and only the source scan sets bScanErr.
                bErr = false;
                bScanErr = false;

                // 戻り値処理情報の初期化
                iUpDate = 0;                // 更新数
                iCopy = 0;                  // コピー数
                iDelete = 0;                // 削除数
                iErrCnt = 0;                // 実行時エラー回数
                iProVal.iProCopy[0] = 0;               // プログレスの処理値（ファイルコピー１）
                iProVal.iProCopy[1] = 0;               // プログレスの処理値（ファイルコピー２）     
                iProVal.iProCopy[2] = 0;               // プログレスの処理値（ファイルコピー３）        
                iProVal.iProCopy[3] = 0;               // プログレスの処理値（ファイルコピー４）      
                iProVal.iProFileDel = 0;               // プログレスの処理値（ファイル削除）
                iProVal.iProFolDel = 0;                // プログレスの処理値（フォルダ削除）
                iProValMoni.iProCopy[0] = 0;               // プログレスの処理値（ファイルコピー１、モニター用）
                iProValMoni.iProCopy[1] = 0;               // プログレスの処理値（ファイルコピー２、モニター用）     
                iProValMoni.iProCopy[2] = 0;               // プログレスの処理値（ファイルコピー３、モニター用）        
                iProValMoni.iProCopy[3] = 0;               // プログレスの処理値（ファイルコピー４、モニター用）      
                iProValMoni.iProFileDel = 0;               // プログレスの処理値（ファイル削除、モニター用）
                iProValMoni.iProFolDel = 0;                // プログレスの処理値（フォルダ削除、モニター用）
            
                // ベリファイ作成List初期化
                lstCopyFiles.Clear();

            // 戻り値処理状態
                // 強制停止フラグ
                bTerm = false;                  // 強制停止フラグ    
                // Both stop flags start cleared, which also discards a Term request made while no
                // run was active.
                bMirrorTerm = false;            // Mirrorループ停止フラグ
            // フォルダのコピー要否引数 
                sourcePath = DropSegmentDots(sSolPathChk);
                // The scan threads read these two fields, so they must be set before the threads
                // start.
                destinationPath = DropSegmentDots(sDesPathChk);
                StatusBuf(0, "ファイル情報収集中...");
        // 作成ファイルリスト
            // 作成ファイルリスト変数初期化
                htSourceFile.Clear();
                htDestinationFile.Clear();
                htFileNo.Clear();
                iTbCnt = 0;                     // ファイル登録数
                // Lets the source scan create target folders that hold no files of their own,
                // which no file copy would otherwise create.
                bMakeFolderFlag = true;         // フォルダ作成

            // 作成テーブル処理
                Thread thMkeFilTbl = new Thread(new ThreadStart(thMakeFileTable));
                // The source scan and the target scan run at the same time. They write separate
                // tables and counters and share only bErr, bTerm and bExecuted.
                thMkeFilTbl.Start();
/// 追加 2010/02/12 高速削除用
        // 削除リスト
            // 削除リストテーブル変数初期化
                htDelSourFile.Clear();       // 削除リスト コピー元
                htDelDestFile.Clear();       // 削除リスト コピー先
                iDelTbCnt = 0;               // 戻り値処理情報（ファイル登録数）
        // 削除リストファイル取得
                Thread thDelFile = new Thread(new ThreadStart(thMakeDelFileTable));
                // The target scan creates destinationPath when it is missing, so the copy phase
                // finds the root in place.
                thDelFile.Start();
               
                // ファイル作成時のＹｉｅｌｄ
                while (true)
                {
                    // Waits for both scans. Application.DoEvents lets a form on this thread keep
                    // handling input, such as a request through Term, while the scans run.
                    if ((thMkeFilTbl.ThreadState == ThreadState.Stopped) && (thDelFile.ThreadState == ThreadState.Stopped))
                    {
                        break;
                    }
                    Application.DoEvents();
                }

                // ファイル作成時の強制停止処理
                if (bTerm == true)
                {
                    // A stop during the scan skips both deletion and copying. The result is false
                    // only when a scan failed unexpectedly.
                    StatusBuf(0, "全スレッド停止.");
                    bExecuted = false;
                    return (bErr == false);
                }
            // コピー、削除処理
            // 戻り値処理情報（作成テーブル・削除リストテーブル） ループ判定に利用
            // コピーファイル数－初期値
                for (int i = 0; i < 4; i++)
                {
                    // Initial split of the scanned count; the copy loop recomputes it from the
                    // pending list before each pass.
                    iProCopyMax[i] = (iTbCnt / 4);
                }
                iProCopyMax[3] += iTbCnt % 4;
                iProFileDelMax = iDelTbCnt;              // プログレスの処理値（ファイル削除）
                iProFolDelMax = iDelTbCnt;               // プログレスの処理値（フォルダ削除）
            // コピー元の一覧が不完全な場合は削除しない
                if ((bErr == true) || (bScanErr == true))
                {
                    // An incomplete source listing would make existing target files look orphaned,
                    // so deletion is turned off for this run.
                    bDeleteFlag = false;
                }
            // 削除処理スレッド作成
                Thread thFileDel = new Thread(new ThreadStart(thFileDelete));
            // 作成テーブル処理
                if (bDeleteFlag == true)
                {
                    StatusBuf(0, "不要ファイル削除中...");
                    // Deletion runs alone and finishes before copying starts, comparing target
                    // entries with the finished source table.
                    thFileDel.Start();
                    // 削除完了待ち
                    while (true)
                    {
                        if (thFileDel.ThreadState == ThreadState.Stopped)
                        {
                            break;
                        }
                        Application.DoEvents();
                    }
                }
            // コピー処理
                StatusBuf(0, "コピー開始...");

                // 更新ファイルのリスト作成
                // 戻り値処理情報（作成テーブル＋リスト熟度） ０からはじめるループインターバルバリアブル
                int iCnt = 0;

                // Fixed for the run. With 1200 entries, the overall bar rises one percent for
                // every 12 entries handled, whichever pass they fall in.
                iFileTotalCntAll = htFileNo.Count;      // コピー予定総数
                iProVal.iProCopyAll = 0;                // プログレスの処理値（ファイルコピー・総数）

                // From here on, Progress computes real percentages.
                bProEnable = true;                      // プログレスバー取得要否

                while (true)
                {
                    // 処理終了時ＰＲＯ設定値初期化
                    iProVal.iProCopy[0] = 0;        
                    // Per-worker counts restart each pass because the ranges are recut; the
                    // overall count does not.
                    iProVal.iProCopy[1] = 0;        
                    iProVal.iProCopy[2] = 0;        
                    iProVal.iProCopy[3] = 0;        
                    
                    // 再コピー判定
                    if (iCnt != 0)
                    {
                        // 従来と比較してリストに再編が生じる場合は再構成する
                        // テーブルナンバー取得用変数
                        int iReTableNo = 0;
                        Hashtable htRisetHashtable = new Hashtable();
                        htRisetHashtable.Clear();
                        // Renumbering walks the keys in ascending order up to the scan total,
                        // which bounds every key, and copies the surviving values to keys 0, 1, 2
                        // and so on. For example, keys {3, 7} with values {3, 7} become {0:3,
                        // 1:7}, so every key the new ranges cover exists.
                        for (int i = 0; i < (htSourceFile.Count + 1); i++)
                        {
                            if (htFileNo.ContainsKey(i))
                            {
                                htRisetHashtable.Add(iReTableNo, htFileNo[i]);
                                iReTableNo++;
                            }
                        }
                        htFileNo.Clear();
                        for (int i = 0; i < iReTableNo; i++)
                        {
                            htFileNo.Add(i, htRisetHashtable[i]);
                        }
                        StatusBuf(0, "ファイル情報の再編実行.");
                    }
                    iCnt++; // ループインターバル加算

                    // コピー予定数の再設定
                    iFileTotalCnt = htFileNo.Count;         // コピー予定総数
                    for (int i = 0; i < 4; i++)
                    {
                        // Recomputed from what remains, so each pass splits only the unfinished
                        // entries.
                        iProCopyMax[i] = (iFileTotalCnt / 4);
                    }
                    iProCopyMax[3] += iFileTotalCnt % 4;        // プログレスの最大値（ファイルコピー１～４）
                
                    StatusBuf(0, "コピー実行中...");

                    Thread thMTh1 = new Thread(new ParameterizedThreadStart(thMirrorCopy));
                    Thread thMTh2 = new Thread(new ParameterizedThreadStart(thMirrorCopy));
                    Thread thMTh3 = new Thread(new ParameterizedThreadStart(thMirrorCopy));
                    Thread thMTh4 = new Thread(new ParameterizedThreadStart(thMirrorCopy));

                    thMTh1.Priority = ThreadPriority.Normal;
                    thMTh2.Priority = ThreadPriority.Normal;
                    thMTh3.Priority = ThreadPriority.Normal;
                    thMTh4.Priority = ThreadPriority.Normal;

                    // Ranges are half-open. With 10 pending, the workers get [0,2), [2,4), [4,6)
                    // and [6,10), the last taking the remainder as iProCopyMax[3] does. Each array
                    // also carries the worker number and the overwrite rule.
                    object[] objPara1 = new object[] { 0, (iFileTotalCnt / 4), 0, bOverWrite };
                    thMTh1.Start(objPara1);

                    object[] objPara2 = new object[] { (iFileTotalCnt / 4), (iFileTotalCnt / 4) * 2, 1, bOverWrite };
                    thMTh2.Start(objPara2);

                    object[] objPara3 = new object[] { (iFileTotalCnt / 4) * 2, (iFileTotalCnt / 4) * 3, 2, bOverWrite };
                    thMTh3.Start(objPara3);

                    object[] objPara4 = new object[] { (iFileTotalCnt / 4) * 3, iFileTotalCnt, 3, bOverWrite };
                    thMTh4.Start(objPara4);

                    while (true)
                    {
                        // Stops waiting as soon as any one worker has finished its range.
                        if ((thMTh1.ThreadState == ThreadState.Stopped) || (thMTh2.ThreadState == ThreadState.Stopped) || (thMTh3.ThreadState == ThreadState.Stopped) || (thMTh4.ThreadState == ThreadState.Stopped))
                        {
                            break;
                        }
                        // スレッドループ中のＥａｓｙフレーム文のＯＮ／ＯＦＦ
                        Application.DoEvents();
                    }

                    // 変更ファイル（一時ファイル）の場合は直ぐに引き上げる
                    if (htFileNo.Count > 8)
                    {
                        // With more than eight entries left, the other workers are told to leave
                        // after their current file so the leftovers can be split four ways again.
                        // With eight or fewer, they are allowed to finish.
                        bMirrorTerm = true;
                    }
                    // All four workers must have ended before the work list is renumbered and the
                    // flag is cleared, since they read htFileNo by key.
                    thMTh1.Join();
                    thMTh2.Join();
                    thMTh3.Join();
                    thMTh4.Join();
                    bMirrorTerm = false;

                    // コピーの強制停止処理
                    if (bTerm == true)
                    {
                        break;
                    }
                    // ＨａｓｈＴａｂｌｅ　ｃｏｕｎｔ設定値
                    if ((htFileNo.Count != 0) && (bErr == false))
                    {
                        // Entries remain and nothing failed unexpectedly, so another pass starts
                        // with a fresh split.
                        continue;
                    }
                    // 削除要求ここから >>>
                    if (bDeleteFlag == true)
                    {
                        // The join is guarded by the flag because an unstarted thread cannot be
                        // joined. The delete thread already ended before copying began, so this
                        // returns at once.
                        thFileDel.Join();   // 削除完了待ち
                    }
                    // ここまで >>>
                    break;
                }
            // 完了メッセージ作成
                StatusBuf(0, "全スレッド停止.");

            // 処理状態　戻り値設定
                bExecuted = false;                          // 実行中フラグ

            // 例外エラー判定
                if (bErr == true)
                {
                    // True means no thread set bErr. Individual copy failures are reported through
                    // ErrFileName and ErrorInfo without changing the result.
                    return false;
                }

                return true;
        }   // 現状 ＯＫ 23/02/17
            /// <summary>
            /// フォルダ比較ベリファイ オーバーロード（ベリファイモードは不要）
            /// ソースフォルダとターゲットフォルダの比較
            /// </summary>
            ///  <param name="sDiffFolder1">ベリファイ対象フォルダ１（基準は左、Source）</param>
            ///  <param name="sDiffFolder2">ベリファイ対象フォルダ２（比較は右、Destination）</param>
            ///  <returns>true:差異なし false:差異有り</returns>
            public bool VerifyFolders(string sDiffFolder1, string sDiffFolder2)
            {


                // Uses the same path rules as MirrorCopy, so the second folder is checked at the
                // place where a mirror of the first would have been written.
                bProEnable = false;     // プログレスバー取得要否

                // 引数エラー判定
                if ((sDiffFolder1 == "") || (sDiffFolder2 == ""))
                {
                    return false;
                }
                if (sDiffFolder1 == sDiffFolder2)
                {
                    return false;
                }

                // 引数チェック
                string sSolPathChk = sDiffFolder1 + ".";
                string sDesPathChk = sDiffFolder2 + ".";
                // 末尾の区切り文字を削除（ルートフォルダは除く）
                if (Path.GetFileName(sDiffFolder1) == "" && Path.GetPathRoot(sDiffFolder1) != sDiffFolder1)
                {
                    sSolPathChk = sSolPathChk.Remove(sSolPathChk.Length - 2, 1);
                }
                if (Path.GetFileName(sDiffFolder2) == "" && Path.GetPathRoot(sDiffFolder2) != sDiffFolder2)
                {
                    sDesPathChk = sDesPathChk.Remove(sDesPathChk.Length - 2, 1);
                }
                string sSourceName = Path.GetFileName(sSolPathChk + ".$$$");
                string sDestinationName = Path.GetFileName(sDesPathChk + ".$$$");
                if (sSourceName != sDestinationName)
                {
                    sSourceName = sSourceName.Substring(0, sSourceName.Length - 4);

                    // Get root Folder
                    if (sSourceName == ".")
                    {
                        sSourceName = sSolPathChk.Substring(sSolPathChk.IndexOf(":") - 1, 1) + ".";
                    }
                    sDesPathChk = sDesPathChk + @"\" + sSourceName;
                }

                // 戻り値処理状態
                bExecuted = true;
                bErr = false;

                // 戻り値処理情報の初期化
                iUpDate = 0;                // 更新数
                iCopy = 0;                  // コピー数
                iDelete = 0;                // 削除数
                iErrCnt = 0;                // 実行時エラー回数
                iProVal.iProCopy[0] = 0;               // プログレスの処理値（ファイルコピー１）
                iProVal.iProCopy[1] = 0;               // プログレスの処理値（ファイルコピー２）     
                iProVal.iProCopy[2] = 0;               // プログレスの処理値（ファイルコピー３）        
                iProVal.iProCopy[3] = 0;               // プログレスの処理値（ファイルコピー４）      
                iProVal.iProFileDel = 0;               // プログレスの処理値（ファイル削除）
                iProVal.iProFolDel = 0;                // プログレスの処理値（フォルダ削除）
                iProValMoni.iProCopy[0] = 0;               // プログレスの処理値（ファイルコピー１、モニター用）
                iProValMoni.iProCopy[1] = 0;               // プログレスの処理値（ファイルコピー２、モニター用）     
                iProValMoni.iProCopy[2] = 0;               // プログレスの処理値（ファイルコピー３、モニター用）        
                iProValMoni.iProCopy[3] = 0;               // プログレスの処理値（ファイルコピー４、モニター用）      
                iProValMoni.iProFileDel = 0;               // プログレスの処理値（ファイル削除、モニター用）
                iProValMoni.iProFolDel = 0;                // プログレスの処理値（フォルダ削除、モニター用）
                StatusBuf(0, "");

                // 戻り値処理状態
                // 強制停止フラグ
                bTerm = false;                  // 強制停止フラグ    
                bMirrorTerm = false;            // Mirrorループ停止フラグ

                // フォルダのコピー要否引数 
                sourcePath = DropSegmentDots(sSolPathChk);
                destinationPath = DropSegmentDots(sDesPathChk);
                StatusBuf(0, "ファイル情報収集中...");

            // 作成ファイルリスト
                // 作成ファイルリスト変数初期化
                htSourceFile.Clear();
                htDestinationFile.Clear();
                htFileNo.Clear();
                iTbCnt = 0;                     // ファイル登録数
                // A missing target folder stays missing and is reported as a folder not found,
                // rather than being created.
                bMakeFolderFlag = false;        // フォルダ未作成

                // 作成テーブル処理
                Thread thMkeFilTbl = new Thread(new ThreadStart(thMakeFileTable));
                // Only the source tree is scanned. The delete tables and iDelTbCnt are not rebuilt
                // and keep whatever the last MirrorCopy left.
                thMkeFilTbl.Start();

                // ファイル作成時のＹｉｅｌｄ
                while (true)
                {
                    if (thMkeFilTbl.ThreadState == ThreadState.Stopped)
                    {
                        break;
                    }
                    Application.DoEvents();
                }

                // ファイル作成時の強制停止処理
                if (bTerm == true)
                {
                    StatusBuf(0, "全スレッド停止.");
                    bExecuted = false;
                    return (bErr == false);
                }
            // 戻り値処理情報（作成テーブル・削除リストテーブル） ループ判定に利用
            // コピーファイル数－初期値
                for (int i = 0; i < 4; i++)
                {
                    iProCopyMax[i] = (iTbCnt / 4);
                }
                iProCopyMax[3] += iTbCnt % 4;
                // Without a target scan, these maxima come from the previous MirrorCopy, or are
                // zero if none ran.
                iProFileDelMax = iDelTbCnt;              // プログレスの処理値（ファイル削除）
                iProFolDelMax = iDelTbCnt;               // プログレスの処理値（フォルダ削除）

            // ベリファイ処理
                StatusBuf(0, "ベリファイ開始...");

                // 更新ファイルのリスト作成
                // 戻り値処理情報（作成テーブル＋リスト熟度） ０からはじめるループインターバルバリアブル
                int iCnt = 0;

                iFileTotalCntAll = htFileNo.Count;     // コピー予定総数
                iProVal.iProCopyAll = 0;                // プログレスの処理値（ファイルコピー・総数）

                // From here on, Progress reports verification as copy progress on the same bars.
                bProEnable = true;                      // プログレスバー取得要否

                while(true)
                {
                    // 処理終了時ＰＲＯ設定値初期化
                    iProVal.iProCopy[0] = 0;
                    iProVal.iProCopy[1] = 0;
                    iProVal.iProCopy[2] = 0;    
                    iProVal.iProCopy[3] = 0;

                    // 再コピー判定
                    if (iCnt != 0)
                    {
                        // 従来と比較してリストに再編が生じる場合は再構成する
                        // テーブルナンバー取得用変数
                        int iReTableNo = 0;
                        Hashtable htRisetHashtable = new Hashtable();
                        htRisetHashtable.Clear();
                        // Same renumbering as in MirrorCopy, so the ranges below cover only
                        // entries still unchecked.
                        for (int i = 0; i < (htSourceFile.Count + 1); i++)
                        {
                            if (htFileNo.ContainsKey(i))
                            {
                                htRisetHashtable.Add(iReTableNo, htFileNo[i]);
                                iReTableNo++;
                            }
                        }
                        htFileNo.Clear();
                        for (int i = 0; i < iReTableNo; i++)
                        {
                            htFileNo.Add(i, htRisetHashtable[i]);
                        }
                        StatusBuf(0, "ファイル情報の再編実行.");
                    }
                    iCnt++; // ループインターバル加算

                    // ベリファイ予定数の再設定
                    iFileTotalCnt = htFileNo.Count;         // ベリファイ予定総数
                    for (int i = 0; i < 4; i++)
                    {
                        iProCopyMax[i] = (iFileTotalCnt / 4);
                    }
                    iProCopyMax[3] += iFileTotalCnt % 4;        // プログレスの最大値（ファイルベリファイ１～４）

                    StatusBuf(0, "ベリファイ実行中...");

                    Thread thVTh1 = new Thread(new ParameterizedThreadStart(thVerify));
                    Thread thVTh2 = new Thread(new ParameterizedThreadStart(thVerify));
                    Thread thVTh3 = new Thread(new ParameterizedThreadStart(thVerify));
                    Thread thVTh4 = new Thread(new ParameterizedThreadStart(thVerify));

                    thVTh1.Priority = ThreadPriority.Normal;
                    thVTh2.Priority = ThreadPriority.Normal;
                    thVTh3.Priority = ThreadPriority.Normal;
                    thVTh4.Priority = ThreadPriority.Normal;

                    // Verify threads take the same ranges as copy workers, without an overwrite
                    // flag.
                    object[] objPara1 = new object[] { 0, (iFileTotalCnt / 4), 0 };
                    thVTh1.Start(objPara1);

                    object[] objPara2 = new object[] { (iFileTotalCnt / 4), (iFileTotalCnt / 4) * 2, 1 };
                    thVTh2.Start(objPara2);

                    object[] objPara3 = new object[] { (iFileTotalCnt / 4) * 2, (iFileTotalCnt / 4) * 3, 2 };
                    thVTh3.Start(objPara3);

                    object[] objPara4 = new object[] { (iFileTotalCnt / 4) * 3, iFileTotalCnt, 3 };
                    thVTh4.Start(objPara4);

                    while (true)
                    {
                        if ((thVTh1.ThreadState == ThreadState.Stopped) || (thVTh2.ThreadState == ThreadState.Stopped) || (thVTh3.ThreadState == ThreadState.Stopped) || (thVTh4.ThreadState == ThreadState.Stopped))
                        {
                            break;
                        }
                        // スレッドループ中のＥａｓｙフレーム文のＯＮ／ＯＦＦ
                        Application.DoEvents();
                    }

                    // 変更ファイル（一時ファイル）の場合は直ぐに引き上げる
                    if (htFileNo.Count > 8)
                    {
                        // Same rebalancing rule as in MirrorCopy: above eight remaining entries,
                        // the other workers stop early and the rest is split again.
                        bMirrorTerm = true;
                    }
                    thVTh1.Join();
                    thVTh2.Join();
                    thVTh3.Join();
                    thVTh4.Join();
                    bMirrorTerm = false;

                    // ベリファイの強制停止処理
                    if (bTerm == true)
                    {
                        break;
                    }
                    
                    // ＨａｓｈＴａｂｌｅ ｃｏｕｎｔ設定値
                    if ((htFileNo.Count == 0) || (bErr == true))
                    {
                        // The loop ends on an empty list or an unexpected failure, and otherwise
                        // runs another pass.
                        break;
                    }
                }
            // 完了メッセージ作成
                StatusBuf(0, "全スレッド停止.");
            
            // 処理状態　戻り値設定
                bExecuted = false;              // 実行中フラグ
                if (bErr == true)
                {
                    // False only after an unexpected failure; mismatches show up in NotMacthFiles
                    // and in the error count, not in the result.
                    return false;
                }

                return true;
            }   // 現状 ＯＫ 23/02/17


        //------------------------ MirrorCopy関連の関数 --------------------------
            /// <summary>JOB PE 用フォルダミラーハッシュテーブルファイル取得処理（マルチスレッド対応設計）</summary>
            private void thMakeFileTable()
            {
                // 引数エラー判定
                if ((sourcePath == "") || (destinationPath == ""))
                {
                    // Both paths come from the fields set by the caller before the thread started.
                    return;
                }

                try
                {
                    // ソースフォルダとターゲットフォルダのフルパスを格納する
                    Queue sourceFolders = new Queue();
                    // Two queues kept in step: every dequeue takes a source folder and the target
                    // folder it maps to, giving a breadth-first walk of the source tree.
                    Queue destinationFolders = new Queue();

                    sourceFolders.Enqueue(sourcePath);       // フィールド変数 sourcePathを格納
                    destinationFolders.Enqueue(destinationPath); // フィールド変数 destinationPath を格納

                    //작업 폴더가 없어질 때 까지 계속합니다.
                    while (sourceFolders.Count > 0)
                    {
                        // コピー元
                        DirectoryInfo diSource = new DirectoryInfo((string)sourceFolders.Dequeue());
                        // コピー先
                        DirectoryInfo diDestination = new DirectoryInfo((string)destinationFolders.Dequeue());

                        // ファイルリストテーブルの作成
                        try
                        {
                            // Only the files directly in this folder; subfolders are queued below.
                            // Keys are handed out in the order files are met, starting at 0.
                            foreach (FileInfo FiCopyFile in diSource.GetFiles())
                            {
                                lock (htSourceFile) { htSourceFile[iTbCnt] = diSource.FullName + @"\" + FiCopyFile.Name; }     // 構造体データ配置

                                lock (htDestinationFile) { htDestinationFile[iTbCnt] = diDestination.FullName + @"\" + FiCopyFile.Name; }     // 構造体データ配置

                                // Each file starts as pending work under its own key.
                                lock (htFileNo) { htFileNo.Add(iTbCnt, iTbCnt); }     // 構造体データ配置

                                lock (sFilTbl) { sFilTbl = (string)htSourceFile[iTbCnt]; }     // モニター用

                                // Raised only after the entry is stored in all three tables.
                                Interlocked.Increment(ref iTbCnt);
                            }
                        }
                        // ファイル作成時例外
                        catch (Exception e)
                        {
                            // An unreadable source folder is logged on slot 1 and marks the scan
                            // incomplete. The continue also bypasses the subfolder listing, so the
                            // folder's whole subtree is skipped.
                            StatusBuf(1, "[Error]" + e.Message);
                            ErrInfo(e.Message);
                            bScanErr = true;
                            continue;
                        }

                        // Subfolders are queued with a target path built from the target folder
                        // plus the same name.
                        foreach (DirectoryInfo di in diSource.GetDirectories())
                        {
                            sourceFolders.Enqueue(di.FullName);
                            destinationFolders.Enqueue(diDestination.FullName + @"\" + di.Name);

                            // フォルダの中にファイルが存在しなければコピー先にフォルダ作成（コピー時とベリファイ時判定）
                            int iFileCnt = 0;
                            if (Directory.Exists(diSource.FullName + @"\" + di.Name))
                            {
                                try
                                {
                                    // Counts files directly in the subfolder, not deeper, so a
                                    // folder holding only subfolders counts 0.
                                    iFileCnt = Directory.GetFiles(diSource.FullName + @"\" + di.Name, "*", SearchOption.TopDirectoryOnly).Length;
                                }
                                // ファイル作成時例外
                                catch (Exception e)
                                {
                                    StatusBuf(1, "[Error]" + e.Message);
                                    ErrInfo(e.Message);
                                    // -1 keeps the folder from being created when its contents
                                    // could not be read.
                                    iFileCnt = -1;
                                }

                            }
                            // Folders with files get created by the copy workers when the first
                            // file goes in. This branch covers folders with none, and only during
                            // MirrorCopy.
                            if ((iFileCnt == 0) && (!Directory.Exists(diDestination.FullName + @"\" + di.Name)) && (bMakeFolderFlag))
                            {
                                Directory.CreateDirectory(diDestination.FullName + @"\" + di.Name);
                            }
                        }

                        // スレッド強制停止
                        if (bTerm == true)
                        {
                            // Stops between folders; files already recorded stay in the tables.
                            bExecuted = false;
                            return;
                        }
                    }
                }
                // ファイル作成時例外
                catch (Exception e)
                {
                    ErrInfo(e.Message);
                    // A failure outside a single file listing, such as a subfolder listing or
                    // folder creation, ends the scan and marks the run failed.
                    bErr = true;
                }
                return;
            }   // 信頼性チェック無し
            /// <summary>
            /// Mirror削除リストファイル取得
            /// フォルダ名に“\”を加えてミラーリングの対象となるフォルダのみ削除対象とする
            /// </summary>
            private void thMakeDelFileTable()
            {
                // 引数エラー判定
                if ((sourcePath == "") || (destinationPath == ""))
                {
                    // Same guard as the source scan; both read the fields set before the threads
                    // started.
                    return;
                }
                try
                {
                    // ディレクトリーのリストを作成
                    if (!Directory.Exists(destinationPath))
                    {
                        // The walk starts from the target root, so the root must exist. Creating
                        // it here also gives the copy phase its root.
                        Directory.CreateDirectory(destinationPath);
                    }

                    Queue sourceFolders = new Queue();
                    Queue destinationFolders = new Queue();
                    sourceFolders.Enqueue(sourcePath);       // フィールド変数 sourcePath を格納
                    destinationFolders.Enqueue(destinationPath); // フィールド変数 destinationPath を格納

                    //ディレクトリーの数だけ繰り返し続ける
                    while (sourceFolders.Count > 0)
                    {
                        // The walk follows the target tree, pairing each target folder with the
                        // source folder of the same relative path.
                        string sPathSource = (string)sourceFolders.Dequeue();
                        string sPathDestination = (string)destinationFolders.Dequeue();

                        // ハッシュテーブルの作成
                        // The trailing backslash makes Path.GetDirectoryName in thFileDelete
                        // return the folder itself. For file entries it returns the containing
                        // folder, so both kinds take part in the folder pass.
                        lock (htDelSourFile) { htDelSourFile[iDelTbCnt] = sPathSource + @"\"; }     // 削除ファイルリスト データ配置

                        lock (htDelDestFile) { htDelDestFile[iDelTbCnt] = sPathDestination + @"\"; }     // 削除ファイルリスト データ配置

                        // カウント処理
                        Interlocked.Increment(ref iDelTbCnt);

                        // 各フォルダ取得時例外
                        DirectoryInfo diSource;
                        DirectoryInfo diDestination;
                        try
                        {
                            // コピー元ソースフォルダ＆コピー先ターゲットフォルダーに対応する DirectoryInfo オブジェクトを作成
                            diSource = new DirectoryInfo(sPathSource);
                            diDestination = new DirectoryInfo(sPathDestination);
                        }
                        catch (Exception e)
                        {
                            // Logged on slot 2 and skipped. Unlike the source scan, this does not
                            // mark the scan incomplete.
                            StatusBuf(2, "[Error]" + e.Message);
                            ErrInfo(e.Message);
                            continue;
                        }


                        // ファイル削除リストテーブルの作成
                        try
                        {
                            // Each file directly in the target folder is recorded with the source
                            // path it would have, so thFileDelete can look that path up in
                            // htSourceFile.
                            foreach (FileInfo FiCopyFile in diDestination.GetFiles())
                            {
                                lock (htDelSourFile) { htDelSourFile[iDelTbCnt] = diSource.FullName + @"\" + FiCopyFile.Name; }     // 削除ファイルリスト データ配置

                                lock (htDelDestFile) { htDelDestFile[iDelTbCnt] = diDestination.FullName + @"\" + FiCopyFile.Name; }     // 削除ファイルリスト データ配置

                                // モニター用
                                lock (sDelTbl) { sDelTbl = (string)htDelDestFile[iDelTbCnt]; }     // 構造体データ配置

                                Interlocked.Increment(ref iDelTbCnt);
                                if (bTerm == true)
                                {
                                    // A stop request ends the walk in the middle of a folder.
                                    return;
                                }
                            }
                        }
                        // ファイル例外
                        catch (Exception e)
                        {
                            StatusBuf(2, "[Error]" + e.Message);
                            ErrInfo(e.Message);
                            continue;
                        }

                        
                        // 子フォルダも存在すればその情報も同様のチェック
                        foreach (DirectoryInfo di in diDestination.GetDirectories())
                        {
                            // Subfolders come from the target side, so target folders with no
                            // source counterpart are visited too; those are the ones thFileDelete
                            // removes.
                            sourceFolders.Enqueue(diSource.FullName + @"\" + di.Name);
                            destinationFolders.Enqueue(di.FullName);
                        }

                        // スレッド強制停止
                        if (bTerm == true)
                        {
                            bExecuted = false;
                            return;
                        }

                    }
                }
                // ファイル削除リストテーブル作成機構処理例外
                catch (Exception e)
                {
                    ErrInfo(e.Message);
                    // A failure while listing subfolders or creating the root ends the walk and
                    // marks the run failed.
                    bErr = true;
                }
                return;
            }   // 信頼性チェック無し
            /// <summary>ファイルコピー実行処理</summary>
            /// <param name="objPara">コピー処理にて使用する引数（ハッシュテーブルＮｏ３箇所、スレッド番号）</param>
            private void thMirrorCopy(object objPara)
            {
                // コピーしたファイル名取得用
                string sCopiedFile = "";

                // スレッドへの受け渡し用パラメータ変数
                int iStart = 0;
                int iEnd = 0;
                int iTh = 0;
                //新たに追加された値
                bool bOverWrite = false;
                // スレッドへの受け渡し用パラメータポインター
                object[] objPara2;
                // The argument is the array built by MirrorCopy: start key, end key (exclusive),
                // worker number 0 to 3, and the overwrite rule.
                objPara2 = (object[])objPara;
                iStart = (int)objPara2[0];
                iEnd = (int)objPara2[1];
                iTh = (int)objPara2[2];
                bOverWrite = (bool)objPara2[3];

                // 各スレッド処理
                try
                {
                    for (int i = iStart; i < iEnd; i++)
                    {
                        // プログレスの処理値
                        Interlocked.Increment(ref iProVal.iProCopy[iTh]);        // 各スレッドのコピー処理値
                        // Counted before any work, so skipped and failed entries advance the bars
                        // too.
                        Interlocked.Increment(ref iProVal.iProCopyAll);          // コピー実施全ファイル数

                        // プログレスの処理値（モニター用）
                        Interlocked.Increment(ref iProValMoni.iProCopy[iTh]);    // 各スレッドのコピー処理値


                        // Parent folders of the source and target file; htFileNo[i] gives the key
                        // into both path tables.
                        DirectoryInfo diFrom = new DirectoryInfo(Path.GetDirectoryName((string)htSourceFile[htFileNo[i]]));
                        DirectoryInfo diTo = new DirectoryInfo(Path.GetDirectoryName((string)htDestinationFile[htFileNo[i]]));
                        // フォルダ作成ルーチン　基本フォルダは作成されているのでファイルコピー先が存在しない場合のみ
                        if (!diTo.Exists)
                        {
                            // The target folder is made here when a file is the first to go into
                            // it. Its attributes and times are then copied from the source folder.
                            diTo.Create();
                            // Refresh reloads the folder information cached before Create, before
                            // the setters below run.
                            diTo.Refresh();
                            diTo.Attributes = diFrom.Attributes;
                            diTo.CreationTime = diFrom.CreationTime;
                            diTo.LastAccessTime = diFrom.LastAccessTime;
                            diTo.LastWriteTime = diFrom.LastWriteTime;

                        }

                        // コピー元ファイルの日付
                        DateTime dtSourceLastWriteTime;
                        // コピー元ファイルの存在チェック
                        if (File.Exists((string)htSourceFile[htFileNo[i]]) == true)
                        {
                            // コピー元ファイルの日付
                            dtSourceLastWriteTime = File.GetLastWriteTime((string)htSourceFile[htFileNo[i]]);
                        }
                        else
                        {
                            // The source file vanished after the scan: it is logged, dropped from
                            // the work list and not retried.
                            StatusBuf(iTh, "[Error]" + Path.GetFileName((string)htSourceFile[htFileNo[i]]) + " -> File not found.");
                            ErrInfo("File not found. '" + Path.GetFileName((string)htSourceFile[htFileNo[i]]) + "'");

                            // ファイル削除リストテーブル データ配置（ターゲットのみ）
                            lock (htFileNo) { htFileNo.Remove(i); }
                            continue;
                        }

                        // コピー先ファイルの存在チェック
                        if (File.Exists((string)htDestinationFile[htFileNo[i]]) == true)
                        {
                            // コピー先ファイルの日付
                            DateTime dtDestinationLastWriteTime = File.GetLastWriteTime((string)htDestinationFile[htFileNo[i]]);

                            // コピー判定注目ポイント
                            // コピー元の日付が新しいもの
                            // 変更なら差異が出れば全部コピー
                            if (((dtSourceLastWriteTime > dtDestinationLastWriteTime)&&!bOverWrite)||((dtSourceLastWriteTime!=dtDestinationLastWriteTime)&& bOverWrite!=false))
                            {
                                try
                                {
                                    // 一時ファイル作成タイミング注意
                                    if (File.Exists((string)htSourceFile[htFileNo[i]]) == true)
                                    {
                                        sCopiedFile = (string)htSourceFile[htFileNo[i]];        // copied file name for exception
                                        // Overwrite is allowed because the target exists. The pair
                                        // is then recorded for a later copy-only verification.
                                        File.Copy((string)htSourceFile[htFileNo[i]], (string)htDestinationFile[htFileNo[i]], true);
                                        Interlocked.Increment(ref iUpDate);     // 戻り値処理情報（更新数）
                                        lock (lstCopyFiles) { lstCopyFiles.Add(new string[] { (string)htSourceFile[htFileNo[i]], (string)htDestinationFile[htFileNo[i]] }); }     // ベリファイ用 v2.0.1.7

                                        StatusBuf(iTh, Path.GetFileName(sCopiedFile) + " -> Renewal");
                                    }
                                }
                                // ファイル作成時スレッド例外（スレッド強制停止）
                                catch (ThreadAbortException)
                                {
                                    StatusBuf(iTh, "[Stop renewal]: " + Path.GetFileName(sCopiedFile) + " -> Renewal");
                                }
                                // ファイル作成時例外
                                catch (Exception e)
                                {
                                    StatusBuf(iTh, "[Error]" + Path.GetFileName(sCopiedFile) + " -> Renewal");
                                    // A failed overwrite is recorded with its source path and
                                    // dropped, so the next pass does not retry it.
                                    lock (lstCopyErrFile) { lstCopyErrFile.Add(sCopiedFile); }       // コピーエラーファイル名設定
                                    ErrInfo(e.Message + " '" + Path.GetFileName(sCopiedFile) + "'");
                                    lock (htFileNo) { htFileNo.Remove(i); }
                                    continue;
                                }
                            }
                            else
                            {
                                // An unchanged file is only reported; it is removed from the list
                                // like a copied one.
                                StatusBuf(iTh, "[Skip]" + Path.GetFileName((string)htDestinationFile[htFileNo[i]]));
                            }
                        }
                        else
                        {
                            try
                            {
                                sCopiedFile = (string)htSourceFile[htFileNo[i]];        // copied file name for exception
                                // No overwrite here, because the target was missing at the check.
                                // If it appears before the copy, File.Copy throws and the entry
                                // goes to the error branch.
                                File.Copy((string)htSourceFile[htFileNo[i]], (string)htDestinationFile[htFileNo[i]]);
                                Interlocked.Increment(ref iCopy);       // 戻り値処理情報（コピー数）
                                lock (lstCopyFiles) { lstCopyFiles.Add(new string[] { (string)htSourceFile[htFileNo[i]], (string)htDestinationFile[htFileNo[i]] }); }     // ベリファイ用 v2.0.1.7

                                StatusBuf(iTh, Path.GetFileName(sCopiedFile) + " -> Copy");
                            }
                            // ファイル作成時スレッド例外（スレッド強制停止）
                            catch (ThreadAbortException)
                            {
                                StatusBuf(iTh, "[Stop copy]: " + Path.GetFileName(sCopiedFile) + " -> Copy");
                                continue;
                            }
                            // ファイル作成時例外
                            catch (Exception e)
                            {
                                StatusBuf(iTh, "[Error]" + Path.GetFileName(sCopiedFile) + " -> Copy");
                                // A failed new-file copy is recorded and dropped, like a failed
                                // overwrite.
                                lock (lstCopyErrFile) { lstCopyErrFile.Add(sCopiedFile); }    // コピーエラーファイル名設定
                                ErrInfo(e.Message + " '" + Path.GetFileName(sCopiedFile) + "'");
                                lock (htFileNo) { htFileNo.Remove(i); }
                                continue;
                            }
                        }
                        // 該当件数処理済み　ハッシュテーブル削除
                        lock (htFileNo) { htFileNo.Remove(i); }

                        // 変更ファイル（一時ファイル）の場合は直ぐに引き上げる
                        if (bMirrorTerm == true)
                        {
                            // Set by MirrorCopy when another worker finished first. Leaving now
                            // lets the remaining entries be split again.
                            break;
                        }
                        // スレッド強制停止
                        if (bTerm == true)
                        {
                            // A stop request ends this worker after the current file.
                            bExecuted = false;
                            break;
                        }

                    }
                }
                // スレッド強制停止用ＣＡＴＣＨ
                catch (ThreadAbortException)
                {
                    // Reached when the thread is aborted; the worker's status slot names which one
                    // stopped.
                    StatusBuf(iTh, "スレッド No." + (iTh + 1).ToString() + " 強制停止.");
                }
                // 処理状態　戻り値設定
                catch (Exception e)
                {
                    ErrInfo(e.Message);
                    // An unexpected failure marks the run failed and asks the other threads to
                    // stop.
                    bErr = true;
                    bTerm = true;
                }
                return;
            }   // 信頼性チェック済み 文字異常処理　例外常駐

        //--------------------Verify 関連の関数 -------------------------
            /// <summary>ファイルベリファイ実行処理</summary>
            /// <param name="objPara">ベリファイ処理にて使用する引数（ハッシュテーブルＮｏ２箇所、スレッド番号）</param>
            private void thVerify(object objPara)
            {
                // ベリファイしたファイル名取得用
                string sVerifiedFile = "";

                // スレッドへの受け渡し用パラメータ変数
                int iStart = 0;
                int iEnd = 0;
                int iTh = 0;
                // スレッドへの受け渡し用パラメータポインター
                object[] objPara2;
                // Same array layout as for copying, minus the overwrite rule: start key, end key
                // (exclusive) and worker number.
                objPara2 = (object[])objPara;
                iStart = (int)objPara2[0];
                iEnd = (int)objPara2[1];
                iTh = (int)objPara2[2];

                // 各スレッド処理
                try
                {
                    for (int i = iStart; i < iEnd; i++)
                    {
                        // プログレスの処理値
                        Interlocked.Increment(ref iProVal.iProCopy[iTh]);        // 各スレッドのコピー処理値
                        // As in copying, counted before the entry is examined.
                        Interlocked.Increment(ref iProVal.iProCopyAll);          // コピー実施全ファイル数

                        // プログレスの処理値（モニター用）
                        Interlocked.Increment(ref iProValMoni.iProCopy[iTh]);    // 各スレッドのコピー処理値

                        DirectoryInfo diFrom = new DirectoryInfo(Path.GetDirectoryName((string)htSourceFile[htFileNo[i]]));
                        DirectoryInfo diTo = new DirectoryInfo(Path.GetDirectoryName((string)htDestinationFile[htFileNo[i]]));
                        bool bCopied;

                        if (bCopyOnly == true)
                        {
                            if (lstCopyFiles.Count != 0)
                            {
                            // Copy-only mode searches the copy list linearly by source path, so n
                            // entries against m copied files cost up to n times m comparisons.
                            // Entries not found are dropped unchecked.
                            bCopied = false;
                            // モードがＣｏｐｙの場合は、ファイル比較ハッシュテーブルより削除
                            for (int j = 0; j < lstCopyFiles.Count; j++)
                            {
                                if ((string)htSourceFile[htFileNo[i]] == lstCopyFiles[j][0])
                                {
                                    bCopied = true;
                                    break;
                                }
                            }
                                if (bCopied != true)
                                {
                                    lock (htFileNo) { htFileNo.Remove(i); }
                                    continue;
                                }
                            }
                            else
                            {
                                // With an empty copy list nothing was copied, so in copy-only mode
                                // every entry is dropped and the run reports no mismatches.
                                lock (htFileNo) { htFileNo.Remove(i); }
                                continue;
                            }
                        }
                        // フォルダチェック （共通指定フォルダのチェック用）
                        if (diFrom.Exists == false)
                        {
                            // A missing source folder ends this worker's range for the pass; the
                            // rest of its entries stay pending for the next pass.
                            StatusBuf(iTh, "[Error]" + Path.GetDirectoryName((string)htSourceFile[htFileNo[i]]) + " -> Folder not found.");
                            ErrInfo("Folder not found. '" + Path.GetDirectoryName((string)htSourceFile[htFileNo[i]]) + "'");
                            lock (htFileNo) { htFileNo.Remove(i); }
                            break;
                        }

                        if (diTo.Exists == false)
                        {
                            // A missing target folder ends the range the same way. It is logged as
                            // an error but not added to NotMacthFiles.
                            StatusBuf(iTh, "[Error]" + Path.GetDirectoryName((string)htDestinationFile[htFileNo[i]]) + " -> Folder not found.");
                            ErrInfo("Folder not found. '" + Path.GetDirectoryName((string)htDestinationFile[htFileNo[i]]) + "'");
                            lock (htFileNo) { htFileNo.Remove(i); }
                            break;
                        }

                        // ベリファイチェック     （ファイルチェック）
                        try
                        {
                            // Source file gone since the scan: it is logged and dropped, not
                            // counted as a mismatch.
                            if (File.Exists((string)htSourceFile[htFileNo[i]]) == false)
                            {
                                StatusBuf(iTh, "[Error]" + Path.GetFileName((string)htSourceFile[htFileNo[i]]) + " -> File not found.");
                                ErrInfo("File not found. '" + Path.GetFileName((string)htSourceFile[htFileNo[i]]) + "'");
                                lock (htFileNo) { htFileNo.Remove(i); }
                                continue;
                            }

                            if (File.Exists((string)htDestinationFile[htFileNo[i]]) == false)
                            {
                                StatusBuf(iTh, "[Error]" + Path.GetFileName((string)htDestinationFile[htFileNo[i]]) + " -> File not found.");
                                // A missing target file is a mismatch and is listed in
                                // NotMacthFiles.
                                lock (lstVerifyErrFile) { lstVerifyErrFile.Add((string)htDestinationFile[htFileNo[i]]); }   // v2.0.1.7 ベリファイエラーファイル名設定
                                ErrInfo("File not found. '" + Path.GetFileName((string)htDestinationFile[htFileNo[i]]) + "'");
                                lock (htFileNo) { htFileNo.Remove(i); }
                                continue;
                            }

                            sVerifiedFile = (string)htDestinationFile[htFileNo[i]];        // verified file name for exception
                            // The mode comes from VerifyMode. A false result adds the target path
                            // to the mismatch list and raises the error count.
                            if (VerifyFiles((string)htSourceFile[htFileNo[i]], (string)htDestinationFile[htFileNo[i]], sVerifyMode) == false)
                            {
                                StatusBuf(iTh, Path.GetFileName((string)htDestinationFile[htFileNo[i]]) + " -> Verify fail.");
                                lock (lstVerifyErrFile) { lstVerifyErrFile.Add((string)htDestinationFile[htFileNo[i]]); }   // v2.0.1.7 ベリファイエラーファイル名設定
                                Interlocked.Increment(ref iErrCnt);     // Copy Error
                            }
                            else
                            {
                                StatusBuf(iTh, Path.GetFileName((string)htDestinationFile[htFileNo[i]]) + " -> Verify pass.");
                            }
                        }
                        // ファイル作成時スレッド例外（スレッド強制停止）
                        catch (ThreadAbortException)
                        {
                            StatusBuf(iTh, "[Stop verify]: " + Path.GetFileName(sVerifiedFile) + " -> Verify");
                        }
                        // ファイル作成時例外
                        catch (Exception e)
                        {
                            StatusBuf(iTh, "[Error]" + Path.GetFileName(sVerifiedFile) + " -> Verify");
                            // An exception during comparison, such as a file that cannot be
                            // opened, also counts as a mismatch.
                            lock (lstVerifyErrFile) { lstVerifyErrFile.Add(sVerifiedFile); }    // v2.0.1.7 ベリファイエラーファイル名設定
                            ErrInfo(e.Message + " '" + Path.GetFileName(sVerifiedFile) + "'");
                            lock (htFileNo) { htFileNo.Remove(i); }
                            continue;
                        }
                        // 該当件数処理済み　ハッシュテーブル削除
                        lock (htFileNo) { htFileNo.Remove(i); }

                        // 変更ファイル（一時ファイル）の場合は直ぐに引き上げる
                        if (bMirrorTerm == true)
                        {
                            // Same early exit as the copy workers, so the remaining entries can be
                            // split again.
                            break;
                        }
                        // スレッド強制停止
                        if (bTerm == true)
                        {
                            bExecuted = false;
                            break;
                        }

                    }
                }
                // スレッド強制停止用ＣＡＴＣＨ
                catch (ThreadAbortException)
                {
                    StatusBuf(iTh, "スレッド No." + (iTh + 1).ToString() + " 強制停止.");
                }
                // 処理状態　戻り値設定
                catch (Exception e)
                {
                    ErrInfo(e.Message);
                    // An unexpected failure marks the run failed and asks the other verify threads
                    // to stop.
                    bErr = true;
                    bTerm = true;
                }
                return;
            }   // 信頼性チェック済み 文字異常処理　例外常駐

        //----------------------- share関連の関数 ----------------------------
            /// <summary>ファイル削除処理</summary>
            private void thFileDelete()
            {
                // コピー元のフォルダ名、削除したフォルダ名
                string sSourceFol = "";
                string sDelFol = "";

                try
                {
                    // Both passes step over every key of the delete tables, which the target scan
                    // filled from 0 to iDelTbCnt-1.
                    int iDelCount = htDelDestFile.Count;
                    Hashtable htFolName = new Hashtable();
                    htFolName.Clear();

                    for (int i = 0; i < iDelCount; i++)
                    {
                        // プログレスの処理値（モニター用）
                        Interlocked.Increment(ref iProVal.iProFolDel);

                        // For a folder entry, whose path ends in a backslash, this gives the
                        // folder itself; for a file entry, its containing folder. So
                        // "D:\Backup\Old\" and "D:\Backup\Old\a.txt" both give "D:\Backup\Old".
                        sSourceFol = Path.GetDirectoryName((string)htDelSourFile[i]);
                        sDelFol = Path.GetDirectoryName((string)htDelDestFile[i]);

                        // htFolName holds source folders already handled, so later entries from the
                        // same folder skip the disk checks. Subfolders of a removed folder fail
                        // the Directory.Exists test because the recursive delete already took
                        // them.
                        if (!htFolName.ContainsKey(sSourceFol) && !Directory.Exists(sSourceFol) && Directory.Exists(sDelFol))
                        {
                            // 処理をしたファイル情報モニター
                            // モニター用
                            lock (sFolDel) { sFolDel = sDelFol; }    // Folder delete

                            try
                            {
                                // 削除予定フォルダのフォルダ作成処理
                                DirectoryInfo diFol = new DirectoryInfo(sFolDel);
                                // Read-only flags are cleared through the whole folder first,
                                // since recursive deletion fails on read-only files.
                                AttributeNormalChange(diFol);

                                // フォルダ削除
                                diFol.Delete(true);
                                htFolName[sSourceFol] = "DEL";

                                // A removed folder counts once in iDelete, whatever it contained.
                                Interlocked.Increment(ref iDelete);
                                StatusBuf(3, Path.GetFileName(sFolDel) + " -> Folder delete");
                            }
                            // ファイル削除時スレッド例外（スレッド強制停止）
                            catch (ThreadAbortException)
                            {
                                StatusBuf(3, "[Folder delete stop]: " + Path.GetFileName(sFolDel) + " -> Folder delete");
                            }
                            // ファイル削除時例外
                            catch (Exception e)
                            {
                                ErrInfo(e.Message);
                                StatusBuf(3, "[Error]" + Path.GetFileName(sFolDel) + " -> Folder delete");
                                // Failures are listed in ErrFileName as a message naming the
                                // folder, and the pass moves on.
                                lock (lstCopyErrFile) { lstCopyErrFile.Add("Folder Delete failure '" + sFolDel + "'"); }              // v2.0.1.7 削除エラーファイル名設定
                                continue;
                            }
                        }

                        // スレッド強制停止
                        if (bTerm == true)
                        {
                            bExecuted = false;
                            return;
                        }
                    }

                    // Second pass: single files whose source is not in the scanned source table.
                    // Folder entries end in a backslash, so File.Exists rejects them, and files
                    // inside folders removed above no longer exist.
                    for (int i = 0; i < iDelCount; i++)
                    {
                        // プログレスの処理値（モニター用）
                        Interlocked.Increment(ref iProVal.iProFileDel);

                        // ContainsValue scans every source entry, so this pass costs about one
                        // full scan of htSourceFile per delete entry. The test compares exact path
                        // strings.
                        if ((!htSourceFile.ContainsValue(htDelSourFile[i])) && File.Exists((string)htDelDestFile[i]))  // htDelSourceは削除リスト（削除=true）
                        {
                            // 処理をしたファイル情報モニター
                            // モニター用
                            lock (sFilDel) { sFilDel = (string)htDelDestFile[i]; }    // File delete
                           
                            try
                            {
                                // 削除対処ファイルの属性変更
                                FileInfo fiDelete = new FileInfo(sFilDel);

                                if ((fiDelete.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                {
                                    // A read-only file is made Normal first, so Delete does not
                                    // refuse it.
                                    fiDelete.Attributes = FileAttributes.Normal;
                                }

                                // ファイル削除
                                fiDelete.Delete();

                                Interlocked.Increment(ref iDelete);
                                StatusBuf(3, Path.GetFileName(sFilDel) + " -> File delete");
                            }
                            // ファイル削除時スレッド例外（スレッド強制停止）
                            catch (ThreadAbortException)
                            {
                                StatusBuf(3, "[File delete stop]: " + Path.GetFileName(sFilDel) + " -> File delete");
                            }
                            // ファイル削除時例外
                            catch (Exception e)
                            {
                                ErrInfo(e.Message);
                                StatusBuf(3, "[Error]" + Path.GetFileName(sFilDel) + " -> File delete");
                                // Recorded like a folder failure, with a message naming the target
                                // file.
                                lock (lstCopyErrFile) { lstCopyErrFile.Add("File Delete failure '" + sFilDel + "'"); }              // v2.0.1.7 削除エラーファイル名設定
                                continue;
                            }    
                        }

                        // スレッド強制停止
                        if (bTerm == true)
                        {
                            bExecuted = false;
                            return;
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrInfo(e.Message);
                    // Any other failure ends deletion and marks the run failed. MirrorCopy still
                    // runs a copy pass, then returns false.
                    bErr = true;
                }
                return;
            }   // 信頼性チェック処理1/2/17 

            /// <summary>不要ファイル削除処理中属性変更（フォルダ）／関数埋め込みでスレッド処理可能</summary>
            private static void AttributeNormalChange(DirectoryInfo diFol)
            {
                // フォルダの属性変更
                if ((diFol.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // Normal replaces all attributes, so a read-only folder also loses any hidden
                    // or system flag it had.
                    diFol.Attributes = FileAttributes.Normal;
                }

                // フォルダ内ファイルの属性変更
                foreach (FileInfo fiChgAttribute in diFol.GetFiles())
                {
                    if ((fiChgAttribute.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        fiChgAttribute.Attributes = FileAttributes.Normal;
                    }
                }

                // フォルダに存在するフォルダから、またファイル属性変更を処理
                foreach (DirectoryInfo di in diFol.GetDirectories())
                {
                    // Recurses into every subfolder, depth first, before the caller deletes the
                    // tree.
                    AttributeNormalChange(di);
                }
            }   // 2010/02/01 信頼性チェック

            /// <summary> ステータスバッファ書き込み</summary>
            private void StatusBuf(int iThNo, string sMsg)
            {
                // Plain overwrite of one slot: the latest message wins and nothing is queued.
                gsStatusInfo[iThNo] = sMsg;
            }
            /// <summary>パスの各階層末尾のドットを削除（Windows と同じパスにする）</summary>
            private static string DropSegmentDots(string sPath)
            {
                // Removes a run of dots that ends a path segment, provided the character before it
                // is not a separator or a dot. "D:\Backup.\Data." becomes "D:\Backup\Data", while
                // "C:\." and segments made only of dots are left as they are.
                return Regex.Replace(sPath, @"(?<=[^\\/.])\.+(?=[\\/]|$)", "");
            }
            /// <summary>処理エラー情報リスト作成</summary>
            private void ErrInfo(string sMsg)
            {
                // Empty messages are ignored and add nothing to the error count.
                if (sMsg == "")
                {
                    return;
                }
                lock (lstErrInfo) { lstErrInfo.Add(sMsg); }     // 処理エラー情報リスト作成
                // Every recorded message also raises the count reported by Count.
                Interlocked.Increment(ref iErrCnt);
            }
            /// <summary> ベリファイ用ルーチン関数</summary>
            private bool VerifyFiles(string sDiff1, string sDiff2, string sMode)
            {
                // ファイルの存在確認
                if (!Directory.Exists(Path.GetDirectoryName(sDiff1)) || !Directory.Exists(Path.GetDirectoryName(sDiff2)))
                {
                    // Both parent folders must exist; otherwise the pair counts as a mismatch
                    // without the files being opened.
                    return false;
                }

                if (sMode == "Verify")
                {
                    // Both files stay open for the whole comparison. An exception while opening
                    // propagates to thVerify, which counts it as a mismatch.
                    using (BinaryReader fs1 = new BinaryReader(File.OpenRead(sDiff1)))
                    {
                        using (BinaryReader fs2 = new BinaryReader(File.OpenRead(sDiff2)))
                        {
                            // Reads 32,768-byte blocks. A 70,000-byte file takes three reads, at
                            // offsets 0, 32,768 and 65,536, and the last returns 4,464 bytes.
                            int iLen = 0x8000;
                            byte[] bt1 = new byte[iLen];
                            byte[] bt2 = new byte[iLen];

                            // 各情報取得
                            FileInfo fi1 = new FileInfo(sDiff1);
                            FileInfo fi2 = new FileInfo(sDiff2);

                            try
                            {
                                // ファイルサイズをベリファイしてから初めて中身のチェック
                                if (fi1.Length != fi2.Length)
                                {
                                    // Different lengths fail before any content is read.
                                    return false;
                                }
                                // ファイルサイズごとのベリファイ
                                for (long i=0; i < fi1.Length; i+=iLen)
                                {
                                    bt1 = fs1.ReadBytes(iLen);
                                    bt2 = fs2.ReadBytes(iLen);
                                    // Compares as many bytes as the first read returned; with
                                    // equal lengths, both reads return the same number of bytes.
                                    for(int j=0; j<bt1.Length; j++)
                                    {
                                        if(bt1[j] != bt2[j])
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // Any read error counts as a mismatch.
                                return false;
                            }
                        }
                    }
                    return true;
                }
                // Hash modes hash each file in full and compare the lowercase hex strings.
                if ((sMode == "MD5") || (sMode == "SHA1"))
                {
                    string sHash1 = "";
                    string sHash2 = "";
                    // ファイルハッシュ化
                    if (FileHash(sDiff1, sMode, ref sHash1) == false)
                    {
                        return false;
                    }
                    if (FileHash(sDiff2, sMode, ref sHash2) == false)
                    {
                        return false;
                    }
                    // ベリファイ
                    if (sHash1 != sHash2)
                    {
                        return false;
                    }
                    return true;
                }

                // Any other mode string, including an empty one, never matches.
                return false;
            }
            /// <summary>ＭＤ５、ＳＨＡ１ファイルハッシュ化</summary>
            /// <param name="sFileName">処理対象ファイルフルパス</param>
            /// <param name="sMode">処理モード（ＭＤ５、ＳＨＡ１）</param>
            /// <param name="sResult">処理結果受け渡し変数</param>
            /// <returns></returns>
            private bool FileHash(string sFileName, string sMode, ref string sResult)
            {
                FileStream fs = null;
                try
                {
                    // ファイルオープン
                    fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    // 処理領域
                    byte[] bHash = new byte[] { };

                    // 処理モード分岐
                    if (sMode == "MD5")     // ＭＤ５
                    {
                        // MD5 yields 16 bytes, written below as 32 hex digits.
                        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                        bHash = md5.ComputeHash(fs);
                        md5.Clear();
                    }
                    else if (sMode == "SHA1")   // ＳＨＡ１
                    {
                        SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
                        // SHA1 yields 20 bytes, written below as 40 hex digits.
                        bHash = sha1.ComputeHash(fs);
                        sha1.Clear();
                    }
                    else
                    {
                        // An unknown mode returns false; the finally block still closes the
                        // stream.
                        return false;
                    }
                    // ファイルクローズ
                    fs.Close();
                    // ハッシュ文字列生成
                    string sHash = System.BitConverter.ToString(bHash).ToLower().Replace("-", "");
                    // BitConverter gives "AB-CD-...", which is lowercased and stripped of hyphens,
                    // so the strings for both files compare directly.
                    sResult = sHash;
                    return true;
                }
                catch (Exception e)
                {
                    // Open or read failures are logged through ErrInfo, which raises the error
                    // count, and the file counts as a mismatch.
                    ErrInfo(e.Message);
                    return false;
                }
                finally
                {
                    // 例外時もファイルクローズ
                    if (fs != null) { fs.Close(); }
                }
            }

    }   // コンストラクタ、デストラクタ、メソッド 2010/02/02 信頼性チェック
}
