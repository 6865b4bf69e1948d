using System;
using InterOpFromVB;
using KingDee.K3Common;
using TaoBao.Model;

namespace InterOpExample
{
    // 示例：像 ERP 客户端那样调用 InterOp 的四个功能（淘宝网关替身 18080，SQL 替身 14330）
    // 用法：mono InterOpExample.exe "<KIS PropsString>" <网店ID> <淘宝交易号> <卖家昵称> [快递公司代码] [物流单号]
    // AppKey、AppSecret、SessionKey 取自该网店在 IC_WebshopToStorage 中的设置
    class Program
    {
        static void Main(string[] args)
        {
            TaoBaoConverter.SetGlobalConnectString(args[0]);   //网店设置、发货和日志要用 ERP 数据库
            WebshopToStorage shop = TaoBaoDAL.GetStorageInstance(args[1]);
            InterOp interOp = new InterOp();

            Console.WriteLine("TestConnect: [" + interOp.TestConnect(args[1], shop.LoginName, shop.Password, shop.SessionKey) + "]");
            Console.WriteLine("GetExpressTraceInfo:\n" + interOp.GetExpressTraceInfo(args[1], shop.LoginName, shop.Password, shop.SessionKey, args[2], args[3]));
            Console.WriteLine("StartSyncFromVB: [" + interOp.StartSyncFromVB() + "]");
            Console.WriteLine("UpdateWebOrderStatus: [" + interOp.UpdateWebOrderStatus(args[1], args[2],
                args.Length > 4 ? args[4] : "", args.Length > 5 ? args[5] : "") + "]");
        }
    }
}
