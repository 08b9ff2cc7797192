using System;
using System.Windows;

namespace Helpers
{
    public static class DispatcherUtill
    {
        /// <summary>Runs the action on the UI thread (directly when already there or when no application runs).</summary>
        public static void UiInvoke(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }
    }
}
