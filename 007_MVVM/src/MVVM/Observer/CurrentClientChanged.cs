/*
 * Acts as the subject for client changes. Add and Delete attach or detach an observer's Update
 * method, and Send calls each attached method with OBSERVER.ClientChanged. The flag is a plain
 * value: senders set it before calling Send, and observers read it back inside Update.
 */
using DataTypes.Enums;
using Domain.Client;
using System;

namespace MVVM.Observer
{
    public class CurrentClientChanged
    {
        private bool _clientChanged;

        public void Add(IObserver<OBSERVER> o)
        {
            // Adding the same observer twice makes its Update run twice per Send. Each Delete
            // removes one of those subscriptions.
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
            OnStatusUpdate?.Invoke(OBSERVER.ClientChanged);
        }

        public bool GetClientChanged
        {
            get => _clientChanged;
            set
            {
                _clientChanged = value;
            }
        }
    }
}
