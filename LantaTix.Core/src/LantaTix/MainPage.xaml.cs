/*
 * Standalone content page whose constructor only loads its XAML layout.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace LantaTix
{
  [DesignTimeVisible(false)]
  public partial class MainPage : ContentPage
  {
    public MainPage()
    {
      InitializeComponent();
    }
  }
}
