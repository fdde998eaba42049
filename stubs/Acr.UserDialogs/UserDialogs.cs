// Stand-in for the Acr.UserDialogs package, written from the app's callers in src/: the dialogs the app opens.
// The dialogs are the host's to show: it sets Instance to its own IUserDialogs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; }
    }

    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);
        void Toast(string message, TimeSpan? dismissTimer = null);
        void Toast(ToastConfig config);
        void ShowLoading(string title = null);
        void HideLoading();
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);
        IDisposable ActionSheet(ActionSheetConfig config);
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// OkText and CancelText start as null in this stub, whereas the library's ConfirmConfig
        /// starts them at its default OK and Cancel texts.
        /// </summary>
        public string OkText { get; set; }
        public string CancelText { get; set; }
    }

    public class ToastConfig
    {
        public ToastConfig(string message) => Message = message;

        public string Message { get; }
        public Color BackgroundColor { get; private set; }
        public Color MessageTextColor { get; private set; }

        public ToastConfig SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
            return this;
        }

        public ToastConfig SetMessageTextColor(Color color)
        {
            MessageTextColor = color;
            return this;
        }
    }

    public class ActionSheetConfig
    {
        public string Title { get; set; }
        public IList<ActionSheetOption> Options { get; set; } = new List<ActionSheetOption>();
        public ActionSheetOption Cancel { get; set; }
    }

    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null, string icon = null)
        {
            Text = text;
            Action = action;
            ItemIcon = icon;
        }

        public string Text { get; }
        public Action Action { get; }
        public string ItemIcon { get; }
    }
}
