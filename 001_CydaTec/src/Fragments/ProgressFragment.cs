using Android.OS;
using Android.Views;
using Android.Widget;

namespace CydaTec.Fragments
{
    /// <summary>
    /// Base of the fragments that load their data before showing it: the view is a frame holding a
    /// progress part, the content part and an empty text, and only one of them is visible at a time.
    /// </summary>
    public class ProgressFragment : Android.Support.V4.App.Fragment
    {
        LinearLayout m_ProgressContainer;
        FrameLayout m_ContentContainer;
        TextView m_EmptyText;
        View m_ContentView;
        bool m_ContentShown;
        bool m_IsContentEmpty;

        /// <summary>
        /// Subclasses call this more than once; the frame returned last is the one the other
        /// members work on.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_progress, null);
            m_ProgressContainer = view.FindViewById<LinearLayout>(Resource.Id.progressContainer);
            m_ContentContainer = view.FindViewById<FrameLayout>(Resource.Id.contentContainer);
            m_EmptyText = view.FindViewById<TextView>(Resource.Id.emptyText);
            m_ContentShown = false;
            return view;
        }

        /// <summary>
        /// The subclass's own view, put into the content part in place of any earlier one.
        /// </summary>
        public View ContentView
        {
            get { return m_ContentView; }
            set
            {
                m_ContentView = value;
                m_ContentContainer.RemoveAllViews();
                m_ContentContainer.AddView(value);
            }
        }

        /// <summary>
        /// False shows the progress part; true shows the content, or the empty text when the
        /// content is marked empty.
        /// </summary>
        public bool ContentShown
        {
            get { return m_ContentShown; }
            set
            {
                m_ContentShown = value;
                UpdateViews();
            }
        }

        public bool IsContentEmpty
        {
            get { return m_IsContentEmpty; }
            set
            {
                m_IsContentEmpty = value;
                UpdateViews();
            }
        }

        public void SetEmptyText(int resId)
        {
            m_EmptyText.Text = Resources.GetString(resId);
        }

        private void UpdateViews()
        {
            m_ProgressContainer.Visibility = m_ContentShown ? ViewStates.Gone : ViewStates.Visible;
            m_ContentContainer.Visibility = m_ContentShown && !m_IsContentEmpty ? ViewStates.Visible : ViewStates.Gone;
            m_EmptyText.Visibility = m_ContentShown && m_IsContentEmpty ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
