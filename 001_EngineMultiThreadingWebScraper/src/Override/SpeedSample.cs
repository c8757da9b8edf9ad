/*
 * Records a begin point and an end point of time and downloaded bytes, and turns the gap between
 * them into a bytes-per-second rate. Init resets both points before a new sample is taken.
 */
using System;

namespace Engine.MultiThreading.WebScraper.Override
{
     [global::System.ComponentModel.LicenseProvider(typeof(ScraperLicenseProvider))]
    public class SpeedSample
    {
        public bool IsSampled = false;
        public DateTime BeginSampleTime;
        public DateTime EndSampleTime;
        public long BeginDownloadedSize = 0;
        public long EndDownloadedSize = 0;

        static SpeedSample()
        {
            global::System.ComponentModel.LicenseManager.Validate(typeof(SpeedSample));
        }

        public SpeedSample()
        {

        }
        public void Init()
        {
            IsSampled = false;
            BeginSampleTime = new DateTime(0);
            EndSampleTime = new DateTime(0);
            BeginDownloadedSize = 0;
            EndDownloadedSize = 0;
        }
        public int GetSpeedInBytesByPeriod()
        {
            double difDownloadBytes = EndDownloadedSize - BeginDownloadedSize;
            // The tick difference is divided by 10,000,000 ticks per second, so a gap of
            // 20,000,000 ticks is 2 seconds.
            double difTimeSeconds = (double)(EndSampleTime.ToBinary() - BeginSampleTime.ToBinary()) / 10000000;
            // A zero or negative byte gap or time gap returns 0, so a reset sample reports no
            // speed instead of dividing by zero. For example, 1,000,000 bytes over 2 s gives
            // 500,000.
            if (difDownloadBytes > 0 && difTimeSeconds > 0)
            {
                int speed = (int)(difDownloadBytes / difTimeSeconds);
                return speed >= 0 ? speed : 0;

            }
            else return 0;
        }
    }
}
