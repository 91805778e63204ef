/*
 * Backs the About dialog. It turns the product details into display text. Its commands open the
 * website or contact page through the injected URL launcher, or close the dialog with a true
 * result.
 */
using PlaceKit.Interfaces;
using PlaceKit.Models;
using PlaceKit.Tools;

namespace PlaceKit.ViewModels
{
    public sealed class AboutViewModel : DialogViewModelBase
    {
        public AboutViewModel(ProductInfo product, IUrlLauncher urlLauncher) : base("About " + product.Name)
        {
            Product = product;
            // Both link commands pass "about" to Product.Link along with the target page, and the
            // launcher opens whatever that returns.
            OpenWebsiteCommand = new RelayCommand(() => urlLauncher.Open(product.Link(product.Website, "about")));
            ContactCommand = new RelayCommand(() => urlLauncher.Open(product.Link(product.ContactPage, "about")));
            CloseCommand = new RelayCommand(() => Close(true));
        }

        public ProductInfo Product { get; }
        public string VersionText => "Version " + Product.Version;
        /// <summary>
        /// Shows only the host part of the website URI, not the full address.
        /// </summary>
        public string WebsiteText => Product.Website.Host;
        public string Introduction => "PlaceKit is a sample of my work. I'm " + Product.Developer + ", a C# and .NET developer with 11 years of experience, and I take the boring jobs off your desk.";
        public System.Windows.Input.ICommand OpenWebsiteCommand { get; }
        public System.Windows.Input.ICommand ContactCommand { get; }
        public System.Windows.Input.ICommand CloseCommand { get; }
    }
}
