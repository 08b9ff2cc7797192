/*
 * Acts as the subject for the selected tree node. Add and Delete attach or detach an observer's
 * Update method, and Send calls each attached one with OBSERVER.TreeSelected. Senders assign
 * GetTreeSelected before calling Send, and observers read it back inside Update.
 */
using DataTypes.Enums;
using Domain.Client;
using System;

namespace MVVM.Observer
{
    public class CurrentTreeSelected
    {
        /// <summary>
        /// Starts as an empty Tree rather than null. ChangeClientModel resets it to a blank Tree
        /// the same way when the active client is deleted.
        /// </summary>
        private Tree _treeSelected = new Tree();

        public void Add(IObserver<OBSERVER> o)
        {
            OnStatusUpdate += o.Update;
        }

        public void Delete(IObserver<OBSERVER> o)
        {
            OnStatusUpdate -= o.Update;
        }

        private event StatusUpdate OnStatusUpdate;
        private delegate void StatusUpdate(OBSERVER en);

        public void Send()
        {
            OnStatusUpdate?.Invoke(OBSERVER.TreeSelected);
        }

        public Tree GetTreeSelected
        {
            get => _treeSelected;
            set
            {
                _treeSelected = value;
            }
        }
    }
}
