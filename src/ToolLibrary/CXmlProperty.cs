/*
 * Keeps settings in an XML file as elements under a named root. Each element is found by one
 * attribute whose value acts as the key, and it sits either directly under the root or one level
 * deeper under a first-level tag. Every set, get or delete call loads the file named by FileName
 * afresh into an XDocument and works on that copy; the set and delete calls then save the whole
 * document back, so no document is held between calls. The shorter overloads supply an empty
 * level-two tag or key, and the typed ones convert to and from text, so the work ends in the three
 * full string-based methods. Errors those methods catch come back as false.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.IO;

namespace ToolLibrary {
    /// <summary>
    /// XMLファイルを読み込みます
    /// </summary>
    public class CXmlProperty {
        /// <summary>
        /// <param name="sFileName">XMLのファイル名</param>
        /// </summary>
        private string sFileName = null;
        /// <summary>
        /// Path of the XML file. It is read on every call and written by the set and delete
        /// methods.
        /// </summary>
        public string FileName {
            get { return sFileName; }
            set { sFileName = value; }
        }
        /// <summary>
        /// 文字列を登録します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">登録するタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性</param>
        /// <param name="sData">登録する文字列</param>
        /// <returns>true:正常 false:異常</returns>
        public bool SetProperty(string sRootTag, string sTag1, string sKeyName, string sAttribute, string sData) {
            // An empty level-two tag puts the value directly under the root. For example,
            // SetProperty("Settings", "Item", "name", "Width", "640") writes an Item element with
            // attribute name="Width" and text 640 inside the Settings root.
            return SetProperty(sRootTag, sTag1, "", sKeyName, sAttribute, sData);
        }
        /// <summary>
        /// 整数値を登録します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">登録するタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性名</param>
        /// <param name="iData">登録する整数値</param>
        /// <returns>true:正常 false:異常</returns>
        public bool SetProperty(string sRootTag, string sTag1, string sKeyName, string sAttribute, int iData) {
            // The int goes on to the level-two int overload with an empty level-two tag, and that
            // overload turns it into text.
            return SetProperty(sRootTag, sTag1, "", sKeyName, sAttribute, iData);
        }
        /// <summary>
        /// 小数点を登録します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">登録するタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性名</param>
        /// <param name="dData">登録する小数点</param>
        /// <returns>true:正常 false:異常</returns>
        public bool SetProperty(string sRootTag, string sTag1, string sKeyName, string sAttribute, double dData) {
            // Goes through the level-two double overload, where ToString uses the current
            // culture's number format.
            return SetProperty(sRootTag, sTag1, "", sKeyName, sAttribute, dData);
        }
        /// <summary>
        /// 小数点を登録します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">登録するタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性名</param>
        /// <param name="fData">登録する小数点</param>
        /// <returns>true:正常 false:異常</returns>
        public bool SetProperty(string sRootTag, string sTag1, string sKeyName, string sAttribute, float fData) {
            return SetProperty(sRootTag, sTag1, "", sKeyName, sAttribute, fData);
        }
        /// <summary>
        /// ブール値を登録します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">登録するタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性名</param>
        /// <param name="bData">登録すろぶーるち</param>
        /// <returns>true:正常 false:異常</returns>
        public bool SetProperty(string sRootTag, string sTag1, string sKeyName, string sAttribute, bool bData) {
            // Stored as bool.ToString text, so the file holds True or False.
            return SetProperty(sRootTag, sTag1, "", sKeyName, sAttribute, bData);
        }
        /// <summary>
        /// 整数値を登録します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">登録するタグ名</param>
        /// <param name="sTag2">階層２のタグ</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性名</param>
        /// <param name="iData">登録する整数値</param>
        /// <returns>true:正常 false:異常</returns>
        public bool SetProperty(string sRootTag, string sTag1, string sTag2, string sKeyName, string sAttribute, int iData) {
            // Stored as decimal text from ToString, which the int GetProperty reads back with
            // Convert.ToInt32.
            return SetProperty(sRootTag, sTag1, sTag2, sKeyName, sAttribute, iData.ToString());
        }
        /// <summary>
        /// 小数点を登録します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">登録するタグ名</param>
        /// <param name="sTag2">階層２のタグ</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性名</param>
        /// <param name="dData">登録する小数点</param>
        /// <returns>true:正常 false:異常</returns>
        public bool SetProperty(string sRootTag, string sTag1, string sTag2, string sKeyName, string sAttribute, double dData) {
            return SetProperty(sRootTag, sTag1, sTag2, sKeyName, sAttribute, dData.ToString());
        }
        /// <summary>
        /// 小数点を登録します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">登録するタグ名</param>
        /// <param name="sTag2">階層２のタグ</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性名</param>
        /// <param name="fData">登録する小数点</param>
        /// <returns>true:正常 false:異常</returns>
        public bool SetProperty(string sRootTag, string sTag1, string sTag2, string sKeyName, string sAttribute, float fData) {
            return SetProperty(sRootTag, sTag1, sTag2, sKeyName, sAttribute, fData.ToString());
        }
        /// <summary>
        /// ブールを登録します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">登録するタグ名</param>
        /// <param name="sTag2">階層２のタグ</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性名</param>
        /// <param name="bData">登録するブール</param>
        /// <returns>true:正常 false:異常</returns>
        public bool SetProperty(string sRootTag, string sTag1, string sTag2, string sKeyName, string sAttribute, bool bData) {
            // bool.ToString gives True or False, which Convert.ToBoolean in GetProperty accepts.
            return SetProperty(sRootTag, sTag1, sTag2, sKeyName, sAttribute, bData.ToString());
        }
        /// <summary>
        /// 文字列を登録します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">登録するタグ名</param>
        /// <param name="sTag2">階層２のタグ</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性</param>
        /// <param name="sData">登録する文字列</param>
        /// <returns>true:正常 false:異常</returns>
        public bool SetProperty(string sRootTag, string sTag1, string sTag2, string sKeyName, string sAttribute, string sData) {
            // An empty file name, root tag or first-level tag returns false before the file is
            // touched.
            if (sFileName == "") {
                return false;
            }
            if (sRootTag == "" || sTag1 == "") {
                return false;
            }

            // Starts from a document holding only the root, so the first call on a missing file
            // creates the file with just this entry.
            XDocument xFile = new XDocument(new XElement(sRootTag));
            if (System.IO.File.Exists(sFileName) == true) {
                try {
                    xFile = XDocument.Load(sFileName);
                } catch (System.Exception) {
                    // A file that exists but fails to load is replaced by a bare root, so the save
                    // below overwrites its old content.
                    xFile = new XDocument(new XElement(sRootTag));
                }
            }
            // If the loaded file's root element has another name, the document is replaced as
            // well, and the save below writes a file holding only this root and the new entry.
            if (xFile.Element(sRootTag) == null) {
                xFile = new XDocument(new XElement(sRootTag));
            }
            // Set when at least one element with the matching key attribute was updated; it
            // decides whether a new element must be added.
            bool bFind = false;
            try {
                // Element returns only the first first-level tag, so in the two-level case only
                // the children of that first one are searched and extended.
                if (xFile.Element(sRootTag).Element(sTag1) != null) {
                    if (sTag2 == "") {
                        // Every matching element is updated, not only the first, so duplicate keys
                        // end up with the same value.
                        foreach (XElement elm in xFile.Element(sRootTag).Elements(sTag1)) {
                            if (elm.Attribute(sKeyName) != null && elm.Attribute(sKeyName).Value == sAttribute) {
                                // Setting Value replaces all child content of the element with the
                                // single text, so any nested elements inside it are dropped.
                                elm.Value = sData;
                                bFind = true;
                            }
                        }
                    }
                    else {
                        foreach (XElement elm in xFile.Element(sRootTag).Element(sTag1).Elements(sTag2)) {
                            if (elm.Attribute(sKeyName) != null && elm.Attribute(sKeyName).Value == sAttribute) {
                                elm.Value = sData;
                                bFind = true;
                            }
                        }
                    }

                    // When nothing matched, a new element with the text and key attribute is
                    // appended after the existing ones. For example, a key Height is added beside
                    // Width under the same tag name.
                    if (bFind == false) {
                        if (sTag2 == "") {
                            xFile.Element(sRootTag).Add(new XElement(sTag1, sData, new XAttribute(sKeyName, sAttribute)));
                        }
                        else {
                            xFile.Element(sRootTag).Element(sTag1).Add(new XElement(sTag2, sData, new XAttribute(sKeyName, sAttribute)));
                        }
                    }
                }
                else {
                    // No first-level tag exists yet, so one is built from scratch. With a
                    // level-two tag it becomes a wrapper holding the keyed child: a Window element
                    // containing an Item with name="Width" and text 640.
                    if (sTag2 == "") {
                        XElement xElm = new XElement(sTag1, new XAttribute(sKeyName, sAttribute), new XText(sData));
                        // The document holds one element, the root, so First() is the root element
                        // here.
                        xFile.Elements().First().Add(xElm);
                    }
                    else {
                        XElement xElm = new XElement(sTag1, new XElement(sTag2, new XAttribute(sKeyName, sAttribute), new XText(sData)));

                        xFile.Elements().First().Add(xElm);
                    }
                }

                // The whole document is written over the file each time, including any replacement
                // of an unreadable or differently rooted file made above.
                xFile.Save(sFileName);
            } catch (System.Exception ) {
                sData = "";
                // Errors while matching, adding or saving come back as false.
                return false;
            }

            return true;
        }
        /// <summary>
        /// 登録されている文字列を取得します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">取得するタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性</param>
        /// <param name="sData">登録する文字列</param>
        /// <returns>true:正常 false:異常</returns>
        public bool GetProperty(string sRootTag, string sTag1, string sKeyName, string sAttribute, ref string sData) {
            // The level-one read passes an empty level-two tag, so it searches elements directly
            // under the root.
            return GetProperty(sRootTag, sTag1, "", sKeyName, sAttribute, ref sData);
        }
        /// <summary>
        /// 登録されている文字列を取得します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">取得するタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性</param>
        /// <param name="iData">登録する整数値</param>
        /// <returns>true:正常 false:異常</returns>
        public bool GetProperty(string sRootTag, string sTag1, string sKeyName, string sAttribute, ref int iData) {
            return GetProperty(sRootTag, sTag1, "", sKeyName, sAttribute, ref iData);
        }
        /// <summary>
        /// 登録されている小数点を取得します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">取得するタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性</param>
        /// <param name="dData">登録する小数点</param>
        /// <returns>true:正常 false:異常</returns>
        public bool GetProperty(string sRootTag, string sTag1, string sKeyName, string sAttribute, ref double dData) {
            return GetProperty(sRootTag, sTag1, "", sKeyName, sAttribute, ref dData);
        }
        /// <summary>
        /// 登録されている小数点を取得します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">取得するタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性</param>
        /// <param name="fData">登録する小数点</param>
        /// <returns>true:正常 false:異常</returns>
        public bool GetProperty(string sRootTag, string sTag1, string sKeyName, string sAttribute, ref float fData) {
            return GetProperty(sRootTag, sTag1, "", sKeyName, sAttribute, ref fData);
        }
        /// <summary>
        /// 登録されているブールを取得します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">取得するタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性</param>
        /// <param name="bData">登録するブール</param>
        /// <returns>true:正常 false:異常</returns>
        public bool GetProperty(string sRootTag, string sTag1, string sKeyName, string sAttribute, ref bool bData) {
            return GetProperty(sRootTag, sTag1, "", sKeyName, sAttribute, ref bData);
        }
        /// <summary>
        /// 登録されている整数値を取得します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">取得するタグ名</param>
        /// <param name="sTag2">階層２のタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性</param>
        /// <param name="iData">登録する整数値</param>
        /// <returns>true:正常 false:異常</returns>
        public bool GetProperty(string sRootTag, string sTag1, string sTag2, string sKeyName, string sAttribute, ref int iData) {
            // A missing entry or text that does not convert returns false.
            string sData = "";
            try {
                // The text is read first. A false result passes straight through and leaves iData
                // unchanged.
                if (GetProperty(sRootTag, sTag1, sTag2, sKeyName, sAttribute, ref sData)) {
                    // Convert.ToInt32 throws on empty or non-numeric text or on values beyond the
                    // int range, such as "12.5" or "3000000000". The catch turns that into false
                    // with iData untouched.
                    iData = Convert.ToInt32(sData);
                    return true;
                }
                else {
                    return false;
                }
            } catch (System.Exception) {
                return false;
            }
        }
        /// <summary>
        /// 登録されている小数点を取得します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">取得するタグ名</param>
        /// <param name="sTag2">階層２のタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性</param>
        /// <param name="dData">登録する小数点</param>
        /// <returns>true:正常 false:異常</returns>
        public bool GetProperty(string sRootTag, string sTag1, string sTag2, string sKeyName, string sAttribute, ref double dData) {
            string sData = "";
            try {
                if (GetProperty(sRootTag, sTag1, sTag2, sKeyName, sAttribute, ref sData)) {
                    // Parsed with the current culture, matching the ToString used by the double
                    // SetProperty.
                    dData = Convert.ToDouble(sData);
                    return true;
                }
                else {
                    return false;
                }
            } catch (System.Exception) {
                return false;
            }
        }
        /// <summary>
        /// 登録されている小数点を取得します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">取得するタグ名</param>
        /// <param name="sTag2">階層２のタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性</param>
        /// <param name="fData">登録する小数点</param>
        /// <returns>true:正常 false:異常</returns>
        public bool GetProperty(string sRootTag, string sTag1, string sTag2, string sKeyName, string sAttribute, ref float fData) {
            string sData = "";
            try {
                if (GetProperty(sRootTag, sTag1, sTag2, sKeyName, sAttribute, ref sData)) {
                    // Convert.ToSingle fails on empty or non-numeric text, and the catch below
                    // reports that as false with fData unchanged.
                    fData = Convert.ToSingle(sData);
                    return true;
                }
                else {
                    return false;
                }
            }
            catch (System.Exception) {
                return false;
            }
        }
        /// <summary>
        /// 登録されているブールを取得します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">取得するタグ名</param>
        /// <param name="sTag2">階層２のタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性</param>
        /// <param name="bData">登録するブール</param>
        /// <returns>true:正常 false:異常</returns>
        public bool GetProperty(string sRootTag, string sTag1, string sTag2, string sKeyName, string sAttribute, ref bool bData) {
            string sData = "";
            try {
                if (GetProperty(sRootTag, sTag1, sTag2, sKeyName, sAttribute, ref sData)) {
                    // Convert.ToBoolean accepts True or False in any letter case, with surrounding
                    // spaces ignored. Text such as 1 or yes throws and returns false.
                    bData = Convert.ToBoolean(sData);
                    return true;
                } else {
                    return false;
                }
            } catch (System.Exception) {
                return false;
            }
        }
        /// <summary>
        /// 登録されている文字列を取得します
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">取得するタグ名</param>
        /// <param name="sTag2">階層２のタグ名</param>
        /// <param name="sKeyName">キー名</param>
        /// <param name="sAttribute">属性</param>
        /// <param name="sData">登録する文字列</param>
        /// <returns>true:正常 false:異常</returns>
        public bool GetProperty(string sRootTag, string sTag1, string sTag2, string sKeyName, string sAttribute, ref string sData) {

            // An empty file name, root tag or first-level tag returns false without touching
            // sData.
            if (sFileName == "") {
                return false;
            }
            if (sRootTag == "" || sTag1 == "") {
                return false;
            }
            try {
                XDocument xFile = new XDocument(new XElement(sRootTag));
                if (System.IO.File.Exists(sFileName) == true) {
                    try {
                        xFile = XDocument.Load(sFileName);
                    } catch (System.Exception) {
                        // A file that fails to load becomes a bare root, so the search below finds
                        // nothing and the call returns false.
                        xFile = new XDocument(new XElement(sRootTag));
                    }
                }
                else {
                    // A missing file returns false and, unlike a failed search, leaves the
                    // caller's sData as it was.
                    return false;
                }
                if (sTag2 == "") {
                    // If the file's root has another name, Element returns null and this line
                    // throws; the catch turns that into false.
                    IEnumerable<XElement> elems

                        = from el in xFile.Element(sRootTag).Elements(sTag1)
                          select el;
                    // Cleared before the search, so a failed lookup hands back an empty string.
                    sData = "";
                    bool bFind = false;
                    // The loop does not stop at a match, so with duplicate keys the last one wins.
                    // For example, two entries for Width holding 640 and then 800 give 800.
                    foreach (XElement elm in elems) {
                        if (elm.Attribute(sKeyName) != null && elm.Attribute(sKeyName).Value == sAttribute) {
                            // Value joins the text of all descendants, so an element with nested
                            // children returns their text run together.
                            sData = elm.Value;
                            bFind = true;
                        }
                    }
                    // Both levels return false when nothing matches.
                    if (bFind == false) return false;
                }
                else {
                    // Only the first first-level tag is searched. A missing first-level tag makes
                    // Element return null, which throws into the catch.
                    IEnumerable<XElement> elems

                        = from el in xFile.Element(sRootTag).Element(sTag1).Elements(sTag2)
                          select el;
                    sData = "";
                    bool bFind = false;
                    foreach (XElement elm in elems) {
                        if (elm.Attribute(sKeyName) != null && elm.Attribute(sKeyName).Value == sAttribute) {
                            sData = elm.Value;
                            bFind = true;
                        }
                    }
                    if (bFind == false) return false;
                }
            }
            catch (System.Exception) {
                // Any error found while reading or searching also clears sData.
                sData = "";
                return false;
            }

            return true;
        }
        /// <summary>
        /// タグ情報の削除をします
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <returns>true:正常 false:異常</returns>
        public bool DelProperty(string sRootTag) {
            // Empty tags and key go down to the full method. The root element itself stays in the
            // file, now with no children.
            return DelProperty(sRootTag, "", "");
        }
        /// <summary>
        /// 指定したタグ情報の削除をします
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">削除したいデータのタグ名</param>
        /// <returns>true:正常 false:異常</returns>
        public bool DelProperty(string sRootTag, string sTag1) {
            // With no key, every first-level element of this name is removed regardless of its
            // attributes.
            return DelProperty(sRootTag, sTag1, "", "", "");
        }
        /// <summary>
        /// 指定したタグ情報の削除をします
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">削除したいデータのタグ名</param>
        /// <param name="sTag2">削除したいデータのタグの階層２タグ</param>
        /// <returns>true:正常 false:異常</returns>
        public bool DelProperty(string sRootTag, string sTag1, string sTag2) {
            // Removes every level-two element of that name, but only under the first first-level
            // tag.
            return DelProperty(sRootTag, sTag1, sTag2, "", "");
        }
        /// <summary>
        /// 指定したタグ情報の削除をします
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">削除したいデータのタグ名</param>
        /// <param name="sKeyName">削除したい属性のキー名</param>
        /// <param name="sAttribute">削除したい属性</param>
        /// <returns>true:正常 false:異常</returns>
        public bool DelProperty(string sRootTag, string sTag1, string sKeyName, string sAttribute) {
            // Removes only the first-level elements whose key attribute has the given value.
            return DelProperty(sRootTag, sTag1, "", sKeyName, sAttribute);
        }
        /// <summary>
        /// 指定したタグ情報の削除をします
        /// </summary>
        /// <param name="sRootTag">ルートタグ名</param>
        /// <param name="sTag1">削除したいデータのタグ名</param>
        /// <param name="sTag2">削除したいデータのタグの階層２タグ</param>
        /// <param name="sKeyName">削除したい属性のキー名</param>
        /// <param name="sAttribute">削除したい属性</param>
        /// <returns>true:正常 false:異常</returns>
        public bool DelProperty(string sRootTag, string sTag1, string sTag2, string sKeyName, string sAttribute) {
            // An empty file name or root returns false. The tags may be empty, and which ones are
            // empty selects how much is removed below.
            if (sFileName == "") {
                return false;
            }
            if (sRootTag == "") {
                return false;
            }
            XDocument xFile = new XDocument(new XElement(sRootTag));
            if (System.IO.File.Exists(sFileName) == true) {
                try {
                    xFile = XDocument.Load(sFileName);
                } catch (System.Exception) {
                    // An unreadable file becomes a bare root. For most argument sets the save
                    // below then overwrites the file with that empty root.
                    xFile = new XDocument(new XElement(sRootTag));
                }
            }
            else {
                // There is nothing to delete from a missing file, so it is not created.
                return false;
            }
            try {
                // An empty key name or key value means a delete by tag name only, without looking
                // at attributes.
                if (sKeyName == "" || sAttribute == "") {
                    // DelProperty(sRootTag) lands here with both tags empty and removes everything
                    // under the root.
                    if (sTag1 == "" && sTag2 == "") {
                        xFile.Element(sRootTag).RemoveNodes();
                    }
                    else if (sTag2 == "") {
                        // ToList copies the matches first, so removing them does not disturb the
                        // sequence being walked. Without it, the loop could stop after the first
                        // removal.
                        foreach (XElement elm in xFile.Element(sRootTag).Elements(sTag1).ToList()) {
                            elm.Remove();
                        }                        
                    }
                    else {
                        // sTag2 is set on this branch, so this check rejects a level-two tag given
                        // without a first-level tag.
                        if (sTag1 == "" || sTag2 == "") return false;
                        // A missing first-level tag or a root of another name throws here and
                        // returns false, leaving the file unchanged.
                        foreach (XElement elm in xFile.Element(sRootTag).Element(sTag1).Elements(sTag2).ToList()) {
                            elm.Remove();
                        }
                    }
                }
                else {
                    // A key with no tag to search under is rejected.
                    if (sTag1 == "" && sTag2 == "") return false;
                    if (sTag2 == "") {
                        // Each element whose key attribute equals the value is removed, so several
                        // duplicates all go.
                        foreach (XElement elm in xFile.Element(sRootTag).Elements(sTag1).ToList()) {
                            if (elm.Attribute(sKeyName) != null && elm.Attribute(sKeyName).Value == sAttribute) {
                                elm.Remove();
                            }
                        }
                    } else {
                        if (sTag1 == "" || sTag2 == "") return false;
                        foreach (XElement elm in xFile.Element(sRootTag).Element(sTag1).Elements(sTag2).ToList()) {
                            if (elm.Attribute(sKeyName) != null && elm.Attribute(sKeyName).Value == sAttribute) {
                                elm.Remove();
                            }
                        }
                    }

                }
                

                // The file is saved even when nothing matched, so true means the call finished,
                // not that anything was removed.
                xFile.Save(sFileName);
            }
            catch (System.Exception) {
                // A root of another name, a missing first-level tag on the two-level path or a
                // failed save returns false.
                return false;
            }

            return true;
        }
        /// <summary>
        /// Nothing is set up here. The file is only opened inside each call.
        /// </summary>
        public CXmlProperty() {
        }
    }
}
