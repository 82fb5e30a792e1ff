/*
 * Holds a database type, host, database, user and password, and turns them into or out of one
 * string of name=value pairs separated by ';'. CloneTo and CloneFrom copy all five fields between
 * instances. New instances start with the default values shown.
 */
using System;
using System.Runtime.InteropServices;

namespace QData.Net.Dataset
{
    [ComVisible(false)]
    public class IConnStr
    {
        public string __type = "Access";
        public string __host = "localhost";
        public string __db = "school.mdb";
        public string __user = "Admin";
        public string __pass;

        public void CloneTo(IConnStr t)
        {
            t.__type = this.__type;
            t.__host = this.__host;
            t.__db = this.__db;
            t.__user = this.__user;
            t.__pass = this.__pass;
        }

        public void CloneFrom(IConnStr t)
        {
            this.__type = t.__type;
            this.__host = t.__host;
            this.__db = t.__db;
            this.__user = t.__user;
            this.__pass = t.__pass;
        }

        public string ConnString
        {
            set
            {
                // Each pair is matched by substring, so the key may sit anywhere in it. Keys
                // missing from the input leave their field unchanged, and a matched pair without
                // '=' sets the field to empty. Only the text between the first and second '=' is
                // kept, so "Password=a=b" gives "a".
                string[] args = value.Split(';');
                foreach (string arg in args)
                {
                    string[] items = arg.Split('=');
                    if (arg.IndexOf("DotNetDBType") >= 0)
                        this.__type = items.Length >= 2 ? items[1] : string.Empty;
                    if (arg.IndexOf("Data Source") >= 0)
                        this.__host = items.Length >= 2 ? items[1] : string.Empty;
                    if (arg.IndexOf("Initial Catalog") >= 0)
                        this.__db = items.Length >= 2 ? items[1] : string.Empty;
                    if (arg.IndexOf("User ID") >= 0)
                        this.__user = items.Length >= 2 ? items[1] : string.Empty;
                    if (arg.IndexOf("Password") >= 0)
                        this.__pass = items.Length >= 2 ? items[1] : string.Empty;
                }
            }
            get
            {
                string __cnnstr = "DotNetDBType={0};Data Source={1};Initial Catalog={2};User ID={3};Password={4};";
                // All five keys are always written in this order, so the setter reads the same
                // values back unless a value contains ';' or '='.
                return string.Format(__cnnstr, this.__type, this.__host, this.__db, this.__user, this.__pass);
            }
        }
    }
}
