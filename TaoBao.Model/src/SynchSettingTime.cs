/*
 * Describes the schedule for one synchronization type: an interval with its unit text, plus an
 * optional begin time and end time. Every value type here is nullable, so an unset Id, type,
 * interval or time reads as null rather than 0 or DateTime.MinValue. That lets a caller tell a
 * missing setting apart from a zero one.
 */
using System;

namespace TaoBao.Model
{
    public class SynchSettingTime
    {
        private int? id;
        /// <summary>
        /// 同步类型
        /// 11订单下载
        /// 12订单状态回传
        /// 21商品上传
        /// 22商品下载
        /// </summary>
        private int? synchType;
        /// <summary>
        /// 间隔
        /// </summary>
        private int? interval;
        /// <summary>
        /// 间隔单位
        /// 例如：小时/天/分钟
        /// </summary>
        private string intervalUnit;
        /// <summary>
        /// 同步开始时间执行参考
        /// </summary>
        private DateTime? dateBeginTime;
        /// <summary>
        /// 同步结束时间
        /// </summary>
        private DateTime? dateEndTime;

        public int? Id
        {
            get { return id; }
            set { id = value; }
        }

        public int? SynchType
        {
            get { return synchType; }
            set { synchType = value; }
        }

        public int? Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        /// <summary>
        /// IntervalUnit is free text and is not checked against Interval here; whether an Interval
        /// of 2 means two hours or two days rests entirely on what this string holds.
        /// </summary>
        public string IntervalUnit
        {
            get { return intervalUnit; }
            set { intervalUnit = value; }
        }

        public DateTime? DateBeginTime
        {
            get { return dateBeginTime; }
            set { dateBeginTime = value; }
        }

        public DateTime? DateEndTime
        {
            get { return dateEndTime; }
            set { dateEndTime = value; }
        }
        
    }
}
