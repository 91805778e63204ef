using System;
using System.Linq;
using System.Reflection;

namespace PlaceKit.Models;

public sealed class ProductInfo
{
    public ProductInfo(
        string name,
        string version,
        string description,
        string developer,
        string copyright,
        Uri website,
        Uri contactPage)
    {
        Name = name;
        Version = version;
        Description = description;
        Developer = developer;
        Copyright = copyright;
        Website = website;
        ContactPage = contactPage;
    }

    public string Name { get; }

    public string Version { get; }

    public string Description { get; }

    public string Developer { get; }

    public string Copyright { get; }

    public Uri Website { get; }

    public Uri ContactPage { get; }

    public Uri Link(Uri page, string placement)
    {
        // Setting Query replaces any query the page already had. For example, product "PlaceKit"
        // with placement "about" gives "?utm_source=placekit&utm_medium=add-in&utm_content=about".
        var builder = new UriBuilder(page)
        {
            Query = "utm_source=" + Name.ToLowerInvariant() +
                "&utm_medium=add-in&utm_content=" + placement
        };

        return builder.Uri;
    }

    public static ProductInfo FromAssembly(Assembly assembly)
    {
        AssemblyName name = assembly.GetName();
        // Falls back to the assembly's simple name when no product attribute is set. The version
        // keeps only major.minor.build.
        return new ProductInfo(
            assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? name.Name,
            name.Version.ToString(3),
            assembly.GetCustomAttribute<AssemblyDescriptionAttribute>()?.Description,
            GetMetadata(assembly, "Developer"),
            assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright,
            new Uri(GetMetadata(assembly, "Website")),
            new Uri(GetMetadata(assembly, "ContactPage")));
    }

    private static string GetMetadata(Assembly assembly, string key)
    {
        // Returns the first entry whose key matches exactly, or null when there is none.
        return assembly
            .GetCustomAttributes<AssemblyMetadataAttribute>()
            .FirstOrDefault(attribute => attribute.Key == key)
            ?.Value;
    }
}
