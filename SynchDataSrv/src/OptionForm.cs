/*
 * Options dialog that, when constructed, loads the sync interval, service port, schedule entries
 * and the shops awaiting a connection test from TaoBaoDAL. Save writes back only the interval and
 * port, then closes. Test logs in to the selected shop through TaoBaoConverter and marks it tested
 * on success. Shop names and shop objects are kept in two lists that share one index order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using KingDee.K3Common;
using TaoBao.Model;

namespace SynchDataSrv
{
    /// <summary>
    /// 选项：同步间隔、同步服务端口、同步计划、待测试的网店
    /// </summary>
    public class OptionForm : Form
    {
        /// <summary>
        /// Holds the shop objects in the same order as the names in lstWebshop, so a list-box index
        /// finds its shop here; it is never null once LoadSetting has run.
        /// </summary>
        private List<WebshopToStorage> lstShop;
        private Label lblInterval;
        private NumericUpDown nudInterval;
        private Label lblPort;
        private NumericUpDown nudPort;
        private Label lblTime;
        private ListBox lstTime;
        private Label lblShop;
        private ListBox lstWebshop;
        private Button btnTest;
        private Button btnSave;

        public OptionForm(MainForm mainForm)
        {
            InitializeComponent();
            // Runs after InitializeComponent so the maximums are already set; with the default
            // maximum of 100, a stored port such as 8080 would make assigning Value throw.
            LoadSetting();
        }

        #region 读取设置
        private void LoadSetting()
        {
            nudInterval.Value = Convert.ToDecimal(TaoBaoDAL.GetSynchDataSrvTime());
            nudPort.Value = TaoBaoDAL.GetSynchDataSrvPort();
            foreach (SynchSettingTime time in TaoBaoDAL.GetSynchSettingTime())
            {
                lstTime.Items.Add(string.Format("{0:HH:mm:ss} - {1:HH:mm:ss}  {2}{3}",
                    time.DateBeginTime, time.DateEndTime, time.Interval, time.IntervalUnit));
            }
            //FIsTested=-1 的网店，无则返回null
            lstShop = TaoBaoDAL.GetKeyAndSecret() ?? new List<WebshopToStorage>();
            foreach (WebshopToStorage shop in lstShop)
            {
                lstWebshop.Items.Add(shop.WebshopName);
            }
        }
        #endregion

        private void btnSave_Click(object sender, EventArgs e)
        {
            TaoBaoDAL.UpdateSynchDataSrvTime(nudInterval.Value);
            TaoBaoDAL.UpdateSynchDataSrvPort((int)nudPort.Value);
            this.Close();
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            //测试链接成功后将FIsTested改为1
            if (lstWebshop.SelectedIndex < 0)
            {
                return;
            }
            WebshopToStorage shop = lstShop[lstWebshop.SelectedIndex];
            if (TaoBaoConverter.IsLoginToWebshop(shop))
            {
                TaoBaoDAL.UpdateIsTestedValue(shop.WebshopID);
                MessageBox.Show("测试连接成功！", "金蝶提示");
            }
            else
            {
                MessageBox.Show("测试连接失败！", "金蝶提示");
            }
        }

        private void InitializeComponent()
        {
            lblInterval = new Label();
            nudInterval = new NumericUpDown();
            lblPort = new Label();
            nudPort = new NumericUpDown();
            lblTime = new Label();
            lstTime = new ListBox();
            lblShop = new Label();
            lstWebshop = new ListBox();
            btnTest = new Button();
            btnSave = new Button();
            this.SuspendLayout();
            // lblInterval
            lblInterval.AutoSize = true;
            lblInterval.Location = new Point(12, 15);
            lblInterval.Text = "同步间隔";
            // nudInterval
            nudInterval.Location = new Point(100, 12);
            nudInterval.Maximum = 100000;
            nudInterval.Name = "nudInterval";
            // lblPort
            lblPort.AutoSize = true;
            lblPort.Location = new Point(12, 42);
            lblPort.Text = "同步服务端口";
            // nudPort
            nudPort.Location = new Point(100, 39);
            nudPort.Maximum = 65535;
            nudPort.Name = "nudPort";
            // lblTime
            lblTime.AutoSize = true;
            lblTime.Location = new Point(12, 70);
            lblTime.Text = "同步计划";
            // lstTime
            lstTime.Location = new Point(12, 88);
            lstTime.Name = "lstTime";
            lstTime.Size = new Size(260, 80);
            // lblShop
            lblShop.AutoSize = true;
            lblShop.Location = new Point(12, 176);
            lblShop.Text = "待测试的网店";
            // lstWebshop
            lstWebshop.Location = new Point(12, 194);
            lstWebshop.Name = "lstWebshop";
            lstWebshop.Size = new Size(180, 80);
            // btnTest
            btnTest.Location = new Point(198, 194);
            btnTest.Name = "btnTest";
            btnTest.Size = new Size(75, 23);
            btnTest.Text = "测试连接";
            btnTest.Click += new EventHandler(btnTest_Click);
            // btnSave
            btnSave.Location = new Point(198, 284);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(75, 23);
            btnSave.Text = "保存";
            btnSave.Click += new EventHandler(btnSave_Click);
            // OptionForm
            this.ClientSize = new Size(285, 318);
            this.Controls.Add(lblInterval);
            this.Controls.Add(nudInterval);
            this.Controls.Add(lblPort);
            this.Controls.Add(nudPort);
            this.Controls.Add(lblTime);
            this.Controls.Add(lstTime);
            this.Controls.Add(lblShop);
            this.Controls.Add(lstWebshop);
            this.Controls.Add(btnTest);
            this.Controls.Add(btnSave);
            this.Name = "OptionForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "选项";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
