/*
 * Application class for the test01 site. Its constructor builds a designer component container
 * through InitializeComponent. The application and session event handlers have empty bodies, so
 * requests, errors and session lifetimes get ASP.NET's default handling.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web;
using System.Web.SessionState;

namespace test01
{
    /// <summary>
    /// Global 的摘要描述。
    /// </summary>
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components;

        public Global()
        {
            // Runs for every HttpApplication instance ASP.NET creates, so each instance creates
            // and holds its own components container.
            InitializeComponent();
        }
        
        /// <summary>
        /// 這個呼叫是 ASP.NET 所必須的。
        /// 請勿使用程式碼編輯器修改它。
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        { 
            //
            // Global
            //
            this.components = new System.ComponentModel.Container();
        }

        public void Application_Start(object sender, System.EventArgs e)
        {
        }

        public void Session_Start(object sender, System.EventArgs e)
        {
        }

        public void Application_BeginRequest(object sender, System.EventArgs e)
        {
        }

        public void Application_AuthenticateRequest(object sender, System.EventArgs e)
        {
        }

        public void Application_Error(object sender, System.EventArgs e)
        {
        }

        public void Session_End(object sender, System.EventArgs e)
        {
        }

        public void Application_End(object sender, System.EventArgs e)
        {
        }
    }
}
