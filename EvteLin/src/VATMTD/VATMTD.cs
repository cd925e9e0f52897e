/*
 * Holds VAT figures as plain mutable data: liabilities, payments, returns and the reply to a
 * submitted return. Each class pairs private fields with public get/set properties and a
 * parameterless constructor that fills every member with an empty string, zero, false or a new
 * Periods object. A freshly built instance therefore has no null members, though any setter can
 * still store null later. Nothing here validates, converts or computes values; dates stay as text
 * and totals are kept as given.
 */
using System;

namespace EvteLin.VATMTD
{
    //https://developer.service.hmrc.gov.uk/api-documentation/docs/api/service/vat-api/1.0
    public class VATLiabilities
    {
        /// <summary>
        /// The constructor assigns a new Periods to taxPeriod, so reading it on a fresh instance
        /// gives an object rather than null.
        /// </summary>
        private Periods _taxPeriod;
        private String _type;
        private Double _originalAmount;
        private Double _outstandingAmount;
        /// <summary>
        /// due is kept as raw text with no parsing or format check, so an empty string means no
        /// date has been set.
        /// </summary>
        private String _due;
        public Periods taxPeriod { get => _taxPeriod; set => _taxPeriod = value; }
        public String type { get => _type; set => _type = value; }
        /// <summary>
        /// Amounts are double, so sums of money can carry binary rounding; 0.1 + 0.2, for example,
        /// is not exactly 0.3.
        /// </summary>
        public Double originalAmount { get => _originalAmount; set => _originalAmount = value; }
        public Double outstandingAmount { get => _outstandingAmount; set => _outstandingAmount = value; }
        public String due { get => _due; set => _due = value; }

        public VATLiabilities()
        {
            taxPeriod = new Periods();
            type = "";
            originalAmount = 0;
            outstandingAmount = 0;
            due = "";
        }
    }
    /// <summary>
    /// Records one payment as an amount and a received date held as text.
    /// </summary>
    public class VATPayments
    {
        private Double _amount;
        private String _received;

        public double amount { get => _amount; set => _amount = value; }
        public string received { get => _received; set => _received = value; }

        public VATPayments()
        {
            amount = 0;
            received = "";
        }
    }
    public class VATReturns
    {
        private String _periodKey;
        private Double _vatDueSales;
        private Double _vatDueAcquisitions;
        /// <summary>
        /// totalVatDue and netVatDue are stored values; nothing here checks them against
        /// vatDueSales, vatDueAcquisitions or vatReclaimedCurrPeriod.
        /// </summary>
        private Double _totalVatDue;
        private Double _vatReclaimedCurrPeriod;
        private Double _netVatDue;
        private Double _totalValueSalesExVAT;
        private Double _totalValuePurchasesExVAT;
        private Double _totalValueGoodsSuppliedExVAT;
        private Double _totalAcquisitionsExVAT;
        private Boolean _finalised;

        public string periodKey { get => _periodKey; set => _periodKey = value; }
        public double vatDueSales { get => _vatDueSales; set => _vatDueSales = value; }
        public double vatDueAcquisitions { get => _vatDueAcquisitions; set => _vatDueAcquisitions = value; }
        public double totalVatDue { get => _totalVatDue; set => _totalVatDue = value; }
        public double vatReclaimedCurrPeriod { get => _vatReclaimedCurrPeriod; set => _vatReclaimedCurrPeriod = value; }
        public double netVatDue { get => _netVatDue; set => _netVatDue = value; }
        public double totalValueSalesExVAT { get => _totalValueSalesExVAT; set => _totalValueSalesExVAT = value; }
        public double totalValuePurchasesExVAT { get => _totalValuePurchasesExVAT; set => _totalValuePurchasesExVAT = value; }
        public double totalValueGoodsSuppliedExVAT { get => _totalValueGoodsSuppliedExVAT; set => _totalValueGoodsSuppliedExVAT = value; }
        public double totalAcquisitionsExVAT { get => _totalAcquisitionsExVAT; set => _totalAcquisitionsExVAT = value; }
        public bool finalised { get => _finalised; set => _finalised = value; }

        public VATReturns()
        {
            periodKey = "";
            vatDueSales = 0;
            vatDueAcquisitions = 0;
            totalVatDue = 0;
            vatReclaimedCurrPeriod = 0;
            netVatDue = 0;
            totalValueSalesExVAT = 0;
            totalValuePurchasesExVAT = 0;
            totalValueGoodsSuppliedExVAT = 0;
            totalAcquisitionsExVAT = 0;
            // A new return starts unfinalised until a caller sets finalised to true.
            finalised = false;
        }
    }
    /// <summary>
    /// Every member is a string, so numeric or date content arrives and stays unparsed.
    /// </summary>
    public class VATReturnResponse
    {
        private String _processingDate;
        private String _formBundleNumber;
        private String _paymentIndicator;
        private String _chargeRefNumber;

        public string processingDate { get => _processingDate; set => _processingDate = value; }
        public string formBundleNumber { get => _formBundleNumber; set => _formBundleNumber = value; }
        public string paymentIndicator { get => _paymentIndicator; set => _paymentIndicator = value; }
        public string chargeRefNumber { get => _chargeRefNumber; set => _chargeRefNumber = value; }

        public VATReturnResponse()
        {
            processingDate = "";
            // These assignments run in a different order from the declarations, which is harmless
            // because each setter writes only its own field.
            paymentIndicator = "";
            formBundleNumber = "";
            chargeRefNumber = "";
        }
    }
}
