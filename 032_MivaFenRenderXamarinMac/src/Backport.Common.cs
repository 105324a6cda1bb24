namespace MivaFen.Render.Xamarin.Mac { }
