using System;
using BatchConverter;

namespace ZaltaRen.BatchConverter
{
    public class Engine
    {
        public class StatusEventArgs : EventArgs { }
        public class TotalEventArgs : EventArgs { public int index; public int total; }
        public class ProgressEventArgs : EventArgs { public double dPercentDone; public string strTask; }
        public event EventHandler<StatusEventArgs> StatusEvent;
        public event EventHandler<TotalEventArgs> TotalEvent;
        public event EventHandler<ProgressEventArgs> ProgressEvent;
        public SfStatus Run(BatchJob job, FileRegionCollection files) { return SfStatus.Fail; }
    }
}
