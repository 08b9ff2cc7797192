/*
 * Exposes the ValueDetails set of a ClientDataContext as a query and disposes that context through
 * the standard Dispose pattern, so the context passed in becomes owned by this object.
 */
using Database.Contexts;
using Domain.Client;
using System;
using System.Linq;

namespace Database.Controllers.Client
{
    public class ValueDetailsControllers : IDisposable
    {
        private ClientDataContext _dataContext;

        public ValueDetailsControllers(ClientDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        /// <summary>
        /// Get value details
        /// </summary>
        public IQueryable<ValueDetails> GetValueDetails()
        {
            // The query is deferred and runs only when enumerated, so it has to be consumed before
            // this object is disposed, since disposal disposes the context.
            return _dataContext.ValueDetails.AsQueryable();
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

                // After this the disposed flag makes any further Dispose call do nothing.
                _dataContext = null;
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ValueDetailsControllers()
        {
            // The finalizer passes false, so it does not touch the context, which may already have
            // been finalized itself.
            this.Dispose(false);
        }
        #endregion
    }
}
