/*
 * Provides add, remove, update and read operations on the Value set of a ClientDataContext that
 * the instance owns and disposes. Writes are saved immediately. Listing filters out rows whose
 * Type is below zero, while lookup by Id does not, so the two reads can disagree about which rows
 * exist.
 */
using Database.Contexts;
using Domain.Client;
using System;
using System.Data.Entity;
using System.Linq;

namespace Database.Controllers.Client
{
    public class ValueControllers : IDisposable
    {
        private ClientDataContext _dataContext;

        public ValueControllers(ClientDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        /// <summary>
        /// Add values
        /// </summary>
        /// <param name="Values"></param>
        public void AddValue(System.Collections.Generic.List<Value> Values)
        {
            // The whole list is stored by one SaveChanges.
            _dataContext.Value.AddRange(Values);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Add value
        /// </summary>
        /// <param name="Value"></param>
        public int AddValue(Value Value)
        {
            _dataContext.Value.Add(Value);
            _dataContext.SaveChanges();
            // Read after SaveChanges, so the caller gets the Id the entity holds once it is
            // stored.
            return Value.Id;
        }

        /// <summary>
        /// Remove value
        /// </summary>
        /// <param name="Value"></param>
        public void RemoveValue(Value Value)
        {
            // Value must be tracked by this context, or Remove throws.
            _dataContext.Value.Remove(Value);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Remove value
        /// </summary>
        /// <param name="Values"></param>
        public void RemoveValue(System.Collections.Generic.List<Value> Values)
        {
            _dataContext.Value.RemoveRange(Values);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Update value
        /// </summary>
        /// <param name="Value"></param>
        public void UpdateValue(Value Value)
        {
            // Every property is set as modified, so all columns are overwritten from Value;
            // another tracked Value with the same Id makes Attach throw.
            _dataContext.Value.Attach(Value);
            _dataContext.Entry(Value).State = EntityState.Modified;
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Get values
        /// </summary>
        public IQueryable<Value> GetValues()
        {
            // Keeps only rows whose Type is zero or more: a row with Type -1 is left out, and one
            // with Type 0 is kept.
            return _dataContext.Value.Where(x => x.Type > -1).AsQueryable();
        }

        /// <summary>
        /// Get value by Id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public Value GetValueById(int Id)
        {
            // There is no Type filter here, so a row hidden by GetValues is still returned; the
            // result is null if the Id is absent.
            return _dataContext.Value.Where(x => x.Id == Id).FirstOrDefault();
        }

        #region Dispose

        private bool disposed = false;

        /// <summary>
        /// Only the Dispose path disposes the context; the finalizer path only clears the field and
        /// sets the flag.
        /// </summary>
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

        ~ValueControllers()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
