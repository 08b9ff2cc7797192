/*
 * Adds, removes, updates and reads Test rows through a caller-supplied ClientDataContext, which
 * this instance owns and disposes. Every write method calls SaveChanges at once, so each call is
 * its own save, and any other pending changes on the same context are written with it. Reads
 * return either a deferred query or a single entity.
 */
using Database.Contexts;
using Domain.Client;
using System;
using System.Data.Entity;
using System.Linq;

namespace Database.Controllers.Client
{
    public class TestControllers : IDisposable
    {
        private ClientDataContext _dataContext;

        public TestControllers(ClientDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        /// <summary>
        /// Add tests
        /// </summary>
        /// <param name="tests"></param>
        public void AddTest(System.Collections.Generic.List<Test> tests)
        {
            // One SaveChanges covers the whole list, so the rows are stored together; an empty
            // list saves nothing from this set.
            _dataContext.Test.AddRange(tests);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Add test
        /// </summary>
        /// <param name="test"></param>
        public int AddTest(Test test)
        {
            _dataContext.Test.Add(test);
            _dataContext.SaveChanges();
            // Id is read only after SaveChanges, so the returned value is the one the entity holds
            // once it has been stored.
            return test.Id;
        }

        /// <summary>
        /// Remove test
        /// </summary>
        /// <param name="test"></param>
        public void RemoveTest(Test test)
        {
            // Remove needs an entity tracked by this context, for example one loaded through
            // GetTestById; a detached instance throws instead of being deleted.
            _dataContext.Test.Remove(test);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Remove test
        /// </summary>
        /// <param name="tests"></param>
        public void RemoveTest(System.Collections.Generic.List<Test> tests)
        {
            _dataContext.Test.RemoveRange(tests);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Update test
        /// </summary>
        /// <param name="test"></param>
        public void UpdateTest(Test test)
        {
            // Attach followed by Modified makes SaveChanges write every property, not only the
            // changed ones; Attach fails if this context already tracks another instance with the
            // same key.
            _dataContext.Test.Attach(test);
            _dataContext.Entry(test).State = EntityState.Modified;
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Get tests
        /// </summary>
        public IQueryable<Test> GetTests()
        {
            return _dataContext.Test.AsQueryable();
        }

        /// <summary>
        /// Get test by Id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public Test GetTestById(int Id)
        {
            // Returns null when no row has this Id.
            return _dataContext.Test.Where(x => x.Id == Id).FirstOrDefault();
        }

        #region Dispose

        private bool disposed = false;

        /// <summary>
        /// Called with true from Dispose and with false from the finalizer; only the true path
        /// disposes the context, and the disposed flag makes repeat calls do nothing.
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

        ~TestControllers()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
