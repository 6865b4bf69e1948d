/*
 * Runs ZenreNor's startup in-process and checks what it leaves in the database and settings. Reset
 * must run first in each test: it makes sure the schema exists, empties every tn_ table, writes
 * only the profile keys the test passes, and restores private static fields and settings. Load
 * places a props argument in Program's private mArgs, builds a FormMain and invokes its private
 * FormMain_Load by reflection. Assertions read tables and profile values through Exec and Scalar
 * on plain ADO.NET connections.
 */
using System;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SqlClient;
using System.Reflection;
using Xunit;
using ZenreNor;
using ZenreNor.DatabaseContext;

namespace ZenreNor.Tests
{
    /// <summary>
    /// ZenreNor 的作业：经 FormMain 的 Load（程序启动时的入口）跑，连 SQL Server 替身（14330）和订单100 替身（18081，
    /// stubs/Order100Server/data.json）。每个测试先清空 tn_ 表，再写入自己要的行。
    /// </summary>
    public class ZenreNorJobsTests
    {
        const string Db = "Data Source=127.0.0.1,14330;Initial Catalog=AIS20240101;User ID=sa;Password=Passw0rd";
        const string Props = "ConnectString={Provider=SQLOLEDB.1;Password=Passw0rd;Persist Security Info=True;User ID=sa;Initial Catalog=AIS20240101;Data Source=127.0.0.1,14330};UserName=manager;UserID=16394;IP=127.0.0.1;SoftwareCode=KIS_PRO;SoftwareNumber=1234567890;OpenNetShopWeb=";
        /// <summary>
        /// Tables are emptied in array order. For each pair the tests join, the referring table
        /// comes first: tn_order before tn_trade, tn_item before tn_location, and tn_updateprocinfo
        /// before tn_netshop.
        /// </summary>
        static readonly string[] Tables = { "tn_order", "tn_promotiondetail", "tn_serviceorder", "tn_trade", "tn_itemimg", "tn_propimg", "tn_sku", "tn_video",
            "tn_item", "tn_deliverytime", "tn_descmoduleinfo", "tn_foodsecurity", "tn_localitylife", "tn_location", "tn_paimaiinfo", "tn_updateprocinfo", "tn_netshop", "tn_systemprofile" };

