/*
 * Drives the sync server's MainForm through reflection. The constructor seeds shop SDS01 and
 * resets settings. Each test writes the StartSyncFromVB row, where FSettingValue is the status (2
 * running, 0 finished) and FSynchChanged is the requested job code (100 full, 101 orders, 102
 * goods, 103 logistics, 104 areas, 108 goods with SKUs and attributes). It then runs the private
 * timer handler once through Tick, a menu item or Execute and checks the tables. The form's timer
 * is stopped after each handler call so no background tick overlaps the assertions. Exec and Query
 * open their own connection and bind values positionally as @p0, @p1 and so on.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using InterOpFromVB;
using KingDee.K3Common;
using SynchDataSrv;
using Xunit;

namespace SynchDataSrv.Tests
{
    /// <summary>
    /// The sync server's jobs, driven through MainForm's timer handler and menu handlers against the
    /// SQL Server stand-in (127.0.0.1:14330) and the Taobao gateway stand-in (127.0.0.1:18080).
    /// Each test writes the rows it needs; shop "SDS01" uses the gateway's shop 1.
    /// </summary>
    public class SynchDataSrvTests : IDisposable
    {
        /// <summary>
        /// Props is the start argument MainForm receives, and Conn reaches the same database
        /// directly for seeding and checks.
        /// </summary>
        const string Props = "ConnectString={Provider=SQLOLEDB.1;User ID=sa;Password=test;Data Source=127.0.0.1,14330;Initial Catalog=K3Test};UserName=manager;AcctName=K3Test";
        const string Conn = "Data Source=127.0.0.1,14330;Initial Catalog=K3Test;User ID=sa;Password=test";
        const string Shop = "SDS01";
        /// <summary>
        /// Any includes non-public instance members, so private handlers and fields of the forms
        /// can be reached.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        readonly MainForm form;
        readonly string shopFID;

        /// <summary>
        /// xUnit creates a new instance for every test, so this setup and Dispose run around each
        /// test.
        /// </summary>
        public SynchDataSrvTests()
        {
            TaoBaoConverter.SetGlobalConnectString(Props);
            form = new MainForm(new[] { Props });
            // The shop row is replaced so that FUnUsed 0 and FIsTested 1 hold in every test.
            // Deleting first keeps FWebshopID unique, which the Rows[0] lookup relies on.
            Exec("DELETE FROM IC_WebshopToStorage WHERE FWebshopID=@p0", Shop);
            Exec("INSERT INTO IC_WebshopToStorage(FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey,FUnUsed,FIsTested) VALUES(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8)",
                "01", Shop, "测试网店SDS", "http://", "12345678", "test-secret-1", "test-session-1", 0, 1);
            // shopFID is the database-assigned FID, as text, which syncWEBID refers to.
            shopFID = Query("SELECT FID FROM IC_WebshopToStorage WHERE FWebshopID=@p0", Shop).Rows[0][0].ToString();
            // Every test starts with no goods stored for SDS01 and with the order-state setting
            // WAIT_SELLER_SEND_GOODS.
            Exec("DELETE FROM IC_WebshopGoods WHERE FWebshopID=@p0", Shop);
            Setting("OrderSynchState", "WAIT_SELLER_SEND_GOODS", 0);
        }

        public void Dispose()
        {
            // The timer is stopped first so no tick can reach a form that is being disposed.
            StopTimer();
            // Mono's NotifyIcon is not disposed with the form's container; left to the finalizer it
            // breaks the test domain's unload.
            Field<NotifyIcon>(form, "synNotifyIcon").Dispose();
            form.Dispose();
        }

        #region the program's start
        [Fact]
        public void StartedProgramResetsTheClientFlagAndInterOpFindsIt()
        {
            // The status is seeded as 2 so the test can see the started program reset it to 0.
            Setting("StartSyncFromVB", "2", 0);
            // As README starts it: SynchDataSrv.exe under a copy of the Mono runtime named SynchDataSrv,
            // the process name InterOp looks for (as the exe's own process on Windows).
            string strDir = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
            string strHost = Path.Combine(strDir, "SynchDataSrv");
            // cp overwrites any copy left by an earlier run, and WaitForExit ensures the copy
            // exists before it is started.
            Process.Start("cp", "\"" + Process.GetCurrentProcess().MainModule.FileName + "\" \"" + strHost + "\"").WaitForExit();
            ProcessStartInfo info = new ProcessStartInfo(strHost, "SynchDataSrv.exe \"" + Props + "\"");
            info.WorkingDirectory = strDir;
            info.UseShellExecute = false;
            Process srv = Process.Start(info);
            try
            {
                // Polls every 500 ms for up to 120 tries, about a minute, until the program has
                // written status 0.
                for (int i = 0; i < 120 && Flag("FSettingValue") != "0"; i++)
                {
                    Thread.Sleep(500);
                }
                Assert.Equal("0", Flag("FSettingValue"));
                // With the server process running, InterOp.StartSyncFromVB is expected to return
                // an empty string.
                Assert.Equal("", new InterOp().StartSyncFromVB());
            }
            finally
            {
                // Kill runs in finally so a failed assertion does not leave the server running,
                // and WaitForExit lets it end before the next test touches the same rows.
                srv.Kill();
                srv.WaitForExit();
            }
        }
        #endregion

        #region jobs through the timer handler
        [Fact]
        public void Request101DownloadsOrdersOfTheShopInSyncWebId()
        {
            // syncWEBID takes the shop's FID, and syncBeginDate and syncEndDate bound the orders
            // fetched to one week.
            Setting("syncWEBID", shopFID, 0);
            Setting("syncBeginDate", "2024-03-01 00:00:00", 0);
            Setting("syncEndDate", "2024-03-08 00:00:00", 0);
            // Removing trade 40001001 first means its presence after the tick shows that this run
            // fetched it.
            Exec("DELETE FROM IC_Trade WHERE FTID=@p0", 40001001L);
            Setting("StartSyncFromVB", "1", 101);

            Tick();

            Assert.Equal(1, Count("SELECT FTID FROM IC_Trade WHERE FTID=@p0", 40001001L));
            // An order request must not download goods, so the goods table stays empty for SDS01.
            Assert.Equal(0, Count("SELECT FNumIID FROM IC_WebshopGoods WHERE FWebshopID=@p0", Shop));

            // syncWEBID names no shop: nothing to run, the status still goes back to FINISH
            Setting("syncWEBID", "0", 0);
            Setting("StartSyncFromVB", "1", 101);
            Tick();
            Assert.Equal("0", Flag("FSettingValue"));
        }

        [Fact]
        public void Request102DownloadsOnSaleGoods()
        {
            Setting("StartSyncFromVB", "1", 102);

            Tick();

            Assert.Equal(1, Count("SELECT FNumIID FROM IC_WebshopGoods WHERE FWebshopID=@p0 AND FNumIID=@p1", Shop, 10001001L));
        }

        [Fact]
        public void Request108DownloadsGoodsSkusAndAttributesAndClearsTheRequest()
        {
            // Clears the SKU and attribute rows for category 50000436 and the shop's catalog, so
            // every row asserted below is written by this tick.
            Exec("DELETE FROM IC_Sku WHERE FNumIID=@p0", 10001001L);
            Exec("DELETE FROM IC_WebAttrName WHERE FCid=@p0", 50000436L);
            Exec("DELETE FROM IC_WebAttrValue WHERE FCid=@p0", 50000436L);
            Exec("DELETE FROM IC_WebshopGoodCatalog WHERE FWebshopID=@p0", Shop);
            Setting("StartSyncFromVB", "1", 108);

            Tick();

            Assert.Equal(1, Count("SELECT FNumIID FROM IC_WebshopGoods WHERE FWebshopID=@p0 AND FNumIID=@p1", Shop, 10001001L));
            Assert.Equal("T恤", Query("SELECT FCatname FROM IC_WebshopGoodCatalog WHERE FWebshopID=@p0 AND FCid=@p1", Shop, 50000436L).Rows[0][0]);
            // Besides the goods' own category 50000436, category 50010850 must also be saved for
            // the shop.
            Assert.Equal(1, Count("SELECT FCid FROM IC_WebshopGoodCatalog WHERE FWebshopID=@p0 AND FCid=@p1", Shop, 50010850L));
            // Single fails if the SKU row is missing or duplicated, and its quantity must read 10.
            Assert.Equal("10", Query("SELECT FQuantity FROM IC_Sku WHERE FSkuID=@p0", 30001001L).Rows.Cast<DataRow>().Single()[0].ToString());
            Assert.NotEqual(0, Count("SELECT FPid FROM IC_WebAttrName WHERE FCid=@p0 AND FPid=@p1", 50000436L, 1627207L));
            Assert.Equal("黑色", Query("SELECT FName FROM IC_WebAttrValue WHERE FCid=@p0 AND FPid=@p1 AND FVid=@p2", 50000436L, 1627207L, 28341L).Rows[0][0]);
            // The request code is reset to 0 once the job is done.
            Assert.Equal("0", Flag("FSynchChanged"));
        }

        [Fact]
        public void Request100RunsTheFullDownloadAndClearsTheRequest()
        {
            Exec("DELETE FROM IC_Trade WHERE FTID=@p0", 40001001L);
            Setting("StartSyncFromVB", "1", 100);
            // The request row is also tied to SDS01 through its FWebshopID column.
            Exec("UPDATE IC_SynchSetting SET FWebshopID=@p0 WHERE FSettingName='StartSyncFromVB'", Shop);

            Tick();

            Assert.Equal(1, Count("SELECT FNumIID FROM IC_WebshopGoods WHERE FWebshopID=@p0 AND FNumIID=@p1", Shop, 10001001L));
            Assert.Equal(1, Count("SELECT FTID FROM IC_Trade WHERE FTID=@p0", 40001001L));
            // Both the request code and the status end at 0 after the full run.
            Assert.Equal("0", Flag("FSynchChanged"));
            Assert.Equal("0", Flag("FSettingValue"));
        }

        [Fact]
        public void Request103DownloadsLogisticsCompaniesOnly()
        {
            Exec("DELETE FROM IC_Logistics WHERE FNumber=@p0", "STO");
            // Goods of shop 1001 are removed so that any goods download started by this request
            // would show up as new rows.
            Exec("DELETE FROM IC_WebshopGoods WHERE FWebshopID=@p0", "1001");
            Setting("StartSyncFromVB", "1", 103);

            Tick();

            Assert.Equal(1, Count("SELECT FName FROM IC_Logistics WHERE FNumber=@p0", "STO"));
            Assert.Equal(0, Count("SELECT FNumIID FROM IC_WebshopGoods WHERE FWebshopID=@p0", "1001"));
        }

        [Fact]
        public void Request104DownloadsAreasOnly()
        {
            Exec("DELETE FROM IC_Area WHERE FID=@p0", 330106);
            Exec("DELETE FROM IC_WebshopGoods WHERE FWebshopID=@p0", "1001");
            Setting("StartSyncFromVB", "1", 104);

            Tick();

            // Single requires exactly one stored row for area 330106, a level-4 area under 330100
            // with its zip code.
            DataRow area = Query("SELECT FType,FName,FParentID,FZipCode FROM IC_Area WHERE FID=@p0", 330106).Rows.Cast<DataRow>().Single();
            Assert.Equal("西湖区", area["FName"]);
            Assert.Equal("4", area["FType"].ToString());
            Assert.Equal("330100", area["FParentID"].ToString());
            Assert.Equal("310013", area["FZipCode"].ToString());
            Assert.Equal(0, Count("SELECT FNumIID FROM IC_WebshopGoods WHERE FWebshopID=@p0", "1001"));
        }

        [Fact]
        public void ScheduleEntryAtTheCurrentMinuteRunsTheFullDownload()
        {
            // Status 0 with no request leaves the schedule as the only way to start a job.
            Setting("StartSyncFromVB", "0", 0);
            DateTime now = DateTime.Now;
            // begin is the start of the previous minute, and the 3-minute window in 1-minute steps
            // puts the current minute in the queue. For example, at 14:27:40 begin is 14:26 and
            // the queue holds 14:27, 14:28 and 14:29.
            DateTime begin = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0).AddMinutes(-1);
            Exec("DELETE FROM IC_SynchSettingTime WHERE FWebShopID=@p0", Shop);
            Exec("INSERT INTO IC_SynchSettingTime(FSynchType,FInterval,FIntervalUnit,FBeginTime,FEndTime,FWebShopID) VALUES(@p0,@p1,@p2,@p3,@p4,@p5)",
                1, 1, "M", begin, begin.AddMinutes(3), Shop);
            try
            {
                Tick();
            }
            finally
            {
                // The schedule rows are removed in finally so that ticks in later tests do not
                // start full downloads.
                Exec("DELETE FROM IC_SynchSettingTime WHERE FWebShopID=@p0", Shop);
            }

            Assert.Equal(1, Count("SELECT FNumIID FROM IC_WebshopGoods WHERE FWebshopID=@p0 AND FNumIID=@p1", Shop, 10001001L));
        }

        [Fact]
        public void RunIsRefusedWhileTheStatusIsDealing()
        {
            Setting("StartSyncFromVB", "2", 0);

            // Status 2 marks a run in progress, so a server-triggered Execute must do nothing: no
            // goods appear and the status stays 2.
            form.Execute(MainForm.StartSyncDataMode.SrvTrigger);

            Assert.Equal(0, Count("SELECT FNumIID FROM IC_WebshopGoods WHERE FWebshopID=@p0", Shop));
            Assert.Equal("2", Flag("FSettingValue"));
        }
        #endregion

        #region menu items and forms
        [Fact]
        public void SyncNowMenuRunsAFullDownload()
        {
            Exec("DELETE FROM IC_Trade WHERE FTID=@p0", 40001001L);
            Setting("StartSyncFromVB", "2", 0);

            // The click can show modal message boxes, which WithDialogsClosed closes so the click
            // returns. StopTimer follows so no scheduled tick runs during the assertions.
            WithDialogsClosed(() => MenuItem("mnuStartSync").PerformClick());
            StopTimer();

            Assert.Equal(1, Count("SELECT FNumIID FROM IC_WebshopGoods WHERE FWebshopID=@p0 AND FNumIID=@p1", Shop, 10001001L));
            Assert.Equal(1, Count("SELECT FTID FROM IC_Trade WHERE FTID=@p0", 40001001L));
            Assert.Equal("0", Flag("FSettingValue"));
        }

        [Fact]
        public void ReloginRestartsWithTheNewAccount()
        {
            // The menu's steps after creating AcctMgr (a COM object Mono cannot create; the KIC stand-in's
            // class here): log in with the account in KICPropsString, then OnStart.
            Invoke(form, "DoKICLogin", new object[] { Activator.CreateInstance(typeof(MainForm).GetMethod("DoKICLogin", Any).GetParameters()[0].ParameterType.GetElementType()) });
            Invoke(form, "OnStart");

            // The relogin must leave MidData's private static connection string pointing at
            // catalog K3Relogin.
            Assert.Contains("Initial Catalog=K3Relogin;", (string)typeof(KingDee.K3MidData.MidData).GetField("strConnectString", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        [Fact]
        public void SessionKeyFormRefusesEmptyText()
        {
            // A known key is set first so the assertion can tell that empty text left it
            // unchanged.
            Config.StrSessionKey = "before";
            frmHand hand = (frmHand)FormFromMenu("SessionkeyToolStripMenuItem");
            StopTimer();
            Field<TextBox>(hand, "txtUrl").Text = "";

            WithDialogsClosed(() => Invoke(hand, "btnGetSessionKey_Click", null, EventArgs.Empty));

            Assert.Equal("before", Config.StrSessionKey);
            // The form stays open after refusing the input.
            Assert.True(hand.Visible);
            hand.Dispose();
        }

        [Fact]
        public void SessionKeyFormStoresTheKeyFromTheCallbackAddress()
        {
            Config.StrSessionKey = "";
            frmHand hand = (frmHand)FormFromMenu("SessionkeyToolStripMenuItem");
            StopTimer();
            // The key is the value of the top_session query parameter in the pasted address.
            Field<TextBox>(hand, "txtUrl").Text = "http://container.api.tbsandbox.com/container?top_appkey=test&top_session=6100a2b3c4&top_sign=x";

            WithDialogsClosed(() => Invoke(hand, "btnGetSessionKey_Click", null, EventArgs.Empty));
            StopTimer();

            Assert.Equal("6100a2b3c4", Config.StrSessionKey);
            // On success the form hides itself.
            Assert.False(hand.Visible);
        }

        [Fact]
        public void OptionFormListsTheScheduleAndSavesTheInterval()
        {
            Setting("SynchInterval", "5", 0);
            Exec("DELETE FROM IC_SynchSettingTime WHERE FWebShopID=@p0", Shop);
            // The schedule entry covers 02:00 to 04:00 every 2 hours.
            Exec("INSERT INTO IC_SynchSettingTime(FSynchType,FInterval,FIntervalUnit,FBeginTime,FEndTime,FWebShopID) VALUES(@p0,@p1,@p2,@p3,@p4,@p5)",
                1, 2, "H", new DateTime(1900, 1, 1, 2, 0, 0), new DateTime(1900, 1, 1, 4, 0, 0), Shop);
            OptionForm option;
            try
            {
                option = (OptionForm)FormFromMenu("mnuOption");
            }
            finally
            {
                // The row is deleted as soon as the form has loaded it, even if opening the form
                // fails.
                Exec("DELETE FROM IC_SynchSettingTime WHERE FWebShopID=@p0", Shop);
            }
            // Each schedule line reads begin, " - ", end, two spaces, then the interval and unit.
            Assert.Contains("02:00:00 - 04:00:00  2H", Field<ListBox>(option, "lstTime").Items.Cast<string>());
            NumericUpDown interval = Field<NumericUpDown>(option, "nudInterval");
            Assert.Equal(5m, interval.Value);
            interval.Value = 30;

            Invoke(option, "btnSave_Click", null, EventArgs.Empty);

            DataTable dt = Query("SELECT FSettingValue,FSynchChanged FROM IC_SynchSetting WHERE FSettingName=@p0", "SynchInterval");
            Assert.Equal(30m, Convert.ToDecimal(dt.Rows[0]["FSettingValue"]));
            // Saving stores 30 and also marks the setting as changed with FSynchChanged 1.
            Assert.Equal(1, Convert.ToInt32(dt.Rows[0]["FSynchChanged"]));
        }
        #endregion

        #region helpers
        /// <summary>
        /// Runs the private timer handler synchronously with a null sender and null args. The
        /// finally block stops the timer even when the handler throws.
        /// </summary>
        void Tick()
        {
            try
            {
                Invoke(form, "StartIntervalSynchData", null, null);
            }
            finally
            {
                StopTimer();
            }
        }

        ToolStripItem MenuItem(string name)
        {
            // Items are looked up by name in the form's private contextMenu.
            return Field<ContextMenuStrip>(form, "contextMenu").Items[name];
        }

        /// <summary>Clicks a tray menu item and returns the form it opened.</summary>
        Form FormFromMenu(string item)
        {
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            MenuItem(item).PerformClick();
            // Single requires exactly one newly opened form; none or several throw.
            return Application.OpenForms.Cast<Form>().Except(before).Single();
        }

        /// <summary>Stops the form's timer and unhooks its handler so no tick runs in the background.</summary>
        void StopTimer()
        {
            System.Timers.Timer timer = (System.Timers.Timer)typeof(MainForm).GetField("intervalSynchTimer", Any).GetValue(form);
            // Removes the handler by building an equal delegate for the same target and method,
            // since -= removes a handler that compares equal.
            timer.Elapsed -= (ElapsedEventHandler)Delegate.CreateDelegate(typeof(ElapsedEventHandler), form,
                typeof(MainForm).GetMethod("StartIntervalSynchData", Any));
            timer.Enabled = false;
        }

        /// <summary>Closes every modal message box the action shows.</summary>
        static void WithDialogsClosed(Action action)
        {
            // A Windows Forms timer ticks through the message loop, which a modal dialog keeps
            // pumping, so every 200 ms it can close the open modal forms while action is blocked.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
            closer.Interval = 200;
            closer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToArray())
                {
                    f.Close();
                }
            };
            closer.Start();
            try
            {
                action();
            }
            finally
            {
                // The closer is stopped and disposed even if action throws, so it cannot close
                // later dialogs.
                closer.Stop();
                closer.Dispose();
            }
        }

        static void Invoke(object target, string method, params object[] args)
        {
            try
            {
                target.GetType().GetMethod(method, Any).Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the invoked method's own exception so the test reports it instead of
                // the reflection wrapper; the rethrow resets its stack trace.
                throw ex.InnerException;
            }
        }

        static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }

        static string Flag(string column)
        {
            // The column name is spliced into the SQL text because names cannot be parameters;
            // only the constant names FSettingValue and FSynchChanged are passed.
            return Query("SELECT " + column + " FROM IC_SynchSetting WHERE FSettingName=@p0", "StartSyncFromVB").Rows[0][0].ToString();
        }

        static void Setting(string name, string value, int changed)
        {
            // Delete then insert replaces any existing row with that name and sets FDesc to an
            // empty string.
            Exec("DELETE FROM IC_SynchSetting WHERE FSettingName=@p0", name);
            Exec("INSERT INTO IC_SynchSetting(FSettingName,FSettingValue,FDesc,FSynchChanged) VALUES(@p0,@p1,@p2,@p3)", name, value, "", changed);
        }

        static int Count(string sql, params object[] values)
        {
            return Query(sql, values).Rows.Count;
        }

        static SqlCommand Command(SqlConnection conn, string sql, object[] values)
        {
            SqlCommand cmd = new SqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
            {
                // Values bind by position: Exec(sql, "01", Shop) binds "01" to @p0 and Shop to
                // @p1.
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd;
        }

        static void Exec(string sql, params object[] values)
        {
            using (SqlConnection conn = new SqlConnection(Conn))
            {
                conn.Open();
                Command(conn, sql, values).ExecuteNonQuery();
            }
        }

        static DataTable Query(string sql, params object[] values)
        {
            using (SqlConnection conn = new SqlConnection(Conn))
            {
                DataTable dt = new DataTable();
                // Fill opens and closes the connection itself, so no explicit Open is needed here.
                new SqlDataAdapter(Command(conn, sql, values)).Fill(dt);
                return dt;
            }
        }
        #endregion
    }
}
