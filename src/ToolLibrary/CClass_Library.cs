using System.Windows.Forms;

namespace ToolLibrary {
    /// <summary>
    /// 件数を表す構造体
    /// </summary>
    public struct SCount {
        /// <summary>
        /// ファイルリスト件数
        /// </summary>
        public int iFileTblCount;
        /// <summary>
        /// 処理件数
        /// </summary>
        public int iProcessCount;
        /// <summary>
        /// コピー件数
        /// </summary>
        public int iCopyCount;
        /// <summary>
        /// 削除ファイルリスト件数
        /// </summary>
        public int iDeleteTblCount;
        /// <summary>
        /// 更新件数
        /// </summary>
        public int iUpDateCount;
        /// <summary>
        /// 削除件数
        /// </summary>
        public int iDeleteCount;
        /// <summary>
        /// エラー件数
        /// </summary>
        public int iErrorCnt;
    }
    /// <summary>
    /// プログレスバーに表示する値を格納する構造体
    /// </summary>
    public struct SProValue {
        /// <summary>
        /// ファイル別のファイルサイズの配列
        /// </summary>
        public int[] iProCopy;
        /// <summary>
        /// 合計サイズ
        /// </summary>
        public int iProCopyAll;
        /// <summary>
        /// 削除ファイルサイズ
        /// </summary>
        public int iProFileDel;
        /// <summary>
        /// 削除フォルダのサイズ
        /// </summary>
        public int iProFolDel;
    }
    /// <summary>
    /// バックアップに使用する、プログレスバーの値の構造体
    /// 式は (コピーするファイルサイズ+削除するファイルサイズ)/(ファイルサイズ全ての合計)
    /// </summary>
    public struct SProgress {
        /// <summary>
        /// コピーするファイル >= ファイルサイズ の配列
        /// </summary>
        public double[] dProCopy;
        /// <summary>
        /// (ファイルサイズ全ての合計)
        /// </summary>
        public double dProCopyAll;
        /// <summary>
        /// 削除するファイルサイズ
        /// </summary>
        public double dProFileDel;
        /// <summary>
        /// フォルダのファイルサイズ
        /// </summary>
        public double dProFolderDel;
    }
}
