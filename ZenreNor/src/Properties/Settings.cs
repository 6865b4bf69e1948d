/*
 * Typed access to the program's configuration: three read-only application settings with attribute
 * defaults, and one user setting that can be written back.
 */
using System;
using System.Configuration;

namespace ZenreNor.Properties
{
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one shared instance so that reads and writes from several threads
        /// are serialized.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// 订单100 服务地址
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:18081/")]
        public string ApiBaseUri
        {
            get { return (string)this["ApiBaseUri"]; }
        }

        /// <summary>
        /// 0：演示版；1：正式版（产品代码和序列号取自 props 字符串）
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public int IsNoDemo
        {
            get { return (int)this["IsNoDemo"]; }
        }

        /// <summary>
        /// 同步间隔（小时）
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("2")]
        public double UpdateDataFromOrder100Interval
        {
            // Counted in hours, so 2 means every two hours and 0.5 would mean every 30 minutes.
            get { return (double)this["UpdateDataFromOrder100Interval"]; }
        }

        /// <summary>
        /// 最近一次完整同步的时间，存在用户配置（user.config）里；App.config 不声明 userSettings，Mono 才写得进去
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1900-01-01")]
        public DateTime UpdateDataFromOrder100DateTime
        {
            get { return (DateTime)this["UpdateDataFromOrder100DateTime"]; }
            // Setting the value changes it only in memory; it reaches user.config only once Save
            // is called on this object.
            set { this["UpdateDataFromOrder100DateTime"] = value; }
        }
    }
}
