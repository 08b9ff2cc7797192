/*
 * Handles the Tree set of a caller-supplied ClientDataContext: it adds, removes, updates and
 * queries trees and finds the highest Id. Writes call SaveChanges immediately. There are two
 * update paths: one attaches the given tree, and the other first detaches any tracked instance
 * with the same Id so that the given object can take its place. The context is owned by this
 * instance and disposed with it.
 */
using Domain.Client;
using Database.Contexts;
using Dapper;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;

namespace Database.Controllers.Client
{
    public class TreeControllers : IDisposable
    {
        private ClientDataContext _dataContext;

        public TreeControllers(ClientDataContext dataContext)
        {
            _dataContext = dataContext;

        }

        /// <summary>
        /// Add trees
        /// </summary>
        /// <param name="trees"></param>
        public void AddTree(System.Collections.Generic.List<Tree> trees)
        {
            _dataContext.Tree.AddRange(trees);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Add tree
        /// </summary>
        /// <param name="tree"></param>
        public int AddTree(Tree tree)
        {
            _dataContext.Tree.Add(tree);
            _dataContext.SaveChanges();
            // tree.Id is read after SaveChanges, once the entity has been stored.
            return tree.Id;
        }

        /// <summary>
        /// Remove tree
        /// </summary>
        /// <param name="tree"></param>
        public void RemoveTree(Tree tree)
        {
            // Only a tree tracked by this context can be removed; a detached one throws.
            _dataContext.Tree.Remove(tree);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Remove tree
        /// </summary>
        /// <param name="trees"></param>
        public void RemoveTree(System.Collections.Generic.List<Tree> trees)
        {
            _dataContext.Tree.RemoveRange(trees);
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Update tree
        /// </summary>
        /// <param name="tree"></param>
        public void UpdateTree(Tree tree)
        {
            // Attach throws when the context already tracks another Tree with this Id, which is
            // the case UpdateTreeAnotherWay handles.
            _dataContext.Tree.Attach(tree);
            _dataContext.Entry(tree).State = EntityState.Modified;
            _dataContext.SaveChanges();
        }

        /// <summary>
        /// Update tree
        /// </summary>
        /// <param name="tree"></param>
        public void UpdateTreeAnotherWay(Tree tree)
        {
            // Local holds only the entities the context already tracks, so this lookup runs no
            // query. If an instance with the same Id is found, it is detached so that setting the
            // given tree to Modified can attach it without a key conflict; all its columns are
            // then written.
            var toUpdate = _dataContext.Set<Tree>().Local.FirstOrDefault(f => f.Id == tree.Id);
            if (toUpdate != null)
            {
                _dataContext.Entry(toUpdate).State = System.Data.Entity.EntityState.Detached;
            }
            _dataContext.Entry(tree).State = EntityState.Modified;
            _dataContext.SaveChanges();
        }


        /// <summary>
        /// Get trees
        /// </summary>
        public IQueryable<Tree> GetTrees()
        {
            return _dataContext.Tree.AsQueryable();
        }

        /// <summary>
        /// Get tree by Id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public Tree GetTreeById(int? Id)
        {
            // Returns null when no tree has this Id.
            return _dataContext.Tree.Where(x => x.Id == Id).FirstOrDefault();
        }

        /// <summary>
        /// Return last tree id 
        /// </summary>
        /// <returns></returns>
        public int GetLastTreeId()
        {
            // Returns 0 for an empty table and otherwise the largest Id; with Ids 3, 7 and 5 the
            // result is 7. The query runs twice, once for the null check and once for the value.
            if (_dataContext.Tree.OrderByDescending(x => x.Id).FirstOrDefault() is null)
                return 0;
            return _dataContext.Tree.OrderByDescending(x => x.Id).FirstOrDefault().Id;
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

        ~TreeControllers()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
