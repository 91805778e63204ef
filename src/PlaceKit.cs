using System.Reflection;
using PlaceKit;

[assembly: AssemblyMetadata("Developer", Info.Developer)]
[assembly: AssemblyMetadata("Website", Info.ProductLink)]
[assembly: AssemblyMetadata("ContactPage", Info.ContactPage)]
