/*
 * Takes a UserLock on the current supplier's allocation, returning success as a bool and failure
 * text through ErrorMsg.
 */
#region

using System;
using System.Data.SqlClient;

#endregion

namespace VelroZo
{
    public partial class PurchaseAllocation
    {
        public bool SetLock()
        {
            try
            {
                bool blnResult;
                var sblock = new UserLock();
                sblock.Connection = this.Connection;
                sblock.UserID = this.UserID;
                // A zero or negative supplier id means no lock is attempted, and the method still
                // returns true.
                if (this.intSupplierID > 0)
                {
                    try
                    {
                        sblock.LockCode = "SA";
                        sblock.LockUNO = SupplierID;
                        blnResult = sblock.Insertlock();
                        if (!blnResult)
                        {
                            // The lock's own message comes first, followed by the fixed suffix
                            // "this Supplier Allocation".
                            this.ErrorMsg = sblock.ErrorMsg + "this Supplier Allocation";
                            return false;
                        }
                    }
                    catch
                    {
                        // Exceptions from the lock insert end here, so the outer catch only sees
                        // failures while setting up the UserLock.
                        return false;
                    }
                }
                return true;
            }
            catch(Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
        }
    }
}
