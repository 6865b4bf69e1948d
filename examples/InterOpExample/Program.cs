using System;
using InterOpFromVB;
using KingDee.K3Common;

namespace InterOpExample
{
    // 示例：像 ERP 客户端那样调用 InterOp 的四个功能（淘宝网关替身 18080，SQL 替身 14330）
    // 用法：mono InterOpExample.exe "<KIS PropsString>" <网店ID> <淘宝交易号> [快递公司代码] [物流单号]
    class Program
    {
        static void Main(string[] args)
        {
            TaoBaoConverter.SetGlobalConnectString(args[0]);   //发货和日志要用 ERP 数据库
            InterOp interOp = new InterOp();

            Console.WriteLine("TestConnect: [" + interOp.TestConnect(args[1], "12345678", "test-secret-1", "test-session-1") + "]");
            Console.WriteLine("GetExpressTraceInfo:\n" + interOp.GetExpressTraceInfo(args[1], "12345678", "test-secret-1", "test-session-1", "40001003", "test-shop-1"));
            Console.WriteLine("StartSyncFromVB: [" + interOp.StartSyncFromVB() + "]");
            Console.WriteLine("UpdateWebOrderStatus: [" + interOp.UpdateWebOrderStatus(args[1], args[2],
                args.Length > 3 ? args[3] : "", args.Length > 4 ? args[4] : "") + "]");
        }
    }
}
