/*
 * Builds a report page from an XML template. Page_Load resolves the template path from the xml
 * query value, loads it into a QReport export object only when it lies inside the page's folder,
 * and exports it to HTML. MakeHtml then walks the export's numbered output buffers, joining text
 * into one string and storing each image in session state behind an img tag that points to
 * QImg.aspx. The resulting markup goes into PlaceHolder1, and the COM export object is released
 * only after MakeHtml has finished reading from it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace test01
{
    /// <summary>
    ///		WebForm1 的摘要描述。
    /// </summary>
    public class WebForm1 : System.Web.UI.Page
    {
        /// <summary>
        /// Numeric codes returned by GetHtmlBuffer; MakeHtml stops at OutEnd and compares each
        /// buffer's code against the others.
        /// </summary>
        private const QReport.enumQOutType4Html OutEnd = (QReport.enumQOutType4Html)0;
        private const QReport.enumQOutType4Html OutText = (QReport.enumQOutType4Html)1;
        private const QReport.enumQOutType4Html OutJpeg = (QReport.enumQOutType4Html)2;
        private const QReport.enumQOutType4Html OutBmp = (QReport.enumQOutType4Html)3;
        private const QReport.enumQOutType4Html OutGif = (QReport.enumQOutType4Html)4;
        private const QReport.enumQOutType4Html OutCompress = (QReport.enumQOutType4Html)5;

        private PlaceHolder _PlaceHolder1;
        private object designerPlaceholderDeclaration;
        public QReport.IExport oReport;
        public string sFilePath;
        public string sFileName;
        public string sDir;
        public string sConnection;

        public WebForm1()
        {
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此加入以下程式碼以初始化網頁
            System.Web.UI.LiteralControl HtmlCtrl;

            sDir = MapPath(".");
            oReport = new QReport.ExportClass();


            sFileName = Request.QueryString["xml"];
            // Strings.Len treats a null string as length 0, so a missing xml value, or one shorter
            // than five characters such as a.xm, falls back to the default template.
            if (Strings.Len(sFileName) < 5)
            {
                sFileName = "student17.xml";
            }
            sFilePath = sDir + "\\" + sFileName;

            // The && short-circuits, so a path that resolves outside sDir, for example one
            // climbing out with .., is never read; MakeHtml still runs afterwards either way.
            if (IsInsideFolder(sFilePath, sDir) && oReport.ReadTemplateXML(sFilePath))
            {
                sConnection = oReport.get_ConnectionString("", false);

                oReport.ExportToHtmlFile(null);

            }

            string sHtml;
            sHtml = MakeHtml();

            HtmlCtrl = new System.Web.UI.LiteralControl(sHtml);
            PlaceHolder1.Controls.Add(HtmlCtrl);
            // 將使用者控制項加入 PlaceHolder 控制項
            if ((oReport != null) && Marshal.IsComObject(oReport))
                Marshal.ReleaseComObject(oReport);
        }
        private bool IsInsideFolder(string sPath, string sBase)
        {
            try
            {
                string sFull = Path.GetFullPath(sPath);
                string sRoot = Path.GetFullPath(sBase);
                // The trailing separator keeps a sibling folder that shares the prefix, such as
                // C:\site2 against C:\site, from counting as inside.
                if (!sRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    sRoot = sRoot + Path.DirectorySeparatorChar;
                }
                // Requiring a longer path excludes the folder itself, and the comparison ignores
                // case. GetFullPath has already collapsed .. segments, and any exception it throws
                // yields false.
                return sFull.Length > sRoot.Length
                    && String.Compare(sFull, 0, sRoot, 0, sRoot.Length, true) == 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string MakeHtml()
        {
            int index = 0;
            object oBuffer;
            string sHtml = "";
            string sBinName;
            QReport.enumQOutType4Html htmlType;
            htmlType = oReport.GetHtmlBuffer(index, out oBuffer);
            // Buffers are requested by index from 0 until the export returns OutEnd. The index
            // advances for every buffer, including codes that match no branch and so add nothing.
            while (htmlType != OutEnd)
            {
                if (htmlType == OutBmp)
                {
                    // Session keys are built from the buffer index, so buffer 3 becomes QImg3 and
                    // is served by QImg.aspx?type=Bmp&imgbin=QImg3. A later request in the same
                    // session overwrites the same keys.
                    sBinName = "QImg" + index.ToString();
                    Session[sBinName] = oBuffer;
                    sHtml = sHtml + "    <img src=\"QImg.aspx?type=Bmp&imgbin=" + sBinName + "\">" + "\r\n";
                }
                else
                    if (htmlType == OutJpeg)
                    {
                        sBinName = "QImg" + index.ToString();
                        Session[sBinName] = oBuffer;
                        sHtml = sHtml + "    <img src=\"QImg.aspx?type=Jpeg&imgbin=" + sBinName + "\">" + "\r\n";
                    }
                    else
                        if (htmlType == OutGif)
                        {
                            sBinName = "QImg" + index.ToString();
                            Session[sBinName] = oBuffer;
                            sHtml = sHtml + "    <img src=\"QImg.aspx?type=Gif&imgbin=" + sBinName + "\">" + "\r\n";
                        }
                        else
                            if (htmlType == OutCompress)
                            {
                                sBinName = "QImg" + index.ToString();
                                Session[sBinName] = oBuffer;
                                sHtml = sHtml + "    <img src=\"QImg.aspx?type=Compress&imgbin=" + sBinName + "\">" + "\r\n";
                            }
                            else
                                if (htmlType == OutText)
                                {
                                    // Text buffers are joined with late-bound Visual Basic
                                    // addition, and a CRLF follows each one.
                                    sHtml = Conversions.ToString(Operators.AddObject(sHtml, Operators.AddObject(oBuffer, "\r\n")));
                                }

                index++;
                htmlType = oReport.GetHtmlBuffer(index, out oBuffer);
            }

            return sHtml;
        }

        #region Web Form Designer generated code
        /// <summary>
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改此方法的內容。
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {    
        }
        #endregion

        private void Page_Init(object sender, System.EventArgs e)
        {
            // 設計工具所需的方法呼叫。
            InitializeComponent();
        }

        protected virtual PlaceHolder PlaceHolder1
        {
            get
            {
                return _PlaceHolder1;
            }
            // Synchronized locks the page instance while the field is set.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PlaceHolder1 = value;
            }
        }
    }
}
