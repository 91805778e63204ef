using System.Reflection;
using PlaceKit;

[assembly: AssemblyMetadata("Developer", Info.Developer)]
[assembly: AssemblyMetadata("Website", Info.ProductLink)]
[assembly: AssemblyMetadata("ContactPage", Info.ContactPage)]

namespace PlaceKit
{
    /// <summary>
    /// The developer and the links that the assembly's metadata carries; ProductInfo reads them back.
    /// </summary>
    internal static class Info
    {
        public const string Developer = "Jordan Ellery";
        public const string ProductLink = "https://bralano.example/";
        public const string ContactPage = ProductLink + "contact";
    }
}
