/*
 * Reads and edits an INI-style text file line by line, keeping no file content in memory between
 * calls: each call reopens the file named at construction with the instance's encoding. Lookups
 * first find a "[section]" header, then the line just before the next header (or the last line),
 * and read, insert or delete lines inside that 1-based inclusive range. Edits other than appends
 * copy the file to a ".$$$" file with the change applied, delete the original and rename the copy
 * into place. Typed reads parse the text after '=' and fall back to the caller's default on any
 * failure. All typed writes funnel into Write(object), which stores the value's ToString() text;
 * IIniItem objects load or save themselves through the same calls.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;

namespace ToolLibrary
{
	/// <summary>
	/// INIファイル操作クラス。
	/// </summary>
	public class CIniFile
	{	
		#region インターフェース
		/// <summary>
		/// クラス構造体に実装し、iniファイルへの保存/iniファイルから読込を実装する。
		/// </summary>
		public interface IIniItem
		{
			/// <summary>
			/// Iniファイルから読込。
			/// </summary>
			/// <param name="ini">読込み対象のiniファイル</param>
			/// <param name="sSection">iniファイルのセクション</param>
			void LoadIni(CIniFile ini, string sSection);

			/// <summary>
			/// Iniファイルへ保存。
			/// </summary>
			/// <param name="ini">保存先のiniファイル</param>
			/// <param name="sSection">iniファイルのセクション</param>
			void SaveIni(CIniFile ini, string sSection);
		}
		#endregion

		#region メンバー変数
		/// <summary>
		/// Used as given for every open, so a relative name resolves against the process's current
		/// directory at each call.
		/// </summary>
		private string gsFileName = "";					// Iniファイル名
		/// <summary>
		/// Shift_JIS unless a constructor receives another encoding; the same encoding is used for
		/// every read and every rewrite of the file.
		/// </summary>
		private Encoding gEncoding = Encoding.GetEncoding("shift_jis");	// 出力エンコード
		#endregion

		#region 公開メソッド
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public CIniFile()
		{
			gsFileName = @"IniFile.INI";
			// Must run after the fields are set, because it opens the file with them; it creates a
			// missing file, so constructing an instance can already write to disk.
			NewLineInsert();
		}
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="sFileName">iniファイル名</param>
		public CIniFile(string sFileName)
		{
			gsFileName = sFileName;
			NewLineInsert();
		}
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="sPathName">ファイルのパス</param>
		/// <param name="sFileName">iniファイル名</param>
		public CIniFile(string sPathName, string sFileName)
		{
			// Path.Combine returns sFileName alone when it is rooted, and sPathName is then
			// ignored.
			gsFileName = Path.Combine(sPathName, sFileName);
			NewLineInsert();
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="eEncoding">出力エンコード</param>
		public CIniFile(Encoding eEncoding)
		{
			gsFileName = @"IniFile.INI";
			gEncoding = eEncoding;
			// The encoding is assigned before this call so a created or padded file is written in
			// the chosen encoding.
			NewLineInsert();
		}
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="sFileName">iniファイル名</param>
		/// <param name="eEncoding">出力エンコード</param>
		public CIniFile(string sFileName, Encoding eEncoding)
		{
			gsFileName = sFileName;
			gEncoding = eEncoding;
			NewLineInsert();
		}
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="sPathName">ファイルのパス</param>
		/// <param name="sFileName">iniファイル名</param>
		/// <param name="eEncoding">出力エンコード</param>
		public CIniFile(string sPathName, string sFileName, Encoding eEncoding)
		{
			gsFileName = Path.Combine(sPathName, sFileName);
			gEncoding = eEncoding;
			NewLineInsert();
		}
		#endregion

		#region EraseSection
		/// <summary>
		/// iniファイルのセクションを削除。
		/// </summary>
		/// <param name="sSection">セクション</param>
		public void EraseSection(string sSection)
		{
			// Removes the header and every line up to the one before the next header, or to the
			// end of the file when the section is last. Example: lines [A], x=1, [B] give start 1
			// and end 2, so only [B] remains. A missing section or a failed scan leaves the file
			// untouched.
			int iStartLine = 0;
			int iEndLine = 0;
			string sFindSection = "";

			//入力したセクションを検索
			if (!FindSection(sSection, ref iStartLine) || iStartLine == -1)
			{
				return;
			}
			//見つかったセクションから次のセクションまでを検索
			if (!FindSection(iStartLine, ref sFindSection, ref iEndLine))
			{
				return;
			}
			//該当する行を削除
			TextFileDeleteLine(iStartLine, iEndLine);
		}
		#endregion


		#region ReadSections,Read

		/// <summary>
		/// iniファイルのセクション名リストを取得。
		/// </summary>
		/// <returns>セクション名リスト</returns>
		public string[] ReadSections()
		{
			int iSearchLine = 0;
			string sSearchSection = "";
			var sResult = new StringBuilder();

			while (true)
			{
				//セクションを検索
				if (!FindSection(iSearchLine, ref sSearchSection, ref iSearchLine))
					return null;

				if (!string.IsNullOrEmpty(sSearchSection))
				{
					// The header text is already trimmed and cut after its ']', so dropping the
					// first and last characters leaves just the name.
					sResult.AppendLine(sSearchSection.Remove(sSearchSection.Length - 1, 1).Remove(0, 1));
				}

				//次の行を検索
				iSearchLine++;

				//ファイルの終端ならば終了
				if (string.IsNullOrEmpty(sSearchSection))
				{
					break;
				}
			}

			if (sResult.Length == 0)
			{
				return new string[0];
			}
			sResult.Remove(sResult.Length - 1, 1);	//末尾の'\n'を削除。

			// Names were joined with AppendLine; removing the last '\n' and every '\r' before
			// splitting on '\n' gives one entry per name whatever the platform newline is.
			return sResult.Replace("\r", "").ToString().Split('\n');
		}

		/// <summary>
		/// iniファイルのセクションのキー名リストを取得。
		/// </summary>
		/// <param name="sSection">対象のセクション</param>
		/// <returns>キー名リスト</returns>
		public string[] ReadKeys(string sSection)
		{
			// Reads from the line after the header through iEndLine + 1, which is the next
			// header's own line (or one past the end, which TextFileRead ignores). Every line
			// there containing '=' contributes the trimmed text before its first '='; a key that
			// appears twice is listed twice. A missing section returns null.
			int iStartLine = 0;
			int iEndLine = 0;
			string sFindSection = "";
			string sLine;
			var sResult = new StringBuilder();

			//入力したセクションを検索
			if (!FindSection(sSection, ref iStartLine) || iStartLine == -1)
			{
				return null;
			}
			//見つかったセクションから次のセクションまでを検索
			if (!FindSection(iStartLine, ref sFindSection, ref iEndLine))
			{
				return null;
			}
			//該当するキー名を取得
			string[] sLines = TextFileRead(iStartLine+1, iEndLine+1);
			for(int i = 0; i < sLines.Length; i++)
			{
				if (sLines[i].IndexOf('=') != -1)
				{
					sLine = sLines[i].Substring(0, sLines[i].IndexOf('='));
					sResult.AppendLine(sLine.Trim());
				}
			}

			if (sResult.Length == 0)
			{
				return new string[0];
			}
			sResult.Remove(sResult.Length - 1, 1);	//末尾の'\n'を削除。

			return sResult.Replace("\r", "").ToString().Split('\n');
		}


		/// <summary>
		/// クラス構造体をIniファイルから読込。
		/// </summary>
		/// <param name="sSection">読み込み対象のセクション</param>
		/// <param name="obj">Iniファイルから読込する構造体。</param>
		public void Read(string sSection, IIniItem obj)
		{
			// A null object is ignored; otherwise the object receives this instance and the
			// section and does its own loading.
			if (obj != null)
			{
				//「IniFile.IIniItem」を使って、Iniファイルから読込。
				obj.LoadIni(this, sSection);
			}
		}

		/// <summary>
		/// INIファイルよりbool値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public bool Read(string sSection, string sKey, bool def)
		{
			return ReadBool(sSection, sKey, def);
		}
		/// <summary>
		/// INIファイルよりbool値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public bool ReadBool(string sSection, string sKey, bool def)
		{
			// sData stays empty when the key is not found, and Convert.ToBoolean then throws, so a
			// missing key returns def just as a missing section or unparsable text does. Keys are
			// compared on the trimmed text before the first '=', and the first match wins.
			string sData = "";
			int iLine = 0;
			int iNextLine = 0;
			string sFindSection="";
			try
			{
				//入力されたセクションを検索
				if (!FindSection(sSection, ref iLine) || iLine == -1)
				{
					return def;
				}

				//入力されたセクションから次のセクションを検索
				if (!FindSection(iLine, ref sFindSection, ref iNextLine))
				{
					return def;
				}

				//入力されたキーが、検索したセクション内にあるかを検索
				string[] sKeyValue = TextFileRead(iLine + 1, iNextLine + 1);
				for (int i = 0; i < sKeyValue.Length; i++)
				{
					if (sKeyValue[i].IndexOf('=') != -1)
					{
						if(sKeyValue[i].Substring(0, sKeyValue[i].IndexOf('=')).Trim() == sKey)
						{
							// TextFileRead leaves a '\r' on every line, so the length drops one
							// extra character. Example: "On=True\r" has '=' at 2 and length 8,
							// giving Substring(3, 4) = "True".
							sData = sKeyValue[i].Substring(sKeyValue[i].IndexOf('=') + 1,
								sKeyValue[i].Length - sKeyValue[i].IndexOf('=') - 2);
							break;
						}
					}
				}
				// Accepts "True" or "False" in any letter case, which is the form Write stores for
				// a bool.
				return Convert.ToBoolean(sData);
			}
			catch (Exception e)
			{
				return def;
			}
		}
		/// <summary>
		/// INIファイルよりint値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public int Read(string sSection, string sKey, int def)
		{
			return ReadInt(sSection, sKey, def);
		}
		/// <summary>
		/// INIファイルよりint値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public int ReadInt(string sSection, string sKey, int def)
		{
			// Same lookup as ReadBool; an empty value from a missing key, non-numeric text or a
			// number outside the int range all throw inside Convert and return def.
			string sData = "";
			int iLine = 0;
			int iNextLine = 0;
			string sFindSection="";
			try
			{
				//入力されたセクションを検索
				if (!FindSection(sSection, ref iLine) || iLine == -1)
				{
					return def;
				}

				//入力されたセクションから次のセクションを検索
				if (!FindSection(iLine, ref sFindSection, ref iNextLine))
				{
					return def;
				}

				//入力されたキーが、検索したセクション内にあるかを検索
				string[] sKeyValue = TextFileRead(iLine + 1, iNextLine + 1);
				for (int i = 0; i < sKeyValue.Length; i++)
				{
					if (sKeyValue[i].IndexOf('=') != -1)
					{
						if(sKeyValue[i].Substring(0, sKeyValue[i].IndexOf('=')).Trim() == sKey)
						{
							sData = sKeyValue[i].Substring(sKeyValue[i].IndexOf('=') + 1,
								sKeyValue[i].Length - sKeyValue[i].IndexOf('=') - 2);
							break;
						}
					}
				}
				// Example: "3000000000" overflows Int32, so def is returned rather than a wrapped
				// value.
				return Convert.ToInt32(sData);
			}
			catch (Exception e)
			{
				return def;
			}
		}
		/// <summary>
		/// INIファイルよりUInt値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public uint Read(string sSection, string sKey, uint def)
		{
			return ReadUint(sSection, sKey, def);
		}
		/// <summary>
		/// INIファイルよりuint値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public uint ReadUint(string sSection, string sKey, uint def)
		{
			// Same lookup as ReadBool; negative text such as "-1" makes Convert.ToUInt32 throw, so
			// def is returned.
			string sData = "";
			int iLine = 0;
			int iNextLine = 0;
			string sFindSection="";
			try
			{
				//入力されたセクションを検索
				if (!FindSection(sSection, ref iLine) || iLine == -1)
				{
					return def;
				}

				//入力されたセクションから次のセクションを検索
				if (!FindSection(iLine, ref sFindSection, ref iNextLine))
				{
					return def;
				}

				//入力されたキーが、検索したセクション内にあるかを検索
				string[] sKeyValue = TextFileRead(iLine + 1, iNextLine + 1);
				for (int i = 0; i < sKeyValue.Length; i++)
				{
					if (sKeyValue[i].IndexOf('=') != -1)
					{
						if(sKeyValue[i].Substring(0, sKeyValue[i].IndexOf('=')).Trim() == sKey)
						{
							sData = sKeyValue[i].Substring(sKeyValue[i].IndexOf('=') + 1,
								sKeyValue[i].Length - sKeyValue[i].IndexOf('=') - 2);
							break;
						}
					}
				}
				return Convert.ToUInt32(sData);
			}
			catch (Exception e)
			{
				return def;
			}
		}
		/// <summary>
		/// INIファイルよりLong値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public long Read(string sSection, string sKey, long def)
		{
			return ReadLong(sSection, sKey, def);
		}
		/// <summary>
		/// INIファイルよりLong値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public long ReadLong(string sSection, string sKey, long def)
		{
			// Same lookup as ReadBool, parsed into the signed 64-bit range; anything unparsable or
			// out of range returns def.
			string sData = "";
			int iLine = 0;
			int iNextLine = 0;
			string sFindSection="";
			try
			{
				//入力されたセクションを検索
				if (!FindSection(sSection, ref iLine) || iLine == -1)
				{
					return def;
				}

				//入力されたセクションから次のセクションを検索
				if (!FindSection(iLine, ref sFindSection, ref iNextLine))
				{
					return def;
				}

				//入力されたキーが、検索したセクション内にあるかを検索
				string[] sKeyValue = TextFileRead(iLine + 1, iNextLine + 1);
				for (int i = 0; i < sKeyValue.Length; i++)
				{
					if (sKeyValue[i].IndexOf('=') != -1)
					{
						if(sKeyValue[i].Substring(0, sKeyValue[i].IndexOf('=')).Trim() == sKey)
						{
							sData = sKeyValue[i].Substring(sKeyValue[i].IndexOf('=') + 1,
								sKeyValue[i].Length - sKeyValue[i].IndexOf('=') - 2);
							break;
						}
					}
				}
				return Convert.ToInt64(sData);
			}
			catch (Exception e)
			{
				return def;
			}
		}
		/// <summary>
		/// INIファイルよりULong値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public ulong Read(string sSection, string sKey, ulong def)
		{
			return ReadULong(sSection, sKey, def);
		}
		/// <summary>
		/// INIファイルよりULong値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public ulong ReadULong(string sSection, string sKey, ulong def)
		{
			// Same lookup as ReadBool; negative text or values above UInt64.MaxValue return def.
			string sData = "";
			int iLine = 0;
			int iNextLine = 0;
			string sFindSection="";
			try
			{
				//入力されたセクションを検索
				if (!FindSection(sSection, ref iLine) || iLine == -1)
				{
					return def;
				}

				//入力されたセクションから次のセクションを検索
				if (!FindSection(iLine, ref sFindSection, ref iNextLine))
				{
					return def;
				}

				//入力されたキーが、検索したセクション内にあるかを検索
				string[] sKeyValue = TextFileRead(iLine + 1, iNextLine + 1);
				for (int i = 0; i < sKeyValue.Length; i++)
				{
					if (sKeyValue[i].IndexOf('=') != -1)
					{
						if(sKeyValue[i].Substring(0, sKeyValue[i].IndexOf('=')).Trim() == sKey)
						{
							sData = sKeyValue[i].Substring(sKeyValue[i].IndexOf('=') + 1,
								sKeyValue[i].Length - sKeyValue[i].IndexOf('=') - 2);
							break;
						}
					}
				}
				return Convert.ToUInt64(sData);
			}
			catch (Exception e)
			{
				return def;
			}
		}
		/// <summary>
		/// INIファイルより数値（長い浮動小数点数）を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public double Read(string sSection, string sKey, double def)
		{
			return ReadDouble(sSection, sKey, def);
		}
		/// <summary>
		/// INIファイルより数値（長い浮動小数点数）を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public double ReadDouble(string sSection, string sKey, double def)
		{
			string sData = "";
			int iLine = 0;
			int iNextLine = 0;
			string sFindSection="";
			try
			{
				//入力されたセクションを検索
				if (!FindSection(sSection, ref iLine) || iLine == -1)
				{
					return def;
				}

				//入力されたセクションから次のセクションを検索
				if (!FindSection(iLine, ref sFindSection, ref iNextLine))
				{
					return def;
				}

				//入力されたキーが、検索したセクション内にあるかを検索
				string[] sKeyValue = TextFileRead(iLine + 1, iNextLine + 1);
				for (int i = 0; i < sKeyValue.Length; i++)
				{
					if (sKeyValue[i].IndexOf('=') != -1)
					{
						if(sKeyValue[i].Substring(0, sKeyValue[i].IndexOf('=')).Trim() == sKey)
						{
							sData = sKeyValue[i].Substring(sKeyValue[i].IndexOf('=') + 1,
								sKeyValue[i].Length - sKeyValue[i].IndexOf('=') - 2);
							break;
						}
					}
				}
				return Convert.ToDouble(sData);
			}
			catch (Exception e)
			{
				return def;
			}
		}
		/// <summary>
		/// INIファイルよりstring値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public string Read(string sSection, string sKey, string def)
		{
			return ReadString(sSection, sKey, def);
		}

		/// <summary>
		/// INIファイルよりstring値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="def">デフォルト値</param>
		/// <returns>INIファイルの値</returns>
		public string ReadString(string sSection, string sKey, string def)
		{
			// Unlike the numeric readers, an empty value is a valid result: bKeyFind separates
			// "key=" (returns "") from an absent key (returns def). The value is trimmed, so
			// surrounding spaces are lost, while quote characters written by WriteArray stay in
			// it.
			string sData = "";
			int iLine = 0;
			int iNextLine = 0;
			string sFindSection="";
			bool bKeyFind = false;	//入力したキーが存在するか
			try
			{
				//入力されたセクションを検索
				if (!FindSection(sSection, ref iLine) || iLine == -1)
				{
					return def;
				}

				//入力されたセクションから次のセクションを検索
				if (!FindSection(iLine, ref sFindSection, ref iNextLine))
				{
					return def;
				}

				//入力されたキーが、検索したセクション内にあるかを検索
				string[] sKeyValue = TextFileRead(iLine + 1, iNextLine + 1);
				for (int i = 0; i < sKeyValue.Length; i++)
				{
					if (sKeyValue[i].IndexOf('=') != -1)
					{
						if(sKeyValue[i].Substring(0, sKeyValue[i].IndexOf('=')).Trim() == sKey)
						{
							// Example: "Name= abc \r" gives " abc " once the '\r' is dropped, then
							// "abc" after Trim.
							sData = sKeyValue[i].Substring(sKeyValue[i].IndexOf('=') + 1,
								sKeyValue[i].Length - sKeyValue[i].IndexOf('=') - 2).Trim();
							bKeyFind = true;
							break;
						}
					}
				}
				if (!bKeyFind)
				{
					return def;
				}
				return sData;
			}
			catch (Exception e)
			{
				return def;
			}
		}

		/// <summary>
		/// INIファイルよりstring配列値を取得。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKeyFormat">キー名のフォーマット</param>
		/// <param name="list">string配列値</param>
		/// <returns>取得した配列数</returns>
		public int ReadArray(string sSection, string sKeyFormat, out string[] list)
		{
			try
			{
				// Keys come from string.Format(sKeyFormat, n) for n = 1, 2, …, so "Item{0}" reads
				// Item1, Item2 and onward, stopping at the first key that is absent or has an
				// empty value; keys after such a gap are never read.
				ArrayList array = new ArrayList();
				int count = 1;

				while (true)
				{
					string sKey = string.Format(sKeyFormat, count);
					string value = this.ReadString(sSection, sKey, "");
					if (value == "")
					{
						break;
					}
					array.Add(value);
					count++;
				}

				list = (string[])array.ToArray(typeof(string));
				return list.Length;
			}
			catch (System.Exception)
			{
				// Reached when string.Format rejects the format string, for example; the caller
				// then gets a null list and -1 instead of a count.
				list = null;
				return -1;
			}
		}
		#endregion

		#region Write

		/// <summary>
		/// クラス構造体のIniファイル保存。
		/// </summary>
		/// <param name="obj">Iniファイルに保存する構造体。</param>
		public void Write(string sSection, IIniItem obj)
		{
			// A null object is ignored; otherwise the object saves itself through this instance
			// under the given section.
			if (obj != null)
			{
				//「IniFile.IIniItem」を使って、Iniファイルに保存。
				obj.SaveIni(this, sSection);
			}
		}

		/// <summary>
		/// INIファイルにオブジェクト書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">オブジェクト</param>
		public bool Write(string sSection, string sKey, object val)
		{
			// Central writer for every typed Write overload. A null key erases the whole section,
			// a null value deletes the key, and otherwise the value's ToString() text is stored as
			// key=value. Each branch appends to or rewrites the file on its own, and any exception
			// becomes false.
			int iStartLine = 0;         //検索セクションの保存数
			int iEndLine = 0;           //検索セクションの最終数
			int iWriteLine = -1;        //検索した位置に書き込む
			string sFindSection = "";   //検索したセクション名
			bool bFindSection = false;
			try
			{
				//キーが無しならセクションを削除

				if(sKey == null)
				{
					// Returns true even when the section did not exist, since EraseSection reports
					// nothing.
					EraseSection(sSection);
					return true;
				}

				//入力されたセクションを検索
				if (!FindSection(sSection, ref iStartLine))
				{
					// False means the file could not be scanned, as with a read error or a file
					// with no lines; an absent section still returns true, with iStartLine set to
					// -1.
					return false;
				}

				//セクション要素数に-1以外が入っていればセクションがファイル内に存在
				if (iStartLine != -1)
				{
					// With the section absent iStartLine stays -1, so the next search just stops
					// at the first header; only its success matters in that case.
					bFindSection = true;
				}

				//入力されたセクションから次のセクションを検索
				if (!FindSection(iStartLine, ref sFindSection, ref iEndLine))
				{
					return false;
				}

				//入力したキーが存在するか確認
				if(bFindSection)
				{
					string[] sKeyValue = TextFileRead(iStartLine + 1, iEndLine + 1);
					for (int i = 0; i < sKeyValue.Length; i++)
					{
						if (sKeyValue[i].IndexOf('=') != -1)
						{
							if(sKeyValue[i].Substring(0, sKeyValue[i].IndexOf('=')).Trim() == sKey)
							{
								iWriteLine = iStartLine + i + 1;
								break;
							}
						}
					}
				}

				//値が無しならキーを削除
				if (val == null)
				{
					//キーが存在しない場合は何もしない
					if (bFindSection && iWriteLine != -1 && !TextFileDeleteLine(iWriteLine, iWriteLine))
					{
						return false;
					}
					// Deleting a key that is absent, or any key of an absent section, counts as
					// success.
					return true;
				}
			
				//キーの設定がないとき新規でセクションとキーを作成
				if (!bFindSection)
				{
					// The header and the pair become two lines appended at the end; they start on
					// a new line because every append and rewrite in this class ends the file with
					// a line break.
					string sRecord = "[" + sSection + "]\r\n" + sKey + "=" + val.ToString();
					if (!TextFileAccessWrite(sRecord))
					{
						return false;
					}
				}
				//キーの値が無いとき
				else if (iWriteLine == -1)
				{
					string sRecord = sKey + "=" + val.ToString();
					// sFindSection is null when no header follows, so the section is the file's
					// last one and appending keeps the key inside it; otherwise inserting at
					// iEndLine + 1, the next header's line, pushes that header down and the key
					// becomes the section's last line.
					if (sFindSection == null)
					{
						//ファイルの終端にキーを追加
						if (!TextFileAccessWrite(sRecord))
						{
							return false;
						}
					}
					else
					{
						//次のセクションの前にキーを追加
						if (!TextFileAccessWrite(iEndLine + 1, sRecord))
						{
							return false;
						}
					}
				}
				//キーの値が存在する
				else
				{
					// Replacement takes two rewrites: insert the new pair at the old line, which
					// shifts the old pair to iWriteLine + 1, then delete that line. If the delete
					// fails, the new pair still comes first, and reads take the first match.
					string sRecord = sKey + "=" + val.ToString();

					//キーの上にキーの値を追加し。下のキーの値を削除
					if (!TextFileAccessWrite(iWriteLine, sRecord))
					{
						return false;
					}
					if (!TextFileDeleteLine(iWriteLine + 1, iWriteLine + 1))
					{
						return false;
					}
				}

				return true;
			}
			catch (Exception e)
			{
				return false;
			}
		}
		/// <summary>
		/// INIファイルにbool値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">bool値</param>
		public bool Write(string sSection, string sKey, bool val)
		{
			return WriteBool(sSection, sKey, val);
		}
		/// <summary>
		/// INIファイルにbool値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">bool値</param>
		public bool WriteBool(string sSection, string sKey, bool val)
		{
			// The object cast is required: without it overload resolution would pick Write(string,
			// string, bool) again and recurse through WriteBool without end. The stored text is
			// "True" or "False".
			return Write(sSection, sKey, (object)val);
		}
		/// <summary>
		/// INIファイルにint値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">int値</param>
		public bool Write(string sSection, string sKey, int val)
		{
			return WriteInt(sSection, sKey, val);
		}
		/// <summary>
		/// INIファイルにint値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">int値</param>
		public bool WriteInt(string sSection, string sKey, int val)
		{
			// Stored as the int's ToString() text; the uint, long, ulong and double wrappers below
			// take the same cast-and-box route.
			return Write(sSection, sKey, (object)val);
		}
		/// <summary>
		/// INIファイルにUInt値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">UInt値</param>
		public bool Write(string sSection, string sKey, uint val)
		{
			return WriteUint(sSection, sKey, val);
		}
		/// <summary>
		/// INIファイルにUInt値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">UInt値</param>
		public bool WriteUint(string sSection, string sKey, uint val)
		{
			return Write(sSection, sKey, (object)val);
		}
		/// <summary>
		/// INIファイルにLong値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">long値</param>
		public bool Write(string sSection, string sKey, long val)
		{
			return WriteLong(sSection, sKey, val);
		}
		/// <summary>
		/// INIファイルにLong値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">Long値</param>
		public bool WriteLong(string sSection, string sKey, long val)
		{
			return Write(sSection, sKey, (object)val);
		}
		/// <summary>
		/// INIファイルにULong値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">ULong値</param>
		public bool Write(string sSection, string sKey, ulong val)
		{
			return WriteULong(sSection, sKey, val);
		}
		/// <summary>
		/// INIファイルにULong値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">ULong値</param>
		public bool WriteULong(string sSection, string sKey, ulong val)
		{
			return Write(sSection, sKey, (object)val);
		}

		/// <summary>
		/// INIファイルにdouble値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">double値</param>
		public bool Write(string sSection, string sKey, double val)
		{
			return WriteDouble(sSection, sKey, val);
		}
		/// <summary>
		/// INIファイルにdouble値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">double値</param>
		public bool WriteDouble(string sSection, string sKey, double val)
		{
			// double.ToString() uses the current culture's decimal separator.
			return Write(sSection, sKey, (object)val);
		}
		/// <summary>
		/// INIファイルにstring値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">string値</param>
		public bool Write(string sSection, string sKey, string val)
		{
			return WriteString(sSection, sKey, val);
		}

		/// <summary>
		/// INIファイルにstring値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="val">string値</param>
		public bool WriteString(string sSection, string sKey, string val)
		{
			// Besides avoiding recursion, the cast lets a null string reach Write(object), where
			// it deletes the key.
			return Write(sSection, sKey, (object)val);
		}

		/// <summary>
		/// INIファイルにstring値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKey">キー</param>
		/// <param name="fmt">書式</param>
		/// <param name="args">書式の引数</param>
		/// <returns>書込みに成功したならtrue</returns>
		public bool WriteString(string sSection, string sKey, string fmt, params object[] args)
		{
			// string.Format runs before Write, so a null or malformed format throws here instead
			// of returning false.
			return Write(sSection, sKey, string.Format(fmt, args));
		}

		/// <summary>
		/// INIファイルにstring配列値書込み。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="sKeyFormat">キー名のフォーマット</param>
		/// <param name="list">string配列値</param>
		/// <param name="needBracket">値をダブルクォートで囲むか</param>
		/// <returns>最後の書込みに成功したならtrue</returns>
		public bool WriteArray(string sSection, string sKeyFormat, string[] list, bool needBracket)
		{
			// Writes list[0] under index 1, list[1] under index 2 and so on; each pair is a
			// separate file update.
			bool ret = false;
			if (list != null && list.Length != 0)
			{
				for (int i = 1; i <= list.Length; i++)
				{
					string sKey = string.Format(sKeyFormat, i);
					string sValue = list[i - 1];
					if (needBracket)
					{
						// Adds literal quote characters to the stored value; ReadString returns
						// them unchanged.
						sValue = "\"" + sValue + "\"";
					}
					ret = this.WriteString(sSection, sKey, sValue);
				}
				//以前の配列の残りのキーを削除
				for (int i = list.Length + 1; this.ReadString(sSection, string.Format(sKeyFormat, i), null) != null; i++)
				{
					// Continues from list.Length + 1 while ReadString, with null as default,
					// reports the key exists (an empty value still counts), deleting each by
					// writing null. Example: five old items replaced by three new ones removes
					// keys 4 and 5 and stops at 6.
					this.WriteString(sSection, string.Format(sKeyFormat, i), null);
				}
			}
			// A null or empty list writes and deletes nothing and returns false.
			return ret;
		}

		#endregion
		#endregion

		#region 非公開メソッド

		/// <summary>
		/// INIファイルを削除。
		/// </summary>
		/// <returns>削除に成功したならtrue</returns>
		public bool IniFileDelete()
		{
			// Returns false for an empty name, a missing file or a delete that throws.
			if (gsFileName == "")
			{
				return false;
			}

			if (!File.Exists(gsFileName))
			{
				return false;
			}

			try
			{
				File.Delete(gsFileName);
			}
			catch (Exception e)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// ファイルが空の場合、改行だけ挿入
		/// </summary>
		private void NewLineInsert()
		{
			// At least one line is needed because both FindSection methods report failure on a
			// file with no lines, which would make every Write return false. A missing file is
			// created holding a single line break.
			if (!File.Exists(gsFileName))
			{
				using (StreamWriter sw = new StreamWriter(gsFileName, false, gEncoding))
				{
					sw.WriteLine("");
				}
			}

			//ファイルが存在し、空の場合、無限ループ回避のため
			using (StreamReader sr = new StreamReader(gsFileName, gEncoding))
			{
				// The ".$$$" copy gets an empty line only when the file has no content at all; for
				// any other file the copy is closed and deleted and the file is left as it is.
				using (StreamWriter sw = new StreamWriter(gsFileName+".$$$", false, gEncoding))
				{
					if (sr.EndOfStream)
					{
						sw.WriteLine("");
					}
					else
					{
						sw.Close();
						File.Delete(gsFileName + ".$$$");
						return;
					}
				}
			}
			bool ret = true;
			try
			{
				File.Delete(gsFileName);
			}
			catch (Exception)
			{
				// If the delete threw yet the file is gone, the swap continues; if the original
				// remains, the copy is removed and no swap takes place.
				if(File.Exists(gsFileName))
				{
					File.Delete(gsFileName + ".$$$");
					ret = false;
				}
				else
				{
					ret = true;
				}

			}
			if (ret)
			{
				try
				{
					File.Move(gsFileName + ".$$$", gsFileName);
					ret = true;
				}
				catch (Exception)
				{
					ret = false;
				}
			}
		}

		/// <summary>
		/// セクションを検索。
		/// </summary>
		/// <param name="sSection">セクション</param>
		/// <param name="iFindLine">検索成功あるいは検索失敗時のセクションの有無</param>
		/// <returns></returns>
		private bool FindSection(string sSection, ref int iFindLine)
		{
			bool bResult = false;
			using (StreamReader srFile = new StreamReader(gsFileName, gEncoding))
			{
				try
				{
					string sLine;
					int iLine = 0;

					sSection = "[" + sSection + "]";

					while ((sLine = srFile.ReadLine()) != null)
					{
						iLine++;

						if (sLine.IndexOf('[') != -1 &&
							sLine.IndexOf(']') != -1)
						{
							sLine = sLine.Trim();
							sLine = sLine.Remove(sLine.IndexOf(']') + 1, sLine.Length - (sLine.IndexOf(']') + 1));
							if (sLine == sSection)
							{
								iFindLine = iLine;
								bResult = true;
								break;
							}
						}

						//ファイルの終端に達したとき
						if (srFile.EndOfStream)
						{
							// Tested after the match, so a header on the last line is still found.
							bResult = true;
							iFindLine = -1;
							break;
						}
					}
				}
				catch (Exception e)
				{
					bResult = false;
				}
				finally
				{
					srFile.Close();
				}
			}
			return bResult;
		}
		/// <summary>
		/// 開始検索位置から次に見つかったセクションを検索。
		/// </summary>
		/// <param name="iStartLine">検索開始位置行</param>
		/// <param name="sSection">引数iStartLine以降に見つかったセクション</param>
		/// <param name="iEndLine">引数iStartLine以降見つかったセクションの位置行</param>
		/// <returns></returns>
		private bool FindSection(int iStartLine, ref string sSection, ref int iEndLine)
		{
			// Finds the first header after iStartLine, counting only lines whose trimmed text
			// starts with '['. iEndLine becomes the line before that header, the last line of the
			// section at iStartLine; at the end of the file sSection is null and iEndLine the line
			// count. Example: lines [A], x=1, [B] with iStartLine 1 give "[B]" and 2; with
			// iStartLine 3 they give null and 3.
			bool bResult = false;
			using (StreamReader srFile = new StreamReader(gsFileName, gEncoding))
			{
				try
				{
					string sLine;
					int iLine = 0;
					// Reset so a scan that reads no lines leaves "" rather than the caller's
					// previous value.
					sSection = "";

					while ((sLine = srFile.ReadLine()) != null)
					{
						iLine++;

						//'['で始まる行のみセクション（値の中の括弧は除く）
						if (sLine.Trim().StartsWith("[") &&
							sLine.IndexOf(']') != -1)
						{
							sLine = sLine.Trim();
							sLine = sLine.Remove(sLine.IndexOf(']') + 1, sLine.Length - (sLine.IndexOf(']') + 1));
							if (iLine > iStartLine)
							{
								sSection = sLine;
								iEndLine = iLine - 1;
								bResult = true;
								break;
							}
						}

						//ファイルの終端に達したとき
						if (srFile.EndOfStream)
						{
							bResult = true;
							sSection = null;
							iEndLine = iLine;
							break;
						}
					}
				}
				catch (Exception e)
				{
					bResult = false;
				}
				finally
				{
					srFile.Close();
				}
			}
			return bResult;
		}
		/// <summary>
		/// iniファイルを分析して存在する行を削除。
		/// </summary>
		/// <param name="iStartLine">削除する最初の行</param>
		/// <param name="iEndLine">削除する最後の行</param>
		/// <returns></returns>
		private bool TextFileDeleteLine(int iStartLine, int iEndLine)
		{
			// Copies every line outside the 1-based inclusive range to the ".$$$" file, then swaps
			// it in. A range past the end deletes nothing but still rewrites the file, which
			// afterwards ends with a line break.
			bool bResult = false;

			if (gsFileName == "")
			{
				return false;
			}

			if (!File.Exists(gsFileName))
			{
				return false;
			}

			using (StreamReader srReadFile = new StreamReader(gsFileName, gEncoding))
			{
				using (StreamWriter swWriteFile = new StreamWriter(gsFileName + ".$$$", false, gEncoding))
				{
					try
					{
						string sLine;
						int iLine = 0;
						while ((sLine = srReadFile.ReadLine()) != null)
						{
							iLine++;
							//削除する行でないならLineを書き込む
							if (iLine < iStartLine || iLine > iEndLine)
							{
								swWriteFile.WriteLine(sLine);
							}
						}
					}
					finally
					{
						swWriteFile.Close();
					}
				}
			}
			// Both streams are closed by this point, before the original is deleted and replaced.
			bResult = true;
			try
			{
				File.Delete(gsFileName);
			}
			catch (Exception)
			{
				// A delete that threw but left no file still lets the copy move in; if the
				// original remains, the copy is deleted and false is returned.
				if(File.Exists(gsFileName))
				{
					File.Delete(gsFileName + ".$$$");
					bResult = false;
				}
				else
				{
					bResult = true;
				}

			}
			if (bResult)
			{
				try
				{
					// File.Move throws when the target exists, which is why the original is
					// deleted first.
					File.Move(gsFileName + ".$$$", gsFileName);
					bResult = true;
				}
				catch (Exception)
				{
					bResult = false;
				}
			}
			return bResult;
		}
		/// <summary>
		/// iniファイルを分析して存在する行を文字配列として取得。
		/// 配列の数は[\n]で区切ったもの。
		/// </summary>
		/// <param name="iStartLine">取得する最初の行数</param>
		/// <param name="iEndLine">取得する最後の行数</param>
		/// <returns></returns>
		private string[] TextFileRead(int iStartLine, int iEndLine)
		{
			// Collects lines iStartLine through iEndLine, 1-based and inclusive; numbers past the
			// end are skipped, so callers may pass one past the last line.
			StringBuilder sbData = new StringBuilder();

			using (StreamReader srReadFile = new StreamReader(gsFileName, gEncoding))
			{
				try
				{
					string sLine;
					int iLine = 0;
					while ((sLine = srReadFile.ReadLine()) != null)
					{
						iLine++;
						if (iLine >= iStartLine && iLine <= iEndLine)
						{
							// Each line ends in "\r\n" on every system, so after splitting on '\n'
							// each element keeps a trailing '\r'; the value slicing in the readers
							// relies on that.
							sbData.Append(sLine).Append("\r\n");
						}

						//終端に達した場合はBreak
						if (srReadFile.EndOfStream)
						{
							break;
						}
					}
				}
				finally
				{
					srReadFile.Close();
				}
			}
			// An empty range gives no lines.
			if (sbData.Length == 0)
			{
				return new string[0];
			}
			// Removes only the final '\n' of the last line, leaving its '\r'.
			sbData.Remove(sbData.Length - 1, 1);	//末尾の'\n'を削除

			return sbData.ToString().Split('\n');
		}
		/// <summary>
		/// iniファイルの文字列を追加。
		/// </summary>
		/// <param name="sData">追加する文字列</param>
		/// <returns></returns>
		private bool TextFileAccessWrite(string sData)
		{
			// Appends sData and a line break after whatever the file ends with, creating the file
			// when it is missing. Exceptions from opening or writing reach the caller.
			bool bResult = false;
			bool bAppend = true;

			if (gsFileName == "")
			{
				return false;
			}

			if (!File.Exists(gsFileName))
			{
				bAppend = false;
			}
			else
			{
				bAppend = true;
			}

			using (StreamWriter swWriteFile = new StreamWriter(gsFileName, bAppend, gEncoding))
			{
				try
				{
					swWriteFile.WriteLine(sData);
					bResult = true;
				}
				finally
				{
					swWriteFile.Close();
				}
			}
			return bResult;
		}

		/// <summary>
		/// iniファイルに引数の行に引数の文字列を挿入。
		/// </summary>
		/// <param name="iLine">挿入する行番号</param>
		/// <param name="sData">挿入する文字列</param>
		/// <returns></returns>
		private bool TextFileAccessWrite(int iLine, string sData)
		{
			// Inserts sData as the new line iLine and pushes the old line down; iLine equal to the
			// line count plus one appends instead. Any other out-of-range number inserts nothing,
			// but the file is still rewritten and true returned.
			bool bResult = false;
			if (gsFileName == "")
			{
				return false;
			}

			if (!File.Exists(gsFileName))
			{
				return false;
			}

			using (StreamReader srReadFile = new StreamReader(gsFileName, gEncoding))
			{
				using (StreamWriter swWriteFile = new StreamWriter(gsFileName + ".$$$", false, gEncoding))
				{
					try
					{
						string sLine;
						int iLineNum = 0;
						while ((sLine = srReadFile.ReadLine()) != null)
						{
							iLineNum++;
							//Insertする行でないならLineを書き込む
							if (iLineNum != iLine)
							{
								swWriteFile.WriteLine(sLine);
							}
							//Insertする行ならcsDataとLineを書き込む
							else
							{
								swWriteFile.WriteLine(sData);
								swWriteFile.WriteLine(sLine);
							}
						}
						//最終行の次に挿入する場合
						iLineNum++;
						if (iLineNum == iLine)
						{
							swWriteFile.WriteLine(sData);
						}
					}
					finally
					{
						swWriteFile.Close();
					}
				}
			}
			bResult = true;
			try
			{
				File.Delete(gsFileName);
			}
			catch (Exception)
			{
				if(File.Exists(gsFileName))
				{
					File.Delete(gsFileName + ".$$$");
					bResult = false;
				}
				else
				{
					bResult = true;
				}

			}
			if (bResult)
			{
				try
				{
					File.Move(gsFileName + ".$$$", gsFileName);
					bResult = true;
				}
				catch (Exception)
				{
					bResult = false;
				}
			}
			return bResult;
		}

		/// <summary>
		/// iniファイルを文字配列として取得。
		/// </summary>
		/// <param name="sData">取得する文字列配列</param>
		/// <returns></returns>
		private bool TextFileAccessRead(ref string[] sData)
		{
			// Loads every line without its line break; sData is left unchanged whenever false is
			// returned.
			bool bResult = false;
			ArrayList alData = new ArrayList();

			if (gsFileName == "")
			{
				return false;
			}

			if (!File.Exists(gsFileName))
			{
				return false;
			}

			using (StreamReader srReadFile = new StreamReader(gsFileName, gEncoding))
			{
				try
				{
					string sLine;
					while ((sLine = srReadFile.ReadLine()) != null)
					{
						alData.Add(sLine);
					}
					bResult = true;

					sData = (string[])alData.ToArray(typeof(string));
				}
				finally
				{
					srReadFile.Close();
				}
			}
			return bResult;
		}

		#endregion
	}
}
