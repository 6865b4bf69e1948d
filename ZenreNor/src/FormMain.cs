/*
 * Runs a hidden window that keeps a shared database profile up to date using two timers: a
 * five-minute heartbeat and a sync timer whose period comes from a setting in hours. The heartbeat
 * records this workstation's time, user and IP. It also frees the shared NowRunUpdateDataFlag when
 * the workstation that set it has stopped refreshing, and then forces a sync. The sync reads that
 * flag first, so only one workstation pulls data at a time. It does a three-month full pull on the
 * first call of the process or of a new day, and an incremental pull from today otherwise. A
 * button and a launch option instead open the net shop web page and mark the site as having the
 * service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;
using System.Linq;

using PellaTra;

using Kingdee.Order100.SDK;

namespace ZenreNor
{
    /// <summary>
    /// Only the static fields are shared across instances; the instance fields hold the launch
    /// arguments and settings that FormMain_Load copies in.
    /// </summary>
    public class FormMain : Form
    {
        public FormMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Manual trigger for the same sync the timer runs, taken under the shared lock so it
        /// cannot overlap a timer or load call on another thread.
        /// </summary>
        private void TestPropsString_Click(object sender, EventArgs e)
        {
            lock (mLockMe)
            {
                DoUpdateDataFromOrder100();
            }
        }

        /// <summary>
        /// Opens the net shop page and sets HasOrder100Service to "1", the value
        /// DoUpdateDataFromOrder100 requires before it will sync at all. With launch arguments the
        /// first one is parsed and passed to the service; without, null is passed.
        /// </summary>
        private void openNetShop_Click(object sender, EventArgs e)
        {
            List<string> lstArg = mCommandLineArgs;

            KISPropsStringParser objKISPropsStringParser = null;
            if (lstArg.Count() > 0)
            {
                objKISPropsStringParser = new KISPropsStringParser(lstArg[0]);
            }

            string sApiBaseUri = mApiBaseUri;
            int IsNoDemo = mIsNoDemo;
            // 【Client Key】-- 调试
            string strClientKey = "YOUR_CLIENT_KEY";
            string strClientSecret = "YOUR_CLIENT_SECRET";

            OrderDbContextService objDbContextService = null;
            if (lstArg.Count() > 0)
            {
                // When mIsNoDemo is 1 the service gets an empty key and secret; any other value,
                // including the default 0, passes the key and secret strings above.
                if (IsNoDemo == 1)
                    objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, "", "", "", "", sApiBaseUri, "", "");
                else
                    objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, strClientKey, strClientSecret, "", "", sApiBaseUri, "", "");

                // 打开网店维护 Web
                objDbContextService.OpenNetShopUri();

                // With arguments the form is closed before the profile is marked; the branch
                // without arguments marks first and closes last.
                this.Close();

                objDbContextService.InsertOrUpdateSystemProfileValue("base", "HasOrder100Service", "1", "");
            }
            else
            {
                if (IsNoDemo == 1)
                    objDbContextService = new OrderDbContextService(null, IsNoDemo, "", "", "", "", sApiBaseUri, "", "");
                else
                    objDbContextService = new OrderDbContextService(null, IsNoDemo, strClientKey, strClientSecret, "", "", sApiBaseUri, "", "");

                // 打开网店维护 Web
                objDbContextService.OpenNetShopUri();
                objDbContextService.InsertOrUpdateSystemProfileValue("base", "HasOrder100Service", "1", "");

                this.Close();
            }
        }

        #region timerUpdateDataFromOrder100 定时器
        /// <summary>
        /// Cleared by the first sync of this process, so every new process starts with a full pull
        /// whatever the saved timestamp says.
        /// </summary>
        private static bool isFirstRunUpdateDataFromOrder100 = true;
        /// <summary>
        /// Shared by the button, the sync tick and the load handler so their sync or heartbeat
        /// bodies do not run at once within this process; exclusion between workstations relies on
        /// the NowRunUpdateDataFlag profile value instead.
        /// </summary>
        private static readonly object mLockMe = new object();
        /// <summary>
        /// Start of the next incremental trade window: midnight today at first, reset to midnight
        /// on a new day, and moved to mTodayCurRunDateTime after an incremental trade call returns
        /// false.
        /// </summary>
        private static DateTime mTodayPrevRunDateTime = DateTime.Today;
        /// <summary>
        /// Set to now minus the configured interval on each incremental run; becomes the next
        /// window start only when the trade call returns false.
        /// </summary>
        private static DateTime mTodayCurRunDateTime = DateTime.Now;
        /// <summary>
        /// Fires every UpdateDataFromOrder100Interval hours once FormMain_Load has set the interval
        /// and enabled the timer.
        /// </summary>
        private void timerUpdateDataFromOrder100_Tick(object sender, EventArgs e)
        {
            lock(mLockMe)
            {
                DoUpdateDataFromOrder100();
            }
        }
        #endregion timerUpdateDataFromOrder100 定时器

        #region timerRefreshControl 定时器
        /// <summary>
        /// Heartbeat tick, every five minutes after FormMain_Load; unlike the other entry points it
        /// does not take mLockMe, although it may start a sync itself.
        /// </summary>
        private void timerRefreshControl_Tick(object sender, EventArgs e)
        {
            DoUpdateRefreshControl();
        }

        /// <summary>
        /// Writes this workstation's heartbeat into the shared profile and frees a run flag whose
        /// owner stopped refreshing. isDoFormLoad suppresses the forced sync, because the load
        /// handler runs a sync straight afterwards anyway.
        /// </summary>
        private void DoUpdateRefreshControl(bool isDoFormLoad = false)
        {
            // Set only when a stale flag was freed below.
            bool isForceDoUpdateDataFromOrder100 = false;

            List<string> lstArg = mCommandLineArgs;

            KISPropsStringParser objKISPropsStringParser = null;
            if (lstArg.Count() > 0)
            {
                objKISPropsStringParser = new KISPropsStringParser(lstArg[0]);
            }

            string sApiBaseUri = mApiBaseUri;
            int IsNoDemo = mIsNoDemo;
            // 【Client Key】-- 调试
            string strClientKey = "YOUR_CLIENT_KEY";
            string strClientSecret = "YOUR_CLIENT_SECRET";

            OrderDbContextService objDbContextService = null;
            if (IsNoDemo == 1)
                objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, "", "", "", "", sApiBaseUri, "", "");
            else
                objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, strClientKey, strClientSecret, "", "", sApiBaseUri, "", "");

            // An empty flag counts as "0". A flag of "0" needs no recovery, and any value other
            // than "1" or "2" is left untouched.
            string NowRunUpdateDataFlag = objDbContextService.GetSystemProfileValue("base", "NowRunUpdateDataFlag");
            if (string.IsNullOrEmpty(NowRunUpdateDataFlag))
                NowRunUpdateDataFlag = "0";
            if (NowRunUpdateDataFlag == "0")
            { }
            else if (NowRunUpdateDataFlag == "1" || NowRunUpdateDataFlag == "2")
            {
                string NowRefreshControlDateTime = objDbContextService.GetSystemProfileValue("base", "NowRefushControlDateTime");
                string NowRunUpdateDataIP = objDbContextService.GetSystemProfileValue("base", "NowRunUpdateDataIP");
                // With no stored heartbeat time the flag cannot be judged stale and stays as it
                // is.
                if (!string.IsNullOrEmpty(NowRefreshControlDateTime))
                {
                    DateTime dtNowRefreshControlDateTime = DateTime.Parse(NowRefreshControlDateTime);
                    // With the five-minute interval set in FormMain_Load, three periods are 900000
                    // ms, so the limit is 15 minutes before now.
                    if (dtNowRefreshControlDateTime < DateTime.Now.AddMilliseconds(-3 * timerRefreshControl.Interval)) // 至少3个刷新周期没有发生“刷新”动作，可以认为对面的App.exe已经“意外关闭”了
                    {
                        // A run held by this same IP is freed after the 15-minute limit; a run
                        // held by another IP is freed only after a full hour without a heartbeat.
                        if (NowRunUpdateDataIP == (objKISPropsStringParser == null ? "127.0.0.1" : objKISPropsStringParser.IP))
                        {
                            objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataFlag", "0", "");
                            // The flag is cleared first so the forced DoUpdateDataFromOrder100
                            // call below finds "0" and goes ahead.
                            isForceDoUpdateDataFromOrder100 = true;
                        } 
                        else
                        {
                            if (dtNowRefreshControlDateTime < DateTime.Now.AddHours(-1d)) // 至少1小时没有发生“刷新”动作，可以认为对面的App.exe已经“意外关闭”了
                            {
                                objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataFlag", "0", "");
                                isForceDoUpdateDataFromOrder100 = true;
                            }
                        }
                    }
                }
            }
            // The heartbeat is stamped after the check on every call, so the staleness test always
            // compares against the previous writer's time, never this call's.
            objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRefushControlDateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "");
            // Without launch arguments a fixed user name and the loopback IP are recorded.
            if (objKISPropsStringParser == null)
            {
                objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRefushControlUser", "NoUserName", "");
                objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRefushControlIP", "127.0.0.1", "");
            }
            else
            {
                objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRefushControlUser", objKISPropsStringParser.UserName, "");
                objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRefushControlIP", objKISPropsStringParser.IP, "");
            }

            // The forced sync runs only from the timer tick, never during load, and so runs
            // outside mLockMe.
            if (!isDoFormLoad & isForceDoUpdateDataFromOrder100)
            {
                DoUpdateDataFromOrder100();
            }
        }
        #endregion timerRefreshControl 定时器

        #region GARDANIX 09、管易系列软件 - 订单100程序数据，生成KIC和管易的一种主要业务逻辑视图 TNNetShopFromOrder100
        /// <summary>
        /// Checks the shared flags, marks the run as full ("1") or incremental ("2"), pulls the
        /// data, and then clears the flag in the finally block. The finally block runs only for
        /// calls that get past the in-progress checks.
        /// </summary>
        private void DoUpdateDataFromOrder100()
        {
            List<string> lstArg = mCommandLineArgs;

            KISPropsStringParser objKISPropsStringParser = null;
            if (lstArg.Count() > 0)
            {
                objKISPropsStringParser = new KISPropsStringParser(lstArg[0]);
            }

            string sApiBaseUri = mApiBaseUri;
            int IsNoDemo = mIsNoDemo;
            // 【Client Key】-- 调试
            string strClientKey = "YOUR_CLIENT_KEY";
            string strClientSecret = "YOUR_CLIENT_SECRET";

            // dtNow is taken once so the three monthly windows below all count back from the same
            // instant.
            DateTime dtNow = DateTime.Now;
            DateTime dtNowMonthFirst = dtNow;
            DateTime dtNowMonthNextFirst = dtNow;
            DateTime dtStartRun = mTodayPrevRunDateTime;
            DateTime dtEndRun = mTodayCurRunDateTime;

            #region 执行，一般是在软件刚启动时执行，用于检查是否需要执行数据更新动作
            // Saved after each completed full pull; comparing it with today chooses between a full
            // and an incremental pull below.
            DateTime dtUpdateDataFromOrder100DateTime = Properties.Settings.Default.UpdateDataFromOrder100DateTime;
            OrderDbContextService objDbContextService = null;
            if (lstArg.Count() > 0)
            {
                // A launch option requesting the net shop web opens it, closes the form, marks the
                // service and returns without syncing.
                if (!string.IsNullOrEmpty(objKISPropsStringParser.OpenNetShopWeb) && objKISPropsStringParser.OpenNetShopWeb == "1")
                {
                    if (IsNoDemo == 1)
                        objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, "", "", "", "", sApiBaseUri, "", "");
                    else
                        objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, strClientKey, strClientSecret, "", "", sApiBaseUri, "", "");

                    // 打开网店维护 Web
                    objDbContextService.OpenNetShopUri();

                    this.Close();
                    objDbContextService.InsertOrUpdateSystemProfileValue("base", "HasOrder100Service", "1", "");

                    return;
                }
            }

            if (IsNoDemo == 1)
                objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, "", "", "", "", sApiBaseUri, "", "");
            else
                objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, strClientKey, strClientSecret, "", "", sApiBaseUri, "", "");

            // Until some workstation has set HasOrder100Service to "1" by opening the net shop
            // page, this method does nothing.
            string HasOrder100Service = objDbContextService.GetSystemProfileValue("base", "HasOrder100Service");
            if (string.IsNullOrEmpty(HasOrder100Service))
                HasOrder100Service = "0";
            if (HasOrder100Service != "1")
            {
                #region 说明本站点没有订单 100 的集成服务，直接返回，不必往下进行执行
                #endregion 说明本站点没有订单 100 的集成服务，直接返回，不必往下进行执行
            }
            else
            {
                string NowRunUpdateDataFlag = objDbContextService.GetSystemProfileValue("base", "NowRunUpdateDataFlag");
                if (string.IsNullOrEmpty(NowRunUpdateDataFlag))
                    NowRunUpdateDataFlag = "0";

                // While another run holds "1", this call only checks whether that run is over
                // three days old and, if so, frees the flag for a later call; it never syncs
                // itself. This return comes before the try, so the finally below does not reset
                // the flag here.
                if (NowRunUpdateDataFlag == "1") // {当天，首次进行执行 DoUpdateDataFromOrder100，正在执行中}
                {
                    string strNowRunUpdateDataDateTime = objDbContextService.GetSystemProfileValue("base", "NowRunUpdateDataDateTime");
                    if (!string.IsNullOrEmpty(strNowRunUpdateDataDateTime))
                    {
                        DateTime dtNowRunUpdateDataDateTime = DateTime.Parse(strNowRunUpdateDataDateTime);
                        if (dtNowRunUpdateDataDateTime < DateTime.Now.AddDays(-3d)) // 超过3天仍未结束，认为执行已“意外中断”
                        {
                            objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataFlag", "0", "");
                            objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataUser", objKISPropsStringParser == null ? "NoUserName" : objKISPropsStringParser.UserName, "");
                            objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataIP", objKISPropsStringParser == null ? "127.0.0.1" : objKISPropsStringParser.IP, "");
                        }
                    }
                    return;
                }
                else if (NowRunUpdateDataFlag == "2") // {定时器执行，主要是以“当天”为基本参数进行更新}
                {
                    string strNowRunUpdateDataDateTime = objDbContextService.GetSystemProfileValue("base", "NowRunUpdateDataDateTime");
                    if (!string.IsNullOrEmpty(strNowRunUpdateDataDateTime))
                    {
                        DateTime dtNowRunUpdateDataDateTime = DateTime.Parse(strNowRunUpdateDataDateTime);
                        if (dtNowRunUpdateDataDateTime < DateTime.Now.AddHours(-3d * Properties.Settings.Default.UpdateDataFromOrder100Interval)) // 超过3个定时周期，看来定时器也“无法工作”了
                        {
                            objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataFlag", "0", "");
                            objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataUser", objKISPropsStringParser == null ? "NoUserName" : objKISPropsStringParser.UserName, "");
                            objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataIP", objKISPropsStringParser == null ? "127.0.0.1" : objKISPropsStringParser.IP, "");
                        }
                    }
                    return;
                }

                try
                {
                    // Takes the full branch when no full pull has been saved since midnight today,
                    // or on the first call in this process; later calls on the same day take the
                    // incremental branch.
                    if (dtUpdateDataFromOrder100DateTime <= DateTime.Today
                        || isFirstRunUpdateDataFromOrder100)
                    {
                        // Flag "1" and its start time tell other workstations a full pull is
                        // running and let them judge it stale.
                        objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataFlag", "1", "");
                        objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataDateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "");

                        isFirstRunUpdateDataFromOrder100 = false; // 首次进行执行
                        // 重新再次实例化 objDbContextService
                        if (IsNoDemo == 1)
                            objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, "", "", "", "", sApiBaseUri, "", "");
                        else
                            objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, strClientKey, strClientSecret, "", "", sApiBaseUri, "", "");

                        // A true result returns at once. The finally block still resets the flag,
                        // but the saved timestamp below is skipped, so the next call again sees an
                        // old date and takes the full branch.
                        if (objDbContextService.InsertOrUpdateTNNetShopFromOrder100TaskAsync())
                        { // 成功了，直接返回
                            return;
                        }

                        // 重新再次实例化 objDbContextService
                        if (IsNoDemo == 1)
                            objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, "", "", "", "", sApiBaseUri, "", "");
                        else
                            objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, strClientKey, strClientSecret, "", "", sApiBaseUri, "", "");

                        // Products are pulled once with no date range before trades are pulled
                        // month by month.
                        objDbContextService.InsertOrUpdateTNAllItemFromOrder100TaskAsync();

                        // Three whole calendar months counting back from the current one. i = 0
                        // gives the 1st of this month to the 1st of next month, i = 1 gives the
                        // month before, and i = 2 the month before that.
                        for (int i = 0; i < 3; i++)
                        {
                            dtNowMonthFirst = dtNow.AddMonths(-1 * i);
                            dtStartRun = new DateTime(dtNowMonthFirst.Year, dtNowMonthFirst.Month, 1);
                            dtNowMonthNextFirst = dtStartRun.AddMonths(1);
                            // The window end is the 1st of the following month at midnight.
                            dtEndRun = new DateTime(dtNowMonthNextFirst.Year, dtNowMonthNextFirst.Month, dtNowMonthNextFirst.Day);

                            // 重新再次实例化 objDbContextService
                            if (IsNoDemo == 1)
                                objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, "", "", "", "", sApiBaseUri, "", "");
                            else
                                objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, strClientKey, strClientSecret, "", "", sApiBaseUri, "", "");

                            objDbContextService.InsertOrUpdateTNAllTradeFromOrder100TaskAsync(0, 0, dtStartRun, dtEndRun);
                        }

                        // Saving the current time makes the check above take the incremental
                        // branch for the rest of today.
                        Properties.Settings.Default.UpdateDataFromOrder100DateTime = DateTime.Now;
                        Properties.Settings.Default.Save();
                    }
                    else
                    {
                        // Flag "2" marks an incremental run, which other workstations treat as
                        // stale after three sync intervals.
                        objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataFlag", "2", "");
                        objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataDateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "");

                        dtNowMonthFirst = dtNow;
                        // Midnight today; the product window runs from here to the same day next
                        // month.
                        dtStartRun = new DateTime(dtNowMonthFirst.Year, dtNowMonthFirst.Month, dtNowMonthFirst.Day);
                        dtNowMonthNextFirst = dtStartRun.AddMonths(1);

                        // 重新再次实例化 objDbContextService
                        if (IsNoDemo == 1)
                            objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, "", "", "", "", sApiBaseUri, "", "");
                        else
                            objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, strClientKey, strClientSecret, "", "", sApiBaseUri, "", "");

                        objDbContextService.InsertOrUpdateTNAllItemFromOrder100TaskAsync(0, 0, dtStartRun, dtNowMonthNextFirst, "");

                        // After the day rolls over, the trade window restarts at midnight instead
                        // of carrying over yesterday's start.
                        if (mTodayPrevRunDateTime.Date < DateTime.Today) // 跨天重新设置
                        {
                            mTodayPrevRunDateTime = DateTime.Today;
                        }
                        dtStartRun = mTodayPrevRunDateTime;

                        // One sync interval before now.
                        mTodayCurRunDateTime = DateTime.Now.AddHours(-1d * Properties.Settings.Default.UpdateDataFromOrder100Interval); // 每次前推{配置参数：小时}

                        // 重新再次实例化 objDbContextService
                        if (IsNoDemo == 1)
                            objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, "", "", "", "", sApiBaseUri, "", "");
                        else
                            objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, strClientKey, strClientSecret, "", "", sApiBaseUri, "", "");

                        // Trades are pulled from mTodayPrevRunDateTime to a month ahead. Only a
                        // false result moves the next start forward: a 14:00 run with a 2-hour
                        // interval makes the next window start at 12:00. A true result leaves the
                        // start where it was.
                        if (!objDbContextService.InsertOrUpdateTNAllTradeFromOrder100TaskAsync(0, 0, dtStartRun, dtNowMonthNextFirst, "", true))
                        {
                            mTodayPrevRunDateTime = mTodayCurRunDateTime;
                        }
                    }
                }
                finally
                {
                    // 重新再次实例化 objDbContextService
                    if (IsNoDemo == 1)
                        objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, "", "", "", "", sApiBaseUri, "", "");
                    else
                        objDbContextService = new OrderDbContextService(objKISPropsStringParser, IsNoDemo, strClientKey, strClientSecret, "", "", sApiBaseUri, "", "");

                    // Runs after both branches, after the early return and after an exception, so
                    // the flag goes back to "0" and this workstation is recorded as the last
                    // runner.
                    objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataFlag", "0", "");
                    objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataUser", objKISPropsStringParser == null ? "NoUserName" : objKISPropsStringParser.UserName, "");
                    objDbContextService.InsertOrUpdateSystemProfileValue("base", "NowRunUpdateDataIP", objKISPropsStringParser == null ? "127.0.0.1" : objKISPropsStringParser.IP, "");
                }
            }
            #endregion 执行，一般是在软件刚启动时执行，用于检查是否需要执行数据更新动作
        }
        #endregion GARDANIX 09、管易系列软件 - 订单100程序数据，生成KIC和管易的一种主要业务逻辑视图 TNNetShopFromOrder100

        /// <summary>
        /// Must run before any other handler because it fills in the arguments and settings they
        /// read; both timers are enabled only here.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            mCommandLineArgs = Program.GetCommandLineArgs();

            // Hidden at once; FormMain_VisibleChanged keeps it hidden.
            this.Visible = false;
            mApiBaseUri = Properties.Settings.Default.ApiBaseUri;
            mIsNoDemo = Properties.Settings.Default.IsNoDemo;

            try
            {
                #region timerRefreshControl 定时器
                // Replaces the designer's 1000 ms.
                timerRefreshControl.Interval = 300000; // 毫秒 = 5 分钟
                timerRefreshControl.Enabled = true;

                lock (mLockMe)
                {
                    // Passing true records the heartbeat and frees stale flags without forcing a
                    // sync, because the sync below follows immediately.
                    DoUpdateRefreshControl(true);
                }
                #endregion timerRefreshControl 定时器

                #region timerUpdateDataFromOrder100 定时器
                {
                    // The setting is in hours: 2 gives 2 × 60 × 60 × 1000 = 7,200,000 ms. Above
                    // about 596 hours the product no longer fits in an int.
                    timerUpdateDataFromOrder100.Interval = (int)(Properties.Settings.Default.UpdateDataFromOrder100Interval * 60d * 60d * 1000d); // 毫秒 = {配置参数：小时}

                    lock (mLockMe)
                    {
                        DoUpdateDataFromOrder100();
                    }
                }
                #endregion timerUpdateDataFromOrder100 定时器
            }
            finally
            {
                // Enabled in finally so periodic syncing starts even if the first sync throws; the
                // exception still leaves the load handler.
                timerUpdateDataFromOrder100.Enabled = true;
            }
        }

        /// <summary>
        /// Any attempt to show the form is turned back into hidden.
        /// </summary>
        private void FormMain_VisibleChanged(object sender, EventArgs e)
        {
            this.Visible = false;
        }

        #region Designer generated
        /// <summary>
        /// The components container owns both timers, so they are disposed together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.TestPropsString = new System.Windows.Forms.Button();
            this.openNetShop = new System.Windows.Forms.Button();
            this.timerUpdateDataFromOrder100 = new System.Windows.Forms.Timer(this.components);
            this.timerRefreshControl = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 12);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(304, 23);
            this.progressBar1.TabIndex = 0;
            // 
            // TestPropsString
            // 
            this.TestPropsString.Location = new System.Drawing.Point(13, 42);
            this.TestPropsString.Name = "TestPropsString";
            this.TestPropsString.Size = new System.Drawing.Size(113, 23);
            this.TestPropsString.TabIndex = 1;
            this.TestPropsString.Text = "Test Props String";
            this.TestPropsString.UseVisualStyleBackColor = true;
            this.TestPropsString.Click += new System.EventHandler(this.TestPropsString_Click);
            // 
            // openNetShop
            // 
            this.openNetShop.Location = new System.Drawing.Point(208, 41);
            this.openNetShop.Name = "openNetShop";
            this.openNetShop.Size = new System.Drawing.Size(108, 23);
            this.openNetShop.TabIndex = 2;
            this.openNetShop.Text = "打开网店维护";
            this.openNetShop.UseVisualStyleBackColor = true;
            this.openNetShop.Click += new System.EventHandler(this.openNetShop_Click);
            // 
            // timerUpdateDataFromOrder100
            // 
            this.timerUpdateDataFromOrder100.Interval = 1000;
            this.timerUpdateDataFromOrder100.Tick += new System.EventHandler(this.timerUpdateDataFromOrder100_Tick);
            // 
            // timerRefreshControl
            // 
            this.timerRefreshControl.Interval = 1000;
            this.timerRefreshControl.Tick += new System.EventHandler(this.timerRefreshControl_Tick);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(326, 74);
            this.Controls.Add(this.openNetShop);
            this.Controls.Add(this.TestPropsString);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormMain";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "数据同步";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.VisibleChanged += new System.EventHandler(this.FormMain_VisibleChanged);
            this.ResumeLayout(false);

        }

        private ProgressBar progressBar1;
        private Button TestPropsString;
        /// <summary>
        /// Copied from settings in FormMain_Load; the sync and heartbeat pass them to every
        /// OrderDbContextService they create.
        /// </summary>
        private string mApiBaseUri = string.Empty;
        private int mIsNoDemo = 0;
        /// <summary>
        /// Null until FormMain_Load runs; every handler calls Count() on it, so all of them depend
        /// on the load having run first.
        /// </summary>
        private List<string> mCommandLineArgs = null;
        private System.ComponentModel.IContainer components = null;
        
        private Button openNetShop;
        private Timer timerUpdateDataFromOrder100;
        private Timer timerRefreshControl;
        #endregion
    }
}
