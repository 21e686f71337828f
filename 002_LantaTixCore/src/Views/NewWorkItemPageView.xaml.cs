using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views
{
    public partial class NewWorkItemPageView : ContentPage
    {
        public NewWorkItemPageView()
        {
            // Must run first, since it assigns moreOptionsSection from the XAML.
            InitializeComponent();
        }

        void ShowMoreOptionsTapped(object sender, EventArgs e)
        {
            moreOptionsSection.IsVisible = !moreOptionsSection.IsVisible;
        }
    }
}
