/*
 * Contract for reading Country records: all of them, or one by code or by id.
 */
using System.Collections.Generic;
using System.Data.SqlClient;


namespace CROCallDotNet
{
    public interface ICountryProvider
    {
        IReadOnlyList<Country> GetAll();
        Country GetByCode(string code);
        Country GetById(string Id);

    }




}
