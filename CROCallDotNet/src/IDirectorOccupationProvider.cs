/*
 * Contract for reading DirectorOccupation records as a read-only list, or one at a time through
 * GetById.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace CROCallDotNet
{
    public interface IDirectorOccupationProvider
    {
        IReadOnlyList<DirectorOccupation> GetAll();
        DirectorOccupation GetById(string code);

    }
}
