using System;

namespace EvteLin.HMRCConfigurations
{
    /// <summary>
    /// One obligation of the obligations reply. Dates stay as the yyyy-MM-dd strings sent; received
    /// is absent (null) while the obligation is open.
    /// </summary>
    public class VATObligations
    {
        private String _start;
        private String _end;
        private String _due;
        private String _status;
        private String _periodKey;
        private String _received;

        public string start { get => _start; set => _start = value; }
        public string end { get => _end; set => _end = value; }
        public string due { get => _due; set => _due = value; }
        public string status { get => _status; set => _status = value; }
        public string periodKey { get => _periodKey; set => _periodKey = value; }
        public string received { get => _received; set => _received = value; }
    }
}
