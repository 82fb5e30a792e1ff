// Stand-in for the QReport report engine and renderer, which can't be had here: only what the
// test01 pages call. Its template is its own plainest XML: a <report connection="..."> holding,
// in order, <text> items, <picture file="..."/> items (a .jpg, .bmp or .gif beside the
// template) and <pie values="..."/> charts.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace QReport
{
    /// <summary>
    /// The kinds of the HTML export's buffers; End follows the last one.
    /// </summary>
    public enum enumQOutType4Html
    {
        End = 0,
        Text = 1,
        Jpeg = 2,
        Bmp = 3,
        Gif = 4,
        Compress = 5
    }

    public interface IExport
    {
        bool ReadTemplateXML(string path);
        string get_ConnectionString(string name, bool prompt);
        void ExportToHtmlFile(string file);
        enumQOutType4Html GetHtmlBuffer(int index, out object buffer);
    }

    public class ExportClass : IExport
    {
        XmlDocument template;
        string folder;
        readonly List<enumQOutType4Html> kinds = new List<enumQOutType4Html>();
        readonly List<object> buffers = new List<object>();

        public bool ReadTemplateXML(string path)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                template = doc;
                folder = Path.GetDirectoryName(Path.GetFullPath(path));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string get_ConnectionString(string name, bool prompt)
        {
            return template.DocumentElement.GetAttribute("connection");
        }

        /// <summary>
        /// Fills the buffers from the template's items; the file name is not used.
        /// </summary>
        public void ExportToHtmlFile(string file)
        {
            kinds.Clear();
            buffers.Clear();
            foreach (XmlNode item in template.DocumentElement.ChildNodes)
            {
                if (item.Name == "text")
                    Add(enumQOutType4Html.Text, item.InnerText);
                else if (item.Name == "picture")
                {
                    string name = ((XmlElement)item).GetAttribute("file");
                    string ext = Path.GetExtension(name).ToLower();
                    Add(ext == ".bmp" ? enumQOutType4Html.Bmp : ext == ".gif" ? enumQOutType4Html.Gif : enumQOutType4Html.Jpeg,
                        File.ReadAllBytes(Path.Combine(folder, name)));
                }
                else if (item.Name == "pie")
                    Add(enumQOutType4Html.Compress, QPieClass.Compress(((XmlElement)item).GetAttribute("values")));
            }
        }

        void Add(enumQOutType4Html kind, object buffer)
        {
            kinds.Add(kind);
            buffers.Add(buffer);
        }

        public enumQOutType4Html GetHtmlBuffer(int index, out object buffer)
        {
            buffer = null;
            if (index < 0 || index >= kinds.Count)
                return enumQOutType4Html.End;
            buffer = buffers[index];
            return kinds[index];
        }
    }

    public interface IQChart
    {
        void Load(object data);
        void DrawBmpToVarant(int index, out object bmp);
    }

    /// <summary>
    /// A pie chart whose data is its values as gzip-compressed text.
    /// </summary>
    public class QPieClass : IQChart
    {
        double[] values = new double[0];

        internal static byte[] Compress(string values)
        {
            MemoryStream ms = new MemoryStream();
            using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
            {
                byte[] text = Encoding.UTF8.GetBytes(values);
                gz.Write(text, 0, text.Length);
            }
            return ms.ToArray();
        }

        public void Load(object data)
        {
            using (StreamReader r = new StreamReader(new GZipStream(new MemoryStream((byte[])data), CompressionMode.Decompress)))
            {
                List<double> list = new List<double>();
                foreach (string s in r.ReadToEnd().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
                    list.Add(double.Parse(s, CultureInfo.InvariantCulture));
                values = list.ToArray();
            }
        }

        public void DrawBmpToVarant(int index, out object bmp)
        {
            Color[] colors = { Color.SteelBlue, Color.Orange, Color.SeaGreen, Color.IndianRed, Color.MediumPurple };
            double total = 0;
            foreach (double v in values)
                total += v;
            using (Bitmap b = new Bitmap(200, 200))
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.White);
                float start = 0;
                for (int i = 0; i < values.Length && total > 0; i++)
                {
                    float sweep = (float)(values[i] * 360 / total);
                    using (Brush brush = new SolidBrush(colors[i % colors.Length]))
                        g.FillPie(brush, 10, 10, 180, 180, start, sweep);
                    start += sweep;
                }
                MemoryStream ms = new MemoryStream();
                b.Save(ms, ImageFormat.Bmp);
                bmp = ms.ToArray();
            }
        }
    }
}
