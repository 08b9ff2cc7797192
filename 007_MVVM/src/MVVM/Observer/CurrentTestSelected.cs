/*
 * Acts as the subject for the selected test. Add and Delete attach or detach an observer's Update
 * method, and Send calls each attached one with OBSERVER.TestSelected. Senders assign
 * GetTestSelected before calling Send, and observers read it back inside Update.
 */
using DataTypes.Enums;
using Domain.Client;
using System;

namespace MVVM.Observer
{
    public class CurrentTestSelected
    {
        /// <summary>
        /// Starts as an empty Test rather than null, so observers reading it before any assignment
        /// get an object.
        /// </summary>
        private Test _testSelected = new Test();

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
            OnStatusUpdate?.Invoke(OBSERVER.TestSelected);
        }

        public Test GetTestSelected
        {
            get => _testSelected;
            set
            {
                _testSelected = value;
            }
        }
    }
}
