using System.Reflection;
using System.Windows.Forms;

namespace GetAssemblyInfo
{
    /// <summary>

    /// These are the things that get stored in memory you can get them later lets get started.
    /// </summary>
    public class CGetAssemblyInfo
    {
        private GetInfo stGetInfo;

        public CGetAssemblyInfo()
        {
            stGetInfo = new GetInfo();

            // Used to store information about a file version.
            stGetInfo.sFileVersion = "";

            //This is used to hold information about the files major version
            stGetInfo.sFileMajorPart = "";

            //This is used to hold information about the files minor version
            stGetInfo.sFileMinorPart = "";

            //This is used to hold information about the files private version
            stGetInfo.sFilePrivatePart = "";

            //This is used to hold information about the files build version
            stGetInfo.sFileBuildPart = "";

            //This is used to hold information about the files private build version
            stGetInfo.sPrivateBuild = "";

            //This is used to hold special build information about the file
            stGetInfo.sSpecialBuild = "";

            //This is used to hold the file description.
            stGetInfo.sFileDescription = "";

            //This is used to hold the file legal copyright
            stGetInfo.sLegalCopyright = "";

            //This is used to hold the file company information
            stGetInfo.sCompanyName = "";

            //This is used to hold the file comments
            stGetInfo.sComments = "";

            //This is used to hold the files internal name
            stGetInfo.sInternalName = "";

            //This is used to hold the file language information
            stGetInfo.sLanguage = "";

            //This is used to hold the legal trademark information
            stGetInfo.sLegalTrademarks = "";

            //This is used to hold the Original File name
            stGetInfo.sOriginalFilename = "";

            //This is used to hold the product name
            stGetInfo.sProductName = "";

            //This is used to hold the product version information
            stGetInfo.sProductVersion = "";

            //This is used to hold the product major part version information
            stGetInfo.sProductMajorPart = "";

            //This is used to hold the product minor part version information
            stGetInfo.sProductMinorPart = "";

            //This is used to hold the product private part information
            stGetInfo.sProductPrivatePart = "";

            //This is used to hold the product build part version information
            stGetInfo.sProductBuildPart = "";

            //This is used to hold the debug condition of the file.
            stGetInfo.sIsDebug = "";

            //This is used to hold the patched condition of the file.
            stGetInfo.sIsPatched = "";

            //This is used to let the user know if a file is a prerelease
            stGetInfo.sIsPreRelease = "";

            //This is used to let the user know if a file is a special build.
            stGetInfo.sIsSpecialBuild = "";
        }

        public string GetFileVersion
        {
            get { return stGetInfo.sFileVersion; }
        }
        public string GetFileMajorPart
        {
            get { return stGetInfo.sFileMajorPart; }
        }
        public string GetFileMinorPart
        {
            get { return stGetInfo.sFileMinorPart; }
        }
        public string GetFilePrivatePart
        {
            get { return stGetInfo.sFilePrivatePart; }
        }
        public string GetFileBuildPart
        {
            get { return stGetInfo.sFileBuildPart; }
        }
        public string GetPrivateBuild
        {
            get { return stGetInfo.sPrivateBuild; }
        }
        public string GetSpecialBuild
        {
            get { return stGetInfo.sSpecialBuild; }
        }
        public string GetFileDescription
        {
            get { return stGetInfo.sFileDescription; }
        }
        public string GetLegalCopyright
        {
            get { return stGetInfo.sLegalCopyright; }
        }
        public string GetCompanyName
        {
            get { return stGetInfo.sCompanyName; }
        }
        public string GetComments
        {
            get { return stGetInfo.sComments; }
        }
        public string GetInternalName
        {
            get { return stGetInfo.sInternalName; }
        }
        public string GetLanguage
        {
            get { return stGetInfo.sLanguage; }
        }
        public string GetLegalTrademarks
        {
            get { return stGetInfo.sLegalTrademarks; }
        }
        public string GetOriginalFilename
        {
            get { return stGetInfo.sOriginalFilename; }
        }
        public string GetProductName
        {
            get { return stGetInfo.sProductName; }
        }
        public string GetProductVersion
        {
            get { return stGetInfo.sProductVersion; }
        }
        public string GetProductMajorPart
        {
            get { return stGetInfo.sProductMajorPart; }
        }
        public string GetProductMinorPart
        {
            get { return stGetInfo.sProductMinorPart; }
        }
        public string GetProductPrivatePart
        {
            get { return stGetInfo.sProductPrivatePart; }
        }
        public string GetProductBuildPart
        {
            get { return stGetInfo.sProductBuildPart; }
        }
        public string IsDebug
        {
            get { return stGetInfo.sIsDebug; }
        }
        public string IsPatched
        {
            get { return stGetInfo.sIsPatched; }
        }
        public string IsPreRelease
        {
            get { return stGetInfo.sIsPreRelease; }
        }
        public string IsSpecialBuild
        {
            get { return stGetInfo.sIsSpecialBuild; }
        }

