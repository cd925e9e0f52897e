/*
 * Pairs a company name with its company number, both plain strings.
 */
namespace CROCallDotNet
{
    public class SurfTimeCompanyList
    {
        public string CompanyName { get; set; }
        public string CompanyNumber { get; set; }
    }

}
