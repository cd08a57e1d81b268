// Stand-in for android.app.Dialog and AlertDialog (Mono.Android): shown on the phone's screen with
// their buttons, which the device's "dialog TEXT" command presses.
using System;
using System.Collections.Generic;
using Android.Content;
using StandIn;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        internal Context owner;
        internal bool cancelable = true, canceledOnTouchOutside = true;

        internal Dialog() { }

        public void Show() => Am.ShowDialog(this);

        /// <summary>
        /// Setting true leaves cancelable as it was here, unlike Android, which also makes the
        /// dialog cancelable.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) => canceledOnTouchOutside = cancel;
    }

    public class AlertDialog : Dialog
    {
        internal sealed class Button { internal string text; internal EventHandler<DialogClickEventArgs> handler; internal int which; }

        internal string title, message;
        internal readonly List<Button> buttons = new List<Button>();

        internal AlertDialog() { }

        public void SetMessage(string message) => this.message = message;

        /// <summary>The old one-button setter: the positive button.</summary>
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => Set(-1, text, handler);

        internal void Set(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttons.RemoveAll(b => b.which == which);
            buttons.Add(new Button { which = which, text = text, handler = handler });
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog d = new AlertDialog();

            public Builder(Context context) { d.owner = context; }

            public AlertDialog Create()
            {
                var n = new AlertDialog { owner = d.owner, title = d.title, message = d.message, cancelable = d.cancelable };
                n.buttons.AddRange(d.buttons);
                return n;
            }

            public AlertDialog Show()
            {
                var n = Create();
                n.Show();
                return n;
            }

            public Builder SetTitle(string title) { d.title = title; return this; }

            public Builder SetMessage(string message) { d.message = message; return this; }

            public Builder SetCancelable(bool cancelable) { d.cancelable = cancelable; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { d.Set(-1, text, handler); return this; }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { d.Set(-2, text, handler); return this; }
        }
    }
}
