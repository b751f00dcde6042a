/*
 * Repository base exposing its IORM, a synchronous server date and an asynchronous connection
 * check.
 */
using System;
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    public interface IRepository
    {
        IORM ORM { get; }

        DateTime GetServerDate();

        Task<bool> VerificaConexao();
    }
}
