// Stand-in for Google Play services Analytics' HitBuilders (Xamarin binding): each builder gives a
// hit's fields under the Measurement Protocol's parameter names.
using System.Collections.Generic;

namespace Android.Gms.Analytics
{
    /// <summary>
    /// Each builder fills one dictionary, starting with the hit type under "&amp;t"; setters return
    /// the builder for chaining, and Build returns a copy, so later setter calls leave an already
    /// built map unchanged.
    /// </summary>
    public class HitBuilders : Java.Lang.Object
    {
        internal HitBuilders() { }

        public class HitBuilder : Java.Lang.Object
        {
            private readonly Dictionary<string, string> fields = new Dictionary<string, string>();

            internal HitBuilder(string hitType) { fields["&t"] = hitType; }

            internal void Set(string key, string value) { fields[key] = value; }

            public IDictionary<string, string> Build() => new Dictionary<string, string>(fields);
        }

        public class ScreenViewBuilder : HitBuilder
        {
            public ScreenViewBuilder() : base("screenview") { }
        }

        /// <summary>The old name of ScreenViewBuilder.</summary>
        public class AppViewBuilder : HitBuilder
        {
            public AppViewBuilder() : base("screenview") { }
        }

        public class EventBuilder : HitBuilder
        {
            public EventBuilder() : base("event") { }

            public EventBuilder SetCategory(string category) { Set("&ec", category); return this; }

            public EventBuilder SetAction(string action) { Set("&ea", action); return this; }

            public EventBuilder SetLabel(string label) { Set("&el", label); return this; }
        }

        public class ExceptionBuilder : HitBuilder
        {
            public ExceptionBuilder() : base("exception") { }

            public ExceptionBuilder SetDescription(string description) { Set("&exd", description); return this; }

            public ExceptionBuilder SetFatal(bool fatal) { Set("&exf", fatal ? "1" : "0"); return this; }
        }

        public class TimingBuilder : HitBuilder
        {
            public TimingBuilder() : base("timing") { }

            public TimingBuilder SetCategory(string category) { Set("&utc", category); return this; }

            public TimingBuilder SetValue(long value) { Set("&utt", value.ToString()); return this; }

            public TimingBuilder SetVariable(string variable) { Set("&utv", variable); return this; }

            public TimingBuilder SetLabel(string label) { Set("&utl", label); return this; }
        }
    }
}