        /// <summary>
        /// Create an instance of the FileVersionInfo and get the version information about the
        /// file requested.
        /// </summary>
        /// <param name="sFileName">Name of the file to get information about.</param>
        /// <returns>True once the information about the file has been stored</returns>
        public bool GetAssemblyInfo(string sFileName)
        {
            System.Diagnostics.FileVersionInfo myFileVersionInfo =
           System.Diagnostics.FileVersionInfo.GetVersionInfo(sFileName);

            stGetInfo.sFileVersion = myFileVersionInfo.FileVersion;
            stGetInfo.sFileMajorPart = myFileVersionInfo.FileMajorPart.ToString();
            stGetInfo.sFileMinorPart = myFileVersionInfo.FileMinorPart.ToString();
            stGetInfo.sFilePrivatePart = myFileVersionInfo.FilePrivatePart.ToString();
            stGetInfo.sFileBuildPart = myFileVersionInfo.FileBuildPart.ToString();
            stGetInfo.sPrivateBuild = myFileVersionInfo.PrivateBuild;
            stGetInfo.sSpecialBuild = myFileVersionInfo.SpecialBuild;
            stGetInfo.sFileDescription = myFileVersionInfo.FileDescription;
            stGetInfo.sLegalCopyright = myFileVersionInfo.LegalCopyright;
            stGetInfo.sCompanyName = myFileVersionInfo.CompanyName;
            stGetInfo.sComments = myFileVersionInfo.Comments;
            stGetInfo.sInternalName = myFileVersionInfo.InternalName;
            stGetInfo.sLanguage = myFileVersionInfo.Language;
            stGetInfo.sLegalTrademarks = myFileVersionInfo.LegalTrademarks;
            stGetInfo.sOriginalFilename = myFileVersionInfo.OriginalFilename;
            stGetInfo.sProductName = myFileVersionInfo.ProductName;
            stGetInfo.sProductVersion = myFileVersionInfo.ProductVersion;
            stGetInfo.sProductMajorPart = myFileVersionInfo.ProductMajorPart.ToString();
            stGetInfo.sProductMinorPart = myFileVersionInfo.ProductMinorPart.ToString();
            stGetInfo.sProductPrivatePart = myFileVersionInfo.ProductPrivatePart.ToString();
            stGetInfo.sProductBuildPart = myFileVersionInfo.ProductBuildPart.ToString();
            stGetInfo.sIsDebug = myFileVersionInfo.IsDebug.ToString();
            stGetInfo.sIsPatched = myFileVersionInfo.IsPatched.ToString();
            stGetInfo.sIsPreRelease = myFileVersionInfo.IsPreRelease.ToString();
            stGetInfo.sIsSpecialBuild = myFileVersionInfo.IsSpecialBuild.ToString();
            return true;
        } // Get Assembly Information
    }
}
