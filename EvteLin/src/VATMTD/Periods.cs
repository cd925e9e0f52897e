namespace EvteLin.VATMTD
{
    /// <summary>
    /// The taxPeriod of a liability as the VAT service sends it: {"from":"2017-01-01","to":"2017-03-31"}.
    /// Kept as the raw strings so they compare with VATObligations.start and end.
    /// </summary>
    public class Periods
    {
        private string _from;
        private string _to;

        public string from { get => _from; set => _from = value; }
        public string to { get => _to; set => _to = value; }

        public Periods()
        {
            from = "";
            to = "";
        }
    }
}
