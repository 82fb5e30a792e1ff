/*
 * Serves one image that WebForm1's MakeHtml stored in session state. The imgbin query value names
 * the session entry, and type decides how it is sent. A Compress entry is loaded into a QReport
 * chart and drawn out as a bitmap, while any other entry is written out as raw bytes. In both
 * cases the entry is then cleared, so each stored image can be fetched once.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace test01
{
    /// <summary>
    /// QImg 的摘要描述。
    /// </summary>
    public class QImg : System.Web.UI.Page
    {
        private object designerPlaceholderDeclaration;

        public QImg()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.Page_Init);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此加入以下程式碼以初始化網頁
            object oImage;
            string sBinName;
            sBinName = Request.QueryString["imgbin"];
            string sBinType;
            sBinType = Request.QueryString["type"];

            // A missing or empty imgbin, or a name with no session entry, ends the request without
            // writing any image data.
            if (sBinName == null || sBinName.Length == 0)
            {
                return;
            }

            oImage = Session[sBinName];

            if (oImage == null)
            {
                return;
            }

            Response.ClearContent();
            // CompareOrdinal is case-sensitive and a null type compares unequal, so only the exact
            // text Compress takes this branch.
            if (String.CompareOrdinal(sBinType, "Compress") == 0)
            {
                QReport.IQChart myChart;
                myChart = new QReport.QPieClass();

                myChart.Load(oImage);

                oImage = null;

                myChart.DrawBmpToVarant(0, out oImage);
                Response.ContentType = "image/Bmp";
                Response.BinaryWrite((byte[])oImage);
                
                Session[sBinName] = null;
            }
            else
            {
                Response.ContentType = "image/Bmp";
                if (sBinType != null)
                {
                    // The type text is used as the subtype, so type=Jpeg gives image/Jpeg; without
                    // a type the content type stays image/Bmp.
                    Response.ContentType = "image/" + sBinType;
                }

                Response.BinaryWrite((byte[])oImage);

                Session[sBinName] = null; 
            }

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
    }
}
