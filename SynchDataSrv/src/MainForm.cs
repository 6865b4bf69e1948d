/*
 * Runs a hidden tray form that starts a one-second timer and pulls web shop data into the ERP. On
 * each tick it reads a stored status and a client request code from the data layer to run any job
 * the client asked for. It then compares the current minute with the stored schedule to start the
 * full automatic download. Every job goes through Execute, which uses the shared isSynOK field and
 * the stored DEALING status so that one run goes at a time. Execute then loops over the logged-in
 * shops and picks the download steps by mode. OnStart installs the connection string and starts
 * the timer, and it is called again from the menu items that start a run or log in again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using Kingdee.K3;
using KingDee.K3Common;
using KingDee.K3MidData;
using Top.Api;
using Top.Api.Request;
using Top.Api.Response;
using UpdateERPToWebShop;
using UpdateWebToERP;
using DownloadWebShopData;
using TaoBao.Model;
using System.Threading;
using KICLogin;
using System.Runtime.InteropServices;
using KICSvrmgr;

namespace SynchDataSrv
{
    public class MainForm : Form
    {
        private IContainer components;
        private NotifyIcon synNotifyIcon;
        /// <summary>
        /// Polling timer. StartIntervalSynchData turns it off while it works and turns it back on
        /// in its finally block, so ticks do not pile up behind a slow run.
        /// </summary>
        private SynDataTimer intervalSynchTimer = new SynDataTimer();
        private const string _SYNSTORAGE = "SynchStorage";
        private const string _SYNORDERSTATE = "OrderSynchState";
        private const string _PINGURL = "WWW.BAIDU.COM";
        private const string _PINGRESULT = "SUCCESS";
        private const int WM_COPYDATA = 74;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem mnuStartSync;
        private ToolStripMenuItem mnuExit;
        private ToolStripMenuItem mnuOption;
        private ToolStripMenuItem MenuRelogin;
        private ToolStripMenuItem SessionkeyToolStripMenuItem;
        private bool bSynStorage;
        /// <summary>
        /// In-process guard for Execute. It is false while a run is in progress and set back to
        /// true when the shop loop ends or an exception is caught.
        /// </summary>
        private bool isSynOK = true;
        private static Parser parser = new Parser();
        private static DownloadWebShopData.DownloadWebShopData downloadWebShopData = new DownloadWebShopData.DownloadWebShopData();
        private static UpdateWebToERP.UpdateWebToERP updateWebToERP = new UpdateWebToERP.UpdateWebToERP();
        private static UpdateStock updateStock = new UpdateStock();
        public AsyncCallback pfnWorkerCallBack;
        private ArrayList m_workerSocketList = ArrayList.Synchronized(new ArrayList());
        private List<DateTime> lstSynTimeQueue;
        /// <summary>
        /// Shop currently being synchronised. Execute uses it only to name the busy shop in the log
        /// when a second run is refused.
        /// </summary>
        private WebshopToStorage synStorage;
        /// <summary>
        /// Connection string taken from the first command-line argument, or from the last re-login.
        /// OnStart installs it as the global connect string every time it runs.
        /// </summary>
        private string m_strconn;
        /// <summary>
        /// Date and minute of the last scheduled run, so a schedule entry runs once in its minute.
        /// </summary>
        private string m_strLastSynTime = "";

        #region 启动类型，1为自动处理，2为服务器自动触发的处理，3及以上为客户端修改后触发的处理
        /// <summary>
        /// Passed to GetWebShopToStorage as its number and switched on in Execute. ClientOrder,
        /// ClientGoods, ClientExpress, ClientArea and ClientAttr each pick one step, and every other value runs the full
        /// DownloadData sequence.
        /// </summary>
        [Flags]
        public enum StartSyncDataMode
        {
            SrvAutoSyncData = 1,
            SrvTrigger = 2,
            ClientOrder  = 3,
            ClientConfig = 4,
            ClientGoods = 5,
            ClientExpress = 6,
            ClientArea = 7,
            ClientAttr = 8,
        }
        #endregion
        #region 同步服务器启动状态：0=启动关闭，1=启动运行，2=同步处理中
        /// <summary>
        /// Values are written with SetStartFromVBFlag and read back with GetStartFromVBFlag. The
        /// timer handles client requests only while the value is START, and Execute refuses to
        /// start while it is DEALING.
        /// </summary>
        [Flags]
        private enum APPSTATUS
        { 
            FINISH = 0,
            START = 1,
            DEALING =2
        }
        #endregion

        /// <summary>
        /// Requires at least one argument: args[0] becomes the connection string, and an empty
        /// array throws IndexOutOfRangeException. Menu captions are then replaced by localised
        /// strings.
        /// </summary>
        public MainForm(string[] args)
        {
            InitializeComponent();
            Text = ResManager.LoadKDString("淘宝同步服务器", "004015071921", SubSystemType.XMSBIZ);
            mnuStartSync.Text = ResManager.LoadKDString("立即同步", "004015071922", SubSystemType.XMSBIZ);
            mnuOption.Text = ResManager.LoadKDString("选项", "004015071923", SubSystemType.XMSBIZ);
            mnuExit.Text = ResManager.LoadKDString("退出", "004015071924", SubSystemType.XMSBIZ);
            m_strconn = args[0].ToString();
        }
        #region 检查登录的用户账套是否OK
        /// <summary>
        /// 检查登录的用户账套是否OK
        /// </summary>
        /// <returns></returns>
        private bool CheckConnectAccount(string strConnecString)
        {
            // The global connect string is set before MidData.Open is tried. Any exception from
            // the open is swallowed and reported as false.
            TaoBaoConverter.SetGlobalConnectString(strConnecString);
            try
            {
                KingDee.K3MidData.MidData.Open();
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region 进行账号登录
        /// <summary>
        /// 进行账号登录
        /// </summary>
        /// <param name="acctMgr"></param>
        /// <returns></returns>
        private string DoKICLogin(ref KICSvrmgr.AcctMgr acctMgr)
        {
            int sucCheck=0;
            string connStr=string.Empty;
            //Login的shell启动用了回车后才会加载连接串到内存,所以为了EXE进行账套登录,做特殊处理
            KICLogin.clsLogin clsLogin = new KICLogin.clsLogin();
            sucCheck = clsLogin.Login("super", "", false, null);
            // A Login result of 0 is failure. The method then returns an empty string and leaves
            // the profile and the global connect string unchanged.
            if (sucCheck == 0)//登录不成功,直接退出返回
            {
                return "";
            }
            string tmp = clsLogin.PropsString;
            // Keeps PropsString up to and including the first "};" and appends the account name.
            // For example, "X={y};Z" gives index 4, and Substring(0, 6) yields "X={y};" followed
            // by "AcctName=" and the name.
            int index = tmp.IndexOf("};");
            connStr = tmp.Substring(0, index + 2) + "AcctName=" + clsLogin.AcctName;
            // The built string is saved under the SyncConn/Base profile, made the global connect
            // string and this form's connect string (OnStart installs it again), and returned.
            acctMgr.SetProfile("SyncConn", "Base", connStr);
            TaoBaoConverter.SetGlobalConnectString(connStr);
            m_strconn = connStr;
            return connStr;
        }
        #endregion

        #region 参数初始化
        private void InitParameters()
        {
            // Loads the schedule into the timer and resets the stored status to FINISH. After
            // every start the timer therefore ignores client requests until the status becomes
            // START again.
            lstSynTimeQueue = TaoBaoDAL.GetSynchTimeQueue();
            intervalSynchTimer.LstSynTimeQueue = lstSynTimeQueue;
            TaoBaoDAL.SetStartFromVBFlag(Convert.ToInt32(APPSTATUS.FINISH));
        }
        #endregion

        #region 开始启动
        /// <summary>
        /// 开始启动
        /// </summary>
        /// <returns></returns>
        private bool OnStart()
        {
            bool flag = false;
            // Always returns true. The connect string is installed before StartTimer, so the
            // data-layer calls in InitParameters come after it.
            TaoBaoConverter.SetGlobalConnectString(m_strconn);
            StartTimer();
            flag = true;
            return flag;
        }
        #endregion

        #region 启动计时器
        public void StartTimer()
        {
            InitParameters();
            IntervalTimer();
            mnuOption.Enabled = true;
        }

        /// <summary>
        /// 自动启动
        /// </summary>
        private void IntervalTimer()
        {
            // StartTimer runs on load, on the menu start, on re-login and from the session key
            // forms. Removing the handler before adding it keeps a single subscription; otherwise
            // each restart would add a handler and every tick would run several times.
            intervalSynchTimer.Elapsed -=
                new ElapsedEventHandler(StartIntervalSynchData);
            intervalSynchTimer.Elapsed +=
                new ElapsedEventHandler(StartIntervalSynchData);
            // The timer fires each second, but the handler turns it off and sleeps 10 seconds
            // before turning it on again. A new tick therefore begins roughly every 11 seconds
            // plus the time the work takes.
            intervalSynchTimer.Interval = 1000;
            intervalSynchTimer.AutoReset = true;
            intervalSynchTimer.Enabled = true;
        }
        #endregion

        #region 自动同步数据
        /// <summary>
        /// 自动同步数据
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void StartIntervalSynchData(object source, ElapsedEventArgs e)
        {
            try
            {
                // Stops further ticks while this one is handled. The finally block turns the timer
                // back on, even after an exception.
                intervalSynchTimer.Enabled = false;
                // The request code read next selects the job. Codes not listed here run nothing,
                // and the schedule check below still runs.
                if (TaoBaoDAL.GetStartFromVBFlag() == Convert.ToInt32(APPSTATUS.START))//客户端必须打开，并且启动为启动
                {
                    //此处做客户端触发启动自动下载订单任务[2012-7-31]
                    switch (TaoBaoDAL.SyncByClientType())
                    {
                        case 100://K3客户端下载最新设定
                            Log.Write("开始执行 K3客户端的订单下载设置-立即下载...");
                            // ClientConfig has no branch of its own in Execute, so it falls to the
                            // default and runs the whole DownloadData sequence.
                            Execute(StartSyncDataMode.ClientConfig);
                            TaoBaoDAL.SetFSyncChangedFlag();//同步任务执行完毕后恢复标志为0，代表不需要同步
                            break;
                        case 101:
                            Log.Write("开始执行 K3客户端的订单处理-订单下载...");
                            //此处传false为修改NextQueryTime,true则不修改.[2013-02-28]
                            Config.AssignTime = true;
                            Execute(StartSyncDataMode.ClientOrder);
                            // Execute catches its own exceptions, so this reset is always reached
                            // and later automatic runs get the default behaviour back.
                            Config.AssignTime = false;
                            break;
                        case 102:
                            Log.Write("开始执行 K3客户端的网店商品对应设置-下载商品信息...");
                            Execute(StartSyncDataMode.ClientGoods);
                            // Adds 10 seconds to the goods download before the schedule check
                            // below runs.
                            Thread.Sleep(10000);
                            break;
                        case 108:
                            Log.Write("开始执行 K3客户端的网店商品对应设置-下载商品信息...");
                            Execute(StartSyncDataMode.ClientAttr);
                            Thread.Sleep(10000);
                            break;
                        case 103://K3客户端物流设置
                            Log.Write("开始执行 K3客户端的物流设置-下载...");
                            Execute(StartSyncDataMode.ClientExpress);
                            break;
                        case 104://K3客户端地区选择
                            Log.Write("开始执行 K3客户端的地区选择-下载最新资料...");
                            Execute(StartSyncDataMode.ClientArea);
                            break;
                    }
                }
                //服务器同步任务计时,此方法不精确,同一分钟内只执行一次
                List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
                // Each schedule entry is a dictionary whose values are compared as text with the
                // current time.
                list = TaoBaoDAL.GetSynTimeQueue();
                // Formatting and parsing again drops the milliseconds.
                DateTime curTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                for (int i = 0; i < list.Count; i++)
                {
                    
                    // Only hour and minute are compared. At 09:30:15 the key is "09:30:00", so an
                    // entry holding that value triggers a run, once in that minute however many
                    // ticks or entries fall in it.
                    if (list[i].Values.Contains(curTime.ToString("HH:mm:00")) && m_strLastSynTime != curTime.ToString("yyyy-MM-dd HH:mm"))
                    {
                        m_strLastSynTime = curTime.ToString("yyyy-MM-dd HH:mm");
                        Execute(MainForm.StartSyncDataMode.SrvAutoSyncData);
                    }

                }
                // Keeps the timer off for 10 more seconds before the finally block turns it back
                // on.
                Thread.Sleep(10000);
            }
            catch (Exception ex)
            {
                // The exception is only logged. The timer still resumes in the finally block.
                Log.Write("StartIntervalSynchData" + ex);
            }
            finally
            {
                intervalSynchTimer.Enabled = true;
            }
        }
        #endregion

        #region 同步数据
        public void Execute(StartSyncDataMode mode)
        {
            try
            {
                // A run is refused while this process has one in progress (isSynOK false) or while
                // the stored status is DEALING. If a shop has been handled before, its name is
                // logged.
                if(!isSynOK || TaoBaoDAL.GetStartFromVBFlag() == Convert.ToInt32(APPSTATUS.DEALING))
                {
                    if (synStorage != null)
                    {
                        Log.Write(synStorage, string.Format("网店[{0}]数据同步正在执行中....", synStorage.WebshopName));
                    }
                    return;
                }

                //服务启动同步是确保在同一时间同一网店只有一个同步的
                TaoBaoDAL.SetStartFromVBFlag(Convert.ToInt32(APPSTATUS.DEALING));
                // Both guards are raised before the shop list is loaded. A timer tick or menu
                // click that arrives meanwhile is turned away by the check above.
                isSynOK = false;
                List<WebshopToStorage> list = downloadWebShopData.GetWebShopToStorage(Convert.ToInt32(mode));
                foreach (WebshopToStorage storage in list)
                {
                    //登录后才能同步！
                    if (TaoBaoConverter.IsLoginToWebshop(storage))
                    {
                        Log.Write(storage,string.Format("网店[{0}]数据同步开始！", storage.WebshopName));
                        // Remembered so that a refused run can name this shop.
                        synStorage = storage;   
                        switch(mode)
                        {
                            case StartSyncDataMode.ClientOrder:
                                UpdateWeborderToERP(storage);
                                break;
                            case StartSyncDataMode.ClientGoods:
                                downloadWebShopData.UpdateOnlyGoodsInfoToERP(storage);
                                break;
                            case StartSyncDataMode.ClientAttr:
                                downloadWebShopData.UpdateGoodsInfoToERP(storage);
                                TaoBaoDAL.SetFSyncChangedFlag();//同步任务执行完毕后恢复标志为0，代表不需要同步
                                break;
                            case StartSyncDataMode.ClientExpress:
                                DownloadExpress(storage);
                                break;
                            case StartSyncDataMode.ClientArea:
                                DownloadArea(storage);
                                break;
                            default:
                                DownloadData(storage);
                                break;
                        }
                        Log.Write(storage, string.Format("网店[{0}]数据同步结束！", storage.WebshopName));
                    }

                    // This runs after every shop, logged in or not. The status goes back to START
                    // when the client request code is 108 and to FINISH otherwise, while isSynOK
                    // keeps blocking this process until the loop ends.
                    if (TaoBaoDAL.SyncByClientType() == 108)
                    {
                        TaoBaoDAL.SetStartFromVBFlag(Convert.ToInt32(APPSTATUS.START));
                    }
                    else
                    {
                        TaoBaoDAL.SetStartFromVBFlag(Convert.ToInt32(APPSTATUS.FINISH));
                    }
                }
                // With no shop for this mode the loop never ran: the status goes back to FINISH here.
                if (list.Count == 0)
                {
                    TaoBaoDAL.SetStartFromVBFlag(Convert.ToInt32(APPSTATUS.FINISH));
                }
                isSynOK = true;
            }
            catch (Exception ex)
            {
                // On any failure both guards are released, isSynOK to true and the status to
                // FINISH, so a later tick can run again.
                isSynOK = true;
                Log.Write("Execute 异常" + ex.Message);
                TaoBaoDAL.SetStartFromVBFlag(Convert.ToInt32(APPSTATUS.FINISH));
            }
        }

        private void DownloadArea(WebshopToStorage storage)
        {
            downloadWebShopData.DownloadArea(storage);
        }

        private void DownloadExpress(WebshopToStorage storage)
        {
            downloadWebShopData.DownloadExpress(storage);
        }

        private void ResetIsUpdatedFlags()
        {
            TaoBaoDAL.ResetFIsUpdatedFlag("IC_Sku");
            TaoBaoDAL.ResetFIsUpdatedFlag("IC_WebshopGoods");
            TaoBaoDAL.ResetFIsUpdatedFlag("IC_WebAttrName");
            TaoBaoDAL.ResetFIsUpdatedFlag("IC_WebAttrValue");
            TaoBaoDAL.ResetFIsUpdatedFlag("IC_WebshopGoodCatalog");
        }
        /// <summary>
        /// 下载资料
        /// </summary>
        /// <param name="storage"></param>
        private void DownloadData(WebshopToStorage storage)
        {
            // Steps run in order: goods, then order custom fields, then orders. The two order
            // steps log and swallow their own exceptions, so one failing does not stop the next.
            // An exception from the goods step reaches Execute's catch and ends the whole run.
            downloadWebShopData.UpdateOnlyGoodsInfoToERP(storage); 
            UpdateWeborderFieldToERP(storage);
            UpdateWeborderToERP(storage);

        }

        /// <summary>
        /// 下载订单自定义字段
        /// </summary>
        /// <param name="storage"></param>
        private void UpdateWeborderFieldToERP(WebshopToStorage storage)
        {
            try
            {
                // Errors are logged here and not rethrown, so DownloadData goes on to the orders.
                updateWebToERP.GetWeborderFieldToERP(storage);
            }
            catch (Exception ex)
            {
                Log.Write("UpdateWeborderFieldToERP: " + ex);
            }
        }

        /// <summary>
        /// 下载订单
        /// </summary>
        /// <param name="storage"></param>
        private void UpdateWeborderToERP(WebshopToStorage storage)
        {
            try
            {
                Log.Write("开始执行 UpdateWeborderToERP 获取网上订单至ERP！");
                // Errors are logged and swallowed. A ClientOrder run therefore still ends normally
                // and releases both guards.
                updateWebToERP.GetWeborder(storage);
                Log.Write("获取网上订单至ERP  UpdateWeborderToERP 获取网上订单至ERP执行完毕！");
            }
            catch (Exception ex)
            {
                Log.Write("UpdateWeborderToERP:" + ex);
            }
        }

        private void RewriteWebshopOrder(WebshopToStorage storage)
        {
            try
            {
                Log.Write("RewriteWebshopOrder 开始更新网上订单状态！");
                DataTable dt = TaoBaoDAL.GetWebshopOrder(storage);
                if (dt == null || !TaoBaoDAL.IsUnUsedWebshop(storage)) { return; }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    long tid = long.Parse(dt.Rows[i]["FTID"].ToString());
                    string outno = dt.Rows[i]["FExpressNO"].ToString();
                    string compNumber = dt.Rows[i]["FExpressCompanyNumber"].ToString();

                    if (string.IsNullOrEmpty(compNumber))
                    {
                        //物流公司为空的情况下，走此方法【无需物流发货】
                        ITopClient client = TaoBaoConverter.GetInstance(storage);
                        LogisticsDummySendRequest req = new LogisticsDummySendRequest();
                        req.Tid = tid;
                        LogisticsDummySendResponse rsp = client.Execute(req, storage.SessionKey);
                        if (TaoBaoConverter.XmlError(rsp.Body,storage))
                        {
                            TaoBaoDAL.UpdateNeedWriteBackState(tid);
                        }
                        continue;
                    }
                    ITopClient clients = TaoBaoConverter.GetInstance(storage);
                    LogisticsOnlineSendRequest reqs = new LogisticsOnlineSendRequest();
                    reqs.Tid = tid;
                    reqs.CompanyCode = compNumber;
                    reqs.OutSid = outno;
                    LogisticsOnlineSendResponse rsps = clients.Execute(reqs,storage.SessionKey);
                    if (TaoBaoConverter.XmlError(rsps.Body,storage))
                    {
                        TaoBaoDAL.UpdateNeedWriteBackState(tid);
                    }
                    else
                    {
                        string strMsg = string.Empty;
                        DataTable dts = TaoBaoConverter.CXmlToDataSet(rsps.Body, "error_response");
                        foreach (DataRow dr in dts.Rows)
                        {
                            strMsg = dr.ItemArray[3].ToString();
                        }
                        Log.Write("反写网上订单状态失败！ " + strMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("RewriteWebshopOrder:" + ex);
                throw ex;
            }
        }
        #endregion

        #region 同步库存
        /// <summary>
        /// 同步库存
        /// </summary>
        /// <param name="storage"></param>
        private void SynchStorage(WebshopToStorage storage)
        {
            try
            {
                updateStock.UpdateAvailableStockToWebshop(storage, bSynStorage);
            }
            catch (Exception ex)
            {
                Log.Write("SynchStorage:" + ex);
                throw ex;
            }
        }
        #endregion

        #region ERP的UI事件
        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                
                // The application path is stored before OnStart, so it is set before any sync work
                // begins.
                Config.StrAppPath = Application.StartupPath;
                //隐藏主窗体[2013-01-01]
                this.WindowState = FormWindowState.Minimized;
                this.ShowInTaskbar = false;
                this.Visible = false;
                
                // If this throws, the error is logged, a warning is shown and the options menu is
                // disabled. The tray icon stays.
                OnStart();
            }
            catch (Exception ex)
            {
                Log.Write("MainForm_Load 异常：" + ex.Message);
                MessageBox.Show(ResManager.LoadKDString("网店同步服务启动失败,请重新登录！", "004015071927", SubSystemType.XMSBIZ), ResManager.LoadKDString("金蝶提示", "004015071926", SubSystemType.XMSBIZ), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                mnuOption.Enabled = false;
            }
        }

        private void mnuStartSync_Click(object sender, EventArgs e)
        {
            if (OnStart())
            {
                try
                {
                    MessageBox.Show(ResManager.LoadKDString("发送同步指令", "004015071928", SubSystemType.XMSBIZ), ResManager.LoadKDString("金蝶提示", "004015071926", SubSystemType.XMSBIZ), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Resetting the status to 0 (FINISH) clears a leftover DEALING so that
                    // Execute's status check lets this run through. isSynOK still blocks it if a
                    // run is active in this process.
                    TaoBaoDAL.SetStartFromVBFlag(Convert.ToInt32(APPSTATUS.FINISH));//恢复等待同步进入同步线程
                    //改为直接在这里响应，不必关心时间队列
                    Execute(MainForm.StartSyncDataMode.SrvTrigger);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ResManager.LoadKDString("立即同步失败。", "004015071929", SubSystemType.XMSBIZ) + ex.Message, ResManager.LoadKDString("金蝶提示", "004015071926", SubSystemType.XMSBIZ), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            else
            {
                MessageBox.Show(ResManager.LoadKDString("立即同步失败。", "004015071929", SubSystemType.XMSBIZ), ResManager.LoadKDString("金蝶提示", "004015071926", SubSystemType.XMSBIZ), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void mnuOption_Click(object sender, EventArgs e)
        {
            //登录系统后设置淘宝相关信息
            OptionForm option = new OptionForm(this);
            option.Show();  
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(ResManager.LoadKDString("关闭应用程序将无法同步网店数据，确定退出吗？", "004015071930", SubSystemType.XMSBIZ), ResManager.LoadKDString("金蝶提示", "004015071926", SubSystemType.XMSBIZ), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                ExitApp();
            }
        }

        private static void ExitApp()
        {
            // Asks the message loop to close, then kills every process named SynchDataSrv, which
            // may include this one. The exit therefore goes ahead even while the timer thread is
            // busy.
            Application.Exit();
            Process[] procs = Process.GetProcessesByName("SynchDataSrv");
            if (procs.Length > 0)
            {
                foreach (Process p in procs)
                    p.Kill();
            }
        }

        private void SessionkeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //手动获取SessionKey功能
            this.OnStart();
            // The timer is restarted first, so scheduled syncing keeps going while the session key
            // form is open.
            frmHand session = new frmHand(this);
            session.Show();
        }

        private void MenuRelogin_Click(object sender, EventArgs e)
        {
            //重新登录账套
            AcctMgr mgr = (AcctMgr)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("9EA4FAC3-400B-489B-8C4D-FCE35553722F")));
            DoKICLogin(ref mgr);
            OnStart();
            // The immediate run goes through the same busy guards as a timer-started run.
            Execute(MainForm.StartSyncDataMode.SrvTrigger);
        }
        #endregion

        private void MainForm_Activated(object sender, EventArgs e)
        {
            // Hides the form again whenever it is activated, keeping it tray-only.
            this.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tray icon and its five-item menu and wires the handlers. The captions set
        /// here are replaced by the localised strings in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            synNotifyIcon = new NotifyIcon(components);
            contextMenu = new ContextMenuStrip(components);
            mnuStartSync = new ToolStripMenuItem();
            mnuOption = new ToolStripMenuItem();
            MenuRelogin = new ToolStripMenuItem();
            SessionkeyToolStripMenuItem = new ToolStripMenuItem();
            mnuExit = new ToolStripMenuItem();
            contextMenu.SuspendLayout();
            this.SuspendLayout();
            // synNotifyIcon
            synNotifyIcon.ContextMenuStrip = contextMenu;
            synNotifyIcon.Icon = (System.Drawing.Icon)resources.GetObject("synNotifyIcon.Icon");
            synNotifyIcon.Text = "淘宝同步服务器";
            synNotifyIcon.Visible = true;
            // contextMenu
            contextMenu.Items.AddRange(new ToolStripItem[] { mnuStartSync, mnuOption, MenuRelogin, SessionkeyToolStripMenuItem, mnuExit });
            contextMenu.Name = "contextMenuStrip1";
            contextMenu.Size = new Size(119, 92);
            // mnuStartSync
            mnuStartSync.Name = "mnuStartSync";
            mnuStartSync.Size = new Size(118, 22);
            mnuStartSync.Text = "立即同步";
            mnuStartSync.Click += new EventHandler(mnuStartSync_Click);
            // mnuOption
            mnuOption.Name = "mnuOption";
            mnuOption.Size = new Size(118, 22);
            mnuOption.Text = "选项";
            mnuOption.Click += new EventHandler(mnuOption_Click);
            // MenuRelogin
            MenuRelogin.Name = "MenuRelogin";
            MenuRelogin.Size = new Size(118, 22);
            MenuRelogin.Text = "重新登录";
            MenuRelogin.Click += new EventHandler(MenuRelogin_Click);
            // SessionkeyToolStripMenuItem
            SessionkeyToolStripMenuItem.Name = "SessionkeyToolStripMenuItem";
            SessionkeyToolStripMenuItem.Size = new Size(118, 22);
            SessionkeyToolStripMenuItem.Text = "手动获取SessionKey";
            SessionkeyToolStripMenuItem.Click += new EventHandler(SessionkeyToolStripMenuItem_Click);
            // mnuExit
            mnuExit.Name = "mnuExit";
            mnuExit.Size = new Size(118, 22);
            mnuExit.Text = "退出";
            mnuExit.Click += new EventHandler(mnuExit_Click);
            // MainForm
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(281, 60);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Name = "MainForm";
            this.Text = "淘宝同步服务器";
            this.Activated += new EventHandler(MainForm_Activated);
            this.Load += new EventHandler(MainForm_Load);
            contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
