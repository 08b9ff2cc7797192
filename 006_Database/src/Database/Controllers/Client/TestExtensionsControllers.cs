/*
 * Gives create, delete, update and read access to the TestExtensions set of a ClientDataContext
 * that it receives in the constructor and disposes when it is itself disposed. Each write ends in
 * SaveChanges, so the database is updated on every call and anything else pending on the shared
 * context goes out in the same save. The single-item add returns the entity's Id as it stands
 * after that save.
 */
using Database.Contexts;
using Domain.Client;
using System;
using System.Data.Entity;
using System.Linq;

namespace Database.Controllers.Client
{
    public class TestExtensionsControllers : IDisposable
    {
        private ClientDataContext _dataContext;

        public TestExtensionsControllers(ClientDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        /// <summary>
        /// Add testExtensions
        /// </summary>
        /// <param name="testExtensions"></param>
        public void AddTestExtensions(System.Collections.Generic.List<TestExtensions> testExtensions)
        {
            // All items are added before a single SaveChanges, so one save stores the whole list.
            _dataContext.TestExtensions.AddRange(testExtensions);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Add testExtensions
        /// </summary>
        /// <param name="testExtensions"></param>
        public int AddTestExtensions(TestExtensions testExtensions)
        {
            _dataContext.TestExtensions.Add(testExtensions);
            _dataContext.SaveChanges();
            return testExtensions.Id;
        }

        /// <summary>
        /// Remove testExtensions
        /// </summary>
        /// <param name="testExtensions"></param>
        public void RemoveTestExtensions(TestExtensions testExtensions)
        {
            // The entity must be tracked by this context; a detached copy with the same Id is not
            // enough and makes Remove throw.
            _dataContext.TestExtensions.Remove(testExtensions);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Remove testExtensions
        /// </summary>
        /// <param name="testExtensions"></param>
        public void RemoveTestExtensions(System.Collections.Generic.List<TestExtensions> testExtensions)
        {
            // RemoveRange applies the same tracking rule to every item in the list.
            _dataContext.TestExtensions.RemoveRange(testExtensions);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Update testExtensions
        /// </summary>
        /// <param name="testExtensions"></param>
        public void UpdateTestExtensions(TestExtensions testExtensions)
        {
            // Marking the attached entity Modified sends all its columns in the update, so
            // properties left at defaults overwrite the stored values.
            _dataContext.TestExtensions.Attach(testExtensions);
            _dataContext.Entry(testExtensions).State = EntityState.Modified;
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Get testExtensions
        /// </summary>
        public IQueryable<TestExtensions> GetTestExtensions()
        {
            return _dataContext.TestExtensions.AsQueryable();
        }

        /// <summary>
        /// Get testExtensions by Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TestExtensions GetTestExtensionsById(int id)
        {
            // FirstOrDefault gives null when nothing matches.
            return _dataContext.TestExtensions.Where(x => x.Id == id).FirstOrDefault();
        }


        #region Dispose

        private bool disposed = false;

        /// <summary>
        /// The finalizer passes false, so it does not touch the context and only clears the field;
        /// Dispose passes true and then suppresses finalization.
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

        ~TestExtensionsControllers()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
