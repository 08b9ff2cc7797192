/*
 * Base types for bindable models: WindowExtensions carries close and move events a model raises
 * for its window, and ObservableObject adds INotifyPropertyChanged on top. SetProperty stores a
 * value and raises PropertyChanged only when it differs under the type's default equality
 * comparer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Helpers
{
    /// <summary>
    /// Events a model raises towards the window that shows it (ModalWindow.OnWindowClosed / OnMove).
    /// </summary>
    public class WindowExtensions
    {
        public event EventHandler ClosedWindow;
        public event EventHandler MoveWindow;

        public void OnClosedWindow()
        {
            ClosedWindow?.Invoke(this, EventArgs.Empty);
        }

        public void OnMoveWindow()
        {
            MoveWindow?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ObservableObject : WindowExtensions, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name; WPF reads a null or empty
            // name as all properties having changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Returns false for an equal value so callers can skip follow-up work; setting 5 over
            // 5 raises nothing.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
