/*
 * A dialog that edits an IConnStr. Load copies its values into the controls, and OK writes them
 * back and sets DialogResult. After ShowDialog returns OK, the caller reads the result through
 * __conn or ConnStr.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace QData.Net.Dataset
{
    [ComVisible(false)]
    public partial class frmServerSettings : Form
    {
        public IConnStr __conn = new IConnStr();
        /// <summary>
        /// Must be set before the form loads, since Load copies it into the title.
        /// </summary>
        public string __caption = "设置数据源";

        public frmServerSettings()
        {
            InitializeComponent();
        }

        public string ConnStr
        {
            get
            {
                return this.__conn.ConnString;
            }
            set
            {
                this.__conn.ConnString = value;
            }
        }

        private void frmServerSettings_Load(object sender, EventArgs e)
        {
            cmbDBType.Items.Add("Access");
            cmbDBType.Items.Add("sql");
            cmbDBType.Items.Add("Oracle");
            // The first item is picked as a default, then any item whose name matches __type
            // without regard to case overrides it. For example, "SQL" selects "sql", and an
            // unknown type stays on "Access".
            for (int i = 0; i < cmbDBType.Items.Count; i++)
            {
                if (i == 0 || cmbDBType.Items[i].ToString().ToLower() == __conn.__type.ToLower())
                    cmbDBType.SelectedIndex = i;
            }
            cmbDBType_SelectedIndexChanged(null, null);

            this.Text = __caption;

            this.txtServer.Text = __conn.__host;
            this.txtDatabase.Text = __conn.__db;
            this.txtUser.Text = __conn.__user;
            this.txtPassword.Text = __conn.__pass;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            // The stored type is the item text, so it is "sql" in lowercase whatever case came in.
            __conn.__type = this.cmbDBType.SelectedItem.ToString();
            __conn.__host = this.txtServer.Text;
            __conn.__db = this.txtDatabase.Text;
            __conn.__user = this.txtUser.Text;
            __conn.__pass = this.txtPassword.Text;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing here leaves __conn unchanged, and DialogResult is not OK.
            this.Close();
        }

        private void cmbDBType_SelectedIndexChanged(object sender, EventArgs e)
        {
            string t = this.cmbDBType.Text.ToLower();
            // The server box is disabled for Access and the database box for Oracle. Text already
            // in a disabled box is still saved on OK.
            this.txtServer.Enabled = t != "access";
            this.txtDatabase.Enabled = t != "oracle";
        }
    }
}
