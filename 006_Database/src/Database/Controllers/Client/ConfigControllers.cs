/*
 * Exposes the Config set of a ClientDataContext supplied by the caller as a deferred query. The
 * instance owns that context from construction: Dispose disposes it and nulls the field, so the
 * context must not be shared with code that outlives this object.
 */
using Database.Contexts;
using Domain.Client;
using System.Linq;
using System;

namespace Database.Controllers.Client
{
    public class ConfigControllers : IDisposable
    {
        private ClientDataContext _dataContext;

        public ConfigControllers(ClientDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        /// <summary>
        /// Get Config
        /// </summary>
        public IQueryable<Config> GetConfig()
        {
            // Nothing runs until the result is enumerated, and that has to happen before Dispose,
            // which disposes the context behind the query.
            return _dataContext.Config.AsQueryable();
        }

        #region Dispose

        private bool disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    _dataContext.Dispose();
                }

                _dataContext = null;
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ConfigControllers()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
