/*
 * Produces server-adjusted Unix time by adding ServerDelta, in milliseconds, to the device UTC
 * clock. The other methods derive seconds, a local DateTime and a yyyymmdd day number from
 * CurrentTimeMillis.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class DateUtil {
    /// <summary>获取服务器时间的时间差</summary>
    public static long ServerDelta = 0L;
    public static readonly DateTime UtcStartTime = new DateTime(1970, 1, 1);
    // 时间戳，毫秒
    public static long CurrentTimeMillis() {

        // Multiplying by 10000 turns milliseconds into ticks of 100 ns, so both terms share one
        // unit before the epoch is subtracted.
        long ticks = DateTime.UtcNow.Ticks + ServerDelta * 10000;

        return (ticks - UtcStartTime.Ticks) / 10000;
    }


    public static long CurrentSecondsI() {
        return (DateUtil.CurrentTimeMillis() / 1000);
    }

    public static int GetCurrDayInt() {
        DateTime dt = StartTime();
        // For example, year Y, month 3 and day 5 gives Y*10000 + 305.
        return (dt.Year * 10000 + dt.Month * 100 + dt.Day);
    }

    public static DateTime StartTime() {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long lTime = CurrentTimeMillis() * 10000;//, 其中X代表毫秒，X*10000代表100毫微秒
        TimeSpan toNow = new TimeSpan(lTime);
        return startTime.Add(toNow);
    }
}
