using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace mimerex
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class Form1 : Form
    {

        public Form1()
        {
            Load += new System.EventHandler(Form1_Load);

            user = "";
            pass = "";
            InitializeComponent();

        }

        //Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Wird vom Windows Form-Designer benötigt.
        private System.ComponentModel.IContainer components;
        // Hinweis: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
        // Das Bearbeiten ist mit dem Windows Form-Designer möglich.  
        // Das Bearbeiten mit dem Code-Editor ist nicht möglich.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            Button2 = new Button();
            Label5 = new Label();
            Label6 = new Label();
            GroupBox1 = new GroupBox();
            GroupBox2 = new GroupBox();
            Button3 = new Button();
            ListBox1 = new ListBox();
            Label4 = new Label();
            Label3 = new Label();
            Label2 = new Label();
            Label1 = new Label();
            TextBox3 = new TextBox();
            TextBox2 = new TextBox();
            TextBox1 = new TextBox();
            Button1 = new Button();
            ProgressBar1 = new ProgressBar();
            GroupBox1.SuspendLayout();
            GroupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // Button2
            // 
            Button2.Location = new Point(751, 204);
            Button2.Name = "Button2";
            Button2.Size = new Size(158, 25);
            Button2.TabIndex = 5;
            Button2.Text = "Button2";
            Button2.UseVisualStyleBackColor = true;
            // 
            // Label5
            // 
            Label5.AutoSize = true;
            Label5.BackColor = SystemColors.ButtonHighlight;
            Label5.BorderStyle = BorderStyle.Fixed3D;
            Label5.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
            Label5.Location = new Point(6, 19);
            Label5.MinimumSize = new Size(370, 0);
            Label5.Name = "Label5";
            Label5.Size = new Size(370, 19);
            Label5.TabIndex = 12;
            Label5.Text = "No vaild License!";
            // 
            // Label6
            // 
            Label6.AutoSize = true;
            Label6.BackColor = SystemColors.ButtonHighlight;
            Label6.BorderStyle = BorderStyle.Fixed3D;
            Label6.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
            Label6.Location = new Point(6, 47);
            Label6.MinimumSize = new Size(370, 0);
            Label6.Name = "Label6";
            Label6.Size = new Size(370, 19);
            Label6.TabIndex = 11;
            Label6.Text = "please contact license-vendor.example";
            // 
            // GroupBox1
            // 
            GroupBox1.Controls.Add(Label6);
            GroupBox1.Controls.Add(Label5);
            GroupBox1.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
            GroupBox1.Location = new Point(12, 11);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Size = new Size(389, 79);
            GroupBox1.TabIndex = 13;
            GroupBox1.TabStop = false;
            GroupBox1.Text = "Licenseinformation";
            // 
            // GroupBox2
            // 
            GroupBox2.Controls.Add(Button3);
            GroupBox2.Controls.Add(ListBox1);
            GroupBox2.Controls.Add(Label4);
            GroupBox2.Controls.Add(Label3);
            GroupBox2.Controls.Add(Label2);
            GroupBox2.Controls.Add(Label1);
            GroupBox2.Controls.Add(TextBox3);
            GroupBox2.Controls.Add(TextBox2);
            GroupBox2.Controls.Add(TextBox1);
            GroupBox2.Controls.Add(Button1);
            GroupBox2.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(0));
            GroupBox2.Location = new Point(12, 96);
            GroupBox2.Name = "GroupBox2";
            GroupBox2.Size = new Size(389, 227);
            GroupBox2.TabIndex = 14;
            GroupBox2.TabStop = false;
            GroupBox2.Text = "Deviceinformation";
            // 
            // Button3
            // 
            Button3.Location = new Point(204, 184);
            Button3.Name = "Button3";
            Button3.Size = new Size(172, 37);
            Button3.TabIndex = 20;
            Button3.Text = "Get Info Black";
            Button3.UseVisualStyleBackColor = true;
            // 
            // ListBox1
            // 
            ListBox1.FormattingEnabled = true;
            ListBox1.ItemHeight = 16;
            ListBox1.Location = new Point(89, 102);
            ListBox1.Name = "ListBox1";
            ListBox1.Size = new Size(280, 68);
            ListBox1.TabIndex = 19;
            // 
            // Label4
            // 
            Label4.AutoSize = true;
            Label4.Location = new Point(10, 103);
            Label4.Name = "Label4";
            Label4.Size = new Size(31, 17);
            Label4.TabIndex = 18;
            Label4.Text = "Info";
            // 
            // Label3
            // 
            Label3.AutoSize = true;
            Label3.Location = new Point(10, 77);
            Label3.Name = "Label3";
            Label3.Size = new Size(65, 17);
            Label3.TabIndex = 17;
            Label3.Text = "Firmware";
            // 
            // Label2
            // 
            Label2.AutoSize = true;
            Label2.Location = new Point(10, 51);
            Label2.Name = "Label2";
            Label2.Size = new Size(79, 17);
            Label2.TabIndex = 16;
            Label2.Text = "Description";
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new Point(10, 25);
            Label1.Name = "Label1";
            Label1.Size = new Size(70, 17);
            Label1.TabIndex = 15;
            Label1.Text = "Serial No.";
            // 
            // TextBox3
            // 
            TextBox3.Location = new Point(88, 74);
            TextBox3.Name = "TextBox3";
            TextBox3.Size = new Size(282, 23);
            TextBox3.TabIndex = 14;
            // 
            // TextBox2
            // 
            TextBox2.Location = new Point(88, 48);
            TextBox2.Name = "TextBox2";
            TextBox2.Size = new Size(282, 23);
            TextBox2.TabIndex = 13;
            // 
            // TextBox1
            // 
            TextBox1.Location = new Point(88, 22);
            TextBox1.Name = "TextBox1";
            TextBox1.Size = new Size(282, 23);
            TextBox1.TabIndex = 12;
            // 
            // Button1
            // 
            Button1.Location = new Point(6, 184);
            Button1.Name = "Button1";
            Button1.Size = new Size(172, 37);
            Button1.TabIndex = 11;
            Button1.Text = "Get Info Classic";
            Button1.UseVisualStyleBackColor = true;
            // 
            // ProgressBar1
            // 
            ProgressBar1.Location = new Point(14, 333);
            ProgressBar1.Name = "ProgressBar1";
            ProgressBar1.Size = new Size(386, 18);
            ProgressBar1.TabIndex = 15;
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(413, 364);
            Controls.Add(ProgressBar1);
            Controls.Add(GroupBox2);
            Controls.Add(GroupBox1);
            Controls.Add(Button2);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Form1";
            Text = "EMUDecrypter by Sample Works (c) Jane Doe";
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            GroupBox2.ResumeLayout(false);
            GroupBox2.PerformLayout();
            ResumeLayout(false);
        }

        private Button _Button2;

        internal virtual Button Button2
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Button2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _Button2 = value;
            }
        }

        private Label _Label5;

        internal virtual Label Label5
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Label5;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _Label5 = value;
            }
        }

        private Label _Label6;

        internal virtual Label Label6
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Label6;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _Label6 = value;
            }
        }

        private GroupBox _GroupBox1;

        internal virtual GroupBox GroupBox1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _GroupBox1 = value;
            }
        }

        private GroupBox _GroupBox2;

        internal virtual GroupBox GroupBox2
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _GroupBox2 = value;
            }
        }

        private ListBox _ListBox1;

        internal virtual ListBox ListBox1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ListBox1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _ListBox1 = value;
            }
        }

        private Label _Label4;

        internal virtual Label Label4
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Label4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _Label4 = value;
            }
        }

        private Label _Label3;

        internal virtual Label Label3
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Label3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _Label3 = value;
            }
        }

        private Label _Label2;

        internal virtual Label Label2
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Label2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _Label2 = value;
            }
        }

        private Label _Label1;

        internal virtual Label Label1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _Label1 = value;
            }
        }

        private TextBox _TextBox3;

        internal virtual TextBox TextBox3
        {
            [DebuggerNonUserCode()]
            get
            {
                return _TextBox3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _TextBox3 = value;
            }
        }

        private TextBox _TextBox2;

        internal virtual TextBox TextBox2
        {
            [DebuggerNonUserCode()]
            get
            {
                return _TextBox2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _TextBox2 = value;
            }
        }

        private TextBox _TextBox1;

        internal virtual TextBox TextBox1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _TextBox1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _TextBox1 = value;
            }
        }

        private Button _Button1;

        internal virtual Button Button1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Button1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler handler = Button1_Click_1;
                if (_Button1 != null)
                {
                    _Button1.Click -= handler;
                }

                _Button1 = value;
                if (_Button1 != null)
                {
                    _Button1.Click += handler;
                }
            }
        }

        internal virtual ProgressBar ProgressBar1 { get; set; }

        private Button _Button3;

        internal virtual Button Button3
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Button3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler handler = Button3_Click;
                if (_Button3 != null)
                {
                    _Button3.Click -= handler;
                }

                _Button3 = value;
                if (_Button3 != null)
                {
                    _Button3.Click += handler;
                }
            }
        }

        public string response;
        public long seed;
        public long key_calc;
        public string user;
        public string pass;
        public string[] arguments;
        public string keyget;
        public int trys;
        public int progress;

        void Form1_Load(System.Object sender, System.EventArgs e)
        {
            MinimumSize = Size;
            MaximumSize = Size;
            try
            {
                Microsoft.VisualBasic.FileSystem.FileOpen(1, "license.cfg", OpenMode.Input, OpenAccess.Default, OpenShare.Default, -1);
                user = Microsoft.VisualBasic.FileSystem.LineInput(1);
                pass = Microsoft.VisualBasic.FileSystem.LineInput(1);
                Microsoft.VisualBasic.FileSystem.FileClose(new[] { 1 });
            }
            catch (Exception)
            {
                Interaction.MsgBox("file not found");
            }

            Microsoft.VisualBasic.VBMath.Randomize();
            seed = checked((long)Math.Round((double)((Microsoft.VisualBasic.Conversion.Int(Microsoft.VisualBasic.VBMath.Rnd() * 100000f) + 100000f))));
            key_calc = seed ^ 16777215L;

            using (var withBlock = new WebClient())
            {
                var reqparm = new System.Collections.Specialized.NameValueCollection();
                reqparm.Add("user", user);
                reqparm.Add("pass", pass);
                reqparm.Add("seed", Strings.Trim(Conversion.Str(seed)));
                var responsebytes = withBlock.UploadValues("http://license-vendor.example/EMUCrypt/app.php", "POST", reqparm);
                response = Encoding.ASCII.GetString(responsebytes).ToString();
            }

            if (response != "invalid")
            {
                arguments = Strings.Split(response, " ");
                keyget = arguments[0];
                trys = checked((int)Math.Round(Microsoft.VisualBasic.Conversion.Val(arguments[1])));
                Label5.Text = "User: " + user;
                Label6.Text = "Reads availible: " + Conversions.ToString(trys);
            }
            else
            {
                Interaction.MsgBox("Wrong User ID / License", MsgBoxStyle.Critical, "Error");
            }
        }

        private void Timer1_Tick(System.Object sender, System.EventArgs e)
        {
            progress = checked(progress + 1);
            ProgressBar1.Value = progress;
        }

        private void writefile(string source)
        {
            string responseString;

            // ファイルを送る先のURL
            string url = "http://license-vendor.example/EMUCrypt/app.php";

            // アプロードファイル
            string filePath = source;

            string boundary;
            StringBuilder buff;
            byte[] headerBytes;
            byte[] footerBytes;
            byte[] uploadData;
            responseString = null;

            boundary = Path.GetRandomFileName();
            buff = new StringBuilder();
            buff.AppendLine("--" + boundary);
            buff.Append("Content-Disposition: form-data; name=\"file\";");
            buff.AppendFormat("filename=\"{0}\"", Path.GetFileName(filePath));
            buff.AppendLine();
            buff.AppendLine("Content-Type: application/octet-stream");
            buff.AppendLine();
            headerBytes = System.Text.Encoding.UTF8.GetBytes(buff.ToString());

            footerBytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");

            uploadData = My.MyProject.Computer.FileSystem.ReadAllBytes(filePath);

            // POSTのURL
            var uri = new System.Uri(url);

            int buffSize = 512 * 6;
            char[] readBuff = new char[buffSize + 1];
            HttpWebResponse httpWebResponse;
            Stream upStream;
            StreamReader reader;
            int readSize;
            {
                var request = (HttpWebRequest)HttpWebRequest.Create(uri);

                request.ContentType = "multipart/form-data; boundary=" + boundary;

                request.ContentLength = headerBytes.Length + new FileInfo(filePath).Length + footerBytes.Length;

                request.Method = "POST";

                upStream = request.GetRequestStream();
                try
                {
                    upStream.Write(headerBytes, 0, headerBytes.Length);
                    upStream.Write(uploadData, 0, uploadData.Length);
                    upStream.Write(footerBytes, 0, footerBytes.Length);
                    upStream.Close();
                }
                finally
                {
                    if (upStream != null)
                        upStream.Dispose();
                }

                // 結果を受け取る
                httpWebResponse = (HttpWebResponse)request.GetResponse();
            }

            // 結果ストリームを取得しておく
            Stream httpLogStream = httpWebResponse.GetResponseStream();

            // Encord指定しておかないと変な文字が表示される場合がある
            reader = new StreamReader(httpLogStream, System.Text.Encoding.Default);

            try
            {
                // 取得したサイト情報を読み取る
                readSize = reader.Read(readBuff, 0, buffSize);

                // 残りを全て取得
                while (readSize > 0)
                {

                    // 全取得サイズ分ストリーム変数にセットしていく
                    string chunk = new string(readBuff, 0, readSize);
                    responseString += chunk;

                    // 次を読みこませるために初期化しておく
                    readBuff = new char[buffSize + 1];

                    // 次を取得
                    readSize = reader.Read(readBuff, 0, buffSize);
                }
            }
            finally
            {
                // ストリームを閉じておく
                reader.Close();
                httpLogStream.Close();
                httpWebResponse.Close();
            }

        }
    }
}
