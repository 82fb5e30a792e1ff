/*
 * Tests the driver's server settings dialog. PopupDlg shows the dialog modally and returns only
 * after it closes, so each test starts a WinForms timer first; its ticks run inside the dialog's
 * message loop, find the shown frmServerSettings and let the test edit controls and press OK or
 * Cancel. The WinForms collection keeps these tests from running in parallel with ListDriverTests.
 */
using System;
using System.Windows.Forms;
using IQData;
using QData.Net.Dataset;
using Xunit;

namespace DriverTests
{
    [Collection("WinForms")]
    public class DialogTests
    {
        const string Oracle = "DotNetDBType=Oracle;Data Source=orahost;Initial Catalog=db;User ID=scott;Password=tiger;";

        /// <summary>
        /// Opens the driver's dialog and, once frmServerSettings shows, hands it to answer.
        /// </summary>
        static bool PopupAndAnswer(IQConnection conn, Action<Form> answer)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                    if (f is frmServerSettings && f.Visible)
                    {
                        // The timer stops before answer runs, so the dialog is answered once.
                        timer.Stop();
                        answer(f);
                        return;
                    }
            };
            timer.Start();
            return conn.PopupDlg(0);
        }

        static T Find<T>(Form f, string name) where T : Control
        {
            // Only direct children are searched; a missing control makes [0] throw.
            return (T)f.Controls.Find(name, false)[0];
        }

        [Fact]
        public void OkCopiesTheEditedFieldsAndBoxesFollowTheType()
        {
            IQConnection conn = new QDataDB();
            conn.ConnStr = Oracle;
            string host = null;
            bool[] enabled = new bool[4];
            bool ok = PopupAndAnswer(conn, f =>
            {
                host = Find<TextBox>(f, "txtServer").Text;
                enabled[0] = Find<TextBox>(f, "txtServer").Enabled;
                enabled[1] = Find<TextBox>(f, "txtDatabase").Enabled;
                Find<ComboBox>(f, "cmbDBType").SelectedIndex = 0;
                enabled[2] = Find<TextBox>(f, "txtServer").Enabled;
                enabled[3] = Find<TextBox>(f, "txtDatabase").Enabled;
                Find<TextBox>(f, "txtDatabase").Text = "school2.mdb";
                Find<Button>(f, "btnOK").PerformClick();
            });
            Assert.True(ok);
            Assert.Equal("orahost", host);
            // For Oracle the server box is on and the database box off; choosing index 0, Access
            // here, swaps both. OK keeps host, user and password, and takes the new type and
            // database into ConnStr.
            Assert.Equal(new bool[] { true, false, false, true }, enabled);
            Assert.Equal("DotNetDBType=Access;Data Source=orahost;Initial Catalog=school2.mdb;User ID=scott;Password=tiger;", conn.ConnStr);
        }

        [Fact]
        public void CancelLeavesConnStrAsItWas()
        {
            IQConnection conn = new QDataDB();
            conn.ConnStr = Oracle;
            bool ok = PopupAndAnswer(conn, f =>
            {
                Find<TextBox>(f, "txtServer").Text = "other";
                Find<Button>(f, "btnCancel").PerformClick();
            });
            Assert.False(ok);
            Assert.Equal(Oracle, conn.ConnStr);
        }
    }
}
