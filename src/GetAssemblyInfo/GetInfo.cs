namespace GetAssemblyInfo
{
    /// <summary>
    /// アセンブリ情報
    /// プロジェクト -> アセンブリの情報　での設定した値
    /// ※このプロジェクト　プロパティ から値を変更
    /// </summary>
    public struct GetInfo {
        /// <summary>
        /// アセンブリのファイルのバージョンを取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> ファイル バージョン
        /// </summary>
        public string sFileVersion;
        /// <summary>
        /// アセンブリのファイルのバージョンを取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> ファイル バージョン
        /// </summary>
        public string sFileMajorPart;
        /// <summary>
        /// アセンブリのファイルのバージョンを取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> ファイル バージョン
        /// </summary>
        public string sFileMinorPart;
        /// <summary>
        /// アセンブリのファイルのバージョンを取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> ファイル バージョン
        /// </summary>
        public string sFilePrivatePart;
        /// <summary>
        /// アセンブリのファイルのバージョンを取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> ファイル バージョン
        /// </summary>
        public string sFileBuildPart;
        /// <summary>
        /// アセンブリのプライベート バージョンを取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ ファイルと製品バージョン 
        /// </summary>
        public string sPrivateBuild;
        /// <summary>
        /// このアセンブリの特別なビルドを識別する製品サポートのために使用される情報を取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ ファイルと製品バージョン 
        /// </summary>
        public string sSpecialBuild;
        /// <summary>
        /// 目的を表すアセンブリの説明を取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> 説明
        /// </summary>
        public string sFileDescription;
        /// <summary>
        /// アセンブリの著作権の通知を取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> 著作権
        /// </summary>
        public string sLegalCopyright;
        /// <summary>
        /// アセンブリに関連している会社の名前を取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> 会社
        /// </summary>
        public string sCompanyName;
        /// <summary>
        /// 開発者に特有の任意の注釈を取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ コメント
        /// </summary>
        public string sComments;
        /// <summary>
        /// アセンブリの内部ファイル名を取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ 内部ファイル名
        /// </summary>
        public string sInternalName;
        /// <summary>
        /// アセンブリに見られる言語バージョンを取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> 言語ビルド　→ 言語
        /// </summary>
        public string sLanguage;
        /// <summary>
        /// アセンブリで使用される商標の情報を取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ 法的商標情報
        /// </summary>
        public string sLegalTrademarks;
        /// <summary>
        /// アセンブリが知られている元のファイル名を取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ オリジナル ファイル名
        /// </summary>
        public string sOriginalFilename;
        /// <summary>
        /// アセンブリからの製品情報を取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ ファイルと製品バージョン
        /// </summary>
        public string sProductName;
        /// <summary>
        /// アセンブリからの製品バージョンを取得または設定します。
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ 製品のバージョン
        /// </summary>
        public string sProductVersion;
        /// <summary>
        /// プロダクトバージョンのメジャー部分を取得ます
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ 製品のバージョン
        /// </summary>
        public string sProductMajorPart;
        /// <summary>
        /// プロダクトバージョンのマイナー部分を取得ます
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ 製品のバージョン
        /// </summary>
        public string sProductMinorPart;
        /// <summary>
        /// プロダクトバージョンのプライベート部分を取得ます
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ 製品のバージョン
        /// </summary>
        public string sProductPrivatePart;
        /// <summary>
        /// プロダクトバージョンビルド部分を取得ます
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ 製品のバージョン
        /// </summary>
        public string sProductBuildPart;
        /// <summary>
        /// アセンブリがデバック向けかリリース向けかの情報を取得しますtrueでデバック向け
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ ファイルと製品バージョン
        /// </summary>
        public string sIsDebug;
        /// <summary>
        /// アセンブリが標準のバージョニング スキームと一致しないバージョンを示すかどうかを取得します。
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ ファイルと製品バージョン
        /// </summary>
        public string sIsPatched;
        /// <summary>
        /// アセンブリがリリースのテストに使用されているか、または配布されていない「フィールド テスト」のコピーであるかどうかを取得します。
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ ファイルと製品バージョン
        /// </summary>
        public string sIsPreRelease;
        /// <summary>
        /// このアセンブリがファイルの完全なバージョンと互換性がない特別なバージョンかどうかを取得します。
        /// プロジェクト -> アセンブリの情報 -> 付加バージョン　→ ファイルと製品バージョン
        /// </summary>
        public string sIsSpecialBuild;
    }
}
