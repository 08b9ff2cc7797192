/*
 * Wraps the TreeDetails set of a ClientDataContext passed in by the caller, offering batch and
 * single add and remove, update, a deferred query and lookup by Id. Each change is saved at once
 * with SaveChanges, which also flushes any other pending changes on that context. Disposing the
 * instance disposes the context.
 */
using Database.Contexts;
using Domain.Client;
using System;
using System.Data.Entity;
using System.Linq;

namespace Database.Controllers.Client
{
    public class TreeDetailsControllers : IDisposable
    {
        private ClientDataContext _dataContext;

        public TreeDetailsControllers(ClientDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        /// <summary>
        /// Add tree details
        /// </summary>
        /// <param name="treeDetails"></param>
        public void AddTreeDetails(System.Collections.Generic.List<TreeDetails> treeDetails)
        {
            // AddRange followed by one SaveChanges stores the list in a single save; an empty list
            // adds nothing.
            _dataContext.TreeDetails.AddRange(treeDetails);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Add tree details
        /// </summary>
        /// <param name="treeDetails"></param>
        public int AddTreeDetails(TreeDetails treeDetails)
        {
            _dataContext.TreeDetails.Add(treeDetails);
            _dataContext.SaveChanges();
            // The returned Id is the value on the entity once SaveChanges has stored it.
            return treeDetails.Id;
        }

        /// <summary>
        /// Remove tree details
        /// </summary>
        /// <param name="treeDetails"></param>
        public void RemoveTreeDetails(TreeDetails treeDetails)
        {
            // Requires a tracked entity, such as one from GetTreeDetailsById on this context; a
            // detached object throws.
            _dataContext.TreeDetails.Remove(treeDetails);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Remove tree details
        /// </summary>
        /// <param name="treeDetails"></param>
        public void RemoveTreeDetails(System.Collections.Generic.List<TreeDetails> treeDetails)
        {
            _dataContext.TreeDetails.RemoveRange(treeDetails);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Update tree details
        /// </summary>
        /// <param name="treeDetails"></param>
        public void UpdateTreeDetails(TreeDetails treeDetails)
        {
            // All properties are marked as changed, so the update writes every column from the
            // given object; Attach throws if this context already tracks another TreeDetails with
            // the same Id.
            _dataContext.TreeDetails.Attach(treeDetails);
            _dataContext.Entry(treeDetails).State = EntityState.Modified;
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Get tree details
        /// </summary>
        public IQueryable<TreeDetails> GetTreeDetails()
        {
            // Deferred: the query runs on enumeration and must be enumerated before this instance
            // is disposed.
            return _dataContext.TreeDetails.AsQueryable();
        }

        /// <summary>
        /// Get tree details by Id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TreeDetails GetTreeDetailsById(int Id)
        {
            return _dataContext.TreeDetails.Where(x => x.Id == Id).FirstOrDefault();
        }

        #region Dispose

        private bool disposed = false;

        /// <summary>
        /// Guarded by the disposed flag so later calls do nothing; the context is disposed only
        /// when this is called from Dispose, not from the finalizer.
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

        ~TreeDetailsControllers()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
