// Stand-in for android.widget TextView, EditText, Button, CompoundButton and CheckBox (Mono.Android).
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class TextView : View
    {
        internal string text = "", hint;
        internal ImeAction imeAction = ImeAction.Done;
        internal InputTypes inputType;

        internal TextView() { }

        public TextView(Context context) { this.context = context; }

        /// <summary>Setting the text raises TextChanged, as Android's text watchers see every change.</summary>
        public string Text
        {
            get => text;
            set
            {
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        /// <summary>
        /// Only the plain text is kept, so any styling or links in the sequence are dropped;
        /// Android keeps them.
        /// </summary>
        public Java.Lang.ICharSequence TextFormatted { set => Text = value?.ToString(); }

        public float TextSize { get; set; }

        public IMovementMethod MovementMethod { get; set; }

        /// <summary>
        /// The colour is ignored here; Android applies it to the text.
        /// </summary>
        public void SetTextColor(Color color) { }

        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;

        public void SetRawInputType(InputTypes type) => inputType = type;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>The keyboard's action key (the device's "type ID TEXT\n").</summary>
        internal void Editor(ImeAction action) => EditorAction?.Invoke(this, new EditorActionEventArgs(action));

        internal override void Tap()
        {
            if (this is EditText && Enabled) RequestFocus();
            base.Tap();
        }

        public class EditorActionEventArgs : EventArgs
        {
            internal EditorActionEventArgs(ImeAction actionId) { ActionId = actionId; }

            public ImeAction ActionId { get; }

            public bool Handled { get; set; }
        }
    }

    public class EditText : TextView
    {
    }

    public class Button : TextView
    {
    }

    public abstract class CompoundButton : Button
    {
        public bool Checked { get; set; }

        internal override void Tap()
        {
            if (Enabled) Checked = !Checked;
            base.Tap();
        }
    }

    public class CheckBox : CompoundButton
    {
    }
}
