/*
 * Contract to load and save PlaceKitSettings, with Location naming where they are kept.
 */
using PlaceKit.Models;

namespace PlaceKit.Interfaces
{
    public interface ISettingsService
    {
        string Location { get; }
        PlaceKitSettings Load();
        void Save(PlaceKitSettings settings);
    }
}
