using System;
using System.Collections.Generic;
using System.Windows;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// Gallery item that stands for a resource key and shows the key's text in the current
    /// language (the key itself when the language dictionary lacks it). Two items are equal when
    /// their keys are, so a rebuilt gallery still finds the selected item.
    /// </summary>
    internal class StringResource
    {
        public StringResource(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public string Text
        {
            get { return Application.Current?.TryFindResource(Key) as string ?? Key; }
        }

        public override string ToString()
        {
            return Text;
        }

        public override bool Equals(object obj)
        {
            return obj is StringResource other && other.Key == Key;
        }

        public override int GetHashCode()
        {
            return Key == null ? 0 : Key.GetHashCode();
        }
    }

    /// <summary>
    /// Holds the actions that refresh texts taken from the language dictionaries; Notify runs them
    /// after the language was switched (LanguageModule).
    /// </summary>
    internal class StringResourceNotifier
    {
        private readonly List<Action> onLanguageChangedActions = new List<Action>();

        public void Add(Action onLanguageChanged)
        {
            onLanguageChangedActions.Add(onLanguageChanged);
        }

        public void Notify()
        {
            foreach (Action onLanguageChanged in onLanguageChangedActions.ToArray())
            {
                onLanguageChanged();
            }
        }
    }
}
