namespace PlaceKit.Interfaces;