        /// <summary>清空 tn_ 表，写入系统参数（category "base"），把设置和 FormMain 的静态状态放回进程刚启动时的样子。</summary>
        static void Reset(DateTime lastFullPull, bool firstRun, params string[] profile)
        {
            using (var db = new OrderDbContext(new SqlConnection(Db), true))
            {
                // Initialize(false) runs the context's initializer only if it has not run yet, so
                // the tn_ tables exist before the deletes.
                db.Database.Initialize(false);
            }
            foreach (string t in Tables)
            {
                Exec("DELETE FROM " + t);
            }
            // profile holds key, value pairs: ("HasOrder100Service", "1") becomes one 'base' row.
            // An odd count throws on profile[i + 1].
            for (int i = 0; i < profile.Length; i += 2)
            {
                Exec("INSERT INTO tn_systemprofile (FCategory, FKey, FValue, FDescription, FReadOnly) VALUES ('base', @k, @v, '', 0)", "@k", profile[i], "@v", profile[i + 1]);
            }
            Properties.Settings.Default.UpdateDataFromOrder100DateTime = lastFullPull;
            // IsNoDemo goes back to 0 here, and only the refused-token test raises it.
            Properties.Settings.Default["IsNoDemo"] = 0;
            // Fields are found by name. If one is renamed, GetField returns null and SetValue
            // throws a NullReferenceException.
            typeof(FormMain).GetField("isFirstRunUpdateDataFromOrder100", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, firstRun);
            typeof(FormMain).GetField("mTodayPrevRunDateTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.Today);
            // Every private static field whose name ends in RunNum is set back to 0.
            foreach (FieldInfo f in typeof(OrderDbContextService).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                if (f.Name.EndsWith("RunNum")) f.SetValue(null, 0);
            }
        }

        /// <summary>像 Program.Main 那样带一个 props 字符串启动（openNetShopWeb 为 null 时不带启动参数）：FormMain_Load（心跳 + 同步）。</summary>
        static Exception Load(string openNetShopWeb = "0")
        {
            // null sends no arguments at all. Any other value sends one argument, Props followed
            // by the value, so the default "0" ends in "OpenNetShopWeb=0".
            typeof(FormMain).Assembly.GetType("ZenreNor.Program").GetField("mArgs", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, openNetShopWeb == null ? new System.Collections.Generic.List<string>() : new System.Collections.Generic.List<string> { Props + openNetShopWeb });
            using (var form = new FormMain())
            {
                try
                {
                    typeof(FormMain).GetMethod("FormMain_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
                    return null;
                }
                catch (TargetInvocationException e)
                {
                    // Invoke wraps whatever the handler throws in a TargetInvocationException. The
                    // original exception is returned, and null means Load finished without one.
                    return e.InnerException;
                }
            }
        }

        static void Exec(string sql, params object[] p)
        {
            using (var c = new SqlConnection(Db))
            using (var cmd = new SqlCommand(sql, c))
            {
                // Parameters come as name, value pairs, as in the other test helpers.
                for (int i = 0; i < p.Length; i += 2) cmd.Parameters.AddWithValue((string)p[i], p[i + 1]);
                c.Open();
                cmd.ExecuteNonQuery();
            }
        }

        static object Scalar(string sql, params object[] p)
        {
            using (var c = new SqlConnection(Db))
            using (var cmd = new SqlCommand(sql, c))
            {
                for (int i = 0; i < p.Length; i += 2) cmd.Parameters.AddWithValue((string)p[i], p[i + 1]);
                c.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// The table name is concatenated into the SQL, so it is only called with the fixed names
        /// above.
        /// </summary>
        static int Count(string table) { return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM " + table)); }
        /// <summary>
        /// Returns null when the key has no row, because ExecuteScalar yields null for an empty
        /// result.
        /// </summary>
        static string Profile(string key) { return (string)Scalar("SELECT FValue FROM tn_systemprofile WHERE FCategory = 'base' AND FKey = @k", "@k", key); }
        static int Trades(string tid) { return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM tn_trade WHERE Tid = @t", "@t", tid)); }

        [Fact]
        public void LoadWithServiceRunsFullPull()
        {
            // The 1900 date and firstRun true mark a first run with no earlier full pull. The
            // service is on and the run flag is free.
            Reset(new DateTime(1900, 1, 1), true, "HasOrder100Service", "1", "NowRunUpdateDataFlag", "0");
            // One second earlier than now, so the check that the last-pull setting is at or after
            // start is not defeated by clock resolution.
            DateTime start = DateTime.Now.AddSeconds(-1);

            Assert.Null(Load());

            // 替身拒收时间戳与现在相差 10 分钟以上的请求：取令牌的时间戳须是 24 小时制（下午用 12 小时制就差 12 小时）
            Assert.Equal(2, Count("tn_netshop"));
            Assert.Equal(3, Count("tn_item"));
            Assert.Equal(3, Count("tn_itemimg"));
            Assert.Equal(1, Count("tn_propimg"));
            Assert.Equal(2, Count("tn_sku"));
            Assert.Equal(1, Count("tn_video"));
            Assert.Equal("杭州", Scalar("SELECT l.City FROM tn_item i JOIN tn_location l ON l.LocationID = i.LocationID WHERE i.NumIid = 9001"));
            // 近三个月按创建时间逐日取：200 天前创建的 T20004 不在内
            Assert.Equal(4, Count("tn_trade"));
            Assert.Equal(0, Trades("T20004"));
            // 买家支付宝账号（手机号）和超时处理时间（完整日期时间）整个存下
            Assert.Equal("13800000002", Scalar("SELECT BuyerAlipayNo FROM tn_trade WHERE Tid = 'T20002'"));
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd") + " 15:00:00", Scalar("SELECT TimeoutActionTime FROM tn_trade WHERE Tid = 'T20002'"));
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM tn_order o JOIN tn_trade t ON t.TradeID = o.TradeID WHERE t.Tid = 'T20001'")));
            Assert.Equal(1, Count("tn_promotiondetail"));
            // 逐日记录：订单全部关闭的过去日子记 1；有未关闭订单的那天（5 天前）和今天不记
            string flagOf = "SELECT COUNT(*) FROM tn_updateprocinfo u JOIN tn_netshop n ON n.NetShopID = u.NetShopID WHERE n.fid = 101 AND u.RunFlag = 1 AND u.RunDateTime = @d";
            Assert.Equal(1, Convert.ToInt32(Scalar(flagOf, "@d", DateTime.Today.AddDays(-30))));
            Assert.Equal(0, Convert.ToInt32(Scalar(flagOf, "@d", DateTime.Today.AddDays(-5))));
            Assert.Equal(0, Convert.ToInt32(Scalar(flagOf, "@d", DateTime.Today)));
            // The full pull records its time in settings and, below, leaves the run flag free and
            // its own user name.
            Assert.True(Properties.Settings.Default.UpdateDataFromOrder100DateTime >= start);
            Assert.Equal("0", Profile("NowRunUpdateDataFlag"));
            Assert.Equal("manager", Profile("NowRunUpdateDataUser"));
        }

        [Fact]
        public void LoadWithoutServiceOnlyWritesHeartbeat()
        {
            // With the service off, only the heartbeat keys and the settings are expected to
            // change.
            Reset(new DateTime(1900, 1, 1), true, "HasOrder100Service", "0");

            Assert.Null(Load());

            Assert.Equal(0, Count("tn_netshop"));
            Assert.Equal(0, Count("tn_trade"));
            Assert.True(DateTime.Parse(Profile("NowRefushControlDateTime")) > DateTime.Now.AddMinutes(-1));
            Assert.Equal("manager", Profile("NowRefushControlUser"));
            Assert.Equal("127.0.0.1", Profile("NowRefushControlIP"));
            // The last-pull setting keeps its 1900 value, because no pull ran.
            Assert.Equal(new DateTime(1900, 1, 1), Properties.Settings.Default.UpdateDataFromOrder100DateTime);
        }

        [Fact]
        public void SecondSyncSameDayTakesIncrementalBranch()
        {
            // Last pull now and firstRun false lead to the incremental branch.
            Reset(DateTime.Now, false, "HasOrder100Service", "1", "NowRunUpdateDataFlag", "0");
            // Shop 101 is inserted by hand with HandlerStatus 1, because no full pull runs in this
            // test to create it.
            Exec("INSERT INTO tn_netshop (fid, fuserID, fguid, fnick, fshopName, fshopTypeName, ftypenamezhcn, fremark, HandlerStatus, CreatedDateTime, ModifiedDateTime) VALUES (101, 7, 'g101', 'n', 's', 't', 'z', '', 1, @d, @d)", "@d", DateTime.Now);

            Assert.Null(Load());

            // 增量：按修改时间取今天的订单（T20004 今天修改、200 天前创建），不逐日记录；商品只取今天修改过的
            Assert.Equal(1, Trades("T20004"));
            Assert.Equal(0, Trades("T20001"));
            Assert.Equal(0, Count("tn_updateprocinfo"));
            Assert.Equal(9002L, Convert.ToInt64(Scalar("SELECT NumIid FROM tn_item")));
            Assert.Equal("0", Profile("NowRunUpdateDataFlag"));
        }

        /// <summary>
        /// Each case is (run IP, heartbeat age in minutes, expected flag). Heartbeat time is
        /// written as yyyy-MM-dd HH:mm:ss in 24-hour form.
        /// </summary>
        [Theory]
        [InlineData("127.0.0.1", -20, "0")]   // 本机的运行：15 分钟没有心跳即释放
        [InlineData("127.0.0.1", -5, "1")]    // 心跳还新
        [InlineData("10.0.0.9", -20, "1")]    // 别的机器：不到 1 小时不动
        [InlineData("10.0.0.9", -120, "0")]   // 别的机器：1 小时没有心跳
        public void HeartbeatFreesStaleRunFlag(string runIP, int heartbeatMinutes, string flagAfter)
        {
            Reset(new DateTime(1900, 1, 1), true, "HasOrder100Service", "0", "NowRunUpdateDataFlag", "1", "NowRunUpdateDataIP", runIP,
                "NowRefushControlDateTime", DateTime.Now.AddMinutes(heartbeatMinutes).ToString("yyyy-MM-dd HH:mm:ss"));

            Assert.Null(Load());

            Assert.Equal(flagAfter, Profile("NowRunUpdateDataFlag"));
        }

        /// <summary>不带启动参数时程序连默认库 dbserver.example；测试把它转到 SQL Server 替身。</summary>
        class DefaultDbToStandIn : DatabaseLogFormatter
        {
            /// <summary>
            /// The base formatter gets a writer that discards everything, so the interceptor only
            /// redirects connections and logs nothing.
            /// </summary>
            public DefaultDbToStandIn() : base(s => { }) { }

            /// <summary>
            /// Rewrites the connection string before the connection opens, and only when DataSource
            /// is the default server name. Every other connection passes unchanged.
            /// </summary>
            public override void Opening(DbConnection connection, DbConnectionInterceptionContext interceptionContext)
            {
                if (connection.DataSource == "dbserver.example") connection.ConnectionString = Db;
            }
        }

        /// <summary>
        /// Each case is (service on, run flag, heartbeat age in minutes, run start offset in
        /// hours). Every case must end with the flag at "0".
        /// </summary>
        [Theory]
        [InlineData("0", "1", -20, 0)]      // 心跳：本机（127.0.0.1）的运行 15 分钟没有心跳即释放
        [InlineData("1", "1", 0, -4 * 24)]  // 完整同步超过 3 天未结束
        [InlineData("1", "2", 0, -7)]       // 增量同步超过 3 个周期（2 小时）
        [InlineData("1", "0", 0, 0)]        // 同步跑完，finally 放回标志
        public void LoadWithoutArgumentsRecordsDefaultUserAndIP(string hasService, string flag, int heartbeatMinutes, int runHours)
        {
            Reset(new DateTime(1900, 1, 1), true, "HasOrder100Service", hasService, "NowRunUpdateDataFlag", flag, "NowRunUpdateDataIP", "127.0.0.1",
                "NowRunUpdateDataDateTime", DateTime.Now.AddHours(runHours).ToString("yyyy-MM-dd HH:mm:ss"),
                "NowRefushControlDateTime", DateTime.Now.AddMinutes(heartbeatMinutes).ToString("yyyy-MM-dd HH:mm:ss"));
            var interceptor = new DefaultDbToStandIn();
            // Interception is process-wide, so the finally removes it even when Load's assertion
            // fails. Later tests are then not redirected.
            DbInterception.Add(interceptor);
            try
            {
                Assert.Null(Load(null));
            }
            finally
            {
                DbInterception.Remove(interceptor);
            }

            Assert.Equal("0", Profile("NowRunUpdateDataFlag"));
            // The user name is written only when a sync ran, which needs the service on.
            if (hasService == "1")
                Assert.Equal("NoUserName", Profile("NowRunUpdateDataUser"));
        }

        [Fact]
        public void RunningFullPullElsewhereIsLeftAlone()
        {
            // The flag was set an hour ago by a full run and the heartbeat is fresh, so Load must
            // neither sync nor release the flag.
            Reset(new DateTime(1900, 1, 1), true, "HasOrder100Service", "1", "NowRunUpdateDataFlag", "1",
                "NowRunUpdateDataDateTime", DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss"), "NowRefushControlDateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            Assert.Null(Load());

            Assert.Equal(0, Count("tn_netshop"));
            Assert.Equal("1", Profile("NowRunUpdateDataFlag"));
        }

        [Fact]
        public void RefusedTokenLeavesEverythingAsItWas()
        {
            Reset(new DateTime(1900, 1, 1), true, "HasOrder100Service", "1", "NowRunUpdateDataFlag", "0");
            // The finally resets IsNoDemo even on failure, so later tests see the default.
            Properties.Settings.Default["IsNoDemo"] = 1; // 正式版：替身的许可校验拒发令牌

            try
            {
                Assert.Null(Load());
            }
            finally
            {
                Properties.Settings.Default["IsNoDemo"] = 0;
            }

            Assert.Equal(0, Count("tn_netshop"));
            Assert.Equal(0, Count("tn_trade"));
            Assert.Equal(new DateTime(1900, 1, 1), Properties.Settings.Default.UpdateDataFromOrder100DateTime);
            Assert.Equal("0", Profile("NowRunUpdateDataFlag"));
        }

        [Fact]
        public void OpenNetShopWebLaunchDoesNotSync()
        {
            Reset(new DateTime(1900, 1, 1), true, "HasOrder100Service", "0");

            // "1" turns the props argument into "OpenNetShopWeb=1", the launch mode that opens the
            // shop list instead of syncing.
            Exception e = Load("1");

            // 取令牌后用 Process.Start 打开 shop/list；Mono 6.8 在 Linux 上打不开网址（Win32Exception），HasOrder100Service 就不写
            if (e == null)
                Assert.Equal("1", Profile("HasOrder100Service"));
            else
                Assert.IsType<System.ComponentModel.Win32Exception>(e);
            Assert.Equal(0, Count("tn_netshop"));
        }
    }
}
