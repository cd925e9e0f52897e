/*
 * Contract for reading Currency records as a read-only list, or one by code or by id.
 */
using System.Collections.Generic;
using System.Data.SqlClient;



namespace CROCallDotNet
{
    public interface ICurrencyProvider
    {
        IReadOnlyList<Currency> GetAll();
        Currency GetByCode(string code);
        Currency GetById(string Id);

    }

}
