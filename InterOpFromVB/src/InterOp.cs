/*
 * Wraps Taobao API calls and local process and window checks behind a public class for the
 * original program, with methods returning plain strings. TestConnect, GetExpressTraceInfo and
 * UpdateWebOrderStatus each build a WebshopToStorage credential model, run one Top.Api request and
 * check the response body with TaoBaoConverter.XmlError. UpdateWebOrderStatus loads stored
 * credentials by shop ID rather than taking them as arguments. Most methods return an empty string
 * on success and a readable message otherwise, so callers test for emptiness.
 * SendMessageToMainform pushes text to the sync server's main window through WM_COPYDATA, using
 * the struct and imports declared here.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Data;

namespace InterOpFromVB
{
    public class InterOp
    {
        //该类是打包给原程序调用的包裹类


        /// <summary>
		/// SendMessage 的一部分，附加数据。
		/// </summary>
		public struct COPYDATASTRUCT
        {
            /// <summary>
            /// Fields stay in the Win32 COPYDATASTRUCT order (dwData, cbData, lpData), because
            /// marshaling copies them by position; reordering them would scramble what the
            /// receiving window reads.
            /// </summary>
            public IntPtr dwData;
            public int cbData;			// 二进，数据长度。
            /// <summary>
            /// Marshaled as an ANSI null-terminated string pointer, so cbData must count encoded
            /// bytes plus the terminator, not .NET characters.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;		// 传递字符串：消息主体。
        }

        /// <summary>
        /// 呼叫接收端。
        /// </summary>
        /// <param name="hWnd">接收消息的程序句柄。接口用于查找带这个句柄的程序。</param>
        /// <param name="Msg">消息类型。用于区分是什么消息，决定接收端该如何解释数据类型。</param>
        /// <param name="wParam">通用参数。非此消息需要时，应用程序定义其意义。</param>
        /// <param name="lParam">一个包含了结构体的字节串。发送端将自己需要传递的数据放在这个字节
        /// 串中，接收端则通过结构体匹配，将数据解释出来。</param>
        /// <returns>接收端处理消息后返回的结果。</returns>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);


        /// <summary>
        /// Passing null for lpClassName matches a top-level window by title alone; it returns 0
        /// when no window has that title.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);


        const int WM_COPYDATA = 0x4A;      //Windows消息类型，WM_COPYDATA			
    
        /// <summary>
        /// 测试与淘宝网是否连接通畅
        /// </summary>
        /// <param name="strWebShopID">指定哪个网店,网店名称</param>
        /// <param name="strAppKey">淘宝分给网店的身份证明</param>
        /// <param name="strAppSecret">淘宝分给网店的身份证明</param>
        /// <param name="strSessionKey">淘宝分给网店的身份证明</param>
        /// <returns>测试是否成功</returns>
        public string TestConnect(string strWebShopID, string strAppKey, string strAppSecret, string strSessionKey)
        {
            // The model only carries the passed-in credentials to the client factory and to
            // XmlError.
            TaoBao.Model.WebshopToStorage model = new TaoBao.Model.WebshopToStorage();
            model.LoginName = strAppKey;
            model.Password = strAppSecret;
            model.SessionKey = strSessionKey;
            model.WebshopID = strWebShopID;

            string strResult = string.Empty;

            Top.Api.Response.UserSellerGetResponse rsp = null;
            //校验身份证
            try
            {
                Top.Api.ITopClient client = KingDee.K3Common.TaoBaoConverter.GetInstance(model);
                Top.Api.Request.UserSellerGetRequest request = new Top.Api.Request.UserSellerGetRequest();
                // Only the seller nick is requested, which keeps the response small; the call
                // exists to prove the credentials work.
                request.Fields = "nick";
                // The client is already built at this point, but a missing session key returns
                // this message before any network call is made.
                if (string.IsNullOrEmpty(model.SessionKey))
                {
                    return model.WebshopID + "的SessionKey不能为空，无法调用淘宝API taobao.user.seller.get";
                }
                // Exceptions from client creation or Execute fall through to the catch below and
                // become a message string.
                rsp = client.Execute(request, model.SessionKey);

                // A false result is treated as a failure. The body is then searched for the
                // rate-limit text so that an exhausted call quota is reported apart from bad
                // credentials.
                if (KingDee.K3Common.TaoBaoConverter.XmlError(rsp.Body, model) == false)
                {
                    if (rsp.Body.Contains("App Call limited"))
                        return model.WebshopID + "超出API调用最大次数 !";
                    else
                        return "身份校验异常!请检查AppKey，AppSecret是否正确，SessionKey是否失效";
                }
            }
            catch (Exception ex)
            {
                return "身份校验异常：" + ex.Message;
            }
            
           
            // Reached only when verification passed, so an empty string means the connection
            // works.
            return strResult;
        }

        /// <summary>
        /// 根据淘宝订单ID，获取淘宝流转信息
        /// </summary>
        /// <param name="strWebShopID">指定哪个网店</param>
        /// <param name="strAppKey">淘宝分给网店的身份证明</param>
        /// <param name="strAppSecret">淘宝分给网店的身份证明</param>
        /// <param name="strSessionKey">淘宝分给网店的身份证明</param>
        /// <param name="strTradeID">淘宝订单ID</param>
        /// <param name="strSellerNick">卖家的nick</param>
        /// <returns>返回物流信息</returns>
        public string GetExpressTraceInfo(string strWebShopID, string strAppKey, string strAppSecret, string strSessionKey, string strTradeID, string strSellerNick)
        {
            TaoBao.Model.WebshopToStorage model = new TaoBao.Model.WebshopToStorage();
            model.LoginName = strAppKey;
            model.Password = strAppSecret;
            model.SessionKey = strSessionKey;
            model.WebshopID = strWebShopID;

            string strResult = string.Empty;

            // The credentials are checked in order AppKey, AppSecret, SessionKey, and the first
            // empty one decides the returned message.
            if (string.IsNullOrEmpty(strAppKey))
            {
                strResult = "网店的AppKey不能为空，无法调用淘宝API";
                return strResult;
            }
            if (string.IsNullOrEmpty(strAppSecret))
            {
                strResult = "网店的AppSecret不能为空，无法调用淘宝API";
                return strResult;
            }
            if (string.IsNullOrEmpty(strSessionKey))
            {
                strResult = "网店的SessionKey不能为空，无法调用淘宝API";
                return strResult;
            }

            //身份验证
            Top.Api.ITopClient client = new Top.Api.DefaultTopClient(APIUrl, strAppKey, strAppSecret);

            //根据已发货的订单ID获取快递信息
            Top.Api.Request.LogisticsTraceSearchRequest req = new Top.Api.Request.LogisticsTraceSearchRequest();
            // A client is built directly against APIUrl with key and secret. A trade ID that is
            // not numeric makes Convert.ToInt64 throw, and this method does not catch it.
            req.Tid = Convert.ToInt64(strTradeID);
            req.SellerNick = strSellerNick;

            Top.Api.Response.LogisticsTraceSearchResponse rsp = client.Execute(req);

            // Both an error response and a trace with no transit steps produce the same "no trace
            // info" message.
            if (KingDee.K3Common.TaoBaoConverter.XmlError(rsp.Body, model))
            {
                // The response is parsed into one table for the order header and, below, one for
                // the transit steps. The step table is parsed twice, once to count and once to
                // read.
                DataTable dtListDetail = KingDee.K3Common.TaoBaoConverter.CXmlToDataSet(rsp.Body, "logistics_trace_search_response");
                if (KingDee.K3Common.TaoBaoConverter.CXmlToDataSet(rsp.Body, "transit_step_info").Rows.Count == 0)
                {
                    strResult = "【网上订单号】:" + strTradeID + " 对应的订单无流转信息"; 
                }
                else
                {
                    foreach (DataRow dr in dtListDetail.Rows)
                    {
                        // Column positions follow the order the parser produces: 3 is the order
                        // ID, 0 the company, 1 the waybill number and 2 the status.
                        strResult = strResult + "【网上订单号】" + dr.ItemArray[3].ToString() + "\r\n";
                        strResult = strResult + "【物流公司】" + dr.ItemArray[0].ToString() + "\r\n";
                        strResult = strResult + "【物流单号】" + dr.ItemArray[1].ToString() + "\r\n";
                        strResult = strResult + "【订单状态】" + dr.ItemArray[2].ToString() + "\r\n";
                        strResult += "【物流跟踪信息】 \r\n";
                    }

                    DataTable dtExpressTraceInfo = KingDee.K3Common.TaoBaoConverter.CXmlToDataSet(rsp.Body, "transit_step_info");
                    foreach (DataRow dr in dtExpressTraceInfo.Rows)
                    {
                        // Each step becomes one indented line with two columns, for example "
                        // <time>  <description>", after the header block ends with the trace
                        // heading.
                        strResult = strResult + "  " + dr.ItemArray[0].ToString() + "  " + dr.ItemArray[1].ToString() + "\r\n";
                    }

                }
            }
            else
            {
                strResult = "【网上订单号】:" + strTradeID + " 对应的订单无流转信息"; 
            }      
            return strResult;
        }

        /// <summary>
        /// Gateway used only by GetExpressTraceInfo; the other methods get their client from
        /// TaoBaoConverter.GetInstance.
        /// </summary>
        const string APIUrl = "http://gw.api.taobao.com/router/rest";
      
        /// <summary>
        /// 检查服务是否开启
        /// </summary>
        /// <returns></returns>
        public string StartSyncFromVB()
        {
            // Set when another process named SynchDataSrv is found; the current process is
            // excluded so that it never counts itself.
            bool exist = false;
            string strResult=string.Empty;
            //我可能是重复启动的,检查一下现在正在运行的进程
            Process currentProcess = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcesses();
            foreach (Process p in processes)
            {
                //说明已经有一个StartSync在运行了
                if (p.Id != currentProcess.Id && p.ProcessName == "SynchDataSrv")
                {
                    exist = true;
                }
            }

            // An empty return means the sync service process is running, and the message means it
            // is not.
            if (!exist)
            {
                strResult = "淘宝数据同步服务没有启用！";
            }

            return strResult;
        }

        /// <summary>
        /// 更新淘宝的发货状态发货信息
        /// </summary>
        /// <param name="strWebShopID">指定哪个网店,网店名称</param>
        /// <param name="strWebOrderID">网上订单ID</param>
        /// <param name="strExpressCompanyNumber">快递公司代码</param>
        /// <param name="strExpressNO">物流单号</param>
        /// <returns></returns>
        public string UpdateWebOrderStatus(string strWebShopID, string strWebOrderID, string strExpressCompanyNumber, string strExpressNO)
        {
            KingDee.K3Common.Log.Write("开始更新物流信息 交易ID："+strWebOrderID+"  快递单号:"+strExpressNO+"  快递公司:"+strExpressCompanyNumber);
            // The shop's credentials and session key come from storage keyed by shop ID, not from
            // the caller.
            TaoBao.Model.WebshopToStorage model = KingDee.K3Common.TaoBaoDAL.GetStorageInstance(strWebShopID);

            // An empty company code selects the dummy send request, for shipments without a
            // carrier. Otherwise an online send with company code and waybill number is made.
            if (string.IsNullOrEmpty(strExpressCompanyNumber))
            {
                Top.Api.ITopClient client = KingDee.K3Common.TaoBaoConverter.GetInstance(model);
                Top.Api.Request.LogisticsDummySendRequest req = new Top.Api.Request.LogisticsDummySendRequest();
                // A non-numeric order ID throws here, before any request is sent.
                req.Tid = Convert.ToInt64(strWebOrderID);
                Top.Api.Response.LogisticsDummySendResponse rsp = client.Execute(req, model.SessionKey);

                //使用淘宝API 传送自提发货消息
                if (KingDee.K3Common.TaoBaoConverter.XmlError(rsp.Body, model) == true)
                {
                    KingDee.K3Common.Log.Write("更新淘宝订单状态成功！网上订单号：" + strWebOrderID + "");
                    return string.Empty;
                }
                else
                {
                    string strErr = string.Empty;
                    //关键的错误信息 在这里体现
                    DataTable dtListDetail2 = KingDee.K3Common.TaoBaoConverter.CXmlToDataSet(rsp.Body, "error_response");
                    // strErr keeps column 3 of the last error_response row. If no row parses, it
                    // stays empty, and the return then looks the same as the success return.
                    foreach (DataRow dr2 in dtListDetail2.Rows)
                    {
                        strErr = dr2.ItemArray[3].ToString();
                    }
                    KingDee.K3Common.Log.Write("更新淘宝订单状态失败！ " + strErr);
                    return strErr;
                }
            }
            else
            {
                Top.Api.ITopClient client = KingDee.K3Common.TaoBaoConverter.GetInstance(model);
                Top.Api.Request.LogisticsOnlineSendRequest req = new Top.Api.Request.LogisticsOnlineSendRequest();
                req.Tid = Convert.ToInt64(strWebOrderID);
                // The carrier code and waybill number go to Taobao exactly as passed; only the
                // trade ID is converted.
                req.CompanyCode = strExpressCompanyNumber;
                req.OutSid = strExpressNO;

                Top.Api.Response.LogisticsOnlineSendResponse rsp = client.Execute(req, model.SessionKey);

                //使用快递发货用
                if (KingDee.K3Common.TaoBaoConverter.XmlError(rsp.Body, model) == true)
                {
                    //更新成功
                    KingDee.K3Common.Log.Write("更新淘宝订单状态成功！网上订单号：" + strWebOrderID + "");
                    return string.Empty;
                }
                else
                {
                    string strErr = string.Empty;
                    //关键的错误信息 在这里体现
                    DataTable dtListDetail2 = KingDee.K3Common.TaoBaoConverter.CXmlToDataSet(rsp.Body, "error_response");
                    foreach (DataRow dr2 in dtListDetail2.Rows)
                    {
                        // Same extraction as the dummy branch: the last row's column 3 becomes the
                        // returned and logged error text.
                        strErr = dr2.ItemArray[3].ToString();
                    }
                    KingDee.K3Common.Log.Write("更新淘宝订单状态失败！ " + strErr);
                    return strErr;
                }
            }
        }

        /// <summary>
        /// 传递消息至同步服务器主界面
        /// </summary>
        /// <param name="strMsg"></param>
        /// <returns></returns>
        private bool SendMessageToMainform(string strMsg)
        {
            // The receiver is found by its exact window title. Zero means no such window exists,
            // so nothing is sent.
            int hWnd = FindWindow(null, "淘宝同步服务器");
            if (hWnd == 0)
            {
                //没找到,说明程序未启动
                return false;
            }

            // Bytes are counted in the system default ANSI encoding, matching the LPStr marshaling
            // of lpData, so multi-byte characters are counted correctly.
            byte[] sarr = System.Text.Encoding.Default.GetBytes(strMsg);
            int len = sarr.Length;

            COPYDATASTRUCT cds;
            // The receiver can check this tag value to recognise the message; its meaning is not
            // set here.
            cds.dwData = (IntPtr)100;
            cds.lpData = strMsg;
            // One extra byte covers the null terminator that LPStr marshaling appends. For "abc",
            // 3 bytes give cbData 4.
            cds.cbData = len + 1;
            // SendMessage blocks until the target window handles the message; its return value is
            // ignored.
            SendMessage(hWnd, WM_COPYDATA, 0, ref cds);

            // True only means a window was found and the message was sent, not that the receiver
            // accepted it.
            return true;
        }

        /// <summary>
        /// TEST函数，测试COM口是否通吃VB6
        /// </summary>
        /// <returns></returns>
        public int test11(int i)
        {
            int m;

            // Returns 0 for any value below 10 and 1 otherwise: 9 gives 0, 10 gives 1, and
            // negative input gives 0.
            if (i < 10)
            {
               m = 0;
            }
            else
            {
              m = 1;
            }


            return m;

        }

    }
}
