// Stand-in for the namespaces of Mono.Android, its bindings and System.Json that the app imports but
// takes no type from: a namespace exists for `using` only when it holds a type, so each gets one
// internal placeholder, which the app can neither see nor collide with.
// Note: Xamarin.Android captures the name `Android` inside namespaces under Xamarin (write global::Android there).
namespace Android.App.Job { internal sealed class ImportedNamespacePlaceholder { } }
namespace Android.Gms.Common { internal sealed class ImportedNamespacePlaceholder { } }
namespace Android.Hardware.Camera2 { internal sealed class ImportedNamespacePlaceholder { } }
namespace Android.Nfc { internal sealed class ImportedNamespacePlaceholder { } }
namespace Android.Locations { internal sealed class ImportedNamespacePlaceholder { } }
namespace Android.Media { internal sealed class ImportedNamespacePlaceholder { } }
namespace Android.Net.Http { internal sealed class ImportedNamespacePlaceholder { } }
namespace Android.Text.Format { internal sealed class ImportedNamespacePlaceholder { } }
namespace Android.Text.Style { internal sealed class ImportedNamespacePlaceholder { } }
namespace Android.Views.Animations { internal sealed class ImportedNamespacePlaceholder { } }
namespace Java.Net { internal sealed class ImportedNamespacePlaceholder { } }
namespace Javax.Crypto { internal sealed class ImportedNamespacePlaceholder { } }
namespace Javax.Crypto.Spec { internal sealed class ImportedNamespacePlaceholder { } }
namespace Org.Json { internal sealed class ImportedNamespacePlaceholder { } }
namespace Xamarin.Android { internal sealed class ImportedNamespacePlaceholder { } }
namespace Xamarin.Android.Net { internal sealed class ImportedNamespacePlaceholder { } }
namespace System.Json { internal sealed class ImportedNamespacePlaceholder { } }
namespace Android.Support.V4.Widget { internal sealed class ImportedNamespacePlaceholder { } }
namespace Android.Support.V4.View.Animation { internal sealed class ImportedNamespacePlaceholder { } }
namespace Android.Support.V13.App { internal sealed class ImportedNamespacePlaceholder { } }
