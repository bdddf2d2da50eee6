/*
 * Runs a callback synchronously on the current WPF application's dispatcher, blocking the caller
 * until it finishes and passing back any result.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace SolreVex.Report.Fx
{
    internal static class UiThreadUtil
    {
        public static void Invoke(Action callback)
        {
            Application.Current.Dispatcher.Invoke(callback);
        }

        public static RESULT Invoke<RESULT>(Func<RESULT> callback)
        {
            return Application.Current.Dispatcher.Invoke(callback);
        }
    }
}
