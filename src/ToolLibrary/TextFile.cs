/*
 * Line-based helpers for a text file named on each call, always read and written as Shift_JIS.
 * Appends and reads stream the file directly; deleting or inserting a line copies it to sFileName
 * + "_" with the change, deletes the original and renames the copy. Writers first create a missing
 * file through FileCreate, so a new file starts with one empty line. The instance keeps no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ToolLibrary
{
	/// <summary>
	/// テキストファイルアクセスクラス。
	///		このクラスのテキストファイル取り扱いは
	///		日・日ないしは英・英に対応するが、日・英には対応しない
	/// </summary>
	public class TextFile
	{
		#region 公開メソッド
		#region TextFileAccessWrite
		/// <summary>
		/// テキストファイルに書き込みを行う。
		/// </summary>
		/// <param name="sFileName">対象のテキストファイル名。</param>
		/// <param name="sData">書き込む文字列。</param>
		/// <returns>書き込みに成功したならtrue。</returns>
		public bool TextFileAccessWrite(string sFileName, string sData)
		{
			bool		bResult		= false;
			bool		bAppend		= true;
			// 引数のチェック
			if(sFileName == "") return false;
			if(!File.Exists(sFileName))
			{
				bResult = FileCreate(sFileName);//ファイルが存在しない場合は作成
				if(!bResult) return false;
			}

			using(StreamWriter swWriteFile = new StreamWriter(sFileName, bAppend, Encoding.GetEncoding("shift_jis")))
			{	// 確実にストリームを閉じたい時はこのようにusingを使うのがよい。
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
		/// 対象のテキストファイルに指定行を削除して書き込む。
		/// </summary>
		/// <param name="iLine">削除する対象の行。</param>
		/// <returns>成功したならtrue。</returns>
		public bool TextFileAccessWrite(string sFileName, int iLine)
		{
			// Removes the 1-based line iLine; a number outside the file rewrites it unchanged and
			// still returns true.
			bool		bResult = false;
			// 引数のチェック
			if(sFileName == "") return false;
			if(!File.Exists(sFileName))
			{
				bResult = FileCreate(sFileName);//ファイルが存在しない場合は作成
				if(!bResult) return false;
			}

			using(StreamReader	srReadFile	= new StreamReader(sFileName, Encoding.GetEncoding("shift_jis")))
			using(StreamWriter	swWriteFile	= new StreamWriter(sFileName+"_", false, Encoding.GetEncoding("shift_jis")))
			{	// （参考）確実にストリームを閉じたい時はこのようにusingを使うのがよい。
				try
				{
					string sLine		= "";
					int iLineNum	= 0;

					while((sLine=srReadFile.ReadLine())!=null)
					{
						iLineNum++;
						if(iLineNum != iLine)
						{	// Removeする行でないなら書き込み
							swWriteFile.WriteLine(sLine);
						}
					}
				}
				finally
				{
					swWriteFile.Close();
				}
			}
			try
			{
				// Delete must come before Move because File.Move throws when the target exists; if
				// either throws, false is returned.
				File.Delete(sFileName);
				File.Move(sFileName +"_", sFileName);
				bResult = true;
			}
			catch(Exception e)
			{
				bResult = false;
			}
			return bResult;
		}
		/// <summary>
		/// 指定した行に一行挿入して、指定の文字列を書き込む。
		/// </summary>
		/// <param name="iLine">挿入する行。</param>
		/// <param name="sData">挿入する文字列。</param>
		/// <returns>成功したならtrue。</returns>
		public bool TextFileAccessWrite(string sFileName, int iLine, string sData)
		{
			// Inserts sData before line iLine; a number past the last line inserts nothing, yet
			// the file is rewritten and true returned.
			bool		bResult	= false;
			// 引数のチェック
			if(sFileName == "") return false;
			if(!File.Exists(sFileName))
			{
				bResult = FileCreate(sFileName);//ファイルが存在しない場合は作成
				if(!bResult) return false;
			}

			using(StreamReader	srReadFile	= new StreamReader(sFileName, Encoding.GetEncoding("shift_jis")))
			using(StreamWriter	swWriteFile	= new StreamWriter(sFileName+"_", false, Encoding.GetEncoding("shift_jis")))
			{	// （参考）確実にストリームを閉じたい時はこのようにusingを使うのがよい。
				try
				{
					string sLine		= "";
					int iLineNum	= 0;

					while((sLine=srReadFile.ReadLine())!=null)
					{
						iLineNum++;
						if(iLineNum != iLine)
						{	// Insertする行でないならLineを書き込む
							swWriteFile.WriteLine(sLine);
						}
						else
						{	// Insertする行ならcsDataとLineを書き込む
							swWriteFile.WriteLine(sData);
							swWriteFile.WriteLine(sLine);
						}
					}
				}
				finally
				{
					swWriteFile.Close();
				}
			}
			try
			{
				File.Delete(sFileName);
				File.Move(sFileName +"_", sFileName);
				bResult = true;
			}
			catch(Exception e)
			{
				bResult = false;
			}
			return bResult;
		}
		#endregion
		#region テキストファイル読み込み
		/// <summary>
		/// テキストファイルを文字列として取得。
		/// </summary>
		/// <param name="iLine">何行目を取得するか</param>
		/// <param name="sData">取得した文字列</param>
		/// <returns>成功したならtrue。</returns>
		public bool TextFileAccessRead(string sFileName, int iLine, ref string sData)
		{
			// True only when line iLine exists; otherwise sData keeps its previous value. Lines
			// count from 1, so 0 or a negative number never matches.
			bool		bResult		= false;

			// 引数のチェック
			if(sFileName == "") return false;
			if(!File.Exists(sFileName)) return false;

			using(StreamReader	srReadFile	= new StreamReader(sFileName, Encoding.GetEncoding("shift_jis")))
			{
				try
				{
					string		sLine	= "";
					int iLineNum		= 0;
					while((sLine=srReadFile.ReadLine())!=null)
					{
						iLineNum++;
						if(iLineNum==iLine)
						{
							sData = sLine;
							bResult = true;
							break;
						}
					}
				}
				finally
				{
					srReadFile.Close();
				}
			}
			return bResult;
		}
		/// <summary>
		/// テキストファイルを文字配列として取得。
		/// </summary>
		/// <param name="sData">取得する文字列配列</param>
		/// <returns>成功したならtrue。</returns>
		public bool TextFileAccessRead(string sFileName, ref string[] sData)
		{
			// Returns every line with its line break removed; false leaves sData untouched.
			bool		bResult		= false;
			List<string>	lstData		= new List<string>();

			// 引数のチェック
			if(sFileName == "") return false;
			if(!File.Exists(sFileName)) return false;

			using(StreamReader	srReadFile	= new StreamReader(sFileName, Encoding.GetEncoding("shift_jis")))
			{
				try
				{
					string	sLine;
					while((sLine=srReadFile.ReadLine())!=null)
					{
						lstData.Add(sLine);
					}
					bResult = true;

					sData = lstData.ToArray();
				}
				finally
				{
					srReadFile.Close();
				}
			}
			return bResult;
		}
		#endregion
		#region テキストファイル削除
		/// <summary>
		/// テキストファイルの削除。
		/// </summary>
		/// <returns>成功したならtrue。</returns>
		public bool TextFileDelete(string sFileName)
		{
			// 引数のチェック
			if(sFileName == "") return false;
			if(!File.Exists(sFileName)) return false;

			// An empty name, a missing file or a delete that throws all give false rather than an
			// exception.
			try
			{
				File.Delete(sFileName);
			}
			catch (Exception e)
			{
				return false;
			}
			return true;
		}
		#endregion
		#endregion
		#region　非公開メソッド
		/// <summary>
		/// テキストファイルを作成する。
		/// </summary>
		/// <returns>作成に成功したならtrue。</returns>
		private bool FileCreate(string sFileName)
		{
			// Writes a single line break to a new file; an exception while writing gives false,
			// but one from creating the stream reaches the caller.
			bool bResult = true;
			if(!File.Exists(sFileName))
			{
				//改行コードのみのファイル作製
				using(StreamWriter swWriteFile = new StreamWriter(sFileName, false, Encoding.GetEncoding("shift_jis")))
				{	// 確実にストリームを閉じたい時はこのようにusingを使うのがよい。
					try
					{
						swWriteFile.WriteLine("");//改行書き込み
						bResult = true;
					}
					catch (Exception e)
					{
						bResult = false;
					}
					finally
					{
						swWriteFile.Close();
					}
				}
			}
			return bResult;
		}
		#endregion
	}
}
