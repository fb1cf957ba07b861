/*
 * Gives whole seconds since the Unix epoch, converting the input to UTC first and truncating any
 * fraction toward zero.
 */
using System;

namespace EvroLin.SweetMagic.utils
{
    public class DateTimeUtils
    {
        private static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);

        public static long getUnixTime(DateTime dateTime)
        {
            dateTime = dateTime.ToUniversalTime(); // convert time to UTC
            return (long)(dateTime - UNIX_EPOCH).TotalSeconds;
        }
    }
}
