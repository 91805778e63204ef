/*
 * Opens a URL through the shell, which hands it to the system's default handler.
 */
using System;
using System.Diagnostics;
using PlaceKit.Interfaces;

namespace PlaceKit.Services;

public sealed class UrlLauncher : IUrlLauncher
{
    public void Open(Uri url)
    {
        Process.Start(new ProcessStartInfo(url.AbsoluteUri) { UseShellExecute = true });
    }
}
