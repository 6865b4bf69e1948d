/*
 * Lets staff paste the address reached after authorising in the sandbox and turns it into a
 * session key. The key is stored in the shared configuration; on success the window closes and the
 * owning main form's timer restarts.
 */
using System;
using Kingdee.K3;
using System.ComponentModel;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using KingDee.K3Common;
using KingDee.K3MidData;
using Top.Api;
using Top.Api.Request;
using UpdateERPToWebShop;
using UpdateWebToERP;
using DownloadWebShopData;
using TaoBao.Model;
using KICLogin;

namespace SynchDataSrv
{
    public class frmHand : Form
    {
        MainForm frm;
        private IContainer components;
        private TextBox txtUrl;
        private Button btnGetSessionKey;
        private Label label1;
        private TextBox textBox1;

        public frmHand()
        {
        }

        public frmHand(MainForm mainForm)
        {
            InitializeComponent();
            this.frm = mainForm;
        }

        private void btnGetSessionKey_Click(object sender, EventArgs e)
        {
            // Empty text is rejected before any parsing is attempted.
            if (string.IsNullOrEmpty(txtUrl.Text))
            {
                MessageBox.Show("获取SessionKey失败，内容不能为空，请重新获取！","金蝶提示");
                return;
            }
            string strSessionKey = TaoBaoConverter.getSessionKey(txtUrl.Text);
            KingDee.K3Common.Config.StrSessionKey = strSessionKey;
            // The key is stored even when empty. The stored value is then checked, and a null or
            // empty result keeps the window open for another try.
            if (string.IsNullOrEmpty(KingDee.K3Common.Config.StrSessionKey))
            {
                MessageBox.Show("获取SessionKey失败，未同意授权应用或连接服务错误，请重新获取！", "金蝶提示");
                return;
            }
            // Only a successful key reaches this point. The main form's timer is then restarted
            // and the form is kept out of the taskbar.
            this.Close();
            MessageBox.Show("获取SessionKey成功，当前环境为测试环境！", "金蝶提示");
            frm.StartTimer();
            frm.Hide();
            frm.ShowInTaskbar = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmHand));
            txtUrl = new TextBox();
            btnGetSessionKey = new Button();
            label1 = new Label();
            textBox1 = new TextBox();
            this.SuspendLayout();
            // txtUrl
            txtUrl.Location = new Point(12, 63);
            txtUrl.Multiline = true;
            txtUrl.Name = "txtUrl";
            txtUrl.Size = new Size(500, 82);
            txtUrl.TabIndex = 0;
            // btnGetSessionKey
            btnGetSessionKey.Location = new Point(220, 151);
            btnGetSessionKey.Name = "btnGetSessionKey";
            btnGetSessionKey.Size = new Size(108, 23);
            btnGetSessionKey.TabIndex = 1;
            btnGetSessionKey.Text = "获取SessionKey";
            btnGetSessionKey.UseVisualStyleBackColor = true;
            btnGetSessionKey.Click += new EventHandler(btnGetSessionKey_Click);
            // label1
            label1.AutoSize = true;
            label1.Location = new Point(10, 9);
            label1.Name = "label1";
            label1.Size = new Size(401, 12);
            label1.TabIndex = 2;
            label1.Text = "登录沙箱测试环境后，请手动将授权后跳转的页面地址粘贴至下面文本框中";
            // textBox1
            textBox1.Location = new Point(12, 24);
            textBox1.Name = "textBox1";
            textBox1.ReadOnly = true;
            textBox1.Size = new Size(420, 21);
            textBox1.TabIndex = 6;
            textBox1.Text = "淘宝沙箱测试回调环境：http://container.api.tbsandbox.com/container?appkey=test";
            // frmHand
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(524, 175);
            this.Controls.Add(textBox1);
            this.Controls.Add(label1);
            this.Controls.Add(btnGetSessionKey);
            this.Controls.Add(txtUrl);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Name = "frmHand";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "手动获取SessionKey";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
