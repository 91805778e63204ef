/*
 * Contract that opens a Uri supplied by the caller.
 */
using System;

namespace PlaceKit.Interfaces
{
    public interface IUrlLauncher
    {
        void Open(Uri url);
    }
}
